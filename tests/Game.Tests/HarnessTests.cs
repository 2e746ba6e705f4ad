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
		/// The game's own harness started from its command line on a fresh save, running the first
		/// bomb fixture.
		/// </summary>
		private static void StartFirstBombFixture()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			PlatformTests.FreshStart();
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null, 5f));
			CommonPlatformHelper.ParseCommandLineArgs(new string[] { "player", "-testFixtures", "FirstBombTestFixture" });
		}

		private static void AssertReport(string tests, string failures)
		{
			Assert.True(Headless.QuitRequested);
			XElement suite = XElement.Load(Path.Combine(Application.persistentDataPath, "test_report.xml"));
			Assert.Equal(tests, (string)suite.Attribute("tests"));
			Assert.Equal(failures, (string)suite.Attribute("failures"));
			Assert.Equal("0", (string)suite.Attribute("errors"));
		}

		/// <summary>
		/// The bot plays from the title through the first-start screens to a defused first bomb,
		/// writes the JUnit report and quits.
		/// </summary>
		[Fact]
		public void CommandLineRunsTheFirstBombFixtureAndWritesAPassingReport()
		{
			StartFirstBombFixture();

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
			StartFirstBombFixture();
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<Bomb>() != null && KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable() == Object.FindObjectOfType<Bomb>().GetComponent<FloatingHoldable>(), 300f));

			Debug.LogError("A fault while the bot defuses");
			Headless.RunUntil(() => false, 600f);

			AssertReport("1", "1");
			Assert.False(ProgressionManager.Instance.HasBeatenMission("firsttime"));
		}
	}
}
