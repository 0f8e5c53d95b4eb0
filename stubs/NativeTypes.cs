// Stand-in for the native module's record types (the program's native executable and engine are
// not in the repository). The managed code only passes these around as pointers and reads a few
// fields at fixed offsets; the layouts below give those offsets, everything else stays opaque.
global using Native = Module1;
global using QD = Module1;
using System.Runtime.InteropServices;

// ---- time, song and selection -------------------------------------------------------------
/// <summary>A time in samples (44100 Hz). 16 bytes: TimeUnitSpan reads two of them at +8 and +24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct TimeUnit { public long value; }

/// <summary>Measure, beat, tick (1-based measure and beat, 960 ticks a beat).</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct MBT { public int measure, beat, tick; }

/// <summary>+8 start, +24 end (TimeUnit), +40 empty flag.</summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
internal struct TimeUnitSpan { }

internal enum StripeMode { Normal = 0, SelectAllDeep = 1 }
public enum StripeType { AudioTrack = 0, MidiTrack = 1, InstrumentOutput = 2, Master = 3 }

[StructLayout(LayoutKind.Sequential)]
public struct StripeIDType { public StripeType type; public int index; }

/// <summary>A list of stripe ids: count, then the ids.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct StripeID { public int count; public StripeIDType first; }

internal struct Channel { }
internal struct ChannelPart { }
internal struct ChannelsRouting { }
internal struct Subject { }
internal struct SubjectSimple { }
internal struct ObserverNotifyEvent { }
internal struct CWaveEditing { }
internal struct DeleteWavefile { }
internal struct StreamingSpeedAndDirection { }
internal struct CProgressShowStatusbar { }
internal struct AudioDriverList { }
/// <summary>+92: GC handle of the AskMessage form.</summary>
[StructLayout(LayoutKind.Sequential, Size = 96)]
internal struct AskMessageManaged { }
internal struct NewProjectDispatch { }
internal struct HWND__ { }
internal struct syleNexException { }
internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }

internal struct AudioDriverType
{
	public enum Enum { Wave = 0, DirectSound = 1, Asio = 2, Wasapi = 3, KernelStreaming = 4 }
}

/// <summary>The arrangement window's zoom state (horizontal pixels per second, vertical scale, scroll).</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct ZoomController
{
	public enum ZoomCenterOn { leftEdge, rightEdge, center, theCursor }
	public double pixelsPerSecond;
	public double leftSeconds;
	public double trackVPPS;
	public double trackTop;
	public double unitXToPixel;
}

// ---- managed handles kept in native records: a GC handle in the first 4 bytes ----------------
internal struct ObjectHandle { }
internal struct HandleObject { }
internal struct HandleList { }
internal struct FormMessageHandle { }
internal struct NavigatorHandle { }
internal struct ZoomHandle { }
internal struct SignalPathHandle { }
internal struct DelegateHandle { }
internal struct ExceptionHandle { }
internal struct IHwndSource { }
internal struct WpfExceptionWrapper { }
internal struct ep { }
internal struct ds { }

// ---- hosted panes -------------------------------------------------------------------------
/// <summary>+4: GC handle of the hosted managed control.</summary>
[StructLayout(LayoutKind.Sequential, Size = 204)]
internal struct WindowsFormsHostUserControl { }
[StructLayout(LayoutKind.Sequential, Size = 204)]
internal struct WindowsFormsHostForm { }
[StructLayout(LayoutKind.Sequential, Size = 204)]
internal struct NavigatorHost { }
[StructLayout(LayoutKind.Sequential, Size = 204)]
internal struct TestHost { }
internal struct CFlapDockWindow { }
internal struct PanelWindowFixed { }
/// <summary>+4: GC handle of the NavigatorZoom.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ZoomObserver { }
/// <summary>+16: GC handle of the Navigator.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct SongObserver { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct SignalPathSongObserver { }
/// <summary>+16: address of the EmptyProjectPromptImpl.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct EmptyProjectCloser { }

namespace syleNex
{
	/// <summary>The configuration record (492 bytes); +45 only-one-test flag.</summary>
	[StructLayout(LayoutKind.Explicit, Size = 492)]
	internal struct Configuration
	{
		[FieldOffset(45)] public bool onlyOneTest;
		[FieldOffset(48)] public ContextualParams contextualParams;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct ContextualParams
	{
		[MarshalAs(UnmanagedType.U1)] public bool loadSylenexSampleStart;
		[MarshalAs(UnmanagedType.U1)] public bool showStartupScreen;
		[MarshalAs(UnmanagedType.U1)] public bool autoLoadLastSong;
	}

	/// <summary>The MP3 export settings: +196 stereo mode, +200 bit rate, +204 max bit rate, +212 VBR mode,
	/// +216 VBR quality, +220 ABR rate, +228 preset id, +232 channels.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 236)]
	internal struct Mp3ConversionSettings { }

	internal struct Logging { }
	internal struct AudioDriverFactory { }

	namespace AppLogic
	{
		internal struct UsageStatistics { }
		internal struct VolumeEnvelopesClipboard { }
	}

	namespace Sync
	{
		/// <summary>Readers count and writer flag of the song lock.</summary>
		internal struct ReadWriteLockWordTearing { public int readers; public int writer; }
	}

	namespace ThreadUtils
	{
		internal struct Dispatch { }
		/// <summary>+4 delegate handle, +9 thrown flag, +12 exception handle.</summary>
		[StructLayout(LayoutKind.Sequential, Size = 16)]
		internal struct DispatchDelegate { }
	}

	namespace UI
	{
		/// <summary>+0 GC handle of the WPF HwndSource, +4 parent window.</summary>
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct WpfWindowHandle { }
		internal struct SignalPathWindow { }
		internal struct EmptyProjectPrompt { }
	}
}

internal struct vol_evol { }

namespace flp_wutl
{
	internal struct ChunkBase { }
	internal struct DataChunk { }
}

// ---- C runtime and STL internals (off every job path) ---------------------------------------
internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

namespace c
{
	internal struct Progress { public enum State { Uninitialized, Started, Completed } }
	internal struct ThreadLocalData { }
	internal struct LanguageSupport { }
	internal class ThisModule { }
}

namespace std
{
	internal struct FixedRecord { }
	internal struct CopyBuffer { }
	internal struct CopyHandle { }
	internal struct ClipboardVector { }
	internal struct ClipboardVectorBase { }
	internal struct ChannelRoutingVector { }
	internal struct DriverFactoryMap { }
	internal struct DriverList { }
	internal struct _Container_base { }
	internal struct _Different_checked_iterator_base_type_tag { }
	internal struct _Iterator_base { }
	internal struct _Range_checked_iterator_tag { }
	internal struct _Scalar_ptr_iterator_tag { }
	internal struct ak { }
	internal struct am { }
	internal struct aw { }
	internal struct ay { internal struct sentry { } }
	internal struct bj { }
	internal struct br { }
	internal struct bu { }
	public struct u { }
	internal struct exception { }
	internal struct ios_base { }
	internal struct logic_error { }
	internal struct runtime_error { }
}
