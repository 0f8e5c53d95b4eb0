namespace draviTra
{
    public interface TestListener
    {
        // called before a specific test starts
		void  testStarted(TestResultInfo t);
        // called when a test for this listener returns success
		void  addSuccess(TestResultInfo t);
        /**
        * A failure occurred.
        */
        void addFailure(TestResultInfo t);
        /// <summary>
        /// Given a test's info. An implementation may do nothing, as LogTextFile does.
        /// </summary>
        void CheckIfWantToBreakIntoDebugger(TestResultInfo t);
    }
}
