/*
 * Tests the product's own test framework. TestCase runs each test method between setUp and
 * tearDown and reports every method to the listeners. assertEquals compares time units by value
 * and writes both values into the failure text. TestCaseOld reports one result for the whole
 * class, naming either its returned value or the message of the exception it threw.
 * RecordingListener stores every event as a string so that whole runs can be compared in order.
 */
using System;
using System.Collections.Generic;
using draviTra;
using Xunit;
using zalbeLia;

namespace Tests
{
	// A small self-test class as the product's own tests are written.
	public class SampleCase : TestCase
	{
		public List<string> calls = new List<string>();

		public override void setUp() { calls.Add("setUp"); }
		public override void tearDown() { calls.Add("tearDown"); }

		/// <summary>
		/// Only public methods that are named test... and take no arguments run, so helper and
		/// testWithArgument never appear in calls.
		/// </summary>
		public void testPasses()
		{
			calls.Add("testPasses");
			assertEquals(1 + 1, 2);
		}

		public void testFails()
		{
			calls.Add("testFails");
			// The message passed here becomes the failure description the listener records.
			assertTrue(false, "Num parts==2");
		}

		public void helper() { calls.Add("helper"); }
		public void testWithArgument(int x) { calls.Add("testWithArgument"); }
	}

	public class TimeUnitCase : TestCase
	{
		/// <summary>
		/// MTimeUnit values compare by time, so two separate instances with 10000 count as equal.
		/// </summary>
		public void testSameTime() { assertEquals(new MTimeUnit(10000), new MTimeUnit(10000), "same"); }
		/// <summary>
		/// The failure text is the message, then both values as "5000 != 10000".
		/// </summary>
		public void testOtherTime() { assertEquals(new MTimeUnit(5000), new MTimeUnit(10000), "Part length == 10000"); }
	}

	// Named after an engine-only test the stand-in passes.
	public class testTimeUnitCoversions : TestCaseOld
	{
	}

	public class ThrowingOldCase : TestCaseOld
	{
		/// <summary>
		/// Throwing here checks that TestCaseOld turns an exception into a failure rather than
		/// letting it escape run.
		/// </summary>
		public override void doRunInternal(ITestResult result)
		{
			throw new InvalidOperationException("engine missing");
		}
	}

	class RecordingListener : TestListener
	{
		public List<string> events = new List<string>();

		string Name(TestResultInfo t)
		{
			// Old-style cases report without a method, so the name is the class alone.
			return t.testClass.Name + (t.theMethod != null ? "." + t.theMethod.Name : "");
		}

		public void testStarted(TestResultInfo t) { events.Add("started " + Name(t)); }
		public void addSuccess(TestResultInfo t) { events.Add("success " + Name(t) + " " + t.resultDescription); }
		public void addFailure(TestResultInfo t) { events.Add("failure " + Name(t) + " " + t.resultDescription); }
		public void CheckIfWantToBreakIntoDebugger(TestResultInfo t) { }
	}

	public class TestFrameworkTests
	{
		/// <summary>
		/// The listener is added before run so that it hears every event, including the first
		/// start.
		/// </summary>
		static RecordingListener Run(ITest test, TestResult result)
		{
			RecordingListener listener = new RecordingListener();
			result.addListener(listener);
			test.run(result);
			return listener;
		}

		[Fact]
		public void TestCaseRunsEachTestMethodBetweenSetUpAndTearDownAndReportsOutcomes()
		{
			SampleCase test = new SampleCase();
			TestResult result = new TestResult();
			RecordingListener listener = Run(test, result);

			Assert.Equal(new[] { "setUp", "testPasses", "tearDown", "setUp", "testFails", "tearDown" }, test.calls);
			Assert.Equal(new[] {
				"started SampleCase.testPasses", "success SampleCase.testPasses ",
				"started SampleCase.testFails", "failure SampleCase.testFails Num parts==2" }, listener.events);
			Assert.Equal(2, result.testsCount());
			Assert.Equal(1, result.numFailures());
			// countTestCases gives 2 because only the two test methods are counted.
			Assert.Equal(2, test.countTestCases());
		}

		[Fact]
		public void TimeUnitsCompareByTime()
		{
			Assert.True(new MTimeUnit(10000).Equals(new MTimeUnit(10000)));
			Assert.False(new MTimeUnit(5000).Equals(new MTimeUnit(10000)));
			var names = new Dictionary<MTimeUnit, string> { { new MTimeUnit(44100), "1 s" } };
			// Finding the key with a separate instance shows that the hash code also follows the
			// time.
			Assert.True(names.ContainsKey(new MTimeUnit(44100)));

			RecordingListener listener = Run(new TimeUnitCase(), new TestResult());

			Assert.Contains("success TimeUnitCase.testSameTime ", listener.events);
			Assert.Contains("failure TimeUnitCase.testOtherTime Part length == 10000: 5000 != 10000", listener.events);
		}

		[Fact]
		public void TestCaseOldReportsTheStandInsUnmanagedResult()
		{
			TestResult result = new TestResult();
			RecordingListener listener = Run(new testTimeUnitCoversions(), result);

			// The whole class is reported as one test, and its description names the value it
			// returned.
			Assert.Equal(new[] { "started testTimeUnitCoversions", "success testTimeUnitCoversions returned true" }, listener.events);
			Assert.Equal(0, result.numFailures());
		}

		[Fact]
		public void TestCaseOldReportsAnExceptionAsFailure()
		{
			TestResult result = new TestResult();
			RecordingListener listener = Run(new ThrowingOldCase(), result);

			Assert.Equal(new[] { "started ThrowingOldCase", "failure ThrowingOldCase engine missing" }, listener.events);
			Assert.Equal(1, result.numFailures());
		}
	}
}
