using Assets.Scripts.Pacing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.TestFixtures
{
    /// <summary>
    /// Starts a seeded freeplay mission, strips every pacing action except the alarm clock, and
    /// leaves for the setup room just before that action fires.
    /// </summary>
    public class AlarmClockTestFixture : TestFixture
    {
        public AlarmClockTestFixture() : base()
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
                RequestedBombSeed = 2
            });
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            yield return new WaitForSeconds(10);

            // Remove any pacing events other than the Alarm Clock
            var paceMaker = UnityEngine.Object.FindObjectOfType<PaceMaker>();
            var pmType = typeof(PaceMaker);
            // Reads the private actions list by reflection; renaming that field in PaceMaker makes
            // InvokeMember throw at run time, not at compile time.
            var actions = (List<PacingAction>)pmType.InvokeMember("actions", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, paceMaker, null);
            // Matches on the display name, so if that name changes, every action is removed and
            // the alarm clock never fires.
            var removedCount = actions.RemoveAll(x => x.Name != "Turn on Alarm Clock");
            logger.DebugFormat("Removed {0} non-alarm clock pacing actions", removedCount);

            // Solve the puzzle now that distractions are reduced
            yield return defuseBot.SolveSingleModule();

            // Read the distraction timer
            var timeToPacingEvent = (float)pmType.InvokeMember("secondsUntilNextIdleAction", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, paceMaker, null);
            // The timer is read after the module is solved, so the wait below counts from this
            // point, not from mission start.
            logger.DebugFormat("Waiting {0} more seconds until pacing event", timeToPacingEvent);

            // Wait until just before pacing 
            yield return new WaitForSeconds(timeToPacingEvent - 1.2f);

            // Pick up the menu and return to the setup room
            yield return defuseBot.PickupHoldable(UnityEngine.Object.FindObjectOfType<MainMenu>().FloatingHoldable);
            // Leaving about 1.2 seconds before the event means the return to setup overlaps the
            // moment the alarm clock would turn on.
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
