/*
 * Supplies the shared test wave file path and the running test assembly for reflection.
 */
using System.Reflection;
namespace zalbeLia
{
	public class TheTestPaths {
		public const string TestWaveFile = @"\devel\tests\TestConcatenateMixdownRegression.wav";
    }
	public class zalbeLiaGetAssembly {
		public Assembly Get () {
		    return Assembly.GetExecutingAssembly();
		}
	}

}
