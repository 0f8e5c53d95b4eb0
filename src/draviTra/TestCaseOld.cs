using System;

namespace draviTra
{
	/// <summary>
	/// A test that is a whole class with one outcome, reported through ITestResult.setResult. By
	/// default it is the native module's unmanaged test of the same name as the class.
	/// </summary>
	public class TestCaseOld : ITest, IDisposable
	{
		public virtual void setUp()
		{
		}

		public virtual void doRunInternal(ITestResult result)
		{
			setUp();
			result.setResult(this, new BoolResult(Module1.RunUnmanagedTest(GetType().Name)));
		}

		public virtual void Dispose()
		{
		}

		public int countTestCases()
		{
			return 1;
		}

		/// <summary>
		/// An exception out of doRunInternal is reported as a failure with its message.
		/// </summary>
		public void run(ITestResult result)
		{
			result.testStarted(new TestResultInfo(GetType(), null, ""));
			try
			{
				doRunInternal(result);
			}
			catch (Exception e)
			{
				TestCase.AddFailure(result, GetType(), null, e);
			}
		}
	}
}
