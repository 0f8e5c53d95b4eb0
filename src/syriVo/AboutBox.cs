/*
 * Builds a fixed-size About dialog whose scrolling text comes from the running assembly's name and
 * version. OK is both the Accept and the Cancel button, so Enter and Escape both close the dialog
 * with OK.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using WELDAZO.Tools.ScrollerAbout;

namespace syriVo
{
	/// <summary>
	/// About dialog: the program's name and version, taken from the assembly, scroll in a
	/// ctlScrollAbout. Help opens the about topic through Module1.AboutBox_ShowHelp.
	/// </summary>
	public class AboutBox : Form
	{
		private ctlScrollAbout scroller;
		private Button buttonHelp;
		private Button buttonOk;

		public AboutBox()
		{
			// Must run first: it creates scroller, which the next lines use.
			InitializeComponent();
			AssemblyName name = Assembly.GetExecutingAssembly().GetName();
			this.Text = "About " + name.Name;
			scroller.AddDisplayText(name.Name, "Tahoma", 14, FontStyle.Bold, SystemBrushes.ControlText);
			scroller.AddDisplayText("Version " + name.Version.ToString(), "Tahoma", 10, FontStyle.Regular, SystemBrushes.ControlText);
			scroller.StartScrolling();
		}

		private void InitializeComponent()
		{
			this.scroller = new WELDAZO.Tools.ScrollerAbout.ctlScrollAbout();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// scroller
			// 
			this.scroller.Location = new System.Drawing.Point(12, 12);
			this.scroller.Name = "scroller";
			this.scroller.Size = new System.Drawing.Size(296, 160);
			this.scroller.TabIndex = 0;
			// 
			// buttonHelp
			// 
			this.buttonHelp.Location = new System.Drawing.Point(12, 184);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(75, 25);
			this.buttonHelp.TabIndex = 2;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(233, 184);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 25);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "OK";
			// 
			// AboutBox
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonOk;
			this.ClientSize = new System.Drawing.Size(320, 221);
			this.Controls.Add(this.scroller);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			Module1.AboutBox_ShowHelp(this);
		}
	}
}
