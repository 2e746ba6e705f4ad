using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.AutomatedTesting.Reports;
using log4net;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting
{
	/// <summary>
	/// Base of the automated test fixtures. Each case runs the [Setup] methods, the case and the
	/// [Teardown] methods as coroutines, fills its report and tells the TestManager it is done.
	/// </summary>
	public class TestFixture : MonoBehaviour
	{
		public enum TestCaseStateEnum { NotRun, Running, Passed, Failed }

		/// <summary>
		/// Error logs (not exceptions) during a case do not fail it.
		/// </summary>
		public bool AllowErrorLogs;

		public TestCaseStateEnum State { get; protected set; }

		protected DefuseBot defuseBot;
		protected TestReport report;
		protected ILog logger;

		protected bool caseRunning;
		protected bool anyCaseFailed;

		/// <summary>
		/// The fixture and its bot drive the game across scene loads, so they outlive them.
		/// </summary>
		protected virtual void Awake()
		{
			DontDestroyOnLoad(gameObject);
			logger = LogManager.GetLogger(GetType());
			defuseBot = gameObject.AddComponent<DefuseBot>();
		}

		/// <summary>
		/// One case per [Test] method, in declaration order, with no argument.
		/// </summary>
		public virtual List<TestCase> GetTestCases()
		{
			return GetMethodsWith(typeof(TestAttribute)).Select(method => new TestCase() { MethodInfo = method }).ToList();
		}

		public IEnumerator PerformOneTimeSetup()
		{
			yield return RunMethodsWith(typeof(OneTimeSetupAttribute));
		}

		public IEnumerator RunTest(TestCase testCase, TestReport report)
		{
			this.report = report;
			State = TestCaseStateEnum.Running;
			float startTime = Time.realtimeSinceStartup;
			caseRunning = true;
			StartCoroutine(RunSetupAndCase(testCase));
			while (caseRunning)
			{
				yield return null;
			}
			yield return RunMethodsWith(typeof(TeardownAttribute));

			report.Duration = Time.realtimeSinceStartup - startTime;
			if (State == TestCaseStateEnum.Running)
			{
				report.Result = TestReport.ResultEnum.Passed;
			}
			State = anyCaseFailed ? TestCaseStateEnum.Failed : TestCaseStateEnum.Passed;
			if (TestManager.Instance.LogChecker != null)
			{
				report.SystemOutLog = string.Join("\n", TestManager.Instance.LogChecker.Messages.ToArray());
				TestManager.Instance.LogChecker.Clear();
			}
			TestManager.Instance.OnTestCaseComplete();
		}

		/// <summary>
		/// Ends the running case as failed; its teardown still runs.
		/// </summary>
		public void Fail(string message, string stackTrace, LogType logType)
		{
			if (State != TestCaseStateEnum.Running)
			{
				return;
			}
			logger.ErrorFormat("Test failed: {0}", message);
			State = TestCaseStateEnum.Failed;
			anyCaseFailed = true;
			report.Result = (logType == LogType.Exception) ? TestReport.ResultEnum.Error : TestReport.ResultEnum.Failure;
			report.ErrorMessage = message;
			report.ErrorType = logType.ToString();
			report.SystemErrorLog = stackTrace;
			// The bot's steps run as routines nested in the case, so all of them stop with it.
			StopAllCoroutines();
			caseRunning = false;
		}

		protected IEnumerator RunSetupAndCase(TestCase testCase)
		{
			yield return RunMethodsWith(typeof(SetupAttribute));
			object[] args = (testCase.Arg == null) ? null : new object[] { testCase.Arg };
			yield return (IEnumerator)testCase.MethodInfo.Invoke(this, args);
			caseRunning = false;
		}

		protected IEnumerator RunMethodsWith(Type attributeType)
		{
			foreach (MethodInfo method in GetMethodsWith(attributeType))
			{
				yield return (IEnumerator)method.Invoke(this, null);
			}
		}

		protected List<MethodInfo> GetMethodsWith(Type attributeType)
		{
			return GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(method => method.IsDefined(attributeType, true)).OrderBy(method => method.MetadataToken).ToList();
		}
	}
}
