/*
 * Asks the user for a frame rate in a modal dialog placed over an existing control. GetFps fills
 * the text box with the current value plus " Fps" and returns whatever the overridden hooks left
 * in fps. It throws if fps is still -1.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace zalbeLia
{
	public class CustomFpsBox : EnterStringBox
	{
		private System.ComponentModel.IContainer components;

		int existingFps;
		int fps = -1;
	
		public CustomFpsBox()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Parses the part before the first 'f' or 'F'. For example, "25 Fps" splits into "25 " and
		/// "ps", which gives 25, because Convert.ToInt32 accepts trailing spaces.
		/// </summary>
		protected override void FilterChars()
		{
			string separators = "fF";
			string[] fpsStrings;
			fpsStrings = fpsBox.Text.Split(separators.ToCharArray());
			fps = System.Convert.ToInt32(fpsStrings[0]);
		}

		/// <summary>
		/// Restores the starting value, so GetFps returns it unchanged.
		/// </summary>
		protected override void MouseClickedOutside()
		{
			fps = existingFps;
		}
	

		public static int GetFps(System.Windows.Forms.Control formParent, Control coveredControl, int existingFps)
		{
			using CustomFpsBox box = new CustomFpsBox();
			box.theLocation = formParent.PointToScreen(coveredControl.Location);
			box.theSize = coveredControl.Size;
			box.existingFps = existingFps;
			box.fpsBox.Text = existingFps.ToString() + " Fps";
			box.ShowDialog();
			
			if(box.fps == -1)
				throw new ApplicationException("No valid fps entered");

			return box.fps;
		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// fpsBox
			// 
			this.fpsBox.Size = new System.Drawing.Size(0, 20);
			// 
			// CustomFpsBox
			// 
			this.ClientSize = new System.Drawing.Size(0, 0);
			this.Name = "CustomFpsBox";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
