using System;
using System.Drawing;
using System.Windows.Forms;

namespace zalbeLia
{
	/// <summary>
	/// Borderless one-line edit box laid over another control. Enter hands the text to
	/// FilterChars and closes; a FormatException from FilterChars keeps the box open for another
	/// try. Escape or a click outside (the box loses activation) calls MouseClickedOutside and
	/// closes.
	/// </summary>
	public class EnterStringBox : Form
	{
		protected TextBox fpsBox;
		/// <summary>
		/// Screen position and size of the box, applied when it loads.
		/// </summary>
		protected Point theLocation;
		protected Size theSize;
		/// <summary>
		/// Set once the box has decided how it closes, so the deactivation caused by closing
		/// does not count as a click outside.
		/// </summary>
		bool closing;

		public EnterStringBox()
		{
			InitializeComponent();
		}

		protected virtual void FilterChars()
		{
		}

		protected virtual void MouseClickedOutside()
		{
		}

		private void InitializeComponent()
		{
			this.fpsBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// fpsBox
			// 
			this.fpsBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpsBox.Name = "fpsBox";
			this.fpsBox.TabIndex = 0;
			this.fpsBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpsBox_KeyDown);
			// 
			// EnterStringBox
			// 
			this.Controls.Add(this.fpsBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "EnterStringBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.EnterStringBox_Load);
			this.Deactivate += new System.EventHandler(this.EnterStringBox_Deactivate);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void EnterStringBox_Load(object sender, EventArgs e)
		{
			this.Location = theLocation;
			this.Size = theSize;
			fpsBox.SelectAll();
		}

		private void fpsBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.SuppressKeyPress = true;
				try
				{
					FilterChars();
				}
				catch (FormatException)
				{
					fpsBox.SelectAll();
					return;
				}
				closing = true;
				this.Close();
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.SuppressKeyPress = true;
				CloseOutside();
			}
		}

		private void EnterStringBox_Deactivate(object sender, EventArgs e)
		{
			if (!closing)
				CloseOutside();
		}

		private void CloseOutside()
		{
			closing = true;
			MouseClickedOutside();
			this.Close();
		}
	}
}
