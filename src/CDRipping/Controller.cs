/*
 * Rips audio CD tracks to WAV files through one shared instance that owns a single extractor and
 * at most one ripper dialog at a time. A selection in the dialog, or a file path that names a
 * track, becomes a map from track number to target filename. The extraction then runs on a new
 * thread. The extractor calls back after each file and at the end of each batch, and those
 * callbacks reach the dialog through Invoke or BeginInvoke. Paths that arrive while a batch is
 * running are queued, and the next one starts only after a batch ends with no error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace CDRipping
{
	public class Controller
	{
		private static Controller _instance;

		CDExtractor extractor;
		CDRipperDialog cdDialog;

		public FileCreatedDelegate OnFileCreated;
		public ImportTrackDelegate OnImportTrack;
		bool anyExtractionError;

		bool extracting;
		Queue <string> queuedTracks = new Queue <string> ();
		public string BasePath = "";

		IWin32Window parentWindow;
		public IWin32Window ParentWindow {
			get { return parentWindow; }
			set { parentWindow = value; }
		}

		public bool Testing;

		private Controller ()
		{
			extractor = new CDExtractor ();
			extractor.FinishedExtracting = OnFinishedExtracting;
			extractor.FinishedExtraction = OnFinishedExtraction;
		}

		public static Controller Instance ()
		{
			if (_instance == null)
				_instance = new Controller ();
			return _instance;
		}

		delegate void VoidDelegate ();
		bool importingIntoSylenex;

		/// <summary>
		/// Runs once per finished track and notifies listeners of the file. When importing, a
		/// successful track is imported synchronously through the dialog before a UI refresh is
		/// posted. Any failed track marks the whole batch as errored.
		/// </summary>
		void OnFinishedExtracting (int track, string filename, bool success)
		{
			OnFileCreated (filename);
			if (success && importingIntoSylenex) {
				if (OnImportTrack != null)
					cdDialog.Invoke (OnImportTrack, new object[]{filename});
				cdDialog.BeginInvoke (new VoidDelegate (cdDialog.UpdateVisualControls));
			}

			if (!success) {
				anyExtractionError = true;
			}

		}

		/// <summary>
		/// After a clean batch, either starts the next queued path or closes the dialog unless
		/// Testing is set. This happens under the same lock that EnqueueIsAlreadyExtracting uses,
		/// so a path cannot be queued between the check and the flag reset. After an error, queued
		/// paths stay queued.
		/// </summary>
		void OnFinishedExtraction ()
		{
			if (!anyExtractionError) {
				lock (this) {
					if (queuedTracks.Count > 0) {
						cdDialog.BeginInvoke (new AutoImportDelegate (AutoImportFile), queuedTracks.Dequeue ());
					} else if (!Testing) {
						cdDialog.BeginInvoke (new VoidDelegate (cdDialog.Close));
					}
					extracting = false;
				}
			} else {
				extracting = false;
			}
		}

		/// <summary>
		/// A true result means the path was queued for later; a false result means nothing was
		/// queued.
		/// </summary>
		public bool EnqueueIsAlreadyExtracting (string filePath)
		{
			bool result;
			lock (this) {
				if (extracting)
					queuedTracks.Enqueue (filePath);
				result = extracting;
			}
			return result;
		}

		public void Show ()
		{
			Show (true);
		}

		public void Show (bool autoOpen)
		{
			if (cdDialog == null) {
				cdDialog = new CDRipperDialog ();
				cdDialog.ImportSelected = ImportSelected;
				cdDialog.Init (extractor);
				cdDialog.Disposed += new EventHandler (cdDialog_Disposed);
			}

			cdDialog.ReInitialize ();
			if (!cdDialog.Visible) {
				if (Testing) {
					Application.Run (cdDialog);
				} else {
					cdDialog.Show (ParentWindow);
				}
			}
			if (!Testing) {
				cdDialog.AutoOpenCD = autoOpen;
			}
		}

		/// <summary>
		/// Clearing the field lets Show build a fresh dialog after this one is disposed.
		/// </summary>
		void cdDialog_Disposed (object sender, EventArgs e)
		{
			cdDialog = null;
		}

		delegate void AutoImportDelegate (string filename);

		public void AutoImportFile (string filePath)
		{
			CDExtractor.TrackId track = CDExtractor.GetTrackFromPath (filePath);
			if (track == null)
				return;

			Show (false);
			// If the drive cannot be opened, the request is dropped, though the dialog is already
			// shown.
			if (!extractor.CDOpen (track.drive))
				return;

			List <int> list = new List <int> ();
			list.Add (track.trackNumber);
			ImportSelected (true, list);
		}

		/// <summary>
		/// For example, if the base splits into "track" and ".wav", order 3 gives "track3.wav",
		/// then "track3_1.wav", "track3_2.wav" and so on until the name is unused.
		/// </summary>
		string InventNewFilename (string basename, int order)
		{
			string filename = FileNames.RemoveExtension (basename) + order + FileNames.GetExtension (basename);
			int counter = 1;
			while (File.Exists (filename)) {
				filename = FileNames.RemoveExtension (basename) + order + "_" + (counter++) + FileNames.GetExtension (basename);
			}
			return filename;
		}

		void ImportSelected (bool importIntoSylenex)
		{
			ImportSelected (importIntoSylenex, cdDialog.GetSelectedTracks ());
		}

		void ImportSelected (bool importIntoSylenex, List <int> tracksToImport)
		{
			// This is set before the empty check, so it is updated even when nothing is extracted.
			this.importingIntoSylenex = importIntoSylenex;

			if (tracksToImport.Count <= 0) {
				return;
			}

			bool multipleTracks = tracksToImport.Count > 1;
			string filename = "";

			if (!importIntoSylenex) {
				if (!multipleTracks) {
						// Track indices are zero-based, so index 0 gives "track01.wav".
						int track = tracksToImport [0] + 1;
						filename = string.Format ("track{0:00}.wav", track);
				} else {
					filename = "track.wav";
				}

				if (!cdDialog.GetSaveFilename (ref filename))
					return;
			}

			Dictionary <int, string> tracksToImportWithFilenames = new Dictionary <int, string> ();
			foreach (int track in tracksToImport) {
				string trackFilename;
				if (!importIntoSylenex) {
					if (multipleTracks) {
						trackFilename = InventNewFilename (filename, track + 1);
					} else
						trackFilename = filename;
				} else {
					trackFilename = InventNewFilename (BasePath + "AudioCDTrack.wav", track + 1);
				}
				tracksToImportWithFilenames.Add (track, trackFilename);
			}
			extractor.TracksToImport = tracksToImportWithFilenames;

			// The flags are reset before the thread starts so that callbacks from this batch begin
			// from a clean state.
			anyExtractionError = false;
			extracting = true;
			Thread thread = new Thread (new ThreadStart (extractor.ExtractBatch));
			thread.Start ();
		}

		public delegate void FileCreatedDelegate (string filename);
		public delegate void ImportTrackDelegate (string filename);
		
		public long GetTrackLength (string filePath)
		{
			// Returns 0 during a batch instead of querying the extractor.
			if (extracting)
				return 0;

			return extractor.GetTrackLength (filePath);
		}
	}
}
