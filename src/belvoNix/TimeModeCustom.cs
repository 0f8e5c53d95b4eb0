/*
 * A time mode with one static frames-per-second value shared by every instance; it starts at 1000,
 * and text shows the plain name until any set, then text like "25 Fps".
 */
using System;

namespace belvoNix
{
	class TimeModeCustom: TimeMode
	{
		static int theCustomFps = 1000;
		static bool everSet = false;

		public TimeModeCustom(string str, CSamplesTime.csamples_out_type o)
			: base(str, o)
		{
		}

		public override int customFps
		{
			get
			{
				return theCustomFps;
			}

			set
			{
				theCustomFps = value;
				everSet = true;
			}
		}

		public override string text
		{
			get
			{
				if (!everSet)
					return name;

				return Convert.ToString(theCustomFps) + " Fps";
			}
		}
	}
}
