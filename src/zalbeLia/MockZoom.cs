/*
 * Keeps a view's time range and vertical window for tests, and repaints the navigator control when
 * the range, top or bottom changes. The zoom commands do nothing.
 */
using System.Windows.Forms;

namespace zalbeLia
{
	public class MockZoom : IZoom
	{
		private ITimeUnitSpan xRange;
		private double top;
		private double bottom;
		private double totalHeight;

		private Control theNavigator;

		/// <summary>
		/// navigator is dereferenced by every setter that repaints, so it must not be null.
		/// </summary>
		public MockZoom (Control navigator)
		{
			theNavigator =  navigator;
		}

		public void RefreshParent ()
		{
		}

		public ITimeUnitSpan XRange {
			get { return xRange; }
			set { xRange = value; theNavigator.Invalidate(); }
		}

		public double GetRelativeHeight (IChannelHeight chHeight)
		{
			return 1.0;
		}

		public double Top {
			get { return top; }
			set { top = value; theNavigator.Invalidate(); }
		}

		public void SetLeftAndMaintainZoom(ITimeUnit t)
		{
		    // Keeps the current end, so the span widens or narrows. xRange must already be set,
		    // and no repaint is requested.
		    xRange = new MTimeUnitSpan(t, xRange.End);
		}

		public void SetTopAndMaintainZoom(double _top)
		{
		    // Keeps the window height: top 2 and bottom 10, moved to top 5, give bottom 13.
		    double heightZoom = bottom - top;
		    top = _top;
		    bottom = top + heightZoom;
			theNavigator.Invalidate();
		}

		public double Bottom {
			get { return bottom; }
			set { bottom = value; theNavigator.Invalidate(); }
		}

		public double TotalHeight {
			get { return totalHeight; }
			set { totalHeight = value; }
		}

		public void ZoomIn ()
		{
		}

		public void ZoomOut ()
		{
		}

		public void ZoomAll ()
		{
		}
	}
}
