/*
 * Exception type for test failures, carrying only a message.
 */
using System;

namespace draviTra
{
    public class TestException:System.ApplicationException
    {
        public TestException(string s) : base(s)
        {
        }
    }
}
