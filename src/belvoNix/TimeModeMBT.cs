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
		/// only once parsing succeeded, so text that does not parse leaves the position as it was.
		/// </summary>
		public override unsafe void SetFromString(ITimePos pos, string str)
		{
			TimePos timePos = (TimePos) pos;

			MBT* mbt = Native.MBTFromString(str);

			if (mbt != null)
			{
				Native.delete(timePos.GetTimeUnit());
				TimeUnit* memory = (TimeUnit*) Native.@new((uint) sizeof(TimeUnit));
				TimeUnit* timeUnit;
				try
				{
					// A null allocation stores a null time unit rather than throwing.
					timeUnit = (memory != null) ? Native.TimeUnitFromMBT(memory, mbt) : null;
				}
				catch
				{
					Native.delete(memory);
					throw;
				}
				timePos.SetTimeUnit(timeUnit);

				Native.delete(mbt);
			}
		}
	}
}
