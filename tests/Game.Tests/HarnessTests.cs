using System.IO;
using System.Xml.Linq;
using Assets.Scripts.Platform.Common;
using Assets.Scripts.Progression;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HarnessTests
	{
		/// <summary>
		/// The game's own harness started from its command line on a fresh save.
		/// </summary>
		private static void StartHarness(params string[] arguments)
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			PlatformTests.FreshStart();
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null, 5f));
			CommonPlatformHelper.ParseCommandLineArgs(arguments);
		}

		private static void AssertReport(string tests, string failures, string errors = "0")
		{
			Assert.True(Headless.QuitRequested);
			XElement suite = XElement.Load(Path.Combine(Application.persistentDataPath, "test_report.xml"));
			Assert.Equal(tests, (string)suite.Attribute("tests"));
			Assert.Equal(failures, (string)suite.Attribute("failures"));
			Assert.Equal(errors, (string)suite.Attribute("errors"));
		}

		/// <summary>
		/// The bot plays from the title through the first-start screens to a defused first bomb,
		/// writes the JUnit report and quits.
		/// </summary>
		[Fact]
		public void CommandLineRunsTheFirstBombFixtureAndWritesAPassingReport()
		{
			StartHarness("player", "-testFixtures", "FirstBombTestFixture");

			Headless.RunUntil(() => false, 600f);

			AssertReport("1", "0");
		}

		/// <summary>
		/// An error logged while the bot holds the bomb fails the case: the bot's steps stop with
		/// it (the bomb stays undefused), and the run goes on to its report and quits.
		/// </summary>
		[Fact]
		public void AFailingCaseStopsTheBotAndTheRunEnds()
		{
			StartHarness("player", "-testFixtures", "FirstBombTestFixture");
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<Bomb>() != null && KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable() == Object.FindObjectOfType<Bomb>().GetComponent<FloatingHoldable>(), 300f));

			Debug.LogError("A fault while the bot defuses");
			Headless.RunUntil(() => false, 600f);

			AssertReport("1", "1");
			Assert.False(ProgressionManager.Instance.HasBeatenMission("firsttime"));
		}

		/// <summary>
		/// A run told to repeat for 36 seconds, with a fixture name that is not found, reports that
		/// on each pass, one frame after the last, and quits once the time is up.
		/// </summary>
		[Fact]
		public void ARepeatingRunWithNoFixtureFoundQuitsWhenItsTimeIsUp()
		{
			StartHarness("player", "-testFixtures", "NoSuchTestFixture", "-stopAfter", "0.01");

			Headless.RunUntil(() => false, 60f);

			AssertReport("1", "0", "1");
		}
	}
}
