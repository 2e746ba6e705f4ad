/*
 * Collects the TestReports of one suite and derives the totals on every read, so the counts always
 * match the current list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.AutomatedTesting.Reports
{
    public class TestSuiteReport
    {
        public string Name;

        public List<TestReport> TestReports = new List<TestReport>();

        public TestSuiteReport()
        {
        }

        public int NumTests
        {
            get { return TestReports.Count; }
        }

        /// <summary>
        /// For results Passed, Error, Failure, Failure the totals are NumTests 4, NumErrors 1,
        /// NumFailures 2 and NumSkipped 0.
        /// </summary>
        public int NumErrors
        {
            get { return TestReports.Count(x => x.Result == TestReport.ResultEnum.Error); }
        }

        public int NumFailures
        {
            get { return TestReports.Count(x => x.Result == TestReport.ResultEnum.Failure); }
        }

        public int NumSkipped
        {
            get { return TestReports.Count(x => x.Result == TestReport.ResultEnum.Skipped); }
        }

        public float Time
        {
            get { return TestReports.Sum(x => x.Duration); }
        }
    }
}
