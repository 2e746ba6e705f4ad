/*
 * Drives the game from the title past the mod warning and game overview to the verification
 * screen. There it freezes the digit backings, turns off every highlight and saves a JPEG of the
 * middle of the screen in every language. It then completes the verification screen and gamepad
 * tutorial and waits for the Setup state. Awake fixes the window at 1920 by 1080 to match the size
 * the screenshot uses.
 */
using Assets.Scripts.Props;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.TestFixtures
{
    public class CaptureVerificationScreenshotsTestFixture : TestFixture
    {
        private int imageWidth = 1920;
        private int imageHeight = 1080;

        public CaptureVerificationScreenshotsTestFixture() : base()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            Screen.SetResolution(imageWidth, imageHeight, false);
        }

        [Test]
        public IEnumerator CaptureVerificationScreen()
        {
            // Skip Title
            yield return new WaitUntil(() => FindObjectOfType<LoadingManager>().IsListeningForContinue);
            yield return defuseBot.ProgressPastTitleScreen();
            yield return defuseBot.HandleModWarningScreen(true);
            yield return defuseBot.WaitForState(SceneManager.State.Unlock);

            // Handle game overview
            yield return defuseBot.HandleGameOverview();

            // Change screen camera from fade to full light intensity
            yield return defuseBot.WaitForScreen<VerificationScreen>();
            foreach (VerificationDigitBacking vdb in FindObjectOfType<VerificationScreen>().DigitBackings)
            {
                vdb.SetAnimation(VerificationDigitBacking.AnimationState.Idle);
                // Idle animation at minimum opacity gives every backing the same fixed look for
                // the capture.
                vdb.Opacity = vdb.MinOpacity;
            }

            foreach (var highlightable in FindObjectsOfType<Highlightable>())
            {
                highlightable.Off();
            }

            // The values are fractions of the screen: x runs from 0.2 to 0.8 and y from 0.03 to
            // 0.97, which is the middle 60 percent of the width.
            var viewRect = new Rect(0.2f, 0.03f, 0.6f, 0.94f);
            var customFilename = @"Screenshots/bombmanualdotcom/img/lang/LANG/verification-screen.jpg";
            // ImageType is set before TakeScreenshot so the file is written as JPEG, matching the
            // .jpg name.
            defuseBot.ScreenshotCapture.ImageType = DefuseBotScreenshotCapture.ImageTypeEnum.JPEG;
            yield return defuseBot.TakeScreenshot(
                viewRect,
                imageWidth, imageHeight,
                customFilename, takeScreenshotsAllLanguages: true);

            // Handle transition through gameplay
            yield return defuseBot.HandleVerificationScreen();
            yield return defuseBot.HandleGamepadTutorial();
            yield return defuseBot.WaitForState(SceneManager.State.Setup);
        }
    }
}
