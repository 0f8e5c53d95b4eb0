using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CDRipping
{
	/// <summary>
	/// Lists the tracks of the disc with their lengths. The ticked tracks are saved as WAV files or
	/// imported into the song through ImportSelected, which the Controller sets.
	/// </summary>
	public class CDRipperDialog : Form
	{
		public delegate void ImportSelectedDelegate (bool importIntoSylenex);

		/// <summary>
		/// Called by "Save as WAV" (false) and "Import into song" (true).
		/// </summary>
		public ImportSelectedDelegate ImportSelected;

		CDExtractor extractor;
		bool autoOpenCD;
		bool discOpen;
		// The extractor's status last shown; the status line follows it only when it changes.
		string shownStatus;

		public CDRipperDialog ()
		{
			InitializeComponent ();
		}

		public void Init (CDExtractor extractor)
		{
			this.extractor = extractor;
		}

		public void ReInitialize ()
		{
			shownStatus = extractor.Status;
			statusLabel.Text = discOpen ? DiscDescription () : "No disc opened.";
			UpdateVisualControls ();
		}

		/// <summary>
		/// Setting it true opens the drive (CDExtractor.DiscFolder) and lists its tracks.
		/// </summary>
		public bool AutoOpenCD {
			get { return autoOpenCD; }
			set {
				autoOpenCD = value;
				if (value)
					OpenCD ();
			}
		}

		void OpenCD ()
		{
			discOpen = extractor.CDOpen (CDExtractor.DiscFolder);
			trackList.BeginUpdate ();
			trackList.Items.Clear ();
			for (int i = 0; i < extractor.Tracks.Count; i++) {
				CDExtractor.Track track = extractor.Tracks [i];
				trackList.Items.Add (new ListViewItem (new string[] {
					"Track " + (i + 1),
					FormatLength (track),
					System.IO.Path.GetFileName (track.Path)}));
			}
			trackList.EndUpdate ();
			shownStatus = extractor.Status;
			statusLabel.Text = discOpen ? DiscDescription () : "No disc in the drive (" + CDExtractor.DiscFolder + ").";
			UpdateVisualControls ();
		}

		string DiscDescription ()
		{
			return extractor.Tracks.Count + " track(s) on " + CDExtractor.DiscFolder + ". Tick the tracks to rip.";
		}

		static string FormatLength (CDExtractor.Track track)
		{
			int seconds = (int) Math.Round (track.Seconds);
			return string.Format ("{0}:{1:00}", seconds / 60, seconds % 60);
		}

		/// <summary>
		/// Zero-based indices of the ticked tracks, in track order.
		/// </summary>
		public List <int> GetSelectedTracks ()
		{
			List <int> tracks = new List <int> ();
			foreach (ListViewItem item in trackList.Items) {
				if (item.Checked)
					tracks.Add (item.Index);
			}
			return tracks;
		}

		/// <summary>
		/// Asks where to save, proposing filename. False when cancelled; otherwise filename is the
		/// path the user chose.
		/// </summary>
		public bool GetSaveFilename (ref string filename)
		{
			using (SaveFileDialog dialog = new SaveFileDialog ()) {
				dialog.FileName = filename;
				dialog.DefaultExt = "wav";
				dialog.Filter = "WAV files (*.wav)|*.wav|All files (*.*)|*.*";
				if (dialog.ShowDialog (this) != DialogResult.OK)
					return false;
				filename = dialog.FileName;
				return true;
			}
		}

		/// <summary>
		/// Shows the extractor's progress and allows ripping only while a disc is open and no batch
		/// is running. The timer calls it too, so a batch's result shows once it is done.
		/// </summary>
		public void UpdateVisualControls ()
		{
			if (extractor.Status != shownStatus) {
				shownStatus = extractor.Status;
				statusLabel.Text = shownStatus;
			}
			saveButton.Enabled = discOpen && !extractor.Busy;
			importButton.Enabled = discOpen && !extractor.Busy;
		}

		void saveButton_Click (object sender, EventArgs e)
		{
			if (ImportSelected != null)
				ImportSelected (false);
			UpdateVisualControls ();
		}

		void importButton_Click (object sender, EventArgs e)
		{
			if (ImportSelected != null)
				ImportSelected (true);
			UpdateVisualControls ();
		}

		void closeButton_Click (object sender, EventArgs e)
		{
			Close ();
		}

		void statusTimer_Tick (object sender, EventArgs e)
		{
			UpdateVisualControls ();
		}

		/// <summary>
		/// The running batch reports to this dialog, so it stays open until the batch is done.
		/// </summary>
		protected override void OnFormClosing (FormClosingEventArgs e)
		{
			if (extractor != null && extractor.Busy)
				e.Cancel = true;
			base.OnFormClosing (e);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
				components.Dispose ();
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			this.trackList = new ListView ();
			this.trackColumn = new ColumnHeader ();
			this.lengthColumn = new ColumnHeader ();
			this.fileColumn = new ColumnHeader ();
			this.saveButton = new Button ();
			this.importButton = new Button ();
			this.closeButton = new Button ();
			this.statusLabel = new Label ();
			this.statusTimer = new Timer (this.components);
			this.SuspendLayout ();
			//
			// trackList
			//
			this.trackList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.trackList.CheckBoxes = true;
			this.trackList.Columns.AddRange (new ColumnHeader[] {this.trackColumn, this.lengthColumn, this.fileColumn});
			this.trackList.FullRowSelect = true;
			this.trackList.Location = new Point (12, 12);
			this.trackList.Name = "trackList";
			this.trackList.Size = new Size (400, 200);
			this.trackList.TabIndex = 0;
			this.trackList.View = View.Details;
			this.trackColumn.Text = "Track";
			this.trackColumn.Width = 100;
			this.lengthColumn.Text = "Length";
			this.lengthColumn.TextAlign = HorizontalAlignment.Right;
			this.lengthColumn.Width = 70;
			this.fileColumn.Text = "File";
			this.fileColumn.Width = 200;
			//
			// saveButton
			//
			this.saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.saveButton.Location = new Point (12, 222);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new Size (110, 25);
			this.saveButton.TabIndex = 1;
			this.saveButton.Text = "Save as WAV...";
			this.saveButton.Click += new EventHandler (this.saveButton_Click);
			//
			// importButton
			//
			this.importButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.importButton.Location = new Point (128, 222);
			this.importButton.Name = "importButton";
			this.importButton.Size = new Size (110, 25);
			this.importButton.TabIndex = 2;
			this.importButton.Text = "Import into song";
			this.importButton.Click += new EventHandler (this.importButton_Click);
			//
			// closeButton
			//
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.closeButton.Location = new Point (337, 222);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new Size (75, 25);
			this.closeButton.TabIndex = 3;
			this.closeButton.Text = "Close";
			this.closeButton.Click += new EventHandler (this.closeButton_Click);
			//
			// statusLabel
			//
			this.statusLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.statusLabel.BorderStyle = BorderStyle.Fixed3D;
			this.statusLabel.Location = new Point (12, 256);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new Size (400, 20);
			this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// statusTimer
			//
			this.statusTimer.Enabled = true;
			this.statusTimer.Interval = 250;
			this.statusTimer.Tick += new EventHandler (this.statusTimer_Tick);
			//
			// CDRipperDialog
			//
			this.CancelButton = this.closeButton;
			this.ClientSize = new Size (424, 286);
			this.Controls.Add (this.trackList);
			this.Controls.Add (this.saveButton);
			this.Controls.Add (this.importButton);
			this.Controls.Add (this.closeButton);
			this.Controls.Add (this.statusLabel);
			this.MinimumSize = new Size (360, 200);
			this.Name = "CDRipperDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Audio CD";
			this.ResumeLayout (false);
		}

		private System.ComponentModel.IContainer components;
		private ListView trackList;
		private ColumnHeader trackColumn;
		private ColumnHeader lengthColumn;
		private ColumnHeader fileColumn;
		private Button saveButton;
		private Button importButton;
		private Button closeButton;
		private Label statusLabel;
		private Timer statusTimer;
	}
}
