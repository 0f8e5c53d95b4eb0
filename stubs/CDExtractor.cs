// Stands in for the CD drive and the ripping engine of the native module, which is missing.
// A disc is a folder of WAV files, one per track, in name order (ordinal); the drive is that
// folder. The start program sets DiscFolder from its command line (`Sylenex.exe cdrip
// <disc-folder> [song files]`). Track lengths are read from each file's WAV header and are
// counted in sample frames. ExtractBatch copies the chosen tracks' WAV files to their target
// files; a track whose file cannot be read as a WAV file is reported as failed.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CDRipping
{
	public class CDExtractor
	{
		public class TrackId
		{
			public string drive;
			public int trackNumber;		// zero-based, in name order
		}

		public class Track
		{
			public string Path;
			public long Length;			// sample frames, 0 when the header cannot be read
			public int SampleRate;

			public double Seconds {
				get { return SampleRate > 0 ? (double) Length / SampleRate : 0; }
			}
		}

		public delegate void FinishedExtractingDelegate (int track, string filename, bool success);
		public delegate void FinishedExtractionDelegate ();

		public FinishedExtractingDelegate FinishedExtracting;
		public FinishedExtractionDelegate FinishedExtraction;

		/// <summary>
		/// The folder that is the disc in the drive; the start program sets it.
		/// </summary>
		public static string DiscFolder;

		/// <summary>
		/// The tracks of the drive opened last with CDOpen, in name order.
		/// </summary>
		public List <Track> Tracks = new List <Track> ();

		/// <summary>
		/// True from the moment TracksToImport is given until ExtractBatch has written the batch.
		/// </summary>
		public volatile bool Busy;

		/// <summary>
		/// What the last or running batch did, for the dialog's status line.
		/// </summary>
		public volatile string Status = "";

		Dictionary <int, string> tracksToImport = new Dictionary <int, string> ();

		/// <summary>
		/// Track index (zero-based) to the file it is written to by the next ExtractBatch.
		/// </summary>
		public Dictionary <int, string> TracksToImport {
			get { return tracksToImport; }
			set {
				tracksToImport = value;
				Busy = true;
			}
		}

		/// <summary>
		/// A path naming one of the WAV files of an existing folder gives that folder as the drive
		/// and the file's place in name order as the track; anything else gives null.
		/// </summary>
		public static TrackId GetTrackFromPath (string filePath)
		{
			string fullPath = Path.GetFullPath (filePath);
			List <string> files = DiscFiles (Path.GetDirectoryName (fullPath));
			if (files == null)
				return null;
			int index = files.IndexOf (fullPath);
			if (index < 0)
				return null;
			TrackId track = new TrackId ();
			track.drive = Path.GetDirectoryName (fullPath);
			track.trackNumber = index;
			return track;
		}

		/// <summary>
		/// Reads the disc in the drive. False (and no tracks) when the folder is missing or holds
		/// no WAV files.
		/// </summary>
		public bool CDOpen (string drive)
		{
			List <Track> tracks = new List <Track> ();
			List <string> files = drive == null ? null : DiscFiles (Path.GetFullPath (drive));
			if (files != null) {
				foreach (string file in files) {
					Track track = new Track ();
					track.Path = file;
					ReadWav (file, out track.Length, out track.SampleRate);
					tracks.Add (track);
				}
			}
			Tracks = tracks;
			return tracks.Count > 0;
		}

		/// <summary>
		/// The length of a track file in sample frames, 0 when it cannot be read.
		/// </summary>
		public long GetTrackLength (string filePath)
		{
			long length;
			int sampleRate;
			ReadWav (filePath, out length, out sampleRate);
			return length;
		}

		/// <summary>
		/// Runs on a worker thread. Writes every track of TracksToImport to its file, reporting each
		/// through FinishedExtracting, then calls FinishedExtraction.
		/// </summary>
		public void ExtractBatch ()
		{
			List <Track> disc = Tracks;
			int failed = 0;
			foreach (KeyValuePair <int, string> entry in tracksToImport) {
				Status = "Writing track " + (entry.Key + 1) + "...";
				bool success = CopyTrack (disc, entry.Key, entry.Value);
				if (!success)
					failed++;
				FinishedExtracting (entry.Key, entry.Value, success);
			}
			if (failed > 0)
				Status = failed + " of " + tracksToImport.Count + " track(s) could not be read.";
			else
				Status = "Wrote " + tracksToImport.Count + " track(s).";
			Busy = false;
			FinishedExtraction ();
		}

		static bool CopyTrack (List <Track> disc, int track, string target)
		{
			long length;
			int sampleRate;
			if (track < 0 || track >= disc.Count || !ReadWav (disc [track].Path, out length, out sampleRate))
				return false;
			try {
				File.Copy (disc [track].Path, target, true);
				return true;
			} catch (IOException) {
			} catch (UnauthorizedAccessException) {
			}
			return false;
		}

		static List <string> DiscFiles (string folder)
		{
			if (!Directory.Exists (folder))
				return null;
			List <string> files = new List <string> ();
			foreach (string file in Directory.GetFiles (folder)) {
				if (string.Equals (Path.GetExtension (file), ".wav", StringComparison.OrdinalIgnoreCase))
					files.Add (Path.GetFullPath (file));
			}
			files.Sort (StringComparer.Ordinal);
			return files;
		}

		/// <summary>
		/// Reads the RIFF/WAVE header: sample rate from "fmt ", frames from the size of "data".
		/// </summary>
		static bool ReadWav (string path, out long frames, out int sampleRate)
		{
			frames = 0;
			sampleRate = 0;
			try {
				using (BinaryReader reader = new BinaryReader (File.OpenRead (path))) {
					Stream stream = reader.BaseStream;
					if (ChunkId (reader) != "RIFF")
						return false;
					reader.ReadUInt32 ();
					if (ChunkId (reader) != "WAVE")
						return false;
					int blockAlign = 0;
					while (stream.Position + 8 <= stream.Length) {
						string id = ChunkId (reader);
						long size = reader.ReadUInt32 ();
						long next = stream.Position + size + (size & 1);
						if (id == "fmt ") {
							reader.ReadInt16 ();
							reader.ReadInt16 ();
							sampleRate = reader.ReadInt32 ();
							reader.ReadInt32 ();
							blockAlign = reader.ReadInt16 ();
						} else if (id == "data") {
							if (sampleRate <= 0 || blockAlign <= 0)
								return false;
							frames = Math.Min (size, stream.Length - stream.Position) / blockAlign;
							return true;
						}
						stream.Position = next;
					}
				}
			} catch (IOException) {
			} catch (UnauthorizedAccessException) {
			}
			return false;
		}

		static string ChunkId (BinaryReader reader)
		{
			return Encoding.ASCII.GetString (reader.ReadBytes (4));
		}
	}
}
