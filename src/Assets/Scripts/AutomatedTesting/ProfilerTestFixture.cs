/*
 * Plays one freeplay bomb with 11 modules, no needy and a 300 second timer, fixed to seed 4, and
 * checks that the bot defuses it with no strikes. Setup and Teardown both return the bot to the
 * setup room. The test waits for Gameplay before solving and for PostGame before checking the
 * result.
 */
using Assets.Scripts.Missions;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting
{
    public class ProfilerTestFixture : TestFixture
    {
        public ProfilerTestFixture() : base()
        {
        }

        [Setup]
        public IEnumerator GoToSetupRoom()
        {
            yield return defuseBot.GoToSetupRoom();
        }

        [Test]
        public IEnumerator TestPassFreeplay()
        {
            yield return defuseBot.StartMission(new TestMissionData
            {
                MissionID = FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                FreeplaySettings = new Settings.FreeplaySettings
                {
                    HasNeedy = false,
                    IsHardCore = false,
                    ModuleCount = 11,
                    OnlyMods = false,
                    Time = 300f
                },
                OverrideBombSeed = true,
                RequestedBombSeed = 4
            });
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            yield return defuseBot.SolveBomb();
            yield return defuseBot.WaitForState(SceneManager.State.PostGame);

            // These checks run after PostGame, so they see the finished round.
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
