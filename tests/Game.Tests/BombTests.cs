using System.IO;
using System.Text;
using Assets.Scripts.Records;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A round as the program plays it: after the preloading scene, the gameplay loading scene goes
	/// on to the gameplay scene, whose GameplayState builds the mission's bomb from the seed and
	/// counts down to the start of the round.
	/// </summary>
	public class BombTests
	{
		private static Bomb EnterRound(string missionID, int seed)
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null && Object.FindObjectOfType<LoadingManager>().IsListeningForContinue, 10f));

			GameplayState.MissionToLoad = missionID;
			GameplayState.FreeplaySettings = null;
			GameplayState.BombSeedToUse = seed;
			UnityEngine.SceneManagement.SceneManager.LoadScene("gameplayLoadingScene");
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.GameplayState != null && SceneManager.Instance.GameplayState.RoundStarted, 20f));
			Assert.Equal(SceneManager.State.Gameplay, SceneManager.Instance.CurrentState);
			return SceneManager.Instance.GameplayState.Bomb;
		}

		/// <summary>
		/// The edgework and each module's type and slot.
		/// </summary>
		private static string Describe(Bomb bomb)
		{
			StringBuilder text = new StringBuilder(bomb.WidgetManager.GetSerialNumber());
			foreach (BombComponent component in bomb.BombComponents)
			{
				text.AppendFormat(" {0}@{1}/{2}", component.ComponentType, component.transform.parent.parent.name, component.transform.parent.name);
			}
			return text.ToString();
		}

		/// <summary>
		/// The generator builds the same bomb from the same seed (as a tournament's teams get) and
		/// another bomb from another seed.
		/// </summary>
		[Fact]
		public void TheSameSeedBuildsTheSameBomb()
		{
			Bomb bomb = EnterRound("somethingoldsomethingnew", 1234);
			Assert.Equal(1234, bomb.Seed);
			string layout = Describe(bomb);
			Assert.Equal(layout, Describe(EnterRound("somethingoldsomethingnew", 1234)));
			Assert.NotEqual(layout, Describe(EnterRound("somethingoldsomethingnew", 4321)));
		}

		[Fact]
		public void TheRoundExplodesOnTheStrikeLimit()
		{
			Bomb bomb = EnterRound("firsttime", 7);
			Assert.False(bomb.OnStrike(bomb.BombComponents[0]));
			Assert.True(bomb.GetTimer().GetRate() > 1f);
			Assert.False(bomb.OnStrike(bomb.BombComponents[1]));
			Assert.False(bomb.HasDetonated);
			Assert.True(bomb.OnStrike(bomb.BombComponents[2]));
			Assert.True(bomb.HasDetonated);
			Assert.Equal(GameResultEnum.ExplodedDueToStrikes, RecordManager.Instance.GetCurrentRecord().Result);
			Assert.Equal(SceneManager.State.Transitioning, SceneManager.Instance.CurrentState);
		}
	}
}
