using zalbeLia;

/// <summary>
/// Edits apply to the selected tracks, or to every track when none is selected.
/// </summary>
unsafe internal class syleNexEditing : InTrackEditing
{
	public virtual void Cut(ITimeUnitSpan span)
	{
		Native.EditCut(Native.GetSong(), span.Start.Time, span.End.Time);
	}

	public virtual void Copy(ITimeUnitSpan span)
	{
		Native.EditCopy(Native.GetSong(), span.Start.Time, span.End.Time);
	}

	public virtual void Paste(ITimeUnitSpan span)
	{
		Native.EditPaste(Native.GetSong(), span.Start.Time);
	}

	/// <summary>
	/// Without a span the clipboard goes to new tracks at the place it was copied from.
	/// </summary>
	public virtual void Paste()
	{
		Native.EditPasteToNewTracks(Native.GetSong());
	}

	public virtual void SelectTrack(int track)
	{
		Native.SelectTrack(Native.GetSelection(Native.GetSong()), track, true, true);
	}
}
