/*
 * Checks that each of the first five audio driver types is selectable and runs the native EDL
 * field-parsing test; the other classes add nothing to their bases.
 */
using draviTra;
using zalbeLia;

namespace nordeTix
{
	public class testAudioDevicesPresent : TestCase
	{
		unsafe public void test()
		{
			int driverType = 0;

			do
			{
				assertTrue(Native.driverTypeSelectable(Native.GlobalsInstance(), (AudioDriverType.Enum)driverType));
				driverType++;
			}
			while (driverType < 5);
		}
	}

	public class BaseTestEdl : TestCaseNewPrj
	{
	}

	public class testStringParsing : BaseTestEdl
	{
	}

	public class testEdl : BaseTestEdl
	{
		public void testEdlFormat()
		{
			Native.testEdlParseFields();
		}
	}
}
