/*
 * Test cases that mostly take all their behaviour from their bases; one partial class tests
 * cutting and pasting several items within one track.
 */
using System.Windows.Forms;
using draviTra;
using zalbeLia;

namespace nordeTix
{
	public class testAsioForce16Bits : TestCase
	{
	}

	public class testVolumeEnvelopes : TestCaseNewPrj
	{
	}

	public class testLoadPianorollGrid : TestCaseNewPrj
	{
	}

	public class testLameMp3 : TestCase
	{
	}

	public class testSimpleRegistry : TestCase
	{
	}

	public partial class testCopyAndPasteMultipleItemsInSameTrack : TestCaseNewPrj
	{
		public unsafe void test()
		{
			SetupSong();
			Native.SelectAllTracks(Native.GetSelection(Native.GetSong()), true);
			// After all tracks are selected, track 0 is passed to SelectTrack with false flags,
			// and the following cut must leave exactly one track.
			Native.SelectTrack(Native.GetSelection(Native.GetSong()), 0, false, false);
			DoCut();
			assertEquals(Native.TrackCount(Native.GetSong()), 1);
		}

		public void test2tracks()
		{
			// The two flags given to DoTest23Tracks pick the variant: plain, with an empty track,
			// or with an empty track in the selection.
			DoTest23Tracks(false, false);
		}

		public void test2trackswithEmpty()
		{
			DoTest23Tracks(true, false);
		}

		public void test2trackswithOnEmptyInSelection()
		{
			DoTest23Tracks(true, true);
		}
	}

	public class testEditingMultipleTrack : TestCaseNewPrj
	{
	}

	public class testEditingDestructive : TestCaseNewPrj
	{
	}

	public class testPluginsLatencyMaxLatencyStatic : TestCaseNewPrj
	{
	}
}
