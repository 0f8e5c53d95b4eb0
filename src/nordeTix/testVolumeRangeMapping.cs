/*
 * Declares a test case that adds nothing to TestCase.
 */
using draviTra;

namespace nordeTix
{
	public class testVolumeRangeMapping : TestCase
	{
	}
}
