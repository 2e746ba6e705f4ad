/*
 * Holds one test case's outcome, timing and captured logs, which TestSuiteReport totals and
 * TestReportXMLWriter writes out.
 */
namespace Assets.Scripts.AutomatedTesting.Reports
{
    public class TestReport
    {
        public enum ResultEnum
        {
            Passed,
            Skipped,
            Error,
            Failure
        }

        public string Name;
        public string ClassName;
        public float Duration;

        /// <summary>
        /// Passed writes no result element to the XML, while Skipped, Error and Failure each write
        /// one.
        /// </summary>
        public ResultEnum Result;

        // If Error or Failure
        public string ErrorMessage;
        public string ErrorType;

        // Anytime
        public string SystemOutLog;
        public string SystemErrorLog;

        public TestReport()
        {
        }
    }
}
