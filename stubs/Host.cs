// Stand-in for the native executable's host services (the executable is not in the repository):
// the main window handle, docking panes that show the hosted managed form owned by the main
// window, a help viewer that only reports the topic, the configuration record and recent-file
// lists, a main-thread dispatcher that runs work synchronously, the stripe lists and channel
// selection, and the engine-only calls of the self-tests, which report that there is no engine.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal struct ProjectManager { }
internal struct Globals { }

unsafe partial class Module1
{
	/// <summary>The main window, owner of every dialog and pane.</summary>
	internal static IntPtr hwind;
	/// <summary>The last help topic asked for (the stand-in viewer only reports it).</summary>
	internal static int lastHelpTopic = -1;
	internal static syleNex.Configuration* configurationSingleton;
	internal static syleNex.Logging* loggingSingleton;
	internal static CWaveEditing* waveEditingSingleton;
	internal static syleNex.AudioDriverFactory* audioDriverFactorySingleton;
	internal static List<string> recentSongs = new List<string>();
	internal static List<string> recentAudioFiles = new List<string>();

	[DllImport("New", EntryPoint = "new")]
	internal static extern void* malloc(uint size);

	internal static void ShowHelpTopic(uint helpFile, int topic)
	{
		lastHelpTopic = topic;
		Console.WriteLine("Help: topic " + topic);
	}

	internal static syleNex.Configuration* Configuration_Construct(syleNex.Configuration* config)
	{
		for (int i = 0; i < sizeof(syleNex.Configuration); i++)
			((byte*)config)[i] = 0;
		config->contextualParams.showStartupScreen = true;
		return config;
	}

	internal static Color GetUIColor(int colorCode)
	{
		switch (colorCode)
		{
			case (int)zalbeLia.UIColors.mainUIBackground:
				return Color.FromArgb(56, 56, 60);
			case 2:
				return Color.FromArgb(200, 150, 60);
			default:
				return Color.FromArgb(90, 160, 210);
		}
	}

	// ---- docking panes: +4 the hosted control's GC handle, +8/+12 its size ---------------------
	internal static void Pane_SetSize(WindowsFormsHostUserControl* pane, Size size)
	{
		*(int*)((byte*)pane + 8) = size.Width;
		*(int*)((byte*)pane + 12) = size.Height;
	}

	/// <summary>Shows the pane's control beside the main window, owned by it.</summary>
	internal static void WindowsFormsHostUserControl_Show(WindowsFormsHostUserControl* pane)
	{
		object control = HandleTarget<object>((byte*)pane + 4);
		Size size = new Size(*(int*)((byte*)pane + 8), *(int*)((byte*)pane + 12));
		NativeControlsInterop.ISDKHostedControl hosted = control as NativeControlsInterop.ISDKHostedControl;
		if (hosted != null)
		{
			hosted.SetLocation(new Point(20, 40));
			if (!size.IsEmpty)
				hosted.SetSize(size);
			hosted.ShowControl(hwind);
		}
		else
		{
			Form form = (Form)control;
			if (!form.Visible)
				form.Show(new NativeControlsInterop.Win32Window(hwind));
			form.Activate();
		}
	}

	/// <summary>Closes a WPF window record if it still holds a window. Under Mono there is no WPF,
	/// so the close is reached only when a window was made.</summary>
	internal static void CloseWindow(syleNex.UI.WpfWindowHandle* window)
	{
		if (!WpfWindowHandle_IsClosed(window))
			WpfWindowHandle_CloseWindow(window);
	}

	// ---- observers ------------------------------------------------------------------------------
	internal static void ZoomController_attach(ZoomController* zoom, ZoomObserver* observer)
	{
		zoomObservers.Add((IntPtr)observer);
	}

	internal static void Song_attach(Song* song, SongObserver* observer)
	{
		SongData(song).observers.Add(() => SongObserver_changeHasTakenPlacePartOfTheSong(observer, null, null));
	}

	internal static void Song_attach(Song* song, SignalPathSongObserver* observer)
	{
		SongData(song).observers.Add(() => SignalPathWindowImpl_updateProject((syleNex.UI.SignalPathWindowImpl*)*(int*)((byte*)observer + 16)));
	}

	internal static void Song_attach(Song* song, EmptyProjectCloser* closer)
	{
		SongData(song).observers.Add(() => EmptyProjectCloser_CloseProject(closer, null, null));
	}

	// ---- dispatcher: the stand-in has one thread, work runs at once ----------------------------
	internal struct Dispatcher { }

	internal static Dispatcher* GetMainThreadDispatcher()
	{
		return null;
	}

	internal static syleNex.ThreadUtils.DispatchDelegate* DispatchDelegate_Construct(syleNex.ThreadUtils.DispatchDelegate* that, Delegate work, [MarshalAs(UnmanagedType.U1)] bool deleteWhenDone)
	{
		*(int*)that = 0;
		*(int*)((byte*)that + 4) = GCHandle.ToIntPtr(GCHandle.Alloc(work)).ToInt32();
		*((byte*)that + 8) = (byte)(deleteWhenDone ? 1 : 0);
		*((byte*)that + 9) = 0;
		*(int*)((byte*)that + 12) = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
		return that;
	}

	internal static void Dispatcher_Invoke(Dispatcher* dispatcher, syleNex.ThreadUtils.Dispatch* dispatch)
	{
		syleNex.ThreadUtils.DispatchDelegate* work = (syleNex.ThreadUtils.DispatchDelegate*)dispatch;
		Dispatch_Run(work);
		bool thrown = Dispatch_HasThrown(work);
		if (thrown)
			Dispatch_ThrowManaged(work);
	}

	internal static void Dispatcher_Post(Dispatcher* dispatcher, syleNex.ThreadUtils.Dispatch* dispatch)
	{
		Dispatcher_Invoke(dispatcher, dispatch);
	}

	// ---- stripes and selection ------------------------------------------------------------------
	internal static Song* getProject()
	{
		return GetSong();
	}

	static StripeID* StripeList(List<int> tracks)
	{
		StripeID* list = (StripeID*)@new((uint)(4 + sizeof(StripeIDType) * Math.Max(1, tracks.Count)));
		list->count = tracks.Count;
		StripeIDType* ids = &list->first;
		for (int i = 0; i < tracks.Count; i++)
		{
			ids[i].type = StripeType.AudioTrack;
			ids[i].index = tracks[i];
		}
		return list;
	}

	internal static StripeID* sgsAll(Song* project, StripeMode mode)
	{
		List<int> all = new List<int>();
		for (int i = 0; i < TrackCount(project); i++)
			all.Add(i);
		return StripeList(all);
	}

	internal static StripeID* getSelectedStripeIDs()
	{
		List<int> selected = new List<int>();
		List<NativeTrack> tracks = SongData(GetSong()).tracks;
		for (int i = 0; i < tracks.Count; i++)
			if (tracks[i].selected)
				selected.Add(i);
		return StripeList(selected);
	}

	/// <summary>Adds what the stripes feed (the stand-in has no groups, so nothing is added).</summary>
	internal static StripeID* sgcChainExpand3(StripeID* stripes, [MarshalAs(UnmanagedType.U1)] bool deep)
	{
		return stripes;
	}

	/// <summary>Selects the channel alone, as a click in a mixer view does.</summary>
	internal static void selectChannel(zalbeLia.MStripeID.StripeMode mode, int order)
	{
		if (mode == zalbeLia.MStripeID.StripeMode.Track)
			SelectTrack(GetSelection(GetSong()), order, true, true);
		Console.WriteLine("Selected: " + mode + " " + order);
	}

	/// <summary>Inserts silence on the listed tracks, moving markers and tempo changes after the
	/// start when asked, then pastes the clipboard there when asked.</summary>
	internal static void InsertSilence(StripeID* tracks, long at, long length, [MarshalAs(UnmanagedType.U1)] bool moveMarkers, [MarshalAs(UnmanagedType.U1)] bool moveTempoChanges, [MarshalAs(UnmanagedType.U1)] bool fromClipboard)
	{
		NativeSong s = SongData(GetSong());
		StripeIDType* ids = &tracks->first;
		List<NativeTrack> targets = new List<NativeTrack>();
		for (int i = 0; i < tracks->count; i++)
			targets.Add(s.tracks[ids[i].index]);
		foreach (NativeTrack t in targets)
			t.InsertSilence(at, length);
		if (moveMarkers)
			s.markers = s.markers.ConvertAll(m => m >= at ? m + length : m);
		if (moveTempoChanges)
			s.tempoChanges = s.tempoChanges.ConvertAll(m => m >= at ? m + length : m);
		for (int i = 0; fromClipboard && i < s.clipboard.Count && i < targets.Count; i++)
			targets[i].Paste(s.clipboard[i], at);
		s.Changed();
	}

	internal static void Song_RemoveTrack(Song* song, int track)
	{
		SongData(song).tracks.RemoveAt(track);
		SongData(song).Changed();
	}

	internal static int TrackIndex(int track)
	{
		return track;
	}

	internal static StripeIDType* StripeIDTypeInit(StripeIDType* id, StripeType type, int index)
	{
		id->type = type;
		id->index = index;
		return id;
	}

	/// <summary>A file name record: a GC handle of the path.</summary>
	internal static std.u* AppendFileName(std.u* path, string name)
	{
		return NewHandleRecord<std.u>(Path.Combine(HandleTarget<string>(path), name), 4u);
	}

	// ---- engine-only self-tests: there is no audio engine here ----------------------------------
	internal static Globals* GlobalsInstance()
	{
		return null;
	}

	/// <summary>Only the wave driver (type 0) exists without the engine's audio drivers.</summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool driverTypeSelectable(Globals* globals, AudioDriverType.Enum type)
	{
		return type == AudioDriverType.Enum.Wave;
	}

	internal static void sampling_rate_change(int rate)
	{
		if (rate != SamplingRate)
			throw new NotSupportedException("The stand-in engine runs at " + SamplingRate + " Hz only");
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool FreezeChannel(StripeIDType* channel, TimeUnit* from, TimeUnit* cutBy, TimeUnit* truncateAt, string fileName)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool UnmanagedChannelEnumerationAndRemoveSolos()
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool BoostSerializationTest()
	{
		return false;
	}

	internal static void testEdlParseFields()
	{
		throw new NotSupportedException("EDL parsing is in the audio engine, which is not present");
	}

	/// <summary>The engine's own tests: the time unit conversions run on the stand-in's
	/// formatter; every other one needs the engine and fails.</summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool RunUnmanagedTest(string testName)
	{
		if (testName != "testTimeUnitCoversions")
			return false;
		foreach (CSamplesTime.csamples_out_type type in Enum.GetValues(typeof(CSamplesTime.csamples_out_type)))
			foreach (long samples in new long[] { 0, 22050, 88200 * 3 + 441, 44100 * 3600 })
			{
				long back;
				int fps = 25;
				if (!CSamplesTime.Parse(CSamplesTime.Format(samples, type, fps), type, fps, out back) || Math.Abs(back - samples) > SamplingRate / fps)
					return false;
			}
		return true;
	}

	// ---- C runtime start-up and native teardown (off every job path) ---------------------------
	const string NativeModule = "sylenex";
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;
	internal static bool la, lb, lc, ll;
	internal static int ld;
	internal static delegate*<void>* ls, lt;
	internal static uint lr;

	[DllImport(NativeModule)] internal static extern bool qy();
	[DllImport(NativeModule)] internal static extern void qx();
	[DllImport(NativeModule)] internal static extern void qm();
	[DllImport(NativeModule)] internal static extern void qj(c.LanguageSupport* languageSupport);
	[DllImport(NativeModule)] internal static extern void pv();
	[DllImport(NativeModule)] internal static extern bool pr();
	[DllImport(NativeModule)] internal static extern bool ps();
	[DllImport(NativeModule)] internal static extern void oc();
	[DllImport(NativeModule)] internal static extern void rc();
	[DllImport(NativeModule)] internal static extern void rk(c.ThreadLocalData* data, object value);
	[DllImport(NativeModule)] internal static extern void _app_exit_callback();
	[DllImport(NativeModule)] internal static extern void _exit_callback();
	[DllImport(NativeModule)] internal static extern int _atexit_m_appdomain(delegate*<void> function);
	[DllImport("user32.dll")] internal static extern int ShowWindow(HWND__* window, int command);
	[DllImport("user32.dll")] internal static extern int DestroyWindow(HWND__* window);
	[DllImport(NativeModule)] internal static extern void PanelWindowFixed_Destroy(PanelWindowFixed* that);
	[DllImport(NativeModule)] internal static extern void CFlapDockWindow_Destroy(CFlapDockWindow* that);
	[DllImport(NativeModule)] internal static extern void WindowsFormsHostUserControl_DestroyMembers(WindowsFormsHostUserControl* that);
	[DllImport(NativeModule)] internal static extern void NavigatorHost_DestroyMembers(NavigatorHost* that);
	[DllImport(NativeModule)] internal static extern void TestHost_DestroyMembers(TestHost* that);
	[DllImport(NativeModule)] internal static extern void SignalPathWindowImpl_DestroyMembers(syleNex.UI.SignalPathWindowImpl* that);
	[DllImport(NativeModule)] internal static extern void StreamingSpeedAndDirection_Update(StreamingSpeedAndDirection* that);
	[DllImport(NativeModule)] internal static extern ProjectManager* GetProjectManager();
	[DllImport(NativeModule)] internal static extern void ProjectManager_NewProject(ProjectManager* that, bool askSave);
	[DllImport(NativeModule)] internal static extern void Dispatch_Destroy(syleNex.ThreadUtils.Dispatch* that);
	[DllImport(NativeModule)] internal static extern syleNex.Logging* Logging_Construct(syleNex.Logging* that);
	[DllImport(NativeModule)] internal static extern CWaveEditing* CWaveEditing_Construct(CWaveEditing* that);
	[DllImport(NativeModule)] internal static extern void DriverFactoryMap_Construct(std.DriverFactoryMap* that);
	[DllImport(NativeModule)] internal static extern void DriverList_Destroy(std.DriverList* that);
	[DllImport(NativeModule)] internal static extern void RoutingVector_Destroy(std.ChannelRoutingVector* that);
	[DllImport(NativeModule)] internal static extern void ClipboardVectorBase_Destroy(std.ClipboardVectorBase* that);
	[DllImport(NativeModule)] internal static extern void CProgressShowStatusbar_Destruct(CProgressShowStatusbar* that);
	[DllImport(NativeModule)] internal static extern void vol_evol_Destroy(vol_evol* that);
}
