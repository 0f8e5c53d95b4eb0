// Stand-in for the native recovery helper of the missing engine: the record behind the recovery
// window (WaveFileRecoverer fills it through a pointer) and the work it did. helperRecover turns the
// raw audio from the offset to the end of a damaged file into a WAV file with a header for the chosen
// format, written over the file or beside it as "<name>_recovered.wav".
using System;
using System.IO;
using System.Runtime.InteropServices;
using syriVo;

/// <summary>The recovery helper: the damaged file (zero-ended), where its audio starts, whether the
/// result replaces the file, and the format of the audio.</summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct RecovererNative
{
	public fixed char fileName[260];
	public long offset;
	public bool overwrite;
	public int nSamplesPerSec;
	public int nChannels;
	public WaveBitFormat bitFormat;
}

unsafe partial class Module1
{
	/// <summary>Sets up a helper for the file: audio from its start, 44100 Hz stereo 16 bit, written
	/// beside it.</summary>
	internal static unsafe void RecovererNative_Construct(RecovererNative* helper, string path)
	{
		if (path.Length >= 260)
		{
			throw new PathTooLongException("The file name is too long for the recovery helper: " + path);
		}
		for (int i = 0; i < path.Length; i++)
		{
			helper->fileName[i] = path[i];
		}
		helper->fileName[path.Length] = '\0';
		helper->offset = 0;
		helper->overwrite = false;
		helper->nSamplesPerSec = 44100;
		helper->nChannels = 2;
		helper->bitFormat = WaveBitFormat.Format16bits;
	}

	/// <summary>
	/// Writes the audio from the offset to the end of the file as a WAV file: whole sample frames only,
	/// PCM for 16 and 24 bit, WAVE_FORMAT_EXTENSIBLE (24 valid bits, top-aligned in 32) for 24 bit
	/// unpacked, IEEE float for 32 and 64 bit; the last three with the fact chunk non-PCM formats need.
	/// </summary>
	internal static unsafe void helperRecover(RecovererNative* helper)
	{
		string path = new string(helper->fileName);
		long length = new FileInfo(path).Length;
		if (helper->offset < 0 || helper->offset > length)
		{
			throw new ArgumentException("The audio data offset " + helper->offset + " is past the end of " + path + " (" + length + " bytes).");
		}
		WaveBitFormat bitFormat = helper->bitFormat;
		int sampleBytes = new int[] { 2, 3, 4, 4, 8 }[(int)bitFormat];
		int blockAlign = sampleBytes * helper->nChannels;
		long dataBytes = (length - helper->offset) / blockAlign * blockAlign;
		bool pcm = bitFormat == WaveBitFormat.Format16bits || bitFormat == WaveBitFormat.Format24bitsPacked;
		bool extensible = bitFormat == WaveBitFormat.Format24bitsUnpacked;
		int fmtBytes = pcm ? 16 : extensible ? 40 : 18;
		string target = helper->overwrite ? path + ".tmp"
			: Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_recovered.wav");
		using (FileStream source = new FileStream(path, FileMode.Open, FileAccess.Read))
		using (BinaryWriter writer = new BinaryWriter(new FileStream(target, FileMode.Create)))
		{
			writer.Write("RIFF".ToCharArray());
			writer.Write((uint)(4 + 8 + fmtBytes + (pcm ? 0 : 12) + 8 + dataBytes + (dataBytes & 1)));
			writer.Write("WAVEfmt ".ToCharArray());
			writer.Write(fmtBytes);
			writer.Write((ushort)(pcm ? 1 : extensible ? 0xFFFE : 3));
			writer.Write((ushort)helper->nChannels);
			writer.Write(helper->nSamplesPerSec);
			writer.Write(helper->nSamplesPerSec * blockAlign);
			writer.Write((ushort)blockAlign);
			writer.Write((ushort)(sampleBytes * 8));
			if (!pcm)
			{
				writer.Write((ushort)(fmtBytes - 18));
				if (extensible)
				{
					writer.Write((ushort)24);
					writer.Write(helper->nChannels == 1 ? 4 : helper->nChannels == 2 ? 3 : 0);
					writer.Write(new Guid("00000001-0000-0010-8000-00aa00389b71").ToByteArray());
				}
				writer.Write("fact".ToCharArray());
				writer.Write(4);
				writer.Write((uint)(dataBytes / blockAlign));
			}
			writer.Write("data".ToCharArray());
			writer.Write((uint)dataBytes);
			source.Position = helper->offset;
			byte[] buffer = new byte[65536];
			int read;
			for (long left = dataBytes; left > 0 && (read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0; left -= read)
			{
				writer.Write(buffer, 0, read);
			}
			if ((dataBytes & 1) != 0)
			{
				writer.Write((byte)0);
			}
		}
		if (helper->overwrite)
		{
			File.Delete(path);
			File.Move(target, path);
		}
	}
}
