/*
 * A WinForms control that shows an ITimePos as editable text next to a drop-down of its time
 * modes. Setting TheTime fills the combo and the text box. Leaving the text box parses the typed
 * text back into the time. Picking a combo entry makes that mode active, first asking for a frame
 * rate when the mode is named "Custom", and then refreshes both views. The combo's positions line
 * up with the list from GetTimeModes, so both sides rely on the same ordering.
 */
using System;
using System.ComponentModel;

using zalbeLia;

namespace zalbeLia
{
	public class TimeUnitBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label timeName;
		private System.Windows.Forms.Panel panel1;

		public string LabelText
		{
			get { return timeName.Text; }
			set { timeName.Text = value; }
		}

		private ITimePos theTime;
		public ITimePos TheTime
		{
			get { return theTime; }
			set
			{
				theTime = value;
				// A null time returns early, so the text box and combo keep whatever they showed
				// before.
				if(theTime == null) return;
				UpdateTimeModes();
				UpdateTime();
			}
		}

		private System.Windows.Forms.ComboBox comboModes;
		/// <summary>
		/// Set while the combo is being rebuilt, so the SelectedIndexChanged events raised by Clear
		/// and the SelectedIndex assignment do not reassign the time mode.
		/// </summary>
		private bool disableComboNotify;

		private void UpdateTimeModes()
		{
			disableComboNotify = true;
			comboModes.Items.Clear();
			foreach(ITimeMode tm in theTime.GetTimeModes())
			{
				// The active mode shows its text and every other mode shows its name.
				comboModes.Items.Add(tm.name == theTime.timeMode.name ? tm.text : tm.name);
			}
			comboModes.SelectedIndex = theTime.GetTimeModes().IndexOf(theTime.timeMode);
			disableComboNotify = false;
		}
		private void UpdateTime()
		{
			if(theTime == null) return;
			textBox1.Text = theTime.ToString();
		}

		public TimeUnitBox()
		{
			InitializeComponent();
		}

		#region Component Designer generated code

		private System.ComponentModel.Container components = null;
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

		private void InitializeComponent()
		{
			this.timeName = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.comboModes = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// timeName
			// 
			this.timeName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left))));
			this.timeName.AutoSize = true;
			this.timeName.BackColor = System.Drawing.Color.Transparent;
			this.timeName.Location = new System.Drawing.Point(3, 3);
			this.timeName.Name = "timeName";
			this.timeName.Size = new System.Drawing.Size(56, 16);
			this.timeName.TabIndex = 0;
			this.timeName.Text = "Time Unit:";
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.Color.Black;
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Right;
			this.textBox1.ForeColor = System.Drawing.Color.Lime;
			this.textBox1.Location = new System.Drawing.Point(133, 0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(67, 20);
			this.textBox1.TabIndex = 2;
			this.textBox1.Text = "timeBox";
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			// 
			// comboModes
			// 
			this.comboModes.BackColor = System.Drawing.Color.Black;
			this.comboModes.Dock = System.Windows.Forms.DockStyle.Right;
			this.comboModes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboModes.ForeColor = System.Drawing.Color.Lime;
			this.comboModes.Location = new System.Drawing.Point(203, 0);
			this.comboModes.MaxDropDownItems = 15;
			this.comboModes.Name = "comboModes";
			this.comboModes.Size = new System.Drawing.Size(96, 21);
			this.comboModes.TabIndex = 3;
			this.comboModes.SelectedIndexChanged += new System.EventHandler(this.comboModes_SelectedIndexChanged);
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(200, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(3, 24);
			this.panel1.TabIndex = 4;
			// 
			// TimeUnitBox
			// 
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.timeName);
			this.Controls.Add(this.comboModes);
			this.Name = "TimeUnitBox";
			this.Size = new System.Drawing.Size(299, 24);
			this.ResumeLayout(false);

		}
		#endregion

		private void textBox1_Leave(object sender, System.EventArgs e)
		{
			if(theTime == null) return;
			// Typed text is applied only when focus leaves the box.
			theTime.SetFromString(textBox1.Text);
		}

		private void comboModes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(disableComboNotify) return;
			// The selected index is used directly as a position in GetTimeModes. This relies on
			// UpdateTimeModes having added one item per mode, in the same order.
			ITimeMode tm = (ITimeMode)theTime.GetTimeModes()[comboModes.SelectedIndex];
			if(tm.name == "Custom")
			{
				// An ApplicationException from the frame-rate prompt cancels the switch. It skips
				// both the customFps assignment and the mode change.
				try{tm.customFps = CustomFpsBox.GetFps(this, comboModes, tm.customFps);}
				catch(ApplicationException)
				{
					// Rebuilding resets the selection to the mode theTime currently holds.
					UpdateTimeModes();
					return;
				}
			}
			theTime.timeMode = tm;
			UpdateTime();
			// Rebuilt after the change so the newly active entry shows its text.
			UpdateTimeModes();
		}
	}
}
