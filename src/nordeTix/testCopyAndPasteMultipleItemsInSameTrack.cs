using zalbeLia;

namespace nordeTix
{
	public partial class testCopyAndPasteMultipleItemsInSameTrack
	{
		/// <summary>
		/// Two tracks of the test wave file.
		/// </summary>
		void SetupSong()
		{
			sylenex.Instance.Song.AddAudioTrack(TheTestPaths.TestWaveFile);
			sylenex.Instance.Song.AddAudioTrack(TheTestPaths.TestWaveFile);
		}

		/// <summary>
		/// Cuts the selected tracks whole.
		/// </summary>
		unsafe void DoCut()
		{
			Native.EditCutTracks(Native.GetSong());
		}

		/// <summary>
		/// Two tracks and, if asked, an empty third one, in the selection or not; the selected
		/// tracks are cut and only the others stay.
		/// </summary>
		unsafe void DoTest23Tracks(bool addEmpty, bool emptyInSelection)
		{
			SetupSong();
			if (addEmpty)
				Native.Song_AddTrack(Native.GetSong(), "Empty", StripeType.AudioTrack);
			Native.SelectAllTracks(Native.GetSelection(Native.GetSong()), false);
			Native.SelectTrack(Native.GetSelection(Native.GetSong()), 1, true, false);
			if (addEmpty && emptyInSelection)
				Native.SelectTrack(Native.GetSelection(Native.GetSong()), 2, true, false);
			DoCut();
			assertEquals(Native.TrackCount(Native.GetSong()), addEmpty && !emptyInSelection ? 2 : 1);
			assertEquals(sylenex.Instance.Song.GetTrack(0).numberOfParts, 1);
		}
	}
}
