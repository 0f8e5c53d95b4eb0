using System.Drawing;
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static unsafe NavigatorHost* navigatorHost;

	/// <summary>
	/// The navigator pane: the Navigator over the song and the arrangement zoom, kept at +4.
	/// </summary>
	internal static unsafe NavigatorHost* NavigatorHost_Construct(NavigatorHost* that, int visible)
	{
		syriVo.Navigator navigator = new syriVo.Navigator();
		zalbeLia.ISong song = zalbeLia.sylenex.Instance.Song;
		navigator.Song = song;
		navigator.Zoom = new NavigatorZoom(GetArrangeZoom(), song, navigator);
		*(int*)((byte*)that + 4) = GCHandle.ToIntPtr(GCHandle.Alloc(navigator)).ToInt32();
		Pane_SetSize((WindowsFormsHostUserControl*)that, new Size(400, 150));
		return that;
	}
}
