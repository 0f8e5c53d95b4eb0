/*
 * Wraps a native recovery helper, so SetHelper must come first because every other member except
 * Help uses its pointer. The setters copy the overwrite flag, audio data offset and wave format
 * fields into the helper, the getters read them back, and Recover passes the helper to the native
 * recovery routine.
 */
using syriVo;

internal unsafe class WaveFileRecoverer: IRecoverRawWaveFile
{
	RecovererNative* helper;

	public unsafe void SetHelper(RecovererNative* helper)
	{
		this.helper = helper;
	}

	public virtual void SetOverwrite(bool overwrite)
	{
		helper->overwrite = overwrite;
	}

	public virtual void Recover()
	{
		Native.helperRecover(helper);
	}

	public virtual void SetAudioDataOffset(int offset)
	{
		helper->offset = offset;
	}

	public virtual FlapWaveformat Waveformat
	{
		get
		{
			FlapWaveformat format = new FlapWaveformat();
			format.nSamplesPerSec = helper->nSamplesPerSec;
			format.nChannels = helper->nChannels;
			format.bitFormat = helper->bitFormat;
			return format;
		}
		set
		{
			helper->nSamplesPerSec = value.nSamplesPerSec;
			helper->nChannels = value.nChannels;
			helper->bitFormat = value.bitFormat;
		}
	}

	public virtual int GetAudioDataOffset()
	{
		return (int) helper->offset;
	}

	public virtual void Help()
	{
		Native.ShowHelpTopic(1u, 74);
	}
}
