/*
 * Checks the startup screen's handlers and the usage statistics. The handlers change the
 * load-at-startup setting, open help topics, close the window and count playbacks. The statistics
 * survive a save and reload, and their binder refuses types it does not know.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Xunit;
using zalbeLia;

namespace Tests
{
	public unsafe class StartupTests
	{
		[Fact]
		public void StartupScreenHandlersReachConfigurationHelpAndWindow()
		{
			StartTests.NewSong();
			// The prompt is allocated as raw memory sized to the native struct, and DelegateTarget
			// calls back into it.
			EmptyProjectPromptImpl* prompt = (EmptyProjectPromptImpl*) Module1.@new((uint) sizeof(EmptyProjectPromptImpl));
			*(int*) &prompt->window = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
			DelegateTarget target = new DelegateTarget(prompt);

			target.OnLoadAtStartupToggled(true);
			Assert.True(Module1.configurationSingleton->contextualParams.loadSylenexSampleStart);
			target.OnLoadAtStartupToggled(false);
			Assert.False(Module1.configurationSingleton->contextualParams.loadSylenexSampleStart);
			target.Tutorial();
			Assert.Equal(30, Module1.lastHelpTopic);
			target.RecordingSettingsHelp();
			Assert.Equal(75, Module1.lastHelpTopic);
			target.OnClose();
			Assert.True(Module1.WpfWindowHandle_IsClosed(&prompt->window));

			int playbacks = UsageStatistics.Instance.NumPlaybacks;
			target.OnOpen();
			Assert.Equal(playbacks + 1, UsageStatistics.Instance.NumPlaybacks);
			target.OnOpen();
			// A second open leaves the count where it was, so only the first open counts as a
			// playback.
			Assert.Equal(playbacks + 1, UsageStatistics.Instance.NumPlaybacks);
		}

		[Fact]
		public void UsageStatisticsSurviveAFileAndForeignTypesAreRefused()
		{
			StartTests.NewSong();
			int loads = UsageStatistics.Instance.SongsLoaded;
			sylenex.Instance.loading.LoadSong(StartTests.MakeWave("loaded.wav", 1000));
			Assert.Equal(loads + 1, UsageStatistics.Instance.SongsLoaded);
			Assert.Equal(1, sylenex.Instance.Song.GetChannels(MStripeID.StripeMode.Track).Count);
			UsageStatistics.Instance.Add(new UsageStatisticRecording(500));

			string file = Path.Combine(Path.GetTempPath(), "sylenex-tests", "statistics.dat");
			UsageStatistics.Instance.Serialize(file);
			UsageStatistics saved = UsageStatistics.Instance;
			// This load is added after saving, so it is missing from the reloaded count below.
			UsageStatistics.Instance.Add(new UsageStatisticSongLoad());
			UsageStatistics.DeSerialize(file);
			// DeSerialize replaces Instance with a new object read from the file.
			Assert.NotSame(saved, UsageStatistics.Instance);
			Assert.Equal(loads + 1, UsageStatistics.Instance.SongsLoaded);
			Assert.Equal(saved.TotalRecordingLength, UsageStatistics.Instance.TotalRecordingLength);

			UsageStatisticsBinder binder = new UsageStatisticsBinder();
			// The binder matches on the type name alone, so the assembly name passed here makes no
			// difference.
			Assert.Equal(typeof(UsageStatisticPlayback), binder.BindToType("any", typeof(UsageStatisticPlayback).FullName));
			// Any type the binder does not know throws, which stops a statistics file from
			// creating other objects.
			Assert.Throws<SerializationException>(() => binder.BindToType("mscorlib", typeof(FileInfo).FullName));
		}
	}
}
