/*
 * Wraps a native time unit that it creates from a long value. Add and Subtract return new wrappers
 * and leave this one as it is, and GetTimeUnit exposes the native pointer so the bridge's
 * ITimeUnitToTimeUnit can copy it directly.
 */
using zalbeLia;

/// <summary>
/// An ITimeUnit over a native time unit of its own.
/// </summary>
unsafe internal class GCTimeUnit : ITimeUnit
{
	TimeUnit* timeUnit;

	public GCTimeUnit(long time)
	{
		timeUnit = Native.timeUnitCreate(time);
	}

	public TimeUnit* GetTimeUnit()
	{
		return timeUnit;
	}

	public virtual long Time
	{
		get { return Native.TimeUnit_GetValue(timeUnit); }
		set { Native.SetTime(timeUnit, value); }
	}

	public virtual ITimeUnit Add(ITimeUnit a)
	{
		return new GCTimeUnit(Time + a.Time);
	}

	public virtual ITimeUnit Subtract(ITimeUnit a)
	{
		return new GCTimeUnit(Time - a.Time);
	}

	public override string ToString()
	{
		return Time.ToString();
	}
}
