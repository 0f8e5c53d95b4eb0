/*
 * Declares a zoomable view with a time range on X, a vertical Top/Bottom span, zoom steps, and
 * scrolling that keeps the zoom level.
 */
using System.Windows.Forms;

namespace zalbeLia
{
	public interface IZoom
	{
		ITimeUnitSpan XRange {get; set;}
		double Top {get; set;}
		double Bottom {get; set;}
		void SetTopAndMaintainZoom(double top);
		void SetLeftAndMaintainZoom(ITimeUnit theTime);
		double TotalHeight {get;}
		void ZoomIn();
		void ZoomOut();
		void ZoomAll();
		double GetRelativeHeight(IChannelHeight chHeight);
		void RefreshParent();
	}
}
