using System.Drawing;
using System.Windows.Forms;

namespace syriVo
{
	/// <summary>
	/// Shared look of the hosted tool windows, which paint their whole client area themselves.
	/// </summary>
	public static class ToolWindowUtils
	{
		/// <summary>
		/// Styles to turn on with SetStyle: all painting in the Paint handler, double buffered so
		/// a drag does not flicker, and a full repaint on every resize.
		/// </summary>
		public static ControlStyles GetStyle()
		{
			return ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw;
		}

		/// <summary>
		/// Dark grey behind the lanes and boxes; the light cursor line and coloured boxes stand out
		/// on it.
		/// </summary>
		public static Color GetBackgroundColor()
		{
			return Color.FromArgb(255, 56, 56, 60);
		}
	}
}
