using zalbeLia;

using System;

/// <summary>
/// Only the file name string is held, so serialization stores just that.
/// </summary>
[Serializable]
class GCWaveFile : zalbeLia.IWaveFile
{
	string fileName;

	public GCWaveFile(string filename)
	{
		fileName = filename;
	}

	#region IWaveFile Members

	public virtual string FileName
	{
		get
		{
			return fileName;
		}
		set
		{
			fileName = value;
		}
	}

	/// <summary>
	/// The format as the file's header gives it, e.g. "44100 Hz 16 bit stereo".
	/// </summary>
	public virtual string Format
	{
		get
		{
			return Native.WaveFileFormatText(fileName);
		}
	}

	#endregion
}
