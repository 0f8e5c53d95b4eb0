using zalbeLia;

namespace belvoNix
{
	unsafe internal partial class InsertSpace
	{
		/// <summary>
		/// Start and length in samples, shown in MBT until the user picks another mode.
		/// </summary>
		public InsertSpace(long from, long samples)
		{
			ITimeMode mbt = null;
			foreach (ITimeMode mode in TimeMode.GetModes())
				if (mode is TimeModeMBT)
					mbt = mode;
			start.SetTimeUnit(QD.timeUnitCreate(from));
			start.timeMode = mbt;
			length.SetTimeUnit(QD.timeUnitCreate(samples));
			length.timeMode = mbt;
		}

		/// <summary>
		/// Shows the dialog (which inserts on its own with autoStart) and, when the user chose
		/// Insert, inserts silence of the length at the start on the tracks to process.
		/// </summary>
		public bool Run(bool autoStart)
		{
			insertInfo = new InsertInfo();
			insertInfo.start = start;
			insertInfo.length = length;
			insertInfo.wavDataInClipboard = QD.ClipboardHasWaveData(QD.GetSong());
			insertInfo.autoStart = autoStart;
			ShowDialog();
			if (!insertInfo.success)
				return false;
			QD.InsertSilence(GetTracksToProcess(), QD.TimeUnit_GetValue(start.GetTimeUnit()), QD.TimeUnit_GetValue(length.GetTimeUnit()), insertInfo.moveMarkers, insertInfo.moveRithmChanges, insertInfo.insertFromClipboard);
			return true;
		}
	}
}
