/*
 * Replays the game overview and the controls tutorial from the setup room as two tests. Each
 * starts its special mission ID, hands the screen shown in the Unlock state to the bot, then waits
 * for the game to return to Setup. Setup and teardown both put the game in the setup room.
 */
using System.Collections;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.TestFixtures
{
	public class UnlockStateTestFixture : TestFixture
	{
		[Setup]
		public IEnumerator GoToSetupRoom()
		{
			yield return defuseBot.GoToSetupRoom();
		}

		[Test]
		public IEnumerator TestGameOverview()
		{
			yield return defuseBot.StartMission(new TestMissionData()
			{
				MissionID = MissionManager.GAME_OVERVIEW_MISSION_ID
			});
			// The overview is handled in the Unlock state, not in Gameplay.
			yield return defuseBot.WaitForState(SceneManager.State.Unlock);
			yield return defuseBot.HandleGameOverview();
			yield return defuseBot.WaitForState(SceneManager.State.Setup);
		}

		[Test]
		public IEnumerator TestGamepadTutorial()
		{
			yield return defuseBot.StartMission(new TestMissionData()
			{
				MissionID = MissionManager.CONTROLS_TUTORIAL_MISSION_ID
			});
			yield return defuseBot.WaitForState(SceneManager.State.Unlock);
			yield return defuseBot.HandleGamepadTutorial();
			yield return defuseBot.WaitForState(SceneManager.State.Setup);
		}

		[Teardown]
		public IEnumerator Teardown()
		{
			yield return defuseBot.GoToSetupRoom();
		}
	}
}
