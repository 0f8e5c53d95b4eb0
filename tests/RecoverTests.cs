/*
 * Builds a raw file of 100 junk bytes followed by 200 random sample bytes, points the recoverer at
 * it with an audio offset and a wave format, and checks the WAV that comes out. RiffWav parses the
 * result chunk by chunk so that the header fields and the data can be compared with what was
 * written.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using syriVo;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Recovers a raw file (a junk header, then 16-bit stereo samples) through WaveFileRecoverer over
	/// the stand-in RecovererNative, and reads the WAV back.
	/// </summary>
	public unsafe class RecoverTests : IDisposable
	{
		const int JunkBytes = 100;
		readonly string folder;
		readonly string raw;
		readonly string recovered;
		/// <summary>
		/// These 200 bytes make 50 frames of 16-bit stereo at 4 bytes per frame.
		/// </summary>
		readonly byte[] samples = new byte[4 * 50];
		readonly RecovererNative* helper;
		readonly WaveFileRecoverer recoverer = new WaveFileRecoverer();

		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own folder, raw file
		/// and native helper.
		/// </summary>
		public RecoverTests()
		{
			folder = Path.Combine(Path.GetTempPath(), "RecoverTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			raw = Path.Combine(folder, "take.dat");
			recovered = Path.Combine(folder, "take_recovered.wav");
			// A fixed seed keeps the sample bytes the same on every run.
			new Random(7).NextBytes(samples);
			byte[] file = new byte[JunkBytes + samples.Length];
			for (int i = 0; i < JunkBytes; i++)
			{
				file[i] = 0xEE;
			}
			samples.CopyTo(file, JunkBytes);
			File.WriteAllBytes(raw, file);

			// The helper lives in unmanaged memory and is freed in Dispose, after every use by the
			// recoverer.
			helper = (RecovererNative*)Marshal.AllocHGlobal(sizeof(RecovererNative));
			Module1.RecovererNative_Construct(helper, raw);
			recoverer.SetHelper(helper);
		}

		public void Dispose()
		{
			Marshal.FreeHGlobal((IntPtr)helper);
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Sets the offset, the format and the overwrite flag, all before Recover, which reads
		/// them.
		/// </summary>
		void Recover(int offset, WaveBitFormat bitFormat, bool overwrite)
		{
			FlapWaveformat format = new FlapWaveformat();
			format.nSamplesPerSec = 44100;
			format.nChannels = 2;
			format.bitFormat = bitFormat;
			recoverer.SetAudioDataOffset(offset);
			recoverer.Waveformat = format;
			recoverer.SetOverwrite(overwrite);
			recoverer.Recover();
		}

		[Fact]
		public void RecoversTheSamplesBesideTheFile()
		{
			Recover(JunkBytes, WaveBitFormat.Format16bits, false);

			RiffWav wav = RiffWav.Read(recovered);
			Assert.Equal(new[] { 1, 2, 44100, 16, 4 }, new[] { wav.FormatTag, wav.Channels, wav.Rate, wav.Bits, wav.BlockAlign });
			Assert.Equal(samples, wav.Data);
			// The raw file keeps its full length, so recovery without overwrite leaves it
			// untouched.
			Assert.Equal(JunkBytes + samples.Length, new FileInfo(raw).Length);
		}

		[Fact]
		public void OverwriteReplacesTheOriginal()
		{
			Recover(JunkBytes, WaveBitFormat.Format16bits, true);

			Assert.Equal(samples, RiffWav.Read(raw).Data);
			// The folder holds only the raw name, which now holds the WAV, so no separate
			// recovered file is left behind.
			Assert.Equal(new[] { raw }, Directory.GetFiles(folder));
		}

		[Fact]
		public void OffsetPastTheEndIsAnErrorAndWritesNothing()
		{
			// The raw file is 300 bytes long, so an offset of 301 starts beyond its end.
			ArgumentException error = Assert.Throws<ArgumentException>(
				() => Recover(JunkBytes + samples.Length + 1, WaveBitFormat.Format16bits, false));

			Assert.Contains("past the end", error.Message);
			Assert.Equal(new[] { raw }, Directory.GetFiles(folder));
		}

		/// <summary>Each format's header; a trailing partial frame is left out.</summary>
		[Theory]
		[InlineData(WaveBitFormat.Format24bitsPacked, 1, 24, 6)]
		[InlineData(WaveBitFormat.Format24bitsUnpacked, 0xFFFE, 32, 8)]
		[InlineData(WaveBitFormat.Format32bitsFloat, 3, 32, 8)]
		[InlineData(WaveBitFormat.Format64bitsFloat, 3, 64, 16)]
		public void HeaderFitsTheFormat(WaveBitFormat bitFormat, int formatTag, int bits, int blockAlign)
		{
			Recover(JunkBytes, bitFormat, false);

			RiffWav wav = RiffWav.Read(recovered);
			Assert.Equal(new[] { formatTag, 2, 44100, bits, blockAlign, 44100 * blockAlign },
				new[] { wav.FormatTag, wav.Channels, wav.Rate, wav.Bits, wav.BlockAlign, wav.BytesPerSecond });
			// Only whole frames are kept: with 6-byte packed 24-bit frames, 200 / 6 = 33 frames,
			// so 198 bytes; with 16-byte frames, 12 frames make 192 bytes.
			Assert.Equal(samples.Length / blockAlign * blockAlign, wav.Data.Length);
			if (bitFormat == WaveBitFormat.Format24bitsUnpacked)
			{
				Assert.Equal(24, wav.ValidBits);
				Assert.Equal(new Guid("00000001-0000-0010-8000-00aa00389b71"), wav.SubFormat);
			}
		}
	}

	/// <summary>A WAV file read chunk by chunk.</summary>
	class RiffWav
	{
		public int FormatTag, Channels, Rate, BytesPerSecond, BlockAlign, Bits, ValidBits;
		public Guid SubFormat;
		public byte[] Data;

		public static RiffWav Read(string path)
		{
			RiffWav wav = new RiffWav();
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				Assert.Equal("RIFF", new string(reader.ReadChars(4)));
				// The RIFF size counts everything after its own 8-byte id and size field.
				Assert.Equal(reader.BaseStream.Length - 8, reader.ReadUInt32());
				Assert.Equal("WAVE", new string(reader.ReadChars(4)));
				while (reader.BaseStream.Position < reader.BaseStream.Length)
				{
					string id = new string(reader.ReadChars(4));
					int size = reader.ReadInt32();
					// Chunk bodies are padded to an even length, so an odd size reads one extra
					// byte and keeps the next chunk id aligned.
					byte[] body = reader.ReadBytes(size + (size & 1));
					if (id == "fmt ")
					{
						wav.FormatTag = BitConverter.ToUInt16(body, 0);
						wav.Channels = BitConverter.ToUInt16(body, 2);
						wav.Rate = BitConverter.ToInt32(body, 4);
						wav.BytesPerSecond = BitConverter.ToInt32(body, 8);
						wav.BlockAlign = BitConverter.ToUInt16(body, 12);
						wav.Bits = BitConverter.ToUInt16(body, 14);
						// Only with this tag does the fmt body carry the valid-bit count at offset
						// 18 and a 16-byte GUID at offset 24.
						if (wav.FormatTag == 0xFFFE)
						{
							wav.ValidBits = BitConverter.ToUInt16(body, 18);
							wav.SubFormat = new Guid(body.Skip(24).Take(16).ToArray());
						}
					}
					else if (id == "data")
					{
						// Cutting off the pad byte leaves Data at exactly the declared size.
						Array.Resize(ref body, size);
						wav.Data = body;
					}
				}
			}
			return wav;
		}
	}
}
