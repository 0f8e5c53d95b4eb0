using draviTra;

namespace zalbeLia
{
	public class testZOrder : TestCaseNewPrj
	{
		public void testZ()
		{

		    
			sylenex.Instance.Song.AddAudioTrack(TheTestPaths.TestWaveFile);
			ITrackItem part0 = (ITrackItem) sylenex.Instance.Song.GetTrack(0).Parts[0];
			ITrackItem part1 = sylenex.Factory.TrackItem (TheTestPaths.TestWaveFile); 
			part1.Length = part0.Length;
			// part1 starts halfway into part0 and has the same length, so they overlap and z-order
			// decides which one is on top.
			part1.Offset = sylenex.Factory.TimeUnit (part0.Length.Time/2);
			
			// Make part 0 higher in z-order than part 1
			part0.ZOrder = part0.ZOrder+1;
			
			// Add part 1 after ZOrders have been manipulated
			sylenex.Instance.Song.GetTrack(0).AddPart (part1);
			
			// AddPart renumbers nothing. part0 keeps 1 and the new part keeps its default 0.
			assertEquals (part1.ZOrder, 0);
			assertEquals (part0.ZOrder, 1);
			
			
			part0 = (ITrackItem) sylenex.Instance.Song.GetTrack(0).Parts[0];
			part1 = (ITrackItem) sylenex.Instance.Song.GetTrack(0).Parts[1];

			// Normalize to minimum 0 (in local tests there
			// may be other tests so that on entrance minimum>0
			// GUI code counts on zorder with minimum = 0
			part0.ZOrder = 10;
			assertEquals (part0.ZOrder, 10);
			// Normalizing keeps the order but compacts values to 0..n-1. 0 and 10 become 0 and 1,
			// and 1 and -5 become 1 and 0.
			sylenex.Instance.Song.GetTrack(0).NormalizeZOrders();
			assertEquals (part0.ZOrder, 1);

			part1.ZOrder = 20;
			sylenex.Instance.Song.GetTrack(0).NormalizeZOrders();
			assertEquals (part1.ZOrder, 1);
			assertEquals (part0.ZOrder, 0);
			
			part1.ZOrder = -5;
			sylenex.Instance.Song.GetTrack(0).NormalizeZOrders();
			assertEquals (part1.ZOrder, 0);
			assertEquals (part0.ZOrder, 1);
			
        
        }
	}
}
