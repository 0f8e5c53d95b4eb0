using System;
using System.Drawing;
using System.Windows.Forms;
using NativeControlsInterop;

namespace syriVo
{
	/// <summary>
	/// Borderless tool window that a native docking pane hosts. Showing, moving and sizing are
	/// handed to the helper that HelperFactory picks for this form.
	/// </summary>
	public class SdkHostedForm : Form, ISDKHostedControl
	{
		private ISdkHostedControlHelper helper;

		public SdkHostedForm()
		{
			helper = HelperFactory.Create(this);
			FormBorderStyle = FormBorderStyle.None;
			ControlBox = false;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			BackColor = ToolWindowUtils.GetBackgroundColor();
		}

		/// <summary>
		/// Runs once the window exists: the threaded helper parents the window to the host here
		/// and releases the waiting ShowControl; the same-thread helper does nothing.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			helper.AdjustParent();
		}

		/// <summary>
		/// The pane gives the size through SetSize, so the designer size is not scaled to the font.
		/// Under Mono the font measures differently, and that scale would resize the form inside
		/// InitializeComponent, before its content exists. Child controls still scale.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, BoundsSpecified.None);
		}

		#region ISDKHostedControl Members
		public void ShowControl(IntPtr theParent)
		{
			helper.ShowControl(theParent);
		}

		public void SetLocation(Point p)
		{
			helper.SetLocation(p);
		}

		public void SetSize(Size s)
		{
			helper.SetSize(s);
		}
		#endregion
	}
}
