using System.IO;
using Xunit;
using zalbeLia;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class StartTests
	{
		/// <summary>
		/// Writes a 16-bit stereo WAV file of the given number of sample frames.
		/// </summary>
		internal static string MakeWave(string name, int frames)
		{
			string path = Path.Combine(Path.GetTempPath(), "sylenex-tests", name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write("RIFF".ToCharArray()); w.Write(36 + frames * 4); w.Write("WAVE".ToCharArray());
				w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short) 1); w.Write((short) 2);
				w.Write(44100); w.Write(44100 * 4); w.Write((short) 4); w.Write((short) 16);
				w.Write("data".ToCharArray()); w.Write(frames * 4);
				w.Write(new byte[frames * 4]);
			}
			return path;
		}

		/// <summary>
		/// The start's context and tracks: two files give two tracks with the files' lengths.
		/// </summary>
		internal static void NewSong(params string[] files)
		{
			Program.Start();
			sylenex.Instance.loading.NewProject();
			Program.AddTracks(files, 0);
		}

		[Fact]
		public void StartAddsEachWaveFileAsATrack()
		{
			NewSong(MakeWave("a.wav", 88200), MakeWave("b.wav", 22050));
			ISong song = sylenex.Instance.Song;
			Assert.Equal(2, song.GetChannels(MStripeID.StripeMode.Track).Count);
			Assert.Equal(88200, song.GetTrack(0).GetPartLength(0).Time);
			Assert.Equal(22050, song.GetTrack(1).GetPartLength(0).Time);
			Assert.Equal(88200, song.TotalLength.Time);
		}
	}
}
