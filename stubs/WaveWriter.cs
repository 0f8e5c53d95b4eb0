// Stand-in for the native FLAC decoder and wave writer types of the missing engine: libFLAC's frame
// records and status codes, the FLAC++ decoder object, the program's FLAC-to-WAV decoder record
// (FlapFlacFile) and its CFileWave writer. WriteFrameCallback (Module1.cs) reads the writer at
// FlapFlacFile+8 and the block size as the frame's first int; ox opens the output WAV on the first
// frame and ov writes each frame's samples, for real. The native close path (FinishFlacFile ->
// DecoderFinish/CloseWaveFile) stays bodiless; WaveWriter_Close finishes the file instead.
using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>libFLAC's frame header; the block size comes first.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct FLAC__FrameHeader
{
	public uint blocksize;
	public uint sample_rate;
	public uint channels;
	public uint channel_assignment;
	public uint bits_per_sample;
	public uint number_type;
	public ulong number;
	public byte crc;
}

/// <summary>libFLAC's frame: the header first (subframes and footer are not read).</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct FLAC__Frame
{
	public FLAC__FrameHeader header;
}

internal enum FLAC__StreamDecoderWriteStatus
{
	FLAC__STREAM_DECODER_WRITE_STATUS_CONTINUE = 0,
	FLAC__STREAM_DECODER_WRITE_STATUS_ABORT = 1
}

internal enum FLAC__StreamDecoderErrorStatus
{
	FLAC__STREAM_DECODER_ERROR_STATUS_LOST_SYNC = 0,
	FLAC__STREAM_DECODER_ERROR_STATUS_BAD_HEADER = 1,
	FLAC__STREAM_DECODER_ERROR_STATUS_FRAME_CRC_MISMATCH = 2,
	FLAC__STREAM_DECODER_ERROR_STATUS_UNPARSEABLE_STREAM = 3
}

internal struct FLAC__StreamMetadata { }
internal struct DitherContext { }
internal struct _OVERLAPPED { }
internal struct HMMIO__ { public int unused; }

namespace FLAC.Decoder
{
	/// <summary>The FLAC++ file decoder object: +0 its vtable, +4 the libFLAC decoder (32-bit slots).</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct File
	{
		internal struct State { }
	}
}

/// <summary>The wave format record (packed, 18 bytes; its first 16 are a PCM "fmt " chunk).</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct tWAVEFORMATEX
{
	public ushort wFormatTag;
	public ushort nChannels;
	public uint nSamplesPerSec;
	public uint nAvgBytesPerSec;
	public ushort nBlockAlign;
	public ushort wBitsPerSample;
	public ushort cbSize;
}

/// <summary>The wave file writer: +0 GC handle of the open file, +4 its format, +24 data bytes written,
/// +28 the left shift that tops up source samples to the file's bit depth. 120 bytes: CFileWaveBuf
/// keeps its buffers after it.</summary>
[StructLayout(LayoutKind.Explicit, Size = 120)]
internal struct CFileWave
{
	[FieldOffset(0)] public int file;
	[FieldOffset(4)] public tWAVEFORMATEX format;
	[FieldOffset(24)] public uint dataBytes;
	[FieldOffset(28)] public int shift;
}

/// <summary>The double-buffered writer: the CFileWave, +120 buffer size, +124 current buffer,
/// +128 and +132 the two buffers (32-bit slots).</summary>
[StructLayout(LayoutKind.Explicit, Size = 136)]
internal struct CFileWaveBuf
{
	[FieldOffset(0)] public CFileWave wave;
	[FieldOffset(120)] public int bufferSize;
	[FieldOffset(124)] public int current;
	[FieldOffset(128)] public int buffer0;
	[FieldOffset(132)] public int buffer1;
}

/// <summary>The program's FLAC-to-WAV decoder: the FLAC++ decoder object, +8 the wave writer (null until
/// the first frame), +16 the output WAV file name (ANSI, zero-ended).</summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct FlapFlacFile
{
	[FieldOffset(0)] public FLAC.Decoder.File decoder;
	[FieldOffset(8)] public CFileWave* wave;
	[FieldOffset(16)] public fixed sbyte outputName[260];
}

unsafe partial class Module1
{
	/// <summary>Minimum buffer size for CFileWaveBuf_Open (-1: unbuffered); null: none.</summary>
	internal static unsafe int* waveBufferSizeOverride;

	/// <summary>Sets up a decoder record that writes the named WAV file; no writer until the first frame.</summary>
	internal static unsafe void FlapFlacFile_Construct(FlapFlacFile* flacFile, string wavPath)
	{
		byte[] name = System.Text.Encoding.Default.GetBytes(wavPath);
		if (name.Length >= 260)
		{
			throw new PathTooLongException("The file name is too long for the FLAC decoder: " + wavPath);
		}
		Marshal.Copy(name, 0, (IntPtr)flacFile->outputName, name.Length);
		flacFile->outputName[name.Length] = 0;
		flacFile->wave = null;
	}

	/// <summary>Creates the named WAV file for the writer's format and writes its header, sizes left
	/// open; returns the file's handle.</summary>
	internal static unsafe HMMIO__* CFileWave_Open(CFileWave* waveFile, sbyte* name)
	{
		FileStream file = new FileStream(Marshal.PtrToStringAnsi((IntPtr)name), FileMode.Create, FileAccess.Write);
		waveFile->file = (int)GCHandle.ToIntPtr(GCHandle.Alloc(file));
		waveFile->dataBytes = 0;
		byte[] header = new byte[44];
		System.Text.Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt \x10\0\0\0").CopyTo(header, 0);
		Marshal.Copy((IntPtr)(&waveFile->format), header, 20, 16);
		System.Text.Encoding.ASCII.GetBytes("data").CopyTo(header, 36);
		file.Write(header, 0, header.Length);
		return (HMMIO__*)(nint)waveFile->file;
	}

	/// <summary>First frame: opens the output WAV (PCM, the frame's rate and channels, its bits rounded
	/// up to whole bytes) and keeps the writer at FlapFlacFile+8.</summary>
	internal static unsafe void ox(FlapFlacFile* flacFile, FLAC__FrameHeader* header)
	{
		CFileWave* waveFile = (CFileWave*)@new((uint)sizeof(CFileWave));
		int sampleBytes = ((int)header->bits_per_sample + 7) / 8;
		waveFile->format.wFormatTag = 1;
		waveFile->format.nChannels = (ushort)header->channels;
		waveFile->format.nSamplesPerSec = header->sample_rate;
		waveFile->format.nBlockAlign = (ushort)(sampleBytes * header->channels);
		waveFile->format.nAvgBytesPerSec = header->sample_rate * waveFile->format.nBlockAlign;
		waveFile->format.wBitsPerSample = (ushort)(sampleBytes * 8);
		waveFile->format.cbSize = 0;
		waveFile->shift = sampleBytes * 8 - (int)header->bits_per_sample;
		CFileWave_Open(waveFile, flacFile->outputName);
		flacFile->wave = waveFile;
	}

	/// <summary>Writes a frame's samples (one buffer a channel) interleaved, little-endian, at the file's
	/// bit depth; 8-bit WAV samples are unsigned.</summary>
	internal static unsafe void ov(FlapFlacFile* flacFile, int** buffer, int blocksize)
	{
		CFileWave* waveFile = flacFile->wave;
		int channels = waveFile->format.nChannels;
		int sampleBytes = waveFile->format.wBitsPerSample / 8;
		byte[] data = new byte[blocksize * waveFile->format.nBlockAlign];
		int position = 0;
		for (int i = 0; i < blocksize; i++)
		{
			for (int channel = 0; channel < channels; channel++)
			{
				int sample = (buffer[channel][i] << waveFile->shift) + (sampleBytes == 1 ? 128 : 0);
				for (int b = 0; b < sampleBytes; b++)
				{
					data[position++] = (byte)(sample >> (8 * b));
				}
			}
		}
		((FileStream)GCHandle.FromIntPtr((IntPtr)waveFile->file).Target).Write(data, 0, data.Length);
		waveFile->dataBytes += (uint)data.Length;
	}

	/// <summary>Finishes the decoder's WAV file: pads the data to an even size, writes the RIFF and data
	/// sizes, closes the file and clears the writer slot.</summary>
	internal static unsafe void WaveWriter_Close(FlapFlacFile* flacFile)
	{
		CFileWave* waveFile = flacFile->wave;
		if (waveFile == null)
		{
			return;
		}
		GCHandle handle = GCHandle.FromIntPtr((IntPtr)waveFile->file);
		FileStream file = (FileStream)handle.Target;
		uint pad = waveFile->dataBytes & 1;
		if (pad != 0)
		{
			file.WriteByte(0);
		}
		file.Position = 4;
		file.Write(BitConverter.GetBytes(36 + waveFile->dataBytes + pad), 0, 4);
		file.Position = 40;
		file.Write(BitConverter.GetBytes(waveFile->dataBytes), 0, 4);
		file.Close();
		handle.Free();
		delete(waveFile);
		flacFile->wave = null;
	}
}
