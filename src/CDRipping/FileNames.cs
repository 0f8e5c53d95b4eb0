using System;

namespace CDRipping
{
	/// <summary>
	/// Splits a file name at its extension, keeping the folder: "a/track.wav" gives "a/track" and
	/// ".wav". Both '/' and '\' count as folder separators, so a dot in a folder name is not taken
	/// for an extension. A name without an extension gives itself and "".
	/// </summary>
	public static class FileNames
	{
		public static string RemoveExtension (string filename)
		{
			int dot = ExtensionStart (filename);
			return dot < 0 ? filename : filename.Substring (0, dot);
		}

		public static string GetExtension (string filename)
		{
			int dot = ExtensionStart (filename);
			return dot < 0 ? "" : filename.Substring (dot);
		}

		static int ExtensionStart (string filename)
		{
			int dot = filename.LastIndexOf ('.');
			int separator = filename.LastIndexOfAny (new char[] {'/', '\\'});
			return dot > separator ? dot : -1;
		}
	}
}
