using System.Collections;
using zalbeLia;

/// <summary>
/// The managed view of the native song; channels and parts are read from it on every call.
/// </summary>
unsafe internal class GCSong : ISong
{
	Song* song;

	public GCSong(Song* song)
	{
		this.song = song;
	}

	public virtual ArrayList GetChannels(MStripeID.StripeMode mode)
	{
		ArrayList channels = new ArrayList();
		if (mode == MStripeID.StripeMode.Track)
			for (int i = 0; i < Native.TrackCount(song); i++)
				channels.Add(new GCChannel(Native.Song_GetStripe(song, StripeMode.Normal, i)));
		return channels;
	}

	public virtual IChannel GetTrack(int track)
	{
		return new GCChannel(Native.Song_GetStripe(song, StripeMode.Normal, track));
	}

	public virtual void AddAudioTrack(string waveFile, ITimeUnit offset)
	{
		Native.Song_AddAudioTrack(song, waveFile, offset.Time);
	}

	public virtual void AddAudioTrack(string waveFile)
	{
		Native.Song_AddAudioTrack(song, waveFile, 0);
	}

	public virtual void RemoveChannel(MStripeID id)
	{
		Native.Song_RemoveTrack(song, id.Order);
	}

	public virtual void AddChannel(IChannel ch)
	{
		GCChannel channel = new GCChannel(Native.Song_AddTrack(song, ch.Name, ch.IsMIDI ? StripeType.MidiTrack : StripeType.AudioTrack).handle);
		foreach (ITrackItem item in ch.Parts)
			channel.AddPart(item);
	}

	/// <summary>
	/// A new unit on every read, so callers may change it.
	/// </summary>
	public virtual ITimeUnit TotalLength
	{
		get { return new GCTimeUnit(Native.SongData(song).Length); }
	}

	public virtual ISongLock GetLockRead(int timeout)
	{
		return new ReadLockGCWrapper(Native.SongData(song).songLock, timeout);
	}

	public virtual ISongLock GetLockWrite(int timeout)
	{
		return new WriteLockGCWrapper(Native.SongData(song).songLock, timeout);
	}
}
