/*
 * Exercises cut, copy and paste on the running editor through sylenex.Instance. Each test loads
 * the test wave into tracks, cuts time ranges to split them into parts, and checks part counts,
 * offsets and lengths. The base class creates a new project before each test, so track indexes
 * start at 0.
 */
using System;
using draviTra;

namespace zalbeLia
{
	public class testMultipleCopyAndPaste : TestCaseNewPrj
	{
		public void testBase()
		{
			sylenex.Instance.Song.AddAudioTrack(TheTestPaths.TestWaveFile);
			sylenex.Instance.Song.AddAudioTrack(TheTestPaths.TestWaveFile);
			
			// A freshly added track holds one part covering the whole file.
			assertTrue(sylenex.Instance.Song.GetTrack(0).numberOfParts==1, "We have one part");
			sylenex.Instance.editing.Cut(sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(10000),
						sylenex.Factory.TimeUnit(20000)));
						
			// The cut applies to both tracks, and each is expected to split into a part before
			// 10000 and one after 20000.
			assertTrue(sylenex.Instance.Song.GetTrack(0).numberOfParts==2,
					"Num parts==2");
					
			assertTrue(sylenex.Instance.Song.GetTrack(1).numberOfParts==2,
					"Num parts track 2==2");
					
		}


		public void testCopySilence()
		{
			sylenex.Instance.Song.AddAudioTrack(TheTestPaths.TestWaveFile);
			
			// creates silence at region 10000-20000
			sylenex.Instance.editing.Cut(sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(10000),
						sylenex.Factory.TimeUnit(20000)));
			
			// cut of 30000 - 40000


			sylenex.Instance.editing.Cut(sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(30000),
						sylenex.Factory.TimeUnit(40000)));
						
			assertTrue(sylenex.Instance.Song.GetTrack(0).numberOfParts==3, "Num parts==3 1");
			// After both cuts the parts run 0-10000, 20000-30000 and 40000 onward, so the middle
			// part is 10000 long.
			assertEquals(sylenex.Instance.Song.GetTrack(0).GetPartLengthWithSpeed(1), 
						sylenex.Factory.TimeUnit(10000),"Part length with speed == 10000 1");

		    
		    // cut of of 15000- 35000
						
			sylenex.Instance.editing.Cut(sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(15000),
						sylenex.Factory.TimeUnit(35000)));
			
			
			// Select the first track
			sylenex.Instance.editing.SelectTrack(0);
			
			// pasting the 15000 - 35000 region
			sylenex.Instance.editing.Paste(sylenex.Factory
								.TimeUnitSpan(sylenex.Factory.TimeUnit(15000),
													sylenex.Factory.TimeUnit(35000)));
			
			// confirm paste of 15000 - 35000 region.
			
			// first channel has 15-35 pasted onto a zero-file region, 3 parts now
			assertEquals(sylenex.Instance.Song.GetTrack(0).numberOfParts, 3, "Num parts==3 2");
			
			// The 15000-35000 cut removes the whole middle part. Pasting that range back puts it
			// at its old offset 20000 with length 10000, restoring three parts.
			assertEquals(sylenex.Instance.Song.GetTrack(0).GetPartOffset(1), 
					sylenex.Factory.TimeUnit(20000), "Part offset == 20000");
			
			assertEquals(sylenex.Instance.Song.GetTrack(0).GetPartLengthWithSpeed(1), 
					sylenex.Factory.TimeUnit(10000),"Part length with speed == 10000 2");
		}

		public void testMultiplePartsInSameTrack()
		{
		    
			sylenex.Instance.Song.AddAudioTrack(TheTestPaths.TestWaveFile);
			
			sylenex.Instance.editing.Cut(sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(10000),
						sylenex.Factory.TimeUnit(20000)));
						
			sylenex.Instance.editing.Cut(sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(30000),
						sylenex.Factory.TimeUnit(40000)));
						
			sylenex.Instance.editing.Copy (sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(5000),
						sylenex.Factory.TimeUnit(45000)));
			
			// Paste without a range is expected to put the copied parts on a new track, hence two
			// channels afterwards.
			sylenex.Instance.editing.Paste();
						
			assertEquals(sylenex.Instance.Song.GetChannels(MStripeID.StripeMode.Track).Count, 2);
			// The copied 5000-45000 span holds 5000-10000, 20000-30000 and 40000-45000, which
			// gives three parts on track 1.
			assertEquals(sylenex.Instance.Song.GetTrack(1).numberOfParts, 3);
			
		}

		public void testTwoPartsInSameTrack()
		{
		    
			sylenex.Instance.Song.AddAudioTrack(TheTestPaths.TestWaveFile);
			
			sylenex.Instance.editing.Cut(sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(10000),
						sylenex.Factory.TimeUnit(20000)));
						
			sylenex.Instance.editing.Cut(sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(30000),
						sylenex.Factory.TimeUnit(40000)));
						
			sylenex.Instance.editing.Copy (sylenex.Factory.TimeUnitSpan(
						sylenex.Factory.TimeUnit(5000),
						sylenex.Factory.TimeUnit(45000)));
						
	
			sylenex.Instance.editing.Paste();
						
			assertEquals(sylenex.Instance.Song.GetChannels(MStripeID.StripeMode.Track).Count, 2);

			// The selection will contain parts 0 and 1 from original clip. will be pasted to track 1.
			// Part 0 has offset 5000 msec within selection, which means position 5000.
			// Part 1 has offset 15000 (10000+5000). At 15000 there is a part, so part # 1
			// is pasted in middle of the first part which consists of zeros.
			assertEquals(sylenex.Instance.Song.GetTrack(1).numberOfParts, 3);
			// The last copied piece is 40000-45000, so part 2 is 5000 long.
			assertEquals(sylenex.Instance.Song.GetTrack(1).GetPartLength(2), 
					sylenex.Factory.TimeUnit(5000));
		}
		
		
	}
}
