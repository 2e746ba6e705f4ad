using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.XR;
using log4net;
using Assets.Scripts.Platform;
using Assets.Scripts.Settings;
using Assets.Scripts.Records;
using Assets.Scripts.Stats;
using Assets.Scripts.Services;
using Assets.Scripts.Services.Leaderboard;
using Assets.Scripts.AutomatedTesting.Reports;

namespace Assets.Scripts.AutomatedTesting
{
	/// <summary>
	/// Singleton driver that runs one fixture at a time and one case at a time. A case ends only
	/// when its fixture calls OnTestCaseComplete. An error or exception log during a case fails it.
	/// </summary>
	public class TestManager : MonoBehaviour
	{
		// State
		public enum TestManagerStateEnum { NotStarted, RunningTests, Complete }

		// Command line
		/// <summary>
		/// Start tests after the VR environment has loaded. Otherwise skip this phase of startup. 
		/// </summary>
		public bool WaitForVR;

		/// <summary>
		/// How many hours to run before stopping. If 0, only run once. If -1, run forever.
		/// </summary>
		public float StopAfter;

		/// <summary>
		/// Cause the game to exit at the end of automated testing
		/// </summary>
		public bool ExitOnCompletion;

		/// <summary>
		/// Causes data for the profiler to be written out. This makes testing much slower.
		/// </summary>
		[Tooltip("Write out profiler data for each test. WARNING! This writes out a LOT of data (~100s of MB per test)")]
		public bool CaptureProfilerData;

		/// <summary>
		/// Head tracking in VR is disabled
		/// </summary>
		[Tooltip("Override the head-tracking behaviour in VR by undoing the automatic changes to camera transforms.")]
		public bool DisableHeadTracking;

		/// <summary>
		/// If set, only run the test fixtures with the names specified. Otherwise execute all known test fixtures
		/// </summary>
		public List<string> TestFixturesToExecute;

		// Drag/drop editor config
		/// <summary>
		/// Show the status window
		/// </summary>
		public bool DrawOnGUI=true;

		/// <summary>
		/// If true, write out a JUnit XML report
		/// </summary>
		public bool WriteJUnitReport=true;
		[Range(0.01f, 30f)]
		public float TimeScale=1f;

		// State variables
		public static TestManager Instance;
		public Type CurrentTestFixtureType {get; protected set;}
		public TestCase CurrentTestCase {get; protected set;}
		public float StartTime {get; protected set;}
		public DateTime StartTimestamp {get; protected set;}
		public DateTime EndTimestamp {get; protected set;}
		public int TestCasesCompleted {get; protected set;}
		protected Queue<Type> testFixtureTypes = new Queue<Type>();
		protected Queue<TestCase> testCases = new Queue<TestCase>();
		protected GameObject currentTestFixtureGO;
		protected TestFixture currentTestFixture;
		public TestManagerStateEnum State {get; protected set;}
		protected TestSuiteReport fullReport;
		protected static log4net.ILog logger = LogManager.GetLogger(typeof(TestManager));

		public LogChecker LogChecker {get; protected set;}
		/// <summary>
		/// Should test fixtures wait until the initial bomb is cut and there are no errors in the above LogChecker?
		/// </summary>
		public bool UseLogChecker {get; protected set;}

		/// <summary>
		/// Start runs on a later frame than AddComponent, so the fields set here are in place
		/// before Start reads them.
		/// </summary>
		public static void RunAutomatedTests(List<string> testFixtureNames, bool waitForVR, bool captureProfilerData, bool continueRunningAfterCompletion, float stopAfter, float timeScale=6f)
		{
			GameObject tmGO = new GameObject("TestManager");
			TestManager tm = tmGO.AddComponent<TestManager>();
			tm.WaitForVR = waitForVR;
			tm.DrawOnGUI = true;
			tm.StopAfter = stopAfter;
			tm.ExitOnCompletion = !continueRunningAfterCompletion;
			tm.TestFixturesToExecute = testFixtureNames;
			tm.DisableHeadTracking = true;
			tm.CaptureProfilerData = captureProfilerData;
			// While profiling, TimeScale keeps the component default of 1 and the timeScale
			// argument is ignored.
			if (!tm.CaptureProfilerData)
			{
				tm.TimeScale = timeScale;
			}
		}

		void Awake()
		{
			if (Instance != null)
			{
				throw new Exception("Only one TestManager should be instantiated!");
			}
			// Kept across scene loads so the run and its queues survive missions loaded by the
			// tests.
			GameObject.DontDestroyOnLoad(this.gameObject);
			Instance = this;

			//Ensure that the GUI always draws, in case the Level manager gets messed up
			if (!CaptureProfilerData)
			{
				TestManagerGUI gui = this.gameObject.AddComponent<TestManagerGUI>();
				gui.TestManager = this;
			}
		}

		/// <summary>
		/// Runs after the VR context (if any) has been enabled.
		/// </summary>
		System.Collections.IEnumerator Start()
		{
			if (DisableHeadTracking && XRSettings.enabled)
			{
				gameObject.AddComponent<DisableTracking>();
			}

			// Services are disabled and tests begin only once VR (if requested) and InControl
			// input are ready.
			yield return WaitForInput();

			// An exception while starting still goes through Finish, so a report is written.
			try
			{
				DisableServices();
				RunTests();
			}
			catch (System.Exception e)
			{
				logger.ErrorFormat("Error in TestManager: {0}\n{1}\n{2}", e.Message, e.Source, e.StackTrace);
				this.Finish();
			}
		}
			
		protected IEnumerator WaitForInput()
		{
			logger.Debug("WaitForInput");
			if (WaitForVR)
			{
				logger.Debug("Waiting until VR mode has been activated because the -waitForVR argument was passed.");
				while (!AbstractPlatformUtil.Instance.IsVRMode())
				{
					yield return new WaitForEndOfFrame();
				}
			}

			// The ControlSettings singleton handles making sure the InControl.InputManager is set up
			while (!InControl.InputManager.IsSetup)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		protected void RunTests()
		{
			// Only touch the actual timescale if we have to.
			if (Time.timeScale!=this.TimeScale)
			{
				Time.timeScale = this.TimeScale;
			}
			this.StartTimestamp = DateTime.Now;
			this.StartTime = Time.realtimeSinceStartup;
			State = TestManagerStateEnum.RunningTests;
			// UseLogChecker is always true here, so a LogChecker is always created.
			this.UseLogChecker = true;
			if (UseLogChecker)
			{
				this.LogChecker = new LogChecker();
			}

			Application.logMessageReceived += LogMessageReceiverErrorChecker;

			RunTestFixtures();
		}

		protected void DisableServices()
		{
			logger.Debug("Disabling Stat changes, Best Records, and LeaderboardRequests.");
			StatsManager.Instance.DisableStatChanges = true;
			RecordManager.Instance.DisableBestRecords = true;
			// This is an async method, so the requests may still go through if they can get past the effect of this flag
			AbstractServices.Instance.LeaderboardMediator.DisableLeaderboardRequests = true;
		}

		protected void RunTestFixtures()
		{
			// Each pass starts a fresh report, so the XML written by Finish covers only the latest
			// pass.
			fullReport = new TestSuiteReport() { Name = "All Test Fixtures" };
			List<Type> foundTestFixtures = this.FindAllTestFixturesInAssembly();

			if (this.TestFixturesToExecute!=null && this.TestFixturesToExecute.Count>0)
			{
				foreach (string desiredTestFixtureName in this.TestFixturesToExecute)
				{
					// Exact, case-sensitive match on the short type name. Unknown names are
					// skipped without a message. Repeated names queue the fixture again. If two
					// fixtures share a short name, Find takes the first.
					Type type = foundTestFixtures.Find((Type t) => t.Name.Equals(desiredTestFixtureName));
					if (type!=null)
					{
						testFixtureTypes.Enqueue(type);
					}
				}
			}
			else
			{
				logger.ErrorFormat("No test fixtures specified!");
			}
			// An empty queue still reaches RunNextTestFixture, which goes straight to Finish with
			// this single error entry in the report.
			if (testFixtureTypes.Count == 0)
			{
				logger.ErrorFormat("No test fixtures found!");
				fullReport.TestReports.Add(new TestReport(){Name="No test fixtures found", Result=TestReport.ResultEnum.Error});
			}

			logger.DebugFormat("Running all selected TestFixtures ({0} found)", testFixtureTypes.Count);
			RunNextTestFixture();
		}

		protected void RunNextTestFixture()
		{
			// A fixture that ends in any state other than Passed stops the remaining fixtures of
			// this pass.
			if (currentTestFixture!=null && currentTestFixture.State!=TestFixture.TestCaseStateEnum.Passed)
			{
				logger.DebugFormat("Last test fixture ended with state {0}. Skipping further test fixtures!", currentTestFixture.State);
				this.Finish();
			}
			else if (testFixtureTypes.Count>0)
			{
				StartCoroutine(RunTestFixture(testFixtureTypes.Dequeue()));
			}
			else
			{
				logger.Debug("All TestFixtures complete!");
				this.Finish();
			}
		}

		protected void Finish()
		{
			Application.logMessageReceived -= LogMessageReceiverErrorChecker;

			if (WriteJUnitReport)
			{
				try
				{
					// Same file name every pass, so each pass overwrites the previous report.
					string filename = System.IO.Path.Combine(Application.persistentDataPath, @"test_report.xml");
					logger.DebugFormat("Writing XML report to \"{0}\"", filename);
					TestReportXMLWriter.WriteXML(filename, fullReport);
				}
				catch (Exception e)
				{
					logger.WarnFormat("Error writing JUnit Report: {0}\n{1}\n{2}", e.Message, e.Source, e.StackTrace);
				}
			}

			// Returns hours
			float elapsedTime = (Time.realtimeSinceStartup - this.StartTime) / 60 / 60;
			// elapsedTime is in real-time hours, unaffected by TimeScale. For example, 5400 s
			// gives 1.5. Below zero repeats forever. At 0, elapsed time is never less than
			// StopAfter, so the run happens once.
			if (StopAfter<0)
			{
				logger.Debug("Automated testing complete. Repeating forever...");
				StartCoroutine(RunTestFixturesNextFrame());
			}
			else if (StopAfter>elapsedTime)
			{
				logger.DebugFormat("Automated testing complete. Repeating because only {0} hours have elapsed", elapsedTime);
				StartCoroutine(RunTestFixturesNextFrame());
			}
			else
			{
				// Time scale is restored only when the run stops, not between repeated passes.
				Time.timeScale = 1; // Reset to normal
				State = TestManagerStateEnum.Complete;
				EndTimestamp = DateTime.Now;
				if (ExitOnCompletion)
				{
					logger.Debug("Automated testing complete. Exiting game.");
					Application.Quit ();
				}
			}
		}

		private IEnumerator RunTestFixturesNextFrame()
		{
			yield return null;
			RunTestFixtures();
		}

		protected List<Type> FindAllTestFixturesInAssembly()
		{
			// Includes indirect subclasses from this assembly only. TestFixture itself is not
			// included.
			return Assembly.GetExecutingAssembly().GetTypes().Where(t => t.IsSubclassOf(typeof(TestFixture))).ToList();
		}

		protected IEnumerator RunTestFixture(Type fixtureType)
		{
			this.CurrentTestFixtureType = fixtureType;
			logger.DebugFormat("Running TestFixture: {0}", fixtureType.Name);

			testCases.Clear();

			this.currentTestFixtureGO = new GameObject(fixtureType.FullName);
			// Each fixture lives on its own GameObject, which FinishTestFixture destroys, so no
			// component state carries into the next fixture.
			this.currentTestFixture = (TestFixture)this.currentTestFixtureGO.AddComponent(fixtureType);

			// Do performance setup like loading prefabs and initializing the object pool
			yield return StartCoroutine(this.currentTestFixture.PerformOneTimeSetup());

			foreach (TestCase tc in this.currentTestFixture.GetTestCases())
			{
				testCases.Enqueue(tc);
			}

			// A fixture with no cases goes straight to FinishTestFixture.
			RunNextTest();
		}

		protected void RunNextTest()
		{
			if (testCases.Count>0)
			{
				this.CurrentTestCase = testCases.Dequeue();
				// No loop here. The next case starts only when the fixture reports completion
				// through OnTestCaseComplete.
				RunTest(this.CurrentTestFixtureType, this.CurrentTestCase);
			}
			else
			{
				FinishTestFixture();	
			}
		}

		protected void FinishTestFixture()
		{
			logger.DebugFormat("All Tests in {0} complete!", this.CurrentTestFixtureType);
			GameObject.Destroy(currentTestFixtureGO);

			RunNextTestFixture();
		}

		protected void RunTest(Type fixtureType, TestCase testCase)
		{
			logger.DebugFormat("Running Test: {0}.{1} (arg={2})", fixtureType.Name, testCase.MethodInfo.Name, (testCase.Arg==null ? "None" : testCase.Arg.ToString()));
			// Added before the case runs, so a case that never completes still has an entry in the
			// report.
			TestReport report = new TestReport(){ClassName=this.currentTestFixture.name, Name=testCase.MethodInfo.Name};
			fullReport.TestReports.Add(report);
			StartCoroutine(this.currentTestFixture.RunTest(testCase, report));
		}

		/// <summary>
		/// Detects whether log messages are errors. If a a test has logged an error, it has completed by failing.
		/// </summary>
		/// <param name="logString">Log string.</param>
		/// <param name="stackTrace">Stack trace.</param>
		/// <param name="logType">Log type.</param>
		protected void LogMessageReceiverErrorChecker(string logString, string stackTrace, LogType logType)
		{
			// AllowErrorLogs ignores only LogType.Error. Exceptions still fail the case.
			if (logType==LogType.Error &&  currentTestFixture!=null && currentTestFixture.AllowErrorLogs)
			{
				// Ignore it
				return;
			}

			if (logType==LogType.Error || logType==LogType.Exception)
			{
				// Errors logged while no case is current, such as during one-time setup or between
				// cases, fail nothing.
				if (currentTestFixture!=null && this.CurrentTestCase != null)
				{
					logger.DebugFormat("Test has logged error and failed. Destroying object {0}\nLog: {1}", CurrentTestCase.MethodInfo.Name, logString);
					this.currentTestFixture.Fail(logString, stackTrace, logType);
				}
			}
		}

		/// <summary>
		/// Called from TestFixture when the current test has finished in pass or fail
		/// </summary>
		public void OnTestCaseComplete()
		{
			logger.DebugFormat("Test completed: {0}.{1}", this.currentTestFixture.name, this.CurrentTestCase.MethodInfo.Name);
			// Counts across all repeated passes and is never reset.
			this.TestCasesCompleted++;

			// Cleared before starting the next case, so errors logged in between are not charged
			// to a case.
			this.CurrentTestCase = null;

			// Start next test
			RunNextTest();
		}

		public int GetTestFixtureCount()
		{
			return (testFixtureTypes == null ? 0 : testFixtureTypes.Count);
		}

		public int GetTestCaseCount()
		{
			return (testCases == null ? 0 : testCases.Count);
		}
	}
}
