// Stand-in for the native engine's song (the engine is not in the repository): tracks of parts
// read from WAV files, the selection and clipboard, cut/copy/paste/insert-silence, markers and
// tempo changes, and the observers that the managed views attach. Native records handed to the
// managed side (Song*, Channel*, the selection) are small low-memory blocks whose first 4 bytes
// hold a GC handle of the object below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

internal struct Song { }
internal struct Selection { }

internal class NativePart
{
	public string file, name;
	public long offset, length, indent;
	public int zOrder;
	public float speed = 1f;

	public NativePart Clone()
	{
		return (NativePart)MemberwiseClone();
	}
}

internal unsafe class NativeTrack
{
	public string name;
	public bool isMidi, selected, shown = true;
	public StripeType type = StripeType.AudioTrack;
	public List<NativePart> parts = new List<NativePart>();
	public Channel* handle;

	/// <summary>Keeps the parts in time order, as the arrangement shows them.</summary>
	public void Sort()
	{
		parts.Sort((a, b) => a.offset.CompareTo(b.offset));
	}

	/// <summary>Removes [from, to) from the track, leaving silence; returns the removed pieces,
	/// their offsets relative to from.</summary>
	public List<NativePart> Cut(long from, long to, bool remove)
	{
		List<NativePart> removed = new List<NativePart>();
		List<NativePart> kept = new List<NativePart>();
		foreach (NativePart p in parts)
		{
			long end = p.offset + p.length;
			if (end <= from || p.offset >= to)
			{
				kept.Add(p);
				continue;
			}
			long s = Math.Max(p.offset, from), e = Math.Min(end, to);
			NativePart piece = p.Clone();
			piece.indent = p.indent + (s - p.offset);
			piece.offset = s - from;
			piece.length = e - s;
			removed.Add(piece);
			if (!remove)
			{
				kept.Add(p);
				continue;
			}
			if (p.offset < from)
			{
				NativePart left = p.Clone();
				left.length = from - p.offset;
				kept.Add(left);
			}
			if (end > to)
			{
				NativePart right = p.Clone();
				right.indent = p.indent + (to - p.offset);
				right.offset = to;
				right.length = end - to;
				kept.Add(right);
			}
		}
		parts = kept;
		Sort();
		return removed;
	}

	public void Paste(List<NativePart> pieces, long at)
	{
		foreach (NativePart piece in pieces)
		{
			Cut(at + piece.offset, at + piece.offset + piece.length, true);
			NativePart p = piece.Clone();
			p.offset = at + piece.offset;
			parts.Add(p);
		}
		Sort();
	}

	/// <summary>Inserts silence: everything from at on moves right by length.</summary>
	public void InsertSilence(long at, long length)
	{
		List<NativePart> moved = new List<NativePart>();
		foreach (NativePart p in parts)
		{
			if (p.offset >= at)
				p.offset += length;
			else if (p.offset + p.length > at)
			{
				NativePart right = p.Clone();
				right.indent = p.indent + (at - p.offset);
				right.offset = at + length;
				right.length = p.offset + p.length - at;
				p.length = at - p.offset;
				moved.Add(right);
			}
		}
		parts.AddRange(moved);
		Sort();
	}

	public void NormalizeZOrders()
	{
		List<NativePart> byZ = new List<NativePart>(parts);
		byZ.Sort((a, b) => a.zOrder.CompareTo(b.zOrder));
		for (int i = 0; i < byZ.Count; i++)
			byZ[i].zOrder = i;
	}

	public long Length
	{
		get
		{
			long max = 0;
			foreach (NativePart p in parts)
				max = Math.Max(max, p.offset + (long)(p.length / p.speed));
			return max;
		}
	}
}

internal unsafe class NativeSong
{
	public List<NativeTrack> tracks = new List<NativeTrack>();
	public List<long> markers = new List<long>();
	public List<long> tempoChanges = new List<long>();
	public List<List<NativePart>> clipboard = new List<List<NativePart>>();
	public long clipboardStart;
	public bool playing;
	public syleNex.Sync.ReadWriteLockWordTearing* songLock;
	public Song* handle;
	public Selection* selection;
	/// <summary>Observers attached by the managed views: called on every change.</summary>
	public List<Action> observers = new List<Action>();

	public long Length
	{
		get
		{
			long max = 0;
			foreach (NativeTrack t in tracks)
				max = Math.Max(max, t.Length);
			return max;
		}
	}

	public void Changed()
	{
		foreach (Action a in observers.ToArray())
			a();
	}

	/// <summary>The tracks an edit applies to: the selected ones, or all when none is selected.</summary>
	public List<NativeTrack> EditTracks()
	{
		List<NativeTrack> list = tracks.FindAll(t => t.selected);
		return list.Count > 0 ? list : new List<NativeTrack>(tracks);
	}
}

unsafe partial class Module1
{
	internal const int SamplingRate = 44100;
	internal static NativeSong theSong;

	/// <summary>A low-memory block holding a GC handle of target in its first 4 bytes.</summary>
	internal static T* NewHandleRecord<T>(object target, uint size) where T : unmanaged
	{
		int* record = (int*)@new(size);
		*record = GCHandle.ToIntPtr(GCHandle.Alloc(target)).ToInt32();
		return (T*)record;
	}

	internal static T HandleTarget<T>(void* record) where T : class
	{
		return (T)GCHandle.FromIntPtr(new IntPtr(*(int*)record)).Target;
	}

	internal static Song* GetSong()
	{
		if (theSong == null)
		{
			theSong = new NativeSong();
			theSong.handle = NewHandleRecord<Song>(theSong, 4u);
			theSong.selection = NewHandleRecord<Selection>(theSong, 4u);
			theSong.songLock = (syleNex.Sync.ReadWriteLockWordTearing*)@new((uint)sizeof(syleNex.Sync.ReadWriteLockWordTearing));
			theSong.songLock->readers = 0;
			theSong.songLock->writer = 0;
		}
		return theSong.handle;
	}

	internal static NativeSong SongData(Song* song)
	{
		return HandleTarget<NativeSong>(song);
	}

	internal static NativeTrack TrackData(Channel* channel)
	{
		return HandleTarget<NativeTrack>(channel);
	}

	/// <summary>Samples in the data chunk of a PCM or float WAV file.</summary>
	internal static long WaveFileLength(string fileName)
	{
		using (BinaryReader r = new BinaryReader(File.OpenRead(fileName)))
		{
			if (new string(r.ReadChars(4)) != "RIFF")
				throw new InvalidDataException(fileName + " is not a WAV file");
			r.ReadInt32();
			if (new string(r.ReadChars(4)) != "WAVE")
				throw new InvalidDataException(fileName + " is not a WAV file");
			int blockAlign = 0;
			while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
			{
				string id = new string(r.ReadChars(4));
				int size = r.ReadInt32();
				if (id == "fmt ")
				{
					byte[] fmt = r.ReadBytes(size);
					blockAlign = BitConverter.ToInt16(fmt, 12);
				}
				else if (id == "data")
				{
					if (blockAlign == 0)
						throw new InvalidDataException(fileName + " has no format chunk");
					long available = r.BaseStream.Length - r.BaseStream.Position;
					return Math.Min(size & 0xffffffffL, available) / blockAlign;
				}
				else
					r.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
			}
			throw new InvalidDataException(fileName + " has no data chunk");
		}
	}

	internal static NativeTrack Song_AddTrack(Song* song, string name, StripeType type)
	{
		NativeSong s = SongData(song);
		NativeTrack t = new NativeTrack();
		t.name = name;
		t.type = type;
		t.isMidi = type == StripeType.MidiTrack;
		t.handle = NewHandleRecord<Channel>(t, 4u);
		s.tracks.Add(t);
		return t;
	}

	internal static NativePart NewPart(string fileName)
	{
		NativePart p = new NativePart();
		p.file = fileName;
		p.name = Path.GetFileNameWithoutExtension(fileName);
		p.length = WaveFileLength(fileName);
		return p;
	}

	internal static void Song_AddAudioTrack(Song* song, string fileName, long offset)
	{
		NativePart p = NewPart(fileName);
		p.offset = offset;
		Song_AddTrack(song, Path.GetFileNameWithoutExtension(fileName), StripeType.AudioTrack).parts.Add(p);
		SongData(song).Changed();
	}

	internal static int TrackCount(Song* song)
	{
		return SongData(song).tracks.Count;
	}

	internal static Channel* Song_GetStripe(Song* song, StripeMode mode, int stripe)
	{
		return SongData(song).tracks[stripe].handle;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool Channel_IsShown(Channel* channel)
	{
		return TrackData(channel).shown;
	}

	internal static void SongClear(Song* song, [MarshalAs(UnmanagedType.U1)] bool askSave)
	{
		NativeSong s = SongData(song);
		s.tracks.Clear();
		s.markers.Clear();
		s.tempoChanges.Clear();
		s.Changed();
	}

	/// <summary>Starts or stops playback; a start counts as a playback in the usage statistics.</summary>
	internal static void StartStop(Song* song)
	{
		NativeSong s = SongData(song);
		s.playing = !s.playing;
		if (s.playing)
			UsageStatistics_AddPlayback(null);
	}

	/// <summary>Loads a song: the stand-in's songs are WAV files, loaded as one audio track.</summary>
	internal static void LoadSong(string fileName)
	{
		if (!File.Exists(fileName))
			throw new FileNotFoundException("Song not found", fileName);
		SongClear(GetSong(), false);
		Song_AddAudioTrack(GetSong(), fileName, 0);
		UsageStatistics_AddSongLoad(null);
	}

	internal static Selection* GetSelection(Song* song)
	{
		return SongData(song).selection;
	}

	internal static void SelectAllTracks(Selection* selection, [MarshalAs(UnmanagedType.U1)] bool select)
	{
		foreach (NativeTrack t in HandleTarget<NativeSong>(selection).tracks)
			t.selected = select;
	}

	internal static void SelectTrack(Selection* selection, int track, [MarshalAs(UnmanagedType.U1)] bool select, [MarshalAs(UnmanagedType.U1)] bool exclusive)
	{
		NativeSong s = HandleTarget<NativeSong>(selection);
		if (exclusive)
			foreach (NativeTrack t in s.tracks)
				t.selected = false;
		s.tracks[track].selected = select;
	}

	/// <summary>Cut: the span becomes silence on the edited tracks, its content goes to the
	/// clipboard.</summary>
	internal static void EditCut(Song* song, long from, long to)
	{
		ToClipboard(song, from, to, true);
	}

	internal static void EditCopy(Song* song, long from, long to)
	{
		ToClipboard(song, from, to, false);
	}

	static void ToClipboard(Song* song, long from, long to, bool remove)
	{
		NativeSong s = SongData(song);
		s.clipboard.Clear();
		s.clipboardStart = from;
		foreach (NativeTrack t in s.EditTracks())
			s.clipboard.Add(t.Cut(from, to, remove));
		s.Changed();
	}

	/// <summary>Cuts the selected tracks whole: their parts go to the clipboard and the tracks are
	/// removed.</summary>
	internal static void EditCutTracks(Song* song)
	{
		NativeSong s = SongData(song);
		s.clipboard.Clear();
		s.clipboardStart = 0;
		foreach (NativeTrack t in s.tracks.FindAll(t => t.selected))
			s.clipboard.Add(t.Cut(0, long.MaxValue, true));
		s.tracks.RemoveAll(t => t.selected);
		s.Changed();
	}

	/// <summary>Pastes the clipboard at the position into the selected tracks, in order.</summary>
	internal static void EditPaste(Song* song, long at)
	{
		NativeSong s = SongData(song);
		List<NativeTrack> targets = s.EditTracks();
		for (int i = 0; i < s.clipboard.Count && i < targets.Count; i++)
			targets[i].Paste(s.clipboard[i], at);
		s.Changed();
	}

	/// <summary>Pastes the clipboard at its original position onto new tracks.</summary>
	internal static void EditPasteToNewTracks(Song* song)
	{
		NativeSong s = SongData(song);
		foreach (List<NativePart> pieces in s.clipboard)
			Song_AddTrack(song, "Pasted", StripeType.AudioTrack).Paste(pieces, s.clipboardStart);
		s.Changed();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ClipboardHasWaveData(Song* song)
	{
		return SongData(song).clipboard.Exists(l => l.Count > 0);
	}

	internal static void UnlockRead(syleNex.Sync.ReadWriteLockWordTearing* songLock)
	{
		songLock->readers--;
	}

	internal static void UnlockWrite(syleNex.Sync.ReadWriteLockWordTearing* songLock)
	{
		songLock->writer = 0;
	}
}

unsafe partial class Module1
{
	/// <summary>The stand-in runs every edit on one thread, so the lock only counts its holders.</summary>
	internal static void LockRead(syleNex.Sync.ReadWriteLockWordTearing* songLock, int timeout)
	{
		songLock->readers++;
	}

	internal static void LockWrite(syleNex.Sync.ReadWriteLockWordTearing* songLock, int timeout)
	{
		songLock->writer = 1;
	}

	internal static string WaveFileFormatText(string fileName)
	{
		using (BinaryReader r = new BinaryReader(File.OpenRead(fileName)))
		{
			r.BaseStream.Seek(22, SeekOrigin.Begin);
			int channels = r.ReadInt16(), rate = r.ReadInt32();
			r.BaseStream.Seek(34, SeekOrigin.Begin);
			int bits = r.ReadInt16();
			return rate + " Hz " + bits + " bit " + (channels == 1 ? "mono" : channels == 2 ? "stereo" : channels + " channels");
		}
	}
}
