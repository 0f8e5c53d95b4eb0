// Stands in for the native CD importer record (syleNex::CDImporter) and for the native half of
// CDImporter_ShowRippingWindow: before the managed ripping window is shown, the native program
// joined the Controller to the song and to its main window. The record carries nothing here.

using System;
using System.IO;

namespace syleNex
{
	internal struct CDImporter
	{
	}
}

unsafe partial class Module1
{
	/// <summary>
	/// Ripped files are reported on the console; imported ones become audio tracks of the song
	/// and are kept in the temp folder's "Sylenex" folder.
	/// </summary>
	internal static unsafe void CDImporter_Prepare (syleNex.CDImporter* nativeUnmanaged)
	{
		CDRipping.Controller controller = CDRipping.Controller.Instance ();
		controller.OnFileCreated = delegate (string filename) {
			Console.WriteLine ("CD track file: " + filename);
		};
		controller.OnImportTrack = delegate (string filename) {
			zalbeLia.sylenex.Instance.Song.AddAudioTrack (filename);
		};
		string basePath = Path.Combine (Path.GetTempPath (), "Sylenex") + Path.DirectorySeparatorChar;
		Directory.CreateDirectory (basePath);
		controller.BasePath = basePath;
		controller.ParentWindow = new NativeControlsInterop.Win32Window (hwind);
	}
}
