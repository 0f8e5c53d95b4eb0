/*
 * Wraps a native time-unit pointer and converts it to and from text through a swappable time mode;
 * Dispose destroys the native unit.
 */
using zalbeLia;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace belvoNix
{
	unsafe internal class TimePos : ITimePos, IDisposable
	{
		public TimePos()
		{
		}

		TimeUnit *timeUnit;

		#region ITimePos Members

		public TimeUnit *GetTimeUnit()
		{
			return timeUnit;
		}

	
		/// <summary>
		/// The pointer is stored rather than copied, and Dispose destroys it.
		/// </summary>
		public void SetTimeUnit(TimeUnit *unit)
		{
			timeUnit = unit;
		}

		public virtual void SetFromString(string s)
		{
			// timeMode must be assigned first, because currentTimeMode starts null.
			currentTimeMode.SetFromString(this, s);
		}

		public virtual ArrayList GetTimeModes()
		{
			return TimeMode.GetModes();
		}

		/// <summary>
		/// The time in the current mode's format, e.g. "2.1.0" in MBT.
		/// </summary>
		public override string ToString()
		{
			// Throws unless the current mode is a TimeMode, since its output type is read through
			// that cast.
			return CSamplesTime.Format(QD.TimeUnit_GetValue(timeUnit), ((TimeMode) currentTimeMode).GetOutType(), currentTimeMode.customFps);
		}

		#endregion
		
		private ITimeMode currentTimeMode;

		public virtual ITimeMode timeMode
		{
			get { return currentTimeMode; }
			set { currentTimeMode = value; }
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				QD.TimeUnitDestroy(ref timeUnit);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
