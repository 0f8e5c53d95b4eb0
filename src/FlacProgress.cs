/// <summary>
/// Copies each progress value that its own FlacWrapper raises into the caller's float, which must
/// stay valid while events can arrive.
/// </summary>
internal class FlacProgress
{
	unsafe float* progress;
	string filename;
	zalbeLia.FlacWrapper flacWrapper;

	public unsafe FlacProgress(string filename, float* progress)
	{
		this.filename = filename;
		this.progress = progress;
		flacWrapper = new zalbeLia.FlacWrapper();
		flacWrapper.progressEvent += ProgressEventDelegate;
	}

	public unsafe void ProgressEventDelegate(float currentProgress)
	{
		*progress = currentProgress;
	}
}
