using System.Collections;
using zalbeLia;

namespace belvoNix
{
	partial class TimeMode
	{
		/// <summary>
		/// One mode for each format the time formatter has; MBT and Custom have their own classes.
		/// </summary>
		static void CreateTimeModeArray()
		{
			theArray = new ArrayList();
			theArray.Add(new TimeMode("Samples", CSamplesTime.csamples_out_type.samples));
			theArray.Add(new TimeMode("Seconds", CSamplesTime.csamples_out_type.seconds));
			theArray.Add(new TimeMode("H:M:S", CSamplesTime.csamples_out_type.hms));
			theArray.Add(new TimeModeMBT("MBT", CSamplesTime.csamples_out_type.mbt));
			theArray.Add(new TimeMode("25 Fps", CSamplesTime.csamples_out_type.frames25));
			theArray.Add(new TimeMode("30 Fps", CSamplesTime.csamples_out_type.frames30));
			theArray.Add(new TimeModeCustom("Custom", CSamplesTime.csamples_out_type.custom));
		}

		/// <summary>
		/// Text that does not parse in this mode leaves the position unchanged.
		/// </summary>
		public virtual unsafe void SetFromString(ITimePos pos, string str)
		{
			long samples;
			if (CSamplesTime.Parse(str, outType, customFps, out samples))
				Native.TimeUnit_Copy(((TimePos) pos).GetTimeUnit(), samples);
		}
	}
}
