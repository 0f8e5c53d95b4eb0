/*
 * Adapts a native channel to IChannel: every member reads the track data again through
 * Native.TrackData, parts come out as GCTrackItem wrappers and times as new GCTimeUnit values, and
 * AddPart sorts the track and then tells the song it changed.
 */
using System.Collections;
using System.Drawing;
using zalbeLia;

/// <summary>
/// The managed view of a native track.
/// </summary>
unsafe internal class GCChannel : IChannel
{
	Channel* channel;

	public GCChannel(Channel* channel)
	{
		this.channel = channel;
	}

	NativeTrack Track
	{
		// Fetched again on every access; this object stores only the channel pointer.
		get { return Native.TrackData(channel); }
	}

	public virtual bool IsMIDI
	{
		get { return Track.isMidi; }
	}

	public virtual int numberOfParts
	{
		get { return Track.parts.Count; }
	}

	public virtual ITimeUnit GetPartOffset(int part)
	{
		return new GCTimeUnit(Track.parts[part].offset);
	}

	public virtual ITimeUnit GetPartLength(int part)
	{
		return new GCTimeUnit(Track.parts[part].length);
	}

	public virtual ITimeUnit GetPartLengthWithSpeed(int part)
	{
		NativePart p = Track.parts[part];
		// Length divided by speed, truncated to a whole unit: length 1000 at speed 2 gives 500, at
		// speed 0.5 gives 2000.
		return new GCTimeUnit((long) (p.length / p.speed));
	}

	/// <summary>
	/// Adds the item's part; z-orders are left as they are.
	/// </summary>
	public virtual void AddPart(ITrackItem item)
	{
		Track.parts.Add(((GCTrackItem) item).Part);
		// The track is sorted after the add, and then the current song is told it changed.
		Track.Sort();
		Native.SongData(Native.GetSong()).Changed();
	}

	public virtual ArrayList Parts
	{
		get
		{
			ArrayList parts = new ArrayList();
			// Builds a new list of new wrappers on each call, so adding to or removing from the
			// list leaves the track unchanged.
			foreach (NativePart p in Track.parts)
				parts.Add(new GCTrackItem(p));
			return parts;
		}
	}

	public virtual IChannelHeight ChannelHeight
	{
		get { return new ChannelHeightRelative(1.0); }
	}

	public virtual Color ChannelColor
	{
		get { return sylenex.Instance.Environment.GetColor(IsMIDI ? 2 : 1); }
	}

	public virtual void NormalizeZOrders()
	{
		Track.NormalizeZOrders();
	}

	public virtual string Name
	{
		get { return Track.name; }
		set { Track.name = value; }
	}
}
