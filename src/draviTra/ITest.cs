/*
 * A runnable test that counts its cases and reports outcomes into a result.
 */
namespace draviTra
{
    public interface ITest
    {
        int countTestCases() ;
        void run(ITestResult result);
    }
}
