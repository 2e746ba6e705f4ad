/*
 * Tests the first-launch flow and the verification screen in each language, starting once the
 * title screen has been passed. The first test walks overview, verification and gamepad tutorial
 * in that order. The second repeats the title and verification screens for every other language.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.TestFixtures
{
	public class VerificationTestFixture : TestFixture
	{
		[Setup]
		public IEnumerator SkipTitleScreen()
		{
			// Repeats the title-screen step until the SceneManager singleton exists.
			while (SceneManager.Instance == null)
			{
				yield return defuseBot.ProgressPastTitleScreen();
			}
		}

		[Test]
		public IEnumerator TestVerificationUnlockThenGamepadTutorial()
		{
			yield return defuseBot.WaitForState(SceneManager.State.Unlock);
			yield return defuseBot.HandleGameOverview();
			yield return defuseBot.HandleVerificationScreen();
			yield return defuseBot.HandleGamepadTutorial();
			yield return defuseBot.WaitForState(SceneManager.State.Setup);
		}

		[Test]
		public IEnumerator UnlockAllLanguages()
		{
			// The current language is skipped, so each pass through the loop begins with an actual
			// language change.
			string alreadyTested = Localization.GetCurrentLanguageCode();
			foreach (string languageCode in LocalizationManager.GetAllLanguagesCode(true, true))
			{
				if (languageCode == alreadyTested)
				{
					continue;
				}
				yield return defuseBot.ChangeLanguage(languageCode);
				yield return defuseBot.ProgressPastTitleScreen();
				yield return defuseBot.WaitForState(SceneManager.State.Unlock);
				yield return defuseBot.HandleVerificationScreen();
				yield return defuseBot.WaitForState(SceneManager.State.Setup);
			}
		}
	}
}
