/*
 * Tests FLAC import in two steps: a progress value reported by the wrapper lands in a caller-owned
 * float, and decoded frames sent through the frame callback end up interleaved in a 16-bit stereo
 * WAV file.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests
{
	/// <summary>
	/// FLAC import: FlacProgress forwards the wrapper's progress into the native float, and the
	/// decoder's frame callback writes the frames through the stand-in wave writer.
	/// </summary>
	public unsafe class FlacTests
	{
		[Fact]
		public void ProgressEventWritesTheNativeFloat()
		{
			float progress = 0f;
			FlacProgress flacProgress = new FlacProgress("song.flac", &progress);
			// The wrapper sits in a private field, so reflection is used to reach it and raise its
			// progress event directly.
			zalbeLia.FlacWrapper wrapper = (zalbeLia.FlacWrapper)typeof(FlacProgress)
				.GetField("flacWrapper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(flacProgress);

			wrapper.progressEvent(0.375f);

			// The float is a stack local passed by address, so this passing shows the event wrote
			// through that pointer.
			Assert.Equal(0.375f, progress);
		}

		[Fact]
		public void TwoFramesBecomeOneWav()
		{
			string path = Path.Combine(Path.GetTempPath(), "FlacTests-" + Guid.NewGuid().ToString("N") + ".wav");
			FlapFlacFile flacFile;
			Module1.FlapFlacFile_Construct(&flacFile, path);
			try
			{
				WriteFrame(&flacFile, new int[] { 1, -2, 32767 }, new int[] { -32768, 300, 0 });
				WriteFrame(&flacFile, new int[] { 4660 }, new int[] { -1 });
				// The file is read only after Close, because RiffWav.Read checks the RIFF size
				// against the finished file length.
				Module1.WaveWriter_Close(&flacFile);

				RiffWav wav = RiffWav.Read(path);
				Assert.Equal(new[] { 1, 2, 44100, 16, 4 }, new[] { wav.FormatTag, wav.Channels, wav.Rate, wav.Bits, wav.BlockAlign });
				short[] read = new short[wav.Data.Length / 2];
				Buffer.BlockCopy(wav.Data, 0, read, 0, wav.Data.Length);
				// Samples come out interleaved left then right, frame after frame: 1 and -32768,
				// then -2 and 300, and so on, with the second frame's 4660 and -1 appended.
				Assert.Equal(new short[] { 1, -32768, -2, 300, 32767, 0, 4660, -1 }, read);
			}
			finally
			{
				File.Delete(path);
			}
		}

		static void WriteFrame(FlapFlacFile* flacFile, int[] left, int[] right)
		{
			FLAC__Frame frame = new FLAC__Frame();
			// The blocksize is the number of samples per channel, so both arrays must be the same
			// length.
			frame.header.blocksize = (uint)left.Length;
			frame.header.sample_rate = 44100;
			frame.header.channels = 2;
			frame.header.bits_per_sample = 16;
			// Pinning keeps the managed arrays in place while the callback reads them through raw
			// pointers.
			fixed (int* l = left, r = right)
			{
				// The callback expects one sample pointer per channel, indexed by channel number.
				int** buffer = stackalloc int*[2];
				buffer[0] = l;
				buffer[1] = r;
				Assert.Equal(FLAC__StreamDecoderWriteStatus.FLAC__STREAM_DECODER_WRITE_STATUS_CONTINUE,
					Module1.WriteFrameCallback(flacFile, &frame, buffer));
			}
		}
	}
}
