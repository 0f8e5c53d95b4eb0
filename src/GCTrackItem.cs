/*
 * Presents a NativePart as an ITrackItem: time getters wrap the part's values in new GCTimeUnit
 * objects, while time setters store only the Time value of the unit they are given.
 */
using zalbeLia;

/// <summary>
/// A part of a track; changes go straight to the native part.
/// </summary>
internal class GCTrackItem : ITrackItem
{
	NativePart part;

	public GCTrackItem(NativePart part)
	{
		this.part = part;
	}

	/// <summary>
	/// Exposes the wrapped part so GCChannel.AddPart can add it to a track.
	/// </summary>
	public NativePart Part
	{
		get { return part; }
	}

	public virtual ITimeUnit Offset
	{
		get { return new GCTimeUnit(part.offset); }
		set { part.offset = value.Time; }
	}

	public virtual float Speed
	{
		get { return part.speed; }
		set { part.speed = value; }
	}

	public virtual ITimeUnit Length
	{
		get { return new GCTimeUnit(part.length); }
		set { part.length = value.Time; }
	}

	public virtual ITimeUnit Indent
	{
		get { return new GCTimeUnit(part.indent); }
		set { part.indent = value.Time; }
	}

	public virtual string Name
	{
		get { return part.name; }
		set { part.name = value; }
	}

	public virtual int ZOrder
	{
		get { return part.zOrder; }
		set { part.zOrder = value; }
	}
}
