using System;
using System.Runtime.InteropServices;
using zalbeLia;

/// <summary>
/// Heights are in arrangement pixels at the current vertical zoom.
/// </summary>
unsafe internal partial class NavigatorZoom
{
	ISong song;

	/// <summary>
	/// Attaches a zoom observer (refreshing this zoom) to the controller and a song observer
	/// (refreshing the navigator) to the song.
	/// </summary>
	public NavigatorZoom(ZoomController* zoomLevel, ISong song, syriVo.Navigator navigator)
	{
		this.zoomLevel = zoomLevel;
		this.song = song;
		theNavigator = navigator;
		zoomObserver = (ZoomObserver*) Native.@new((uint) sizeof(ZoomObserver));
		*(int*) ((byte*) zoomObserver + 4) = GCHandle.ToIntPtr(GCHandle.Alloc(this)).ToInt32();
		Native.ZoomController_attach(zoomLevel, zoomObserver);
		songObserver = (SongObserver*) Native.@new((uint) sizeof(SongObserver));
		*(int*) ((byte*) songObserver + 16) = GCHandle.ToIntPtr(GCHandle.Alloc(navigator)).ToInt32();
		Native.Song_attach(Native.GetSong(), songObserver);
	}

	virtual public double TotalHeight
	{
		get
		{
			double height = 0;
			foreach (IChannel ch in song.GetChannels(MStripeID.StripeMode.Track))
				height += GetRelativeHeight(ch.ChannelHeight);
			return height * Native.calTrackVPPS(zoomLevel) * Native.TrackUnits;
		}
	}

	virtual public void SetTopAndMaintainZoom(double top)
	{
		Native.setTrackTop(zoomLevel, -top);
		Native.generateInvalidateMessages(zoomLevel, false);
	}

	virtual public void SetLeftAndMaintainZoom(ITimeUnit theTime)
	{
		Native.setLeftTime(zoomLevel, theTime.Time);
		Native.generateInvalidateMessages(zoomLevel, false);
	}
}
