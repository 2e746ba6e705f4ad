/*
 * Sets up fixed freeplay bombs and screen states and saves high-resolution screenshots of them.
 * Each shot is taken either through TakeScreenshot with takeScreenshotsAllLanguages or once per
 * language code. Awake switches to English and sets a 4432 by 2048 window. GoToSetupRoom serves as
 * both the one-time and the per-test setup: it unlocks all missions and the in-game manual, turns
 * off the transparent background and goes to the setup room. CaptureBombAllLanguages changes the
 * language, reinitialises the rules and replays a whole bomb setup through a SingleLangBombSetup
 * delegate for each language. Teardown leaves the bot in the setup room with transparency back on.
 */
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Progression;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;
using Assets.Scripts.Settings;
using Assets.Scripts.Services;
using Assets.Scripts.Stats;
using I2.Loc;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.TestFixtures
{
    public class CaptureMarketingScreenshotsTestFixture : TestFixture
    {
        /// <summary>
        /// Builds one bomb scene for the given language code and leaves it ready for the screenshot
        /// that CaptureBombAllLanguages takes as soon as the delegate finishes.
        /// </summary>
        private delegate IEnumerator SingleLangBombSetup(string lang);

        /// <summary>
        /// This is the default capture size for most tests, and Awake also applies it to the
        /// window.
        /// </summary>
        private int imageHeight = 2048; //Divisible by 16
        private int imageWidth = 4432;  //Divisible by 16
        
        // Equivalent to 4K UHD
        private int bombyImageHeight = 2160;
        /// <summary>
        /// The Bomby captures use 3840 by 2160 instead of the window size.
        /// </summary>
        private int bombyImageWidth = 3840;
        
        public CaptureMarketingScreenshotsTestFixture() : base()
        {
        }
        
        protected override void Awake()
        {
            base.Awake();
            // English is set before any test, so it is the language CaptureBombAllLanguages finds
            // current and restores, unless something changes it in between.
            Localization.ChangeLanguageByLanguageCode("en");
            // Windowed mode at the default capture size, so the screen matches the size passed to
            // most TakeScreenshot calls.
            Screen.SetResolution(imageWidth, imageHeight, false);
        }

        /// <summary>
        /// Runs once before the tests and again before each test, and CaptureBombAllLanguages also
        /// calls it after every language, so everything in it must tolerate being repeated.
        /// </summary>
        [OneTimeSetup, Setup]
        public IEnumerator GoToSetupRoom()
        {
            // Missions and the manual are unlocked through cheats, and the route below ignores
            // save data, so a fresh profile can run every capture.
            Cheats.Instance.EnableCheat(Cheats.CheatEnum.UnlockAllMissions);
            Cheats.Instance.EnableCheat(Cheats.CheatEnum.AllowInGameManual);
            // Teardown sets transparency back to true, so this line is what makes each test start
            // with an opaque background.
            defuseBot.ScreenshotCapture.TransparentBackground = false;
            yield return defuseBot.GoToSetupRoomRegardlessOfSaveData();
        }

        [Test]
        public IEnumerator CaptureFreeplayDevice()
        {
            var fpd = FindObjectOfType<FreeplayDevice>();
            yield return defuseBot.PickupHoldable(fpd.GetComponent<FloatingHoldable>());
            yield return new WaitForSeconds(2);
            // Both LANG markers stay in place here, unlike CaptureBombAllLanguages, which replaces
            // them itself before calling TakeScreenshot.
            var customFilename = "Screenshots/marketing/LANG/LANG_freeplaydevice.png";
            yield return defuseBot.TakeScreenshot(
                imageWidth, imageHeight, customFilename,
                takeScreenshotsAllLanguages: true);
        }

        [Test]
        public IEnumerator CaptureBombyMcBombfaceRightSide()
        {
            yield return this.CaptureBombyMcBombface(true);
        }

        [Test]
        public IEnumerator CaptureBombyMcBombfaceLeftSide()
        {
            yield return this.CaptureBombyMcBombface(false);
        }

        /// <summary>
        /// Turns transparency on, then picks the fixed seed and side for the capture: the right
        /// side uses seed 1884797099 and turns the bomb to its rear face, and the left side uses
        /// seed 5 and keeps the face shown on pickup.
        /// </summary>
        public IEnumerator CaptureBombyMcBombface(bool rightSide)
        {
            defuseBot.ScreenshotCapture.TransparentBackground = true;
            if (rightSide)
            {
                var mission = new TestMissionData
                {
                    MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                    FreeplaySettings = new Settings.FreeplaySettings
                    {
                        HasNeedy = false,
                        IsHardCore = false,
                        ModuleCount = 11,
                        Time = 300
                    },
                    OverrideBombSeed = true,
                    RequestedBombSeed = 1884797099
                };
                yield return CaptureBombyMcBombface(mission, @"Assets/AssetCapture/PS4HeroBombRightSide.prefab", "right side", true);
            }
            else
            {
                var mission = new TestMissionData
                {
                    MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                    FreeplaySettings = new Settings.FreeplaySettings
                    {
                        HasNeedy = false,
                        IsHardCore = false,
                        ModuleCount = 11,
                        Time = 300
                    },
                    OverrideBombSeed = true,
                    RequestedBombSeed = 5
                };
                yield return CaptureBombyMcBombface(mission, @"Assets/AssetCapture/PS4HeroBomb.prefab", "left side", false);
            }
        }

        /// <summary>
        /// Starts the mission, picks up the bomb and, if asked, turns it to its rear face. It then
        /// waits for the lights, moves the whole bomb to the Water layer and saves a 3840 by 2160
        /// capture with the alpha channel cleared.
        /// </summary>
        public IEnumerator CaptureBombyMcBombface(TestMissionData mission, string referenceCameraPrefabPath, string resultVariant, bool showBackSide)
        {
            yield return defuseBot.StartMission(mission);
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            // Keypad localisation is switched off as soon as Gameplay is reached, before any
            // language change the capture makes.
            DisableKeypadLoc();

            var bomb = FindObjectOfType<Bomb>();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());
            if (showBackSide)
            {
                yield return defuseBot.ChangeToFace(bomb.GetFace(FaceEnum.Rear));
                yield return defuseBot.DropHoldable();
                yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());
            }

            GameObject camPrefab = null;

            yield return defuseBot.WaitForLightsOn();
            yield return new WaitForSeconds(0.9f);
            SetBombToWaterLayer();

            // resultVariant ends the file name, so "right side" gives "LANG_Bomby McBombface right
            // side.png" inside the Bomby McBombface folder.
            var customFilename = string.Format("Screenshots/marketing/Bomby McBombface/LANG/LANG_Bomby McBombface {0}.png", resultVariant);
            yield return defuseBot.TakeScreenshot(bombyImageWidth, bombyImageHeight,
                customFilename, clearAlphaChannel: true, takeScreenshotsAllLanguages: true,
                camPrefab: camPrefab != null ? camPrefab.GetComponent<Camera>() : null, isPNG: false);
        }

        [Test]
        public IEnumerator CaptureBomb()
        {
            var filePath = "Screenshots/marketing/LANG/LANG_gameplay.png";
            yield return CaptureBombAllLanguages(CaptureBombSetup, filePath);
        }

        /// <summary>
        /// Builds the same 11-module needy bomb at seed 4 with 260 seconds in every language. It
        /// solves three modules, re-grips the bomb, turns it left and waits.
        /// </summary>
        private IEnumerator CaptureBombSetup(string langCode)
        {
            var mission = new TestMissionData
            {
                MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                FreeplaySettings = new Settings.FreeplaySettings
                {
                    HasNeedy = true,
                    IsHardCore = false,
                    ModuleCount = 11,
                    Time = 260,
                },
                OverrideBombSeed = true,
                RequestedBombSeed = 4,
            };

            yield return defuseBot.StartMission(mission);
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            DisableKeypadLoc();

            var bomb = FindObjectOfType<Bomb>();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());

            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.DropHoldable();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());
            yield return defuseBot.RotateLeft();
            // This wait is the last step of the setup, and CaptureBombAllLanguages takes the
            // screenshot as soon as the setup returns.
            yield return new WaitForSeconds(20);
        }

        [Test]
        public IEnumerator CaptureBomb2()
        {
            var filePath = "Screenshots/marketing/LANG/LANG_gameplay2.png";
            yield return CaptureBombAllLanguages(CaptureBomb2Setup, filePath);
        }

        /// <summary>
        /// Builds a hardcore 8-module bomb at seed 10 with 130 seconds and solves one module. It
        /// then re-grips the bomb and waits 13 seconds before the shot.
        /// </summary>
        private IEnumerator CaptureBomb2Setup(string langCode)
        {
            var mission = new TestMissionData
            {
                MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                FreeplaySettings = new Settings.FreeplaySettings
                {
                    HasNeedy = false,
                    IsHardCore = true,
                    ModuleCount = 8,
                    Time = 130,
                },
                OverrideBombSeed = true,
                RequestedBombSeed = 10,
            };

            yield return defuseBot.StartMission(mission);
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            DisableKeypadLoc();

            var bomb = FindObjectOfType<Bomb>();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());

            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.DropHoldable();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());
            yield return new WaitForSeconds(13);
        }


        [Test]
        public IEnumerator CaptureEmergencyLightBomb()
        {
            var filePath = "Screenshots/marketing/LANG/LANG_gameplay-red.png";
            yield return CaptureBombAllLanguages(CaptureEmergencyLightBombSetup, filePath);
        }

        /// <summary>
        /// Builds a needy freeplay bomb at seed 8 with only 60 seconds and gives the emergency
        /// light found in the scene an OnDutyCycle of 99999. It then solves two modules, re-grips
        /// the bomb and turns it right.
        /// </summary>
        private IEnumerator CaptureEmergencyLightBombSetup(string langCode)
        {
            var mission = new TestMissionData
            {
                MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                FreeplaySettings = new Settings.FreeplaySettings
                {
                    HasNeedy = true,
                    IsHardCore = false,
                    ModuleCount = 11,
                    Time = 60,
                },
                OverrideBombSeed = true,
                RequestedBombSeed = 8,
            };

            yield return defuseBot.StartMission(mission);
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            DisableKeypadLoc();

            var emergencyLight = FindObjectOfType<Props.EmergencyLight>();
            emergencyLight.OnDutyCycle = 99999f;

            var bomb = FindObjectOfType<Bomb>();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());

            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.DropHoldable();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());
            yield return defuseBot.RotateRight();
            yield return new WaitForSeconds(6);
        }

        /// <summary>
        /// For each language code, in this order: switch the language, reinitialise the rules,
        /// record the manual version as unlocked, wait a frame, run bombSetup, save one screenshot
        /// and return to the setup room. The language that was current at the start is restored the
        /// same way afterwards.
        /// </summary>
        private IEnumerator CaptureBombAllLanguages(SingleLangBombSetup bombSetup, string filePath)
        {

            string curLang = Localization.GetCurrentLanguageCode();
            List<string> langCodes = Localization.GetAllLanguageCodes();

            foreach (string langCode in langCodes)
            {
                Localization.ChangeLanguageByLanguageCode(langCode);

                // The rules are rebuilt and the manual version is recorded after the language
                // change and before bombSetup, so the mission starts only after both steps.
                RuleManager.Instance.Initialize();
                ProgressionManager.Instance.RecordUnlockedBombClass(RuleManager.Instance.GetManualVersion());
                // One frame passes after these changes before the mission is started.
                yield return new WaitForEndOfFrame();

                // Bomb setup
                yield return bombSetup(langCode);

                // Replace swaps every LANG marker, so
                // "Screenshots/marketing/LANG/LANG_gameplay.png" with code "de" becomes
                // "Screenshots/marketing/de/de_gameplay.png".
                string langCustomFilename = filePath.Replace("LANG", langCode);
                yield return defuseBot.TakeScreenshot(imageWidth, imageHeight, langCustomFilename);
                // Each language ends back in the setup room, so the next pass starts a fresh
                // mission from the same place.
                yield return this.GoToSetupRoom();
            }

            // The starting language is restored with the same three steps, so later tests run
            // under its rules.
            Localization.ChangeLanguageByLanguageCode(curLang);
            RuleManager.Instance.Initialize();
            ProgressionManager.Instance.RecordUnlockedBombClass(RuleManager.Instance.GetManualVersion());
            yield return new WaitForEndOfFrame();
        }

        [Test]
        public IEnumerator CaptureZoomedSimon()
        {
            // Picks up the bomb at seed 380277429 and calls Select, moves the camera in to local z
            // 0.2792 and captures at full time scale.
            var mission = new TestMissionData
            {
                MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                FreeplaySettings = new Settings.FreeplaySettings
                {
                    HasNeedy = false,
                    IsHardCore = false,
                    ModuleCount = 11,
                    Time = 300
                },
                OverrideBombSeed = true,
                RequestedBombSeed = 380277429
            };
            yield return defuseBot.StartMission(mission);
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            DisableKeypadLoc();

            var bomb = FindObjectOfType<Bomb>();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());
            yield return defuseBot.Select();

            // Pull the holdable way into the view
            var newLocalPos = Camera.main.transform.localPosition;
            // Only z is replaced, so x and y keep the camera's current local position.
            newLocalPos.z = 0.2792f;
            Camera.main.transform.localPosition = newLocalPos;

            // Set full speed since there could be delays prior to this
            var oldTimeScale = Time.timeScale;
            // The previous scale is saved first and is put back once the capture finishes.
            Time.timeScale = 1f;
            yield return defuseBot.WaitForLightsOn();

            // Wait for blur
            yield return new WaitForSeconds(2.3f);
            var customFilename = "Screenshots/marketing/LANG/LANG_ZoomedSimon.png";
            yield return defuseBot.TakeScreenshot(imageWidth, imageHeight, customFilename, takeScreenshotsAllLanguages: true);
            // Restoring the saved scale keeps the time scale of later tests the same as it was
            // before this test.
            Time.timeScale = oldTimeScale;
        }

        [Test]
        public IEnumerator CaptureZoomedMaze()
        {
            // Solves two modules, moves the selection up, selects, then zooms and captures the
            // same way as the Simon test, at seed 1685370559.
            var mission = new TestMissionData
            {
                MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                FreeplaySettings = new Settings.FreeplaySettings
                {
                    HasNeedy = false,
                    IsHardCore = false,
                    ModuleCount = 10,
                    Time = 300
                },
                OverrideBombSeed = true,
                RequestedBombSeed = 1685370559
            };
            yield return defuseBot.StartMission(mission);
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            DisableKeypadLoc();
            Time.timeScale = 1f;

            var bomb = FindObjectOfType<Bomb>();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());
            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.LetGo();
            yield return defuseBot.ChangeSelectionUp();
            yield return defuseBot.Select();

            // Pull the holdable way into the view
            var newLocalPos = Camera.main.transform.localPosition;
            newLocalPos.z = 0.2792f;
            Camera.main.transform.localPosition = newLocalPos;

            // Set full speed since there could be delays prior to this
            var oldTimeScale = Time.timeScale;
            Time.timeScale = 1f;

            yield return defuseBot.WaitForLightsOn();

            // Wait for blur
            yield return new WaitForSeconds(2.3f);
            var customFilename = "Screenshots/marketing/LANG/LANG_ZoomedMaze.png";
            yield return defuseBot.TakeScreenshot(imageWidth, imageHeight, customFilename, takeScreenshotsAllLanguages: true);
            Time.timeScale = oldTimeScale;
        }

        [Test]
        public IEnumerator CaptureZoomedComplexWires()
        {
            // Uses a 10-module bomb at seed 1942602731 with 240 seconds and calls OnStrike
            // directly with the first entry of BombComponents before solving two modules. It then
            // zooms and captures.
            var mission = new TestMissionData
            {
                MissionID = Missions.FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
                FreeplaySettings = new Settings.FreeplaySettings
                {
                    HasNeedy = false,
                    IsHardCore = false,
                    ModuleCount = 10,
                    Time = 240,
                },
                OverrideBombSeed = true,
                RequestedBombSeed = 1942602731
            };
            yield return defuseBot.StartMission(mission);
            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            DisableKeypadLoc();
            Time.timeScale = 1f;

            var bomb = FindObjectOfType<Bomb>();
            yield return defuseBot.PickupHoldable(bomb.GetComponent<FloatingHoldable>());
            bomb.OnStrike(bomb.BombComponents[0]);

            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.SolveSingleModule();
            yield return defuseBot.Select();
            
            // Pull the holdable way into the view
            var newLocalPos = Camera.main.transform.localPosition;
            newLocalPos.z = 0.2792f;
            Camera.main.transform.localPosition = newLocalPos;

            // Set full speed since there could be delays prior to this
            var oldTimeScale = Time.timeScale;
            Time.timeScale = 1f;

            yield return defuseBot.WaitForLightsOn();

            // Wait for blur
            yield return new WaitForSeconds(2.3f);
            var customFilename = "Screenshots/marketing/LANG/LANG_ZoomedComplexWires.png";
            yield return defuseBot.TakeScreenshot(imageWidth, imageHeight, customFilename, takeScreenshotsAllLanguages: true);
            Time.timeScale = oldTimeScale;
        }

        [Test]
        public IEnumerator CaptureInGameManual()
        {
            ManualHoldable manual = FindObjectOfType<ManualHoldable>();
            yield return defuseBot.PickupHoldable(manual.GetComponent<FloatingHoldable>());
            // Waits until the state-change fader stops fading before pressing the view button.
            yield return new WaitUntil(() => !ScreenFaderUtil.StateChangeFader.IsFading);

            yield return defuseBot.ChangeToAndSelect(manual.ViewManualButton);
            yield return new WaitForSeconds(1f);
            yield return defuseBot.Select();

            // Select the complex wires symbols section
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();
            yield return defuseBot.ChangeSelectionRight();

            // This shot uses the scene's SecondScreenOrthoCamera instead of the main camera, and
            // GameObject.Find returns null if it is missing, which makes GetComponent throw.
            Camera cam = GameObject.Find("SecondScreenOrthoCamera").GetComponent<Camera>();
            string customFilename = "Screenshots/marketing/LANG/in-game-manual.png";
            yield return defuseBot.TakeScreenshot(imageWidth, imageHeight, customFilename, takeScreenshotsAllLanguages: true, camPrefab: cam);
        }

        /// <summary>
        /// Disables every I2 Localize component under each keypad in the scene, so their labels are
        /// not re-localised when the language changes between captures.
        /// </summary>
        protected void DisableKeypadLoc()
        {
            var keypads = FindObjectsOfType<KeypadComponent>();
            foreach (var keypad in keypads)
            {
                var locs = keypad.GetComponentsInChildren<Localize>();
                foreach (var loc in locs)
                {
                    loc.enabled = false;
                }
            }
        }

        /// <summary>
        /// Puts the bomb's root and every child, inactive ones included, on the Water layer; the
        /// true argument makes GetComponentsInChildren include inactive objects, and the root
        /// itself is also in that list.
        /// </summary>
        protected void SetBombToWaterLayer()
        {
            var bomb = FindObjectOfType<Bomb>();
            bomb.gameObject.layer = LayerMask.NameToLayer("Water");
            foreach (Transform t in bomb.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = LayerMask.NameToLayer("Water");
            }
        }


        [Teardown]
        public IEnumerator Teardown()
        {
            yield return defuseBot.GoToSetupRoom();
            // GoToSetupRoom sets transparency to false again before the next test, so this value
            // only holds between tests.
            defuseBot.ScreenshotCapture.TransparentBackground = true;
        }
    }
}
