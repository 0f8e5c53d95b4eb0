using zalbeLia;

internal class syleNexFactory : InTrackFactory
{
	public virtual ITimeUnit TimeUnit(long time)
	{
		return new GCTimeUnit(time);
	}

	public virtual ITimeUnit TimeUnit()
	{
		return new GCTimeUnit(0);
	}

	/// <summary>
	/// Starts in the first time mode.
	/// </summary>
	public virtual unsafe ITimePos TimePos(long time)
	{
		belvoNix.TimePos pos = new belvoNix.TimePos();
		pos.SetTimeUnit(Native.timeUnitCreate(time));
		pos.timeMode = (ITimeMode) pos.GetTimeModes()[0];
		return pos;
	}

	public virtual ITimeUnitSpan TimeUnitSpan(ITimeUnit a, ITimeUnit b)
	{
		return new MTimeUnitSpan(a, b);
	}

	public virtual ITimeUnitSpan TimeUnitSpan()
	{
		return new MTimeUnitSpan();
	}

	/// <summary>
	/// A part of the whole file, not yet in any track.
	/// </summary>
	public virtual ITrackItem TrackItem(string fileName)
	{
		return new GCTrackItem(Native.NewPart(fileName));
	}

	public virtual IWaveFile GetWaveFile(string fileName)
	{
		return new GCWaveFile(fileName);
	}
}
