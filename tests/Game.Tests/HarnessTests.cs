using System.IO;
using System.Xml.Linq;
using Assets.Scripts.Platform.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HarnessTests
	{
		/// <summary>
		/// The game's own harness started from its command line: the bot plays from the title
		/// through the first-start screens to a defused first bomb, writes the JUnit report and
		/// quits.
		/// </summary>
		[Fact]
		public void CommandLineRunsTheFirstBombFixtureAndWritesAPassingReport()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			PlatformTests.FreshStart();
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null, 5f));
			CommonPlatformHelper.ParseCommandLineArgs(new string[] { "player", "-testFixtures", "FirstBombTestFixture" });

			Headless.RunUntil(() => false, 600f);

			Assert.True(Headless.QuitRequested);
			XElement suite = XElement.Load(Path.Combine(Application.persistentDataPath, "test_report.xml"));
			Assert.Equal("1", (string)suite.Attribute("tests"));
			Assert.Equal("0", (string)suite.Attribute("failures"));
			Assert.Equal("0", (string)suite.Attribute("errors"));
		}
	}
}
