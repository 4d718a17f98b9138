
namespace UnityTest
{
    /// <summary>
    /// The outcome of one test (ITestResult.ResultState).
    /// </summary>
    public enum TestResultState
    {
        Success,
        Failure,
        Ignored
    }
}
