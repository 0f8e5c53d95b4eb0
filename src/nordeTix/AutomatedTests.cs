/*
 * Declares the automated test cases; most are empty subclasses of TestCaseOld, TestCaseNewPrj or
 * TestCase and take all their behaviour from those bases. Two of them run a native check and
 * record its boolean as the result. The FreezeChannel tests name an output file and build, in raw
 * native memory, the stripe identifier of the channel to freeze. The latency tests differ only in
 * the wave file name they append to a path, and testZoom starts from a cleared song.
 */
using draviTra;
using zalbeLia;

namespace nordeTix
{
	// some unmanaged tests

	// -------------------------
	public class testGroupOutput : TestCaseOld
	{
	}

	public class testChannelEnumerationAndRemoveSolos : TestCaseOld
	{
		public override void doRunInternal(ITestResult result)
		{
			// Records the native check's boolean, wrapped in a BoolResult, as this test's result.
			result.setResult(this, new BoolResult(Native.UnmanagedChannelEnumerationAndRemoveSolos()));
		}
	}

	// -------------------------
	public class testCopyAndPasteNd : TestCaseNewPrj
	{
		/// <summary>
		/// Sampling rate to restore in tearDown; -1 marks that nothing needs restoring.
		/// </summary>
		int samplingFreqBack;

		public override void tearDown()
		{
			// Any value other than -1 is handed back to sampling_rate_change.
			if (-1 != samplingFreqBack)
				Native.sampling_rate_change(samplingFreqBack);
		}
	}

	public class testCopyAndPasteWSpeed : TestCaseNewPrj { }
	public class testCutWSpeed : TestCaseNewPrj { }
	public class testDrumExampleMuteSolo : TestCaseOld { }
	public class testFreezeAux : TestCaseOld { }
	public class testFreezeAuxWithLatency : TestCaseOld { }
	public class testMixdownAndSubstitute : TestCaseOld { }
	public class testSelectAll : TestCaseNewPrj { }

	public class testInsert : TestCaseNewPrj
	{
		static long markerPos1 = 10000, markerPos2 = 50000, markerPos3 = 60000, samplesToInsert = 30000;
	}

	public class testFreezeAudioTrack : TestCaseOld { }
	public class testMuteActual : TestCaseOld { }

	public class testFreezeMIDITrack : FreezeChannel
	{
		protected override string fileName
		{
			get { return "testFreezeMIDITrack.wav"; }
		}

		protected override unsafe void setUpFreeze()
		{
			// Raw native block sized for one StripeIDType, which is initialised in place below.
			StripeIDType* id = (StripeIDType*) Native.@new((uint) sizeof(StripeIDType));
			StripeIDType* created;
			try
			{
				// A null block skips the initializer, which leaves created, and so channelId,
				// null; otherwise the stripe is the MIDI track at index 0.
				created = (id != null) ? Native.StripeIDTypeInit(id, StripeType.MidiTrack, Native.TrackIndex(0)) : null;
			}
			catch
			{
				// If initialisation throws, the block is freed before rethrowing; on success the
				// block belongs to channelId.
				Native.delete(id);
				throw;
			}
			channelId = created;
			// Only this freeze test also sets calcFrom and calcCutBy, to 4800 and 20000.
			Native.SetTime(calcFrom, 4800L);
			Native.SetTime(calcCutBy, 20000L);
		}
	}

	public class testFreezeInstrument : FreezeChannel
	{
		protected override string fileName
		{
			get { return "testFreezeInstrument.wav"; }
		}

		protected override unsafe void setUpFreeze()
		{
			StripeIDType* id = (StripeIDType*) Native.@new((uint) sizeof(StripeIDType));
			StripeIDType* created;
			try
			{
				// Same allocate, initialise and free-on-throw pattern, here for instrument output
				// stripe 0, passed directly rather than through TrackIndex.
				created = (id != null) ? Native.StripeIDTypeInit(id, StripeType.InstrumentOutput, 0) : null;
			}
			catch
			{
				Native.delete(id);
				throw;
			}
			channelId = created;
		}
	}

	public class testSoloTrackAndFreezeInstrument : TestCaseOld { }

	public class testFreezeInstrumentOutputToGroup : FreezeChannel
	{
		protected override string fileName
		{
			get { return "testFreezeInstrumentOutputToGroup.wav"; }
		}

		/// <summary>
		/// Same instrument output stripe as testFreezeInstrument.
		/// </summary>
		protected override unsafe void setUpFreeze()
		{
			StripeIDType* id = (StripeIDType*) Native.@new((uint) sizeof(StripeIDType));
			StripeIDType* created;
			try
			{
				created = (id != null) ? Native.StripeIDTypeInit(id, StripeType.InstrumentOutput, 0) : null;
			}
			catch
			{
				Native.delete(id);
				throw;
			}
			channelId = created;
		}
	}

	public class testFreezeInstrumentMultipleOutput : TestCaseOld { }

	// PLUGIN LATENCY COMPENSATION
	public abstract class PluginsLatencyCompensationBase : TestCaseOld
	{
		/// <summary>
		/// Each subclass returns path with its own reference wave file name appended.
		/// </summary>
		protected abstract unsafe std.u* GetTestFilename(std.u* path);
	}

	public class testPluginsLatencyCompensation : PluginsLatencyCompensationBase
	{
		protected override unsafe std.u* GetTestFilename(std.u* path)
		{
			return Native.AppendFileName(path, "testPluginsLatencyCompensation.wav");
		}
	}
	public class testPluginsLatencyCompensationAuxGroup2 : PluginsLatencyCompensationBase
	{
		protected override unsafe std.u* GetTestFilename(std.u* path)
		{
			return Native.AppendFileName(path, "testPluginsLatencyCompensationAuxGroup2.wav");
		}
	}
	public class testPluginsLatencyCompensationGroupTrackSend : PluginsLatencyCompensationBase
	{
		protected override unsafe std.u* GetTestFilename(std.u* path)
		{
			return Native.AppendFileName(path, "testPluginsLatencyCompensationGroupTrackSend.wav");
		}
	}
	public class testPluginsLatencyCompensationAuxSend : PluginsLatencyCompensationBase
	{
		protected override unsafe std.u* GetTestFilename(std.u* path)
		{
			return Native.AppendFileName(path, "testPluginsLatencyCompensationAuxSend.wav");
		}
	}
	public class testPluginsLatencyCompensationGroup2Tracks1Send : PluginsLatencyCompensationBase
	{
		protected override unsafe std.u* GetTestFilename(std.u* path)
		{
			return Native.AppendFileName(path, "testPluginsLatencyCompensationGroup2Tracks1Send.wav");
		}
	}
	public class testPluginsLatencyCompensationFreeze : TestCaseOld { }

	public class testFreezeMIDITrackOutputToGroup : FreezeChannel
	{
		protected override string fileName
		{
			get { return "testFreezeMIDITrackOutputToGroup.wav"; }
		}

		protected override unsafe void setUpFreeze()
		{
			StripeIDType* id = (StripeIDType*) Native.@new((uint) sizeof(StripeIDType));
			StripeIDType* created;
			try
			{
				// Same MIDI track 0 stripe as testFreezeMIDITrack, without the calcFrom and
				// calcCutBy setup.
				created = (id != null) ? Native.StripeIDTypeInit(id, StripeType.MidiTrack, Native.TrackIndex(0)) : null;
			}
			catch
			{
				Native.delete(id);
				throw;
			}
			channelId = created;
		}
	}

	public class testConcatenateRegression : TestCaseOld
	{
	}

	public class testConcatenateSpeed : TestCaseNewPrj
	{
	}

	public class testCrossfadeRegression : TestCaseOld
	{
	}

	// mixdown to files
	public class testMixdown : TestCaseOld
	{
	}

	public class testNormalize : TestCaseOld
	{
	}

	public class testWaveFileLengthExtendOverLimit : TestCaseOld
	{
	}

	// BOOST
	public class testBoostSerialization : TestCaseOld
	{
		public override void doRunInternal(ITestResult result)
		{
			// Passes the native serialization check's outcome straight through as a BoolResult.
			result.setResult(this, new BoolResult(Native.BoostSerializationTest()));
		}
	}

	public class testTimeUnitCoversions : TestCaseOld
	{
	}

	public class testTimeUnitSpan : TestCase
	{
	}

	public class testMidiEditing : TestCase
	{
		unsafe Channel* originalTrack;
		GCTimeUnit originalLength;
	}

	public class testZoom : TestCase
	{
		/// <summary>
		/// Clears the global song before each run, passing false to SongClear.
		/// </summary>
		public override unsafe void setUp()
		{
			// create empty project
			Native.SongClear(Native.GetSong(), false);
		}
	}
}
