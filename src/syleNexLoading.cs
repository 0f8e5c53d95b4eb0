using zalbeLia;

internal class syleNexLoading : InTrackLoading
{
	public virtual void LoadSong(string song)
	{
		LoadSong(song, false);
	}

	/// <summary>
	/// A backup is loaded the same way as the song itself.
	/// </summary>
	public virtual void LoadSong(string song, bool doingBackup)
	{
		Native.LoadSong(song);
	}

	public virtual unsafe void NewProject()
	{
		Native.SongClear(Native.GetSong(), false);
	}
}
