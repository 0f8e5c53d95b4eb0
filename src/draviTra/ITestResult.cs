/*
 * Collects test outcomes: callbacks for start, success and failure, plus running counts of tests
 * and failures.
 */
namespace draviTra
{
	public interface ITestResult
	{
		void setResult(ITest theTest, InordeTixResult res);
		void addFailure(TestResultInfo t);
		void addSuccess(TestResultInfo t);
		void testStarted(TestResultInfo t);
		int testsCount();
		int numFailures();
		void CheckIfWantToBreakIntoDebugger(TestResultInfo t);
	}
}
