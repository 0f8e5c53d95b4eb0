using System.Collections;
using zalbeLia;

namespace belvoNix
{
	partial class TimeMode: ITimeMode
	{
		string theName;
		CSamplesTime.csamples_out_type outType;
		
		/// <summary>
		/// Filled once by the static constructor and shared by all modes.
		/// </summary>
		public static ArrayList theArray;

		virtual public string name
		{
			get { return theName; }
		}

		virtual public string text
		{
			get { return theName; }
		}

		public TimeMode(string s, CSamplesTime.csamples_out_type o)
		{
			theName = s;
			outType = o;
		}

		public override string ToString()
		{
			return theName;
		}

		static TimeMode()
		{
			CreateTimeModeArray();
		}
		
		public static ArrayList GetModes()
		{
			return theArray;
		}

		/// <summary>
		/// Only the custom mode keeps a frame rate; here reads give 0 and writes are ignored.
		/// </summary>
		virtual public int customFps
		{
			get
			{
				return 0;
			}

			set
			{
			}
		}

		public CSamplesTime.csamples_out_type GetOutType()
		{
			return outType;
		}
	};

	class TimeModeMBT: TimeMode
	{
		public TimeModeMBT(string str, CSamplesTime.csamples_out_type o)
			: base(str, o)
		{
		}

		/// <summary>
		/// Replaces the position's time unit with one parsed from MBT text. The old unit is deleted
		/// first, so if parsing fails the position still holds the deleted pointer.
		/// </summary>
		public override unsafe void SetFromString(ITimePos pos, string str)
		{
			TimePos gc = (TimePos) pos;

			Native.Delete(gc.GetTimeUnit());
			MBT* mbt = Native.MBTFromString(str);

			if (mbt != null)
			{
				TimeUnit* gcTimeUnit = (TimeUnit*) Native.New((uint) sizeof(TimeUnit));
				TimeUnit* timeUnit;
				try
				{
					// A null allocation stores a null time unit rather than throwing.
					timeUnit = (gcTimeUnit != null) ? Native.TimeUnitFromMBT(gcTimeUnit, mbt) : null;
				}
				catch
				{
					Native.Delete(gcTimeUnit);
					throw;
				}
				gc.SetTimeUnit(timeUnit);

				Native.Delete(mbt);
			}
		}
	}
}
