/*
 * Asks whether to locate the missing LAME encoder. The Locate button sets clickedOnLocate and
 * closes the dialog.
 */
using System;
using System.Windows.Forms;

namespace syriVo
{
	/// <summary>
	/// Tells that the LAME MP3 encoder was not found. The caller reads clickedOnLocate after
	/// ShowDialog to decide whether to ask for the encoder's location.
	/// </summary>
	public class PromptForLame : Form
	{
		private Label labelMessage;
		private Button buttonLocate;
		private Button buttonCancel;

		/// <summary>
		/// True only when the dialog was closed through the Locate button.
		/// </summary>
		public bool clickedOnLocate;

		public PromptForLame()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.buttonLocate = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(12, 12);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(296, 60);
			this.labelMessage.TabIndex = 0;
			this.labelMessage.Text = "The LAME MP3 encoder was not found. MP3 files cannot be written without it.\n\nDo you want to locate the encoder?";
			// 
			// buttonLocate
			// 
			this.buttonLocate.Location = new System.Drawing.Point(152, 84);
			this.buttonLocate.Name = "buttonLocate";
			this.buttonLocate.Size = new System.Drawing.Size(75, 25);
			this.buttonLocate.TabIndex = 1;
			this.buttonLocate.Text = "Locate...";
			this.buttonLocate.Click += new System.EventHandler(this.buttonLocate_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(233, 84);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// PromptForLame
			// 
			this.AcceptButton = this.buttonLocate;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(320, 121);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.buttonLocate);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PromptForLame";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "MP3 Encoder";
			this.ResumeLayout(false);
		}

		private void buttonLocate_Click(object sender, EventArgs e)
		{
			// The Locate button has no DialogResult, so ShowDialog returns Cancel here as it does
			// for the Cancel button. Only this flag tells the two buttons apart.
			clickedOnLocate = true;
			this.Close();
		}
	}
}
