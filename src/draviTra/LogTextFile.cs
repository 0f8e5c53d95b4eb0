/*
 * A test listener that appends one timestamped line per test start, success or failure to a text
 * file. It flushes after each line so output is on disk even if the run stops early. Close
 * releases the writer, and a second call does nothing.
 */
using System;
using System.IO;

namespace draviTra
{
    class LogTextFile:TestListener
    {
        public LogTextFile(string filename)
        {
            // Passing true appends to an existing file rather than overwriting it, so logs from
            // earlier runs are kept.
            outputStream = new StreamWriter(filename, true);
        }

        // Produces a string with the name of the test class and run function,
        // broken up by "."
        private string TestName(TestResultInfo t)
        {
            string retVal = t.testClass.ToString();
            // When theMethod is null, only the class name is written; otherwise a method Run on
            // class T gives "T.Run".
            if (t.theMethod != null)
                retVal += "." + t.theMethod.Name;
            return retVal;
        }

        public void testStarted(TestResultInfo t)
        {
            AddLine(t, "started");
        }

        public void addSuccess(TestResultInfo t)
        {
            AddLine(t, "succeeded");
        }

        private void AddLine(TestResultInfo t, string code)
        {
            outputStream.WriteLine(System.DateTime.Now.ToString() + " - Test " + code + ": " + TestName(t)+
              " " + t.resultDescription);
            outputStream.Flush();
        }

        public void addFailure(TestResultInfo t)
        {
            AddLine(t, "failed");
        }

        /// <summary>
        /// Logging to a file never asks to break into the debugger, so this does nothing.
        /// </summary>
        public void CheckIfWantToBreakIntoDebugger(TestResultInfo t)
        {
        }

        public void Close()
        {
            if (outputStream == null)
                return;
            outputStream.Close();
            outputStream = null;
        }
        protected StreamWriter outputStream;
    }
}
