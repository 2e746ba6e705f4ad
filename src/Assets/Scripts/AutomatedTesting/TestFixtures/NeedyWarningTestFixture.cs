/*
 * Starts a three-module freeplay bomb that has a needy, at seed 1. It forces the needy to start
 * through reflection and waits until just before its warning. It then uses the main menu holdable
 * to return to the setup room and waits for the Setup state. Error logs are allowed, and
 * ExitOnCompletion is turned off so the setup room stays on screen after the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.TestFixtures
{
    public class NeedyWarningTestFixture : TestFixture
    {
        public NeedyWarningTestFixture() : base()
        {
        }

        [Setup]
        public IEnumerator GoToSetupRoom()
        {
            yield return defuseBot.GoToSetupRoom();
        }

        [Test]
        public IEnumerator TestReturnToSetup()
        {
            // Pacing log currently produces an error
            AllowErrorLogs = true;

            // Configure the test so we can see the SetupRoom at the end
            TestManager.Instance.ExitOnCompletion = false;
            yield return defuseBot.StartMission(new TestMissionData
            {
                MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                FreeplaySettings = new Settings.FreeplaySettings
                { ModuleCount = 3, Time = 300, IsHardCore = false, HasNeedy = true, OnlyMods = false },
                OverrideBombSeed = true,
                RequestedBombSeed = 1
            });
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            yield return new WaitForSeconds(10);

            // Trick the needy into running
            var needy = UnityEngine.Object.FindObjectOfType<NeedyComponent>();
            var nType = typeof(NeedyComponent);
            // StartRunning is non-public and is invoked by name through reflection, so renaming it
            // in NeedyComponent breaks this line only at run time.
            nType.InvokeMember("StartRunning", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, needy, null);

            // Wait until just before warning event and allow 11 frames for the warning screen to appear
            NeedyTimer needyTimer = UnityEngine.Object.FindObjectOfType<NeedyTimer>();
            // Seconds left until the warning threshold; for example, TimeRemaining 40 and WarnTime
            // 10 give 30.
            var timeToWarning = needyTimer.TimeRemaining - needyTimer.WarnTime;
            logger.DebugFormat("Waiting {0} more seconds until needy warning starts", timeToWarning);
            // Stops 0.506 seconds short of the warning, and the 11 end-of-frame yields then add a
            // fixed count of frames whose real duration depends on the frame rate.
            yield return new WaitForSeconds(timeToWarning - 0.506f);
            for (var i = 0; i < 11; i++)
            {
                yield return new WaitForEndOfFrame();
            }

            // Pick up the menu and return to the setup room
            yield return defuseBot.PickupHoldable(UnityEngine.Object.FindObjectOfType<MainMenu>().FloatingHoldable);
            yield return defuseBot.ChangeToAndSelect(GameObject.Find("ReturnToSetupRoom").GetComponent<Selectable>());
            yield return defuseBot.WaitForState(SceneManager.State.Setup);
        }

        [Teardown]
        public IEnumerator Teardown()
        {
            yield return defuseBot.GoToSetupRoom();
        }
    }
}
