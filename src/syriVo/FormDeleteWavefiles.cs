using System.IO;
using System.Windows.Forms;

namespace syriVo
{
	/// <summary>
	/// Asks whether the wave files of removed audio are deleted. Only its settings are here: the
	/// choice to delete permanently rather than to the recycle bin is kept for the session, read
	/// back at first use and written by SaveSettings when the program saves its managed settings.
	/// </summary>
	public class FormDeleteWavefiles : Form
	{
		public static bool deletePermanently;

		static string SettingsFile
		{
			get
			{
				return Path.Combine(draviTra.FormMessage.SettingsFolder, "DeleteWavefiles.txt");
			}
		}

		static FormDeleteWavefiles()
		{
			// A missing file, or one without a true/false value, leaves the default (recycle bin).
			if (File.Exists(SettingsFile))
				bool.TryParse(File.ReadAllText(SettingsFile).Trim(), out deletePermanently);
		}

		public static void SaveSettings()
		{
			File.WriteAllText(SettingsFile, deletePermanently.ToString());
		}
	}
}
