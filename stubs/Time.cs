// Stand-in for the native engine's time units, MBT conversion and time formatter (CSamplesTime),
// and for the arrangement window's zoom controller. Times are samples at 44100 Hz; the song is at
// 120 bpm in 4/4, 960 ticks a beat. The arrangement view is 800 x 300 pixels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

internal static class CSamplesTime
{
	public enum csamples_out_type { samples, seconds, hms, mbt, frames25, frames30, custom }

	public const long SamplesPerBeat = Module1.SamplingRate / 2;
	public const int TicksPerBeat = 960;

	static int Fps(csamples_out_type type, int customFps)
	{
		return type == csamples_out_type.frames25 ? 25 : type == csamples_out_type.frames30 ? 30 : Math.Max(1, customFps);
	}

	public static string Format(long samples, csamples_out_type type, int customFps)
	{
		double seconds = (double)samples / Module1.SamplingRate;
		switch (type)
		{
			case csamples_out_type.samples:
				return samples.ToString(CultureInfo.InvariantCulture);
			case csamples_out_type.seconds:
				return seconds.ToString("0.000", CultureInfo.InvariantCulture);
			case csamples_out_type.hms:
				TimeSpan t = TimeSpan.FromMilliseconds(Math.Round(seconds * 1000));
				return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}.{3:000}", (int)t.TotalHours, t.Minutes, t.Seconds, t.Milliseconds);
			case csamples_out_type.mbt:
				long beats = samples / SamplesPerBeat;
				long ticks = (samples % SamplesPerBeat) * TicksPerBeat / SamplesPerBeat;
				return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", beats / 4 + 1, beats % 4 + 1, ticks);
			default:
				int fps = Fps(type, customFps);
				long frames = (long)Math.Floor(seconds * fps);
				long s = frames / fps;
				return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}:{3:00}", s / 3600, s / 60 % 60, s % 60, frames % fps);
		}
	}

	/// <summary>Reads text written in the given format; false when it does not parse.</summary>
	public static bool Parse(string text, csamples_out_type type, int customFps, out long samples)
	{
		samples = 0;
		string[] parts = text.Trim().Split(':', '.', ',');
		double[] n = new double[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			if (!double.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out n[i]))
				return type == csamples_out_type.seconds && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out n[0]) && Seconds(n[0], out samples);
		switch (type)
		{
			case csamples_out_type.samples:
				samples = (long)n[0];
				return parts.Length == 1;
			case csamples_out_type.seconds:
				double value;
				return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && Seconds(value, out samples);
			case csamples_out_type.hms:
				if (parts.Length != 4)
					return false;
				return Seconds(n[0] * 3600 + n[1] * 60 + n[2] + n[3] / Math.Pow(10, parts[3].Length), out samples);
			case csamples_out_type.mbt:
				if (parts.Length != 3 || n[0] < 1 || n[1] < 1)
					return false;
				samples = (long)((n[0] - 1) * 4 + n[1] - 1) * SamplesPerBeat + (long)n[2] * SamplesPerBeat / TicksPerBeat;
				return true;
			default:
				if (parts.Length != 4)
					return false;
				int fps = Fps(type, customFps);
				return Seconds(n[0] * 3600 + n[1] * 60 + n[2] + n[3] / fps, out samples);
		}
	}

	static bool Seconds(double seconds, out long samples)
	{
		samples = (long)Math.Round(seconds * Module1.SamplingRate);
		return seconds >= 0;
	}
}

unsafe partial class Module1
{
	internal static TimeUnit* timeUnitCreate(long samples)
	{
		TimeUnit* t = (TimeUnit*)@new((uint)sizeof(TimeUnit));
		t->value = samples;
		return t;
	}

	internal static void TimeUnitDestroy(ref TimeUnit* t)
	{
		delete(t);
		t = null;
	}

	internal static void StripeIDDestroy(ref StripeIDType* id)
	{
		delete(id);
		id = null;
	}

	internal static long TimeUnit_GetValue(TimeUnit* t)
	{
		return t->value;
	}

	internal static void TimeUnit_Copy(TimeUnit* to, TimeUnit* from)
	{
		to->value = from->value;
	}

	internal static void TimeUnit_Copy(TimeUnit* to, long samples)
	{
		to->value = samples;
	}

	internal static void SetTime(TimeUnit* t, long samples)
	{
		t->value = samples;
	}

	internal static MBT* MBT_Construct(MBT* mbt, int measure, int beat, int tick)
	{
		mbt->measure = measure;
		mbt->beat = beat;
		mbt->tick = tick;
		return mbt;
	}

	internal static TimeUnit* TimeUnitFromMBT(TimeUnit* t, MBT* mbt)
	{
		long samples;
		CSamplesTime.Parse(mbt->measure + "." + mbt->beat + "." + mbt->tick, CSamplesTime.csamples_out_type.mbt, 0, out samples);
		t->value = samples;
		return t;
	}

	// ---- the arrangement zoom -----------------------------------------------------------------
	internal const int ArrangeWidth = 800, ArrangeHeight = 300;
	/// <summary>Vertical units a track is tall (calTrackVPPS is pixels per unit).</summary>
	internal const double TrackUnits = 20;
	static ZoomController* arrangeZoom;
	/// <summary>The zoom observers attached to the controller, called by generateInvalidateMessages.</summary>
	internal static List<IntPtr> zoomObservers = new List<IntPtr>();

	internal static ZoomController* GetArrangeZoom()
	{
		if (arrangeZoom == null)
		{
			arrangeZoom = (ZoomController*)@new((uint)sizeof(ZoomController));
			arrangeZoom->pixelsPerSecond = 50;
			arrangeZoom->leftSeconds = 0;
			arrangeZoom->trackVPPS = 3;
			arrangeZoom->trackTop = 0;
			calcUnitXToPixel(arrangeZoom);
		}
		return arrangeZoom;
	}

	internal static void calcUnitXToPixel(ZoomController* z)
	{
		z->unitXToPixel = z->pixelsPerSecond / SamplingRate;
	}

	internal static void recalcUnitXToPixel(ZoomController* z)
	{
		calcUnitXToPixel(z);
	}

	internal static double calcPixelsPerSecond(ZoomController* z)
	{
		return z->pixelsPerSecond;
	}

	internal static double ViewSeconds(ZoomController* z)
	{
		return ArrangeWidth / z->pixelsPerSecond;
	}

	/// <summary>Changes the horizontal scale keeping the anchor still: the left edge, the right
	/// edge, the centre, or the cursor (the stand-in's cursor stays at the view's right edge).</summary>
	internal static void zoomPixelsPerSecond(ZoomController* z, float pixelsPerSecond, ZoomController.ZoomCenterOn centerOn)
	{
		double oldSpan = ViewSeconds(z);
		z->pixelsPerSecond = Math.Max(1e-3, pixelsPerSecond);
		double newSpan = ViewSeconds(z);
		if (centerOn == ZoomController.ZoomCenterOn.center)
			z->leftSeconds += (oldSpan - newSpan) / 2;
		else if (centerOn != ZoomController.ZoomCenterOn.leftEdge)
			z->leftSeconds += oldSpan - newSpan;
		z->leftSeconds = Math.Max(0, z->leftSeconds);
	}

	/// <summary>The view's top, in arrangement pixels, negated.</summary>
	internal static double calTrackTop(ZoomController* z)
	{
		return z->trackTop;
	}

	internal static void setTrackTop(ZoomController* z, double trackTop)
	{
		z->trackTop = Math.Min(0, trackTop);
	}

	internal static void setLeftTime(ZoomController* z, long samples)
	{
		z->leftSeconds = Math.Max(0, (double)samples / SamplingRate);
	}

	internal static double calTrackVPPS(ZoomController* z)
	{
		return z->trackVPPS;
	}

	/// <summary>Changes the vertical scale keeping the track at the top (left edge) or at the
	/// bottom (otherwise) of the view still.</summary>
	internal static void zoomTrackVPPS(ZoomController* z, float vpps, ZoomController.ZoomCenterOn centerOn)
	{
		double anchor = centerOn == ZoomController.ZoomCenterOn.leftEdge ? 0 : ArrangeHeight;
		double anchorTracks = (anchor - z->trackTop) / (z->trackVPPS * TrackUnits);
		z->trackVPPS = Math.Max(1e-3, vpps);
		setTrackTop(z, anchor - anchorTracks * z->trackVPPS * TrackUnits);
	}

	internal static void zoom(ZoomController* z, [MarshalAs(UnmanagedType.U1)] bool zoomIn, ZoomController.ZoomCenterOn centerOn)
	{
		zoomPixelsPerSecond(z, (float)(z->pixelsPerSecond * (zoomIn ? 2 : 0.5)), centerOn);
		recalcUnitXToPixel(z);
	}

	internal static void zoomChannels(ZoomController* z, [MarshalAs(UnmanagedType.U1)] bool zoomIn)
	{
		zoomTrackVPPS(z, (float)(z->trackVPPS * (zoomIn ? 2 : 0.5)), ZoomController.ZoomCenterOn.leftEdge);
	}

	/// <summary>Shows the whole song: every track and its full length.</summary>
	internal static void zoomAll(ZoomController* z)
	{
		NativeSong s = SongData(GetSong());
		double seconds = Math.Max(1.0, (double)s.Length / SamplingRate);
		z->leftSeconds = 0;
		z->pixelsPerSecond = ArrangeWidth / seconds;
		z->trackTop = 0;
		z->trackVPPS = ArrangeHeight / (TrackUnits * Math.Max(1, s.tracks.Count));
		recalcUnitXToPixel(z);
	}

	internal static void generateInvalidateMessages(ZoomController* z, [MarshalAs(UnmanagedType.U1)] bool parentOnly)
	{
		if (parentOnly)
			return;
		foreach (IntPtr observer in zoomObservers.ToArray())
			ZoomObserver_refresh_navigator_zoom((ZoomObserver*)observer, null);
	}
}
