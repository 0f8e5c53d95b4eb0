/*
 * A modal dialog that edits an InsertInfo object handed in by the caller. On Load it fills the
 * check boxes, radio buttons, edit-mode combo and time boxes from that object. GoInsert writes the
 * option controls back into the same object, sets success and closes the form. The Insert button
 * and the autoStart path both go through GoInsert, while Cancel closes without writing anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace zalbeLia
{
	public class InsertDialog : FormWithShadow
	{
		#region Windows Form Designer generated code
		private RadioButton applyToSelectedTracks;
		private RadioButton applyToAllTracks;
		private GroupBox groupBox1;
		CheckBox moveMarkers;
		CheckBox moveTempoChanges;
		Button button1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components;
		#endregion
		TimeUnitBox timeFrom;
		private GroupBox insertWhatGroup;
		private ComboBox comboEditMode;
		private RadioButton insertClipboardData;
		private RadioButton insertSilence;
		private Button buttonCancel;
		TimeUnitBox timeLength;
		/// <summary>
		/// Shared with the caller. Results reach the caller only through this reference, so it must
		/// be non-null before Load runs.
		/// </summary>
		InsertInfo insertInfo;

		public InsertDialog(InsertInfo insertInfo)
		{
			this.insertInfo = insertInfo;
			InitializeComponent();
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.applyToSelectedTracks = new System.Windows.Forms.RadioButton();
			this.applyToAllTracks = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.moveMarkers = new System.Windows.Forms.CheckBox();
			this.moveTempoChanges = new System.Windows.Forms.CheckBox();
			this.button1 = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.timeFrom = new zalbeLia.TimeUnitBox();
			this.timeLength = new zalbeLia.TimeUnitBox();
			this.insertWhatGroup = new System.Windows.Forms.GroupBox();
			this.insertClipboardData = new System.Windows.Forms.RadioButton();
			this.insertSilence = new System.Windows.Forms.RadioButton();
			this.comboEditMode = new System.Windows.Forms.ComboBox();
			this.groupBox1.SuspendLayout();
			this.insertWhatGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// applyToSelectedTracks
			// 
			this.applyToSelectedTracks.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.applyToSelectedTracks.Location = new System.Drawing.Point(12, 24);
			this.applyToSelectedTracks.Name = "applyToSelectedTracks";
			this.applyToSelectedTracks.Size = new System.Drawing.Size(126, 19);
			this.applyToSelectedTracks.TabIndex = 0;
			this.applyToSelectedTracks.Text = "Selected tracks";
			// 
			// applyToAllTracks
			// 
			this.applyToAllTracks.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.applyToAllTracks.Location = new System.Drawing.Point(12, 49);
			this.applyToAllTracks.Name = "applyToAllTracks";
			this.applyToAllTracks.Size = new System.Drawing.Size(100, 18);
			this.applyToAllTracks.TabIndex = 1;
			this.applyToAllTracks.Text = "All tracks";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.applyToSelectedTracks);
			this.groupBox1.Controls.Add(this.applyToAllTracks);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 64);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(155, 80);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Apply To";
			// 
			// moveMarkers
			// 
			this.moveMarkers.BackColor = System.Drawing.SystemColors.Window;
			this.moveMarkers.Checked = true;
			this.moveMarkers.CheckState = System.Windows.Forms.CheckState.Checked;
			this.moveMarkers.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.moveMarkers.Location = new System.Drawing.Point(11, 147);
			this.moveMarkers.Name = "moveMarkers";
			this.moveMarkers.Size = new System.Drawing.Size(135, 23);
			this.moveMarkers.TabIndex = 3;
			this.moveMarkers.Text = "Move Markers";
			this.moveMarkers.UseVisualStyleBackColor = false;
			// 
			// moveTempoChanges
			// 
			this.moveTempoChanges.BackColor = System.Drawing.SystemColors.Window;
			this.moveTempoChanges.Checked = true;
			this.moveTempoChanges.CheckState = System.Windows.Forms.CheckState.Checked;
			this.moveTempoChanges.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.moveTempoChanges.Location = new System.Drawing.Point(11, 172);
			this.moveTempoChanges.Name = "moveTempoChanges";
			this.moveTempoChanges.Size = new System.Drawing.Size(167, 23);
			this.moveTempoChanges.TabIndex = 4;
			this.moveTempoChanges.Text = "Move Tempo changes";
			this.moveTempoChanges.UseVisualStyleBackColor = false;
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(297, 232);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(63, 25);
			this.button1.TabIndex = 0;
			this.button1.Text = "Insert";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(224, 231);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(63, 25);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// timeFrom
			// 
			this.timeFrom.LabelText = "From:";
			this.timeFrom.Location = new System.Drawing.Point(3, 5);
			this.timeFrom.Name = "timeFrom";
			this.timeFrom.Size = new System.Drawing.Size(232, 25);
			this.timeFrom.TabIndex = 7;
			this.timeFrom.TheTime = null;
			// 
			// timeLength
			// 
			this.timeLength.LabelText = "Length:";
			this.timeLength.Location = new System.Drawing.Point(3, 33);
			this.timeLength.Name = "timeLength";
			this.timeLength.Size = new System.Drawing.Size(232, 25);
			this.timeLength.TabIndex = 8;
			this.timeLength.TheTime = null;
			// 
			// insertWhatGroup
			// 
			this.insertWhatGroup.BackColor = System.Drawing.SystemColors.Window;
			this.insertWhatGroup.Controls.Add(this.insertClipboardData);
			this.insertWhatGroup.Controls.Add(this.insertSilence);
			this.insertWhatGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.insertWhatGroup.ForeColor = System.Drawing.Color.Black;
			this.insertWhatGroup.Location = new System.Drawing.Point(169, 64);
			this.insertWhatGroup.Name = "insertWhatGroup";
			this.insertWhatGroup.Size = new System.Drawing.Size(191, 80);
			this.insertWhatGroup.TabIndex = 9;
			this.insertWhatGroup.TabStop = false;
			this.insertWhatGroup.Text = "Insert";
			// 
			// insertClipboardData
			// 
			this.insertClipboardData.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.insertClipboardData.Location = new System.Drawing.Point(12, 24);
			this.insertClipboardData.Name = "insertClipboardData";
			this.insertClipboardData.Size = new System.Drawing.Size(173, 19);
			this.insertClipboardData.TabIndex = 0;
			this.insertClipboardData.Text = "Data copied to clipboard";
			// 
			// insertSilence
			// 
			this.insertSilence.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.insertSilence.Location = new System.Drawing.Point(12, 49);
			this.insertSilence.Name = "insertSilence";
			this.insertSilence.Size = new System.Drawing.Size(100, 18);
			this.insertSilence.TabIndex = 1;
			this.insertSilence.Text = "Silence";
			// 
			// comboEditMode
			// 
			this.comboEditMode.BackColor = System.Drawing.Color.Black;
			this.comboEditMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboEditMode.ForeColor = System.Drawing.Color.Lime;
			this.comboEditMode.ItemHeight = 16;
			this.comboEditMode.Items.AddRange(new object[] {
            "Non destructive (does not modify wave files)",
            "Destructive (modifies wave files)"});
			this.comboEditMode.Location = new System.Drawing.Point(10, 202);
			this.comboEditMode.Name = "comboEditMode";
			this.comboEditMode.Size = new System.Drawing.Size(277, 24);
			this.comboEditMode.TabIndex = 10;
			// 
			// InsertDialog
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(371, 268);
			this.Controls.Add(this.comboEditMode);
			this.Controls.Add(this.insertWhatGroup);
			this.Controls.Add(this.timeLength);
			this.Controls.Add(this.timeFrom);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.moveTempoChanges);
			this.Controls.Add(this.moveMarkers);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InsertDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Insert empty space into song";
			this.Load += new System.EventHandler(this.InsertDialog_Load);
			this.groupBox1.ResumeLayout(false);
			this.insertWhatGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void InsertDialog_Load(object sender, EventArgs e)
		{
			moveMarkers.Checked = this.insertInfo.moveMarkers;
			moveTempoChanges.Checked = this.insertInfo.moveRithmChanges;

			// The second radio is set as the negation of the first, so exactly one of the pair
			// ends up checked whatever the flag holds.
			applyToSelectedTracks.Checked = !this.insertInfo.applyToAllTracks;
			applyToAllTracks.Checked = !applyToSelectedTracks.Checked;

			// When the group is hidden, the clipboard option is also unchecked, so silence is
			// inserted.
			insertWhatGroup.Visible = this.insertInfo.askInsertFromClipboard;
			insertClipboardData.Checked = this.insertInfo.askInsertFromClipboard;
			insertSilence.Checked = !insertClipboardData.Checked;
			// Index 1 is the destructive entry. It is preselected only when a clipboard insert is
			// offered.
			comboEditMode.SelectedIndex = this.insertInfo.askInsertFromClipboard ? 1 : 0;

			timeFrom.TheTime = this.insertInfo.start;
			timeLength.TheTime = this.insertInfo.length;
			// Runs only after every control has been filled from insertInfo, because GoInsert
			// reads the values back from the controls. The form then closes from Load without
			// waiting for input.
			if (insertInfo.autoStart)
			{
				GoInsert();
			}
		}

		void GoInsert()
		{
			// Set only here. Closing through Cancel leaves success as the caller passed it.
			insertInfo.success = true;
			insertInfo.applyToAllTracks = applyToAllTracks.Checked;
			insertInfo.moveRithmChanges = moveTempoChanges.Checked;
			insertInfo.moveMarkers = moveMarkers.Checked;
			// Only index 1 means destructive. Index 0, or no selection (-1), both give false.
			insertInfo.editModeDestructive = comboEditMode.SelectedIndex == 1;
			insertInfo.insertFromClipboard = insertClipboardData.Checked;
			this.Close();
		}

		/// <summary>
		/// Shares GoInsert with the autoStart path, so both record the same fields.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			GoInsert();
		}

	}
}
