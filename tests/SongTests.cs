/*
 * Runs song-level editing against two generated wave files of 176400 and 88200 samples. The
 * covered areas are the arrangement zoom seen through the navigator, inserting silence on selected
 * tracks, parsing time positions, the program's own editing tests, and the signal-path graph.
 * Every test except the editing one starts a new song from the same two files.
 */
using System.Runtime.InteropServices;
using belvoNix;
using Xunit;
using zalbeLia;

namespace Tests
{
	public unsafe class SongTests
	{
		static string A, B;

		/// <summary>
		/// The wave files are written once and shared by every test in the class.
		/// </summary>
		static SongTests()
		{
			A = StartTests.MakeWave("song-a.wav", 176400);
			B = StartTests.MakeWave("song-b.wav", 88200);
		}

		/// <summary>
		/// Lists each part as offset+length in samples, separated by spaces, which keeps the
		/// expected values short.
		/// </summary>
		static string Parts(int track)
		{
			string text = "";
			foreach (ITrackItem part in sylenex.Instance.Song.GetTrack(track).Parts)
				text += part.Offset.Time + "+" + part.Length.Time + " ";
			return text.Trim();
		}

		[Fact]
		public void NavigatorZoomFollowsTheArrangementZoom()
		{
			StartTests.NewSong(A, B);
			syriVo.Navigator navigator = new syriVo.Navigator();
			IZoom zoom = new NavigatorZoom(Module1.GetArrangeZoom(), sylenex.Instance.Song, navigator);

			zoom.ZoomAll();
			Assert.Equal(0, zoom.XRange.Start.Time);
			// ZoomAll spans the longer file, 176400 samples.
			Assert.Equal((double) 176400, zoom.XRange.End.Time, 1);
			Assert.Equal(0, zoom.Top);
			Assert.Equal(zoom.TotalHeight, zoom.Bottom, 6);

			zoom.XRange = new MTimeUnitSpan(new MTimeUnit(0), new MTimeUnit(44100));
			Assert.Equal(0, zoom.XRange.Start.Time);
			Assert.Equal((double) 44100, zoom.XRange.End.Time, 1);
			// Moving the start keeps the end where it was.
			zoom.XRange = new MTimeUnitSpan(new MTimeUnit(22050), new MTimeUnit(44100));
			Assert.Equal((double) 22050, zoom.XRange.Start.Time, 1);
			Assert.Equal((double) 44100, zoom.XRange.End.Time, 1);
			zoom.SetLeftAndMaintainZoom(new MTimeUnit(88200));
			Assert.Equal((double) 88200, zoom.XRange.Start.Time, 1);
			// The width of 22050 is kept, so the view runs from 88200 to 88200 + 22050 = 110250.
			Assert.Equal((double) 88200 + 22050, zoom.XRange.End.Time, 1);

			// Halving the visible height from the bottom keeps the top; from the top keeps the bottom.
			double total = zoom.TotalHeight;
			// Changing an edge rescales TotalHeight, so the checks after this one compare against
			// the new total, not fixed numbers.
			zoom.Bottom = zoom.Top + (zoom.Bottom - zoom.Top) / 2;
			Assert.Equal(0, zoom.Top, 6);
			Assert.Equal(2 * total, zoom.TotalHeight, 6);
			zoom.Top = zoom.Bottom / 2;
			Assert.Equal(zoom.TotalHeight / 4, zoom.Top, 6);
			zoom.SetTopAndMaintainZoom(0);
			Assert.Equal(0, zoom.Top);
		}

		[Fact]
		public void InsertSpaceShiftsThePartsAfterTheStartOnTheSelectedTracks()
		{
			StartTests.NewSong(A, B);
			Module1.SelectAllTracks(Module1.GetSelection(Module1.GetSong()), true);
			Assert.True(new InsertSpace(44100, 22050).Run(true));
			// The 176400-sample part is split at 44100, and its remainder of 132300 moves by 22050
			// to 66150; track 1 splits the same way with a remainder of 44100.
			Assert.Equal("0+44100 66150+132300", Parts(0));
			Assert.Equal("0+44100 66150+44100", Parts(1));

			// Only the selected track; a part ending where the silence starts does not move.
			Module1.SelectTrack(Module1.GetSelection(Module1.GetSong()), 1, true, true);
			Assert.True(new InsertSpace(110250, 100).Run(true));
			Assert.Equal("0+44100 66150+132300", Parts(0));
			Assert.Equal("0+44100 66150+44100", Parts(1));
			Module1.SelectTrack(Module1.GetSelection(Module1.GetSong()), 1, true, true);
			// Now the start falls inside the part 66150+44100, so it splits at 88200 and the
			// second half moves by 100 to 88300.
			Assert.True(new InsertSpace(88200, 100).Run(true));
			Assert.Equal("0+44100 66150+22050 88300+22050", Parts(1));
		}

		[Fact]
		public void TimePosTextRoundTripsAndBadTextKeepsThePosition()
		{
			TimePos pos = (TimePos) new syleNexFactory().TimePos(0);
			ITimeMode mbt = null, seconds = null;
			foreach (ITimeMode mode in pos.GetTimeModes())
			{
				if (mode.name == "MBT") mbt = mode;
				if (mode.name == "Seconds") seconds = mode;
			}
			pos.timeMode = mbt;
			pos.SetFromString("2.1.0");
			// In bars.beats.ticks, 2.1.0 maps to 88200 samples.
			Assert.Equal(88200, Module1.TimeUnit_GetValue(pos.GetTimeUnit()));
			Assert.Equal("2.1.0", pos.ToString());
			// Text the mode cannot parse leaves the position unchanged.
			pos.SetFromString("5");
			Assert.Equal("2.1.0", pos.ToString());
			pos.SetFromString("3.2.480");
			Assert.Equal("3.2.480", pos.ToString());
			pos.timeMode = seconds;
			// The same position shown in seconds, 4.750, is 209475 samples at 44100 per second.
			Assert.Equal("4.750", pos.ToString());
			pos.SetFromString("1.5");
			// 1.5 seconds at 44100 per second gives 66150; the negative value after it is
			// rejected.
			Assert.Equal(66150, Module1.TimeUnit_GetValue(pos.GetTimeUnit()));
			pos.SetFromString("-1");
			Assert.Equal(66150, Module1.TimeUnit_GetValue(pos.GetTimeUnit()));
		}

		[Fact]
		public void ProgramsOwnEditingTestsPassOnTheStandInSong()
		{
			Program.Start();
			draviTra.TestResult result = new draviTra.TestResult();
			new testZOrder().run(result);
			new testMultipleCopyAndPaste().run(result);
			new nordeTix.testCopyAndPasteMultipleItemsInSameTrack().run(result);
			// The three product test classes hold 9 test methods between them, and all must pass.
			Assert.Equal(9, result.testsCount());
			Assert.Equal(0, result.numFailures());
		}

		[Fact]
		public void SignalPathGraphHasATrackNodePerTrackLinkedToTheMaster()
		{
			StartTests.NewSong(A, B);
			// The window implementation is given raw memory of that size, and only BuildGraph is
			// called on it.
			syleNex.UI.SignalPathWindowImpl* impl = (syleNex.UI.SignalPathWindowImpl*) Module1.@new(220u);
			zalbeLia.SignalPathGraph.GraphNode graph = (zalbeLia.SignalPathGraph.GraphNode) Module1.SignalPathWindowImpl_BuildGraph(impl);
			// There is one link from the master to each of the two tracks.
			Assert.Equal(2, graph.Links.Count);
			zalbeLia.SignalPathGraph.Node master = graph.GetRootNodes()[0];
			Assert.Single(graph.GetRootNodes());
			Assert.Equal(new ManagedStripeID(MStripeID.StripeMode.Master, 0), master.Id);
			var children = graph.GetChildren(master);
			Assert.Equal(new ManagedStripeID(MStripeID.StripeMode.Track, 1), children[1].Id);
			// A track node takes its name from the file name without its extension.
			Assert.Equal("song-b", children[1].Name);

			// Clicking a track's node selects that track alone.
			new syleNex.UI.SignalPathWindowImpl.SignalPathEventHandler().ChannelSelected(children[1].Id);
			Assert.False(Module1.TrackData(Module1.Song_GetStripe(Module1.GetSong(), StripeMode.Normal, 0)).selected);
			Assert.True(Module1.TrackData(Module1.Song_GetStripe(Module1.GetSong(), StripeMode.Normal, 1)).selected);
		}
	}
}
