using System.Collections.Generic;
using System.IO;
using System.Text;
using Assets.Scripts.Missions;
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

		[Fact]
		public void TheBombFollowsTheMissionsSettingAndSeed()
		{
			Bomb bomb = EnterRound("somethingoldsomethingnew", 1234);
			GeneratorSetting setting = MissionManager.Instance.GetMission("somethingoldsomethingnew").GeneratorSetting;
			Assert.Equal(1234, bomb.Seed);
			Assert.Equal(setting.NumStrikes, bomb.NumStrikesToLose);
			Assert.InRange(bomb.GetTimer().TimeRemaining, setting.TimeLimit - 1f, setting.TimeLimit);
			Assert.Equal(setting.GetComponentCount(), bomb.BombComponents.Count);
			List<ComponentTypeEnum> types = new List<ComponentTypeEnum>();
			setting.ComponentPools.ForEach(pool => types.AddRange(pool.ComponentTypes));
			Assert.All(bomb.BombComponents, component => Assert.Contains(component.ComponentType, types));

			string layout = Describe(bomb);
			Assert.Equal(layout, Describe(EnterRound("somethingoldsomethingnew", 1234)));
			Assert.NotEqual(layout, Describe(EnterRound("somethingoldsomethingnew", 4321)));
		}

		[Fact]
		public void TheRoundExplodesWhenTheTimerRunsOut()
		{
			Bomb bomb = EnterRound("pickupthepace", 7);
			Assert.True(Headless.RunUntil(() => bomb.HasDetonated, 181f));
			Assert.Equal(GameResultEnum.ExplodedDueToTime, RecordManager.Instance.GetCurrentRecord().Result);
			Assert.Equal(SceneManager.State.Transitioning, SceneManager.Instance.CurrentState);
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
