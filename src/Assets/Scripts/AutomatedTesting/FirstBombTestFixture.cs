/*
 * Runs one mission with a fixed bomb seed of 1 and checks that the bot defuses it with no strikes.
 * Setup and Teardown both send the bot to the setup room, so the test starts and ends in the same
 * place.
 */
using Assets.Scripts.Missions;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting
{
    public class FirstBombTestFixture : TestFixture
    {
        public FirstBombTestFixture() : base()
        {
        }

        [Setup]
        public IEnumerator GoToSetupRoom()
        {
            yield return defuseBot.GoToSetupRoom();
        }

        [Test]
        public IEnumerator TestPassFirstTime()
        {
            yield return defuseBot.StartMission(new TestMissionData
            {
                MissionID = "firsttime",
                OverrideBombSeed = true,
                RequestedBombSeed = 1
            });
            // The test waits for Gameplay before solving and for PostGame before checking.
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            yield return defuseBot.SolveBomb();
            yield return defuseBot.WaitForState(SceneManager.State.PostGame);

            // These checks follow the wait for PostGame, so they run on a round that has already
            // ended.
            TestCheck.RoundResult(Records.GameResultEnum.Defused);
            TestCheck.NumStrikes(0);
        }

        [Teardown]
        public IEnumerator Teardown()
        {
            yield return defuseBot.GoToSetupRoom();
        }
    }

}
