using System.Collections.Generic;

namespace draviTra
{
	/// <summary>
	/// Passes every test event on to its listeners, in the order they were added, and counts the
	/// tests started and the failures.
	/// </summary>
	public class TestResult : ITestResult
	{
		List<TestListener> listeners = new List<TestListener>();
		int tests, failures;

		public void addListener(TestListener listener)
		{
			listeners.Add(listener);
		}

		/// <summary>
		/// A whole-class result: reported as a success or a failure of the test's class, with the
		/// result's text as the description.
		/// </summary>
		public void setResult(ITest theTest, InordeTixResult res)
		{
			TestResultInfo t = new TestResultInfo(theTest.GetType(), null, res.ToString());
			if (res.Success())
				addSuccess(t);
			else
			{
				CheckIfWantToBreakIntoDebugger(t);
				addFailure(t);
			}
		}

		public void addFailure(TestResultInfo t)
		{
			failures++;
			foreach (TestListener l in listeners)
				l.addFailure(t);
		}

		public void addSuccess(TestResultInfo t)
		{
			foreach (TestListener l in listeners)
				l.addSuccess(t);
		}

		public void testStarted(TestResultInfo t)
		{
			tests++;
			foreach (TestListener l in listeners)
				l.testStarted(t);
		}

		public int testsCount()
		{
			return tests;
		}

		public int numFailures()
		{
			return failures;
		}

		public void CheckIfWantToBreakIntoDebugger(TestResultInfo t)
		{
			foreach (TestListener l in listeners)
				l.CheckIfWantToBreakIntoDebugger(t);
		}
	}
}
