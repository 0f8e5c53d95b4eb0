using System;
using System.Reflection;

namespace draviTra
{
	/// <summary>
	/// What a listener is told about one test event: the test's class, the test method (null for a
	/// test that is a whole class, as TestCaseOld is) and a description (empty, or the reason of a
	/// failure, or the result's text).
	/// </summary>
	public class TestResultInfo
	{
		public Type testClass;
		public MethodInfo theMethod;
		public string resultDescription;

		public TestResultInfo(Type testClass, MethodInfo theMethod, string resultDescription)
		{
			this.testClass = testClass;
			this.theMethod = theMethod;
			this.resultDescription = resultDescription;
		}
	}
}
