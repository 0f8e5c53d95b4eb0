/*
 * Builds the startup screen: a WPF control hosted in a child window of the main window, filled
 * from the recent-file lists and the configuration, with its callbacks routed to a DelegateTarget
 * that holds the prompt record. The record keeps its managed objects as 32-bit GC handle values. A
 * closer attached to the song points back at the record, so a song change closes the window. The
 * bridge's EmptyProjectPrompt_Construct checks IsEmptyProjectPromptEnabled before calling the
 * constructor here.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using EmptyProjectAction;
using syleNex;
using syriVo;

/// <summary>
/// The startup prompt's record: the control's handle, the window it shows in (+4) and the closer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct EmptyProjectPromptImpl
{
	/// <summary>
	/// GC handle value of the EmptyProjectActionControl.
	/// </summary>
	public int control;
	public syleNex.UI.WpfWindowHandle window;
	public int closer;
}

internal partial class Module1
{
	const uint WS_CHILD = 0x40000000, WS_VISIBLE = 0x10000000;

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEmptyProjectPromptEnabled()
	{
		return Configuration_getSettings()->contextualParams.showStartupScreen;
	}

	/// <summary>
	/// Shows the startup screen in the main window, filled from the configuration, its buttons
	/// joined to a DelegateTarget; it closes when the song changes.
	/// </summary>
	internal static unsafe EmptyProjectPromptImpl* EmptyProjectPromptImpl_Construct(EmptyProjectPromptImpl* that)
	{
		Configuration* config = Configuration_getSettings();
		*(int*)&that->window = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
		// Init reads the GC handle just allocated into the window slot to see whether a window is
		// already open, and stores the new HwndSource as its target, so the handle must exist
		// first.
		WpfWindowHandle_Init(&that->window, (HWND__*)hwind, WS_CHILD | WS_VISIBLE);

		EmptyProjectActionControl control = new EmptyProjectActionControl();
		control.SetRecentSongs(RecentFiles(recentSongs));
		control.SetRecentAudioFiles(RecentFiles(recentAudioFiles));
		control.ShowStartupScreen = config->contextualParams.showStartupScreen;
		control.AutoLoadLastSong = config->contextualParams.autoLoadLastSong;
		// One target object serves four of the callbacks and holds the record pointer for them.
		DelegateTarget target = new DelegateTarget(that);
		control.OpenButtonDelegate = target.OnOpen;
		control.OpenTutorialDelegate = target.Tutorial;
		control.CloseDelegate = target.OnClose;
		control.RecordingSettingsHelpDelegate = target.RecordingSettingsHelp;
		control.LoadSong = zalbeLia.sylenex.Instance.loading.LoadSong;
		control.LoadAtStartupToggled = target.OnLoadAtStartupToggled;
		control.AutoLoadToggled = SetAutoLoadLastSong;
		// The handle keeps the control reachable from the native record.
		that->control = GCHandle.ToIntPtr(GCHandle.Alloc(control)).ToInt32();

		((System.Windows.Interop.HwndSource)GCHandle.FromIntPtr(new System.IntPtr(*(int*)&that->window)).Target).RootVisual = control;
		// The control was made the HwndSource's root visual just above, so the window shows with
		// its content already in place.
		WpfWindowHandle_ShowWindow(&that->window);

		// The closer's field at +16 gets the record's address; EmptyProjectCloser_CloseProject
		// adds 4 to it to reach the window handle.
		EmptyProjectCloser* closer = (EmptyProjectCloser*)@new((uint)sizeof(EmptyProjectCloser));
		*(int*)((byte*)closer + 16) = (int)that;
		that->closer = (int)closer;
		// The closer is attached to the current song; the window is closed from its CloseProject
		// callback.
		Song_attach(GetSong(), closer);
		return that;
	}

	static unsafe void SetAutoLoadLastSong(bool state)
	{
		Configuration_getSettings()->contextualParams.autoLoadLastSong = state;
	}

	/// <summary>
	/// Name holds the file-name part and FullPath the whole string, in input order; an empty list
	/// gives an empty LinkedList.
	/// </summary>
	static LinkedList<RecentFileInfo> RecentFiles(List<string> paths)
	{
		LinkedList<RecentFileInfo> list = new LinkedList<RecentFileInfo>();
		foreach (string path in paths)
		{
			RecentFileInfo info = new RecentFileInfo();
			info.Name = Path.GetFileName(path);
			info.FullPath = path;
			list.AddLast(info);
		}
		return list;
	}
}
