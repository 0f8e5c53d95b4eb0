unsafe internal partial class NavigatorZoom : zalbeLia.IZoom
{
	/// <summary>
	/// Native zoom state passed to every Native call here; it must stay valid while this object is
	/// used.
	/// </summary>
	ZoomController* zoomLevel;
	ZoomObserver* zoomObserver;
	syriVo.Navigator theNavigator;
	SongObserver* songObserver;

	virtual public void Refresh()
	{
		theNavigator.ObserverRefresh();
	}

	virtual public void RefreshParent()
	{
		Native.generateInvalidateMessages(zoomLevel, true);
	}

	virtual public zalbeLia.ITimeUnitSpan XRange
	{
		get
		{
			// Seconds become samples: a 2 s view starting at 1 s at 44100 Hz spans samples 44100
			// to 132300.
			long left = (long) (zoomLevel->leftSeconds * Native.SamplingRate);
			return new zalbeLia.MTimeUnitSpan(new zalbeLia.MTimeUnit(left), new zalbeLia.MTimeUnit(left + (long) (Native.ViewSeconds(zoomLevel) * Native.SamplingRate)));
		}

		set
		{
			ZoomController.ZoomCenterOn centerOn;
			zalbeLia.ITimeUnitSpan existingXrange = XRange;
			// value.Start only picks the anchor: an unchanged start zooms around the left edge,
			// and any other start zooms around the cursor.
			if (value.Start.Time == existingXrange.Start.Time)
				centerOn = ZoomController.ZoomCenterOn.leftEdge;
			else
				centerOn = ZoomController.ZoomCenterOn.theCursor;

			double multiplier;

			{
				double existingXrangeLength = existingXrange.Length.Time;
				// Old length over new scales pixels per second: shrinking 4 s to 2 s gives 2,
				// which doubles the zoom.
				multiplier = existingXrangeLength / value.Length.Time;
			}

			Native.calcUnitXToPixel(zoomLevel);
			Native.zoomPixelsPerSecond(zoomLevel, (float) (Native.calcPixelsPerSecond(zoomLevel) * multiplier), centerOn);
			Native.recalcUnitXToPixel(zoomLevel);

			Native.generateInvalidateMessages(zoomLevel, false);
		}
	}

	virtual public double Top
	{
		get
		{
			return -Native.calTrackTop(zoomLevel);
		}

		set
		{
			double existingHeight = Bottom - Top;
			double verticalMag;
			{
				double newHeight = Bottom - value;
				// The height ratio scales vertical pixels per second: with Top 0 and Bottom 200,
				// setting Top to 50 gives 200/150, about 1.33.
				verticalMag = Native.calTrackVPPS(zoomLevel) * (existingHeight / newHeight);
			}
			Native.zoomTrackVPPS(zoomLevel, (float) verticalMag, ZoomController.ZoomCenterOn.theCursor);
			Native.generateInvalidateMessages(zoomLevel, false);
		}
	}

	virtual public double Bottom
	{
		get
		{
			return Top + Native.ArrangeHeight;
		}

		set
		{
			double existingHeight = Bottom - Top;
			double verticalMag;
			{
				double newHeight = value - Top;
				verticalMag = Native.calTrackVPPS(zoomLevel) * (existingHeight / newHeight);
			}
			// Same ratio as the Top setter, but anchored on the left edge instead of the cursor.
			Native.zoomTrackVPPS(zoomLevel, (float) verticalMag, ZoomController.ZoomCenterOn.leftEdge);
			Native.generateInvalidateMessages(zoomLevel, false);
		}
	}

	virtual public void ZoomIn()
	{
		Native.zoom(zoomLevel, true, ZoomController.ZoomCenterOn.center);
		// Channel zoom follows time zoom in the same direction, and a single invalidation comes
		// after both.
		Native.zoomChannels(zoomLevel, true);
		Native.generateInvalidateMessages(zoomLevel, false);
	}

	virtual public void ZoomOut()
	{
		Native.zoom(zoomLevel, false, ZoomController.ZoomCenterOn.center);
		Native.zoomChannels(zoomLevel, false);
		Native.generateInvalidateMessages(zoomLevel, false);
	}

	virtual public void ZoomAll()
	{
		Native.zoomAll(zoomLevel);
		Native.generateInvalidateMessages(zoomLevel, false);
	}

	public virtual double GetRelativeHeight(zalbeLia.IChannelHeight channelHeight)
	{
		// The reference is twenty times the vertical pixels per second; the channel's height at
		// that reference is returned as a multiple of it.
		double relativeHeight = Native.calTrackVPPS(zoomLevel) * 20f;

		double height = channelHeight.GetHeight(relativeHeight);

		return height / relativeHeight;
	}
}
