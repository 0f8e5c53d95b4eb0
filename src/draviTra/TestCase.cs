using System;
using System.Collections.Generic;
using System.Reflection;
using zalbeLia;

namespace draviTra
{
	/// <summary>
	/// A test class whose public parameterless instance methods named test... are its test cases.
	/// Each runs between setUp and tearDown; a thrown exception fails it with its message.
	/// </summary>
	public class TestCase : ITest
	{
		public virtual void setUp()
		{
		}

		public virtual void tearDown()
		{
		}

		/// <summary>
		/// Test methods of the class and its bases, in declaration order.
		/// </summary>
		List<MethodInfo> TestMethods()
		{
			List<MethodInfo> methods = new List<MethodInfo>();
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name.StartsWith("test", StringComparison.Ordinal) && m.GetParameters().Length == 0)
					methods.Add(m);
			}
			methods.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
			return methods;
		}

		public int countTestCases()
		{
			return TestMethods().Count;
		}

		/// <summary>
		/// A class without test methods is reported as one failure, so it does not pass unseen.
		/// tearDown runs even when the test fails.
		/// </summary>
		public void run(ITestResult result)
		{
			List<MethodInfo> methods = TestMethods();
			if (methods.Count == 0)
			{
				result.testStarted(new TestResultInfo(GetType(), null, ""));
				result.addFailure(new TestResultInfo(GetType(), null, "no test methods"));
				return;
			}
			foreach (MethodInfo m in methods)
			{
				result.testStarted(new TestResultInfo(GetType(), m, ""));
				try
				{
					setUp();
					try
					{
						m.Invoke(this, null);
					}
					finally
					{
						tearDown();
					}
					result.addSuccess(new TestResultInfo(GetType(), m, ""));
				}
				catch (Exception e)
				{
					AddFailure(result, GetType(), m, e);
				}
			}
		}

		public void assertTrue(bool condition)
		{
			assertTrue(condition, "assertTrue failed");
		}

		public void assertTrue(bool condition, string message)
		{
			if (!condition)
				throw new TestException(message);
		}

		public void assertEquals(object a, object b)
		{
			assertEquals(a, b, "assertEquals failed");
		}

		/// <summary>
		/// Time units are equal when their Time is, whatever their type; other values by Equals.
		/// The message gets both values appended, e.g. "Part offset == 20000: 15000 != 20000".
		/// </summary>
		public void assertEquals(object a, object b, string message)
		{
			bool equal;
			if (a is ITimeUnit && b is ITimeUnit)
				equal = ((ITimeUnit)a).Time == ((ITimeUnit)b).Time;
			else
				equal = Equals(a, b);
			if (!equal)
				throw new TestException(message + ": " + a + " != " + b);
		}

		/// <summary>
		/// Reports a thrown exception as a failure with its message; a reflection call's wrapper
		/// gives way to the exception inside it.
		/// </summary>
		internal static void AddFailure(ITestResult result, Type type, MethodInfo method, Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			TestResultInfo t = new TestResultInfo(type, method, e.Message);
			result.CheckIfWantToBreakIntoDebugger(t);
			result.addFailure(t);
		}
	}
}
