/*
 * Builds a question dialog with either Yes and No buttons or a single OK button, plus a check box.
 * Setting Mode switches which buttons show and which answers Enter and Escape give. After
 * ShowDialog the caller reads Result and DoNotAskAgain.
 */
using System;
using System.Windows.Forms;

namespace syriVo
{
	/// <summary>
	/// A question with a "Do not ask again" check box. Mode chooses the buttons; the clicked
	/// button becomes Result (closing through the title bar gives Cancel).
	/// </summary>
	public class AskMessage : Form
	{
		public enum BoxMode
		{
			OK,
			YesNo
		}

		private Label labelMessage;
		private CheckBox checkDoNotAskAgain;
		private Button buttonYes;
		private Button buttonNo;
		private Button buttonOk;
		private BoxMode mode;

		public AskMessage(string message)
		{
			InitializeComponent();
			labelMessage.Text = message;
			// Set only after InitializeComponent, because the setter touches the buttons. OK and
			// No share one position, so the setter keeps only one of them visible.
			Mode = BoxMode.OK;
		}

		/// <summary>
		/// OK shows only the OK button; YesNo shows Yes and No, with No as the Escape answer.
		/// </summary>
		public BoxMode Mode
		{
			get { return mode; }
			set
			{
				mode = value;
				bool yesNo = mode == BoxMode.YesNo;
				buttonYes.Visible = yesNo;
				buttonNo.Visible = yesNo;
				buttonOk.Visible = !yesNo;
				this.AcceptButton = yesNo ? buttonYes : buttonOk;
				this.CancelButton = yesNo ? buttonNo : buttonOk;
			}
		}

		public DialogResult Result
		{
			get { return this.DialogResult; }
		}

		public bool DoNotAskAgain
		{
			get { return checkDoNotAskAgain.Checked; }
		}

		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.checkDoNotAskAgain = new System.Windows.Forms.CheckBox();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(12, 12);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(296, 48);
			this.labelMessage.TabIndex = 0;
			// 
			// checkDoNotAskAgain
			// 
			this.checkDoNotAskAgain.Location = new System.Drawing.Point(12, 66);
			this.checkDoNotAskAgain.Name = "checkDoNotAskAgain";
			this.checkDoNotAskAgain.Size = new System.Drawing.Size(200, 20);
			this.checkDoNotAskAgain.TabIndex = 4;
			this.checkDoNotAskAgain.Text = "Do not ask again";
			// 
			// buttonYes
			// 
			this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.buttonYes.Location = new System.Drawing.Point(152, 94);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(75, 25);
			this.buttonYes.TabIndex = 1;
			this.buttonYes.Text = "Yes";
			// 
			// buttonNo
			// 
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.buttonNo.Location = new System.Drawing.Point(233, 94);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(75, 25);
			this.buttonNo.TabIndex = 2;
			this.buttonNo.Text = "No";
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(233, 94);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 25);
			this.buttonOk.TabIndex = 3;
			this.buttonOk.Text = "OK";
			// 
			// AskMessage
			// 
			this.ClientSize = new System.Drawing.Size(320, 131);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.checkDoNotAskAgain);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AskMessage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
