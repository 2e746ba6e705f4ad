/*
 * Builds one pass test per non-tutorial mission and language, each starting the mission with bomb
 * seed 1, solving it through the bot and checking for a defusal with no strikes. GetTestCases
 * binds TestPassMission by name to every generated data entry, then appends the base class's
 * cases. AllLanguages widens the language list from the current code to all codes. The mission
 * loop runs inside the language loop, so entries come grouped by language and a language switch is
 * needed only when a new group begins. Tests start and end in the setup room.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Settings;
using I2.Loc;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting
{
	public class SolveMissionsTestFixture : TestFixture
	{
		/// <summary>
		/// Read only by GenerateTestMissionData; when false, only the current language is tested.
		/// </summary>
		public bool AllLanguages;

		/// <summary>
		/// Runs once before the fixture and again before each test, so every mission starts from
		/// the setup room.
		/// </summary>
		[OneTimeSetup]
		[Setup]
		public IEnumerator GoToSetupRoom()
		{
			yield return defuseBot.GoToSetupRoom();
		}

		public override List<TestCase> GetTestCases()
		{
			List<TestCase> testCases = new List<TestCase>();

			// Looked up by name on the runtime type, so renaming TestPassMission makes this null.
			MethodInfo missionMethodInfo = GetType().GetMethod("TestPassMission");
			List<TestMissionData> testMissionData = GenerateTestMissionData();
			foreach(TestMissionData data in testMissionData)
			{
				testCases.Add(new TestCase
				{
					MethodInfo = missionMethodInfo,
					Arg = data
				});
			}

			// Base class cases run after all mission cases.
			testCases.AddRange(base.GetTestCases());
			return testCases;
		}

		public List<TestMissionData> GenerateTestMissionData()
		{
			List<TestMissionData> testData = new List<TestMissionData>();

			List<string> languageCodes = new List<string>()
			{
				Localization.GetCurrentLanguageCode()
			};
			// The current code is already in the list, so Distinct drops its second copy and that
			// language is not tested twice.
			if (AllLanguages)
			{
				languageCodes.AddRange(Localization.GetAllLanguageCodes());
				languageCodes = languageCodes.Distinct().ToList();
			}

			// With no mission database the list stays empty and only the base class cases run.
			if(MissionManager.Instance.MissionDB != null)
			{
				foreach(string langCode in languageCodes)
				{
					TableOfContentsMetaData tableOfContents = MissionManager.Instance.MissionDB.TableOfContents;
					foreach(SectionMetaData sectionMeta in tableOfContents.Sections)
					{
						foreach(string id in sectionMeta.MissionIDs)
						{
							if (!MissionManager.Instance.GetMission(id).IsTutorial)
							{
								testData.Add(new TestMissionData()
								{
									MissionID = id,
									OverrideBombSeed = true,
									RequestedBombSeed = 1,
									LangCode = langCode
								});
							}
						}
					}
				}


			}
			return testData;
		}

		public IEnumerator TestPassMission(TestMissionData missionData)
		{
			// Example: LangCode fr and MissionID firsttime give the name TestPass_fr_firsttime.
			report.Name = string.Format("TestPass_{0}_{1}", missionData.LangCode, missionData.MissionID);
			
			// After a language change the game passes through the title, Unlock and verification
			// screens before reaching Setup, so each step waits for the state it needs.
			if (missionData.LangCode != Localization.GetCurrentLanguageCode())
			{
				yield return defuseBot.ChangeLanguage(missionData.LangCode);
				yield return defuseBot.ProgressPastTitleScreen();
				yield return defuseBot.WaitForState(SceneManager.State.Unlock);
				yield return defuseBot.HandleVerificationScreen();
				yield return defuseBot.WaitForState(SceneManager.State.Setup);
			}

			yield return defuseBot.StartMission(missionData);
			yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
			yield return defuseBot.SolveBomb();
			yield return defuseBot.WaitForState(SceneManager.State.PostGame);

			TestCheck.RoundResult(GameResultEnum.Defused);
			TestCheck.NumStrikes(0);
		}

		[Test]
		public IEnumerator TestPassFreeplay()
		{
			// Uses the default freeplay settings with the same fixed seed 1 as the mission tests.
			yield return defuseBot.StartMission(new TestMissionData()
			{
				MissionID = FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
				FreeplaySettings = FreeplaySettings.CreateDefaultFreeplaySettings(),
				OverrideBombSeed = true,
				RequestedBombSeed = 1
			});
			yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
			yield return defuseBot.SolveBomb();
			yield return defuseBot.WaitForState(SceneManager.State.PostGame);

			TestCheck.RoundResult(GameResultEnum.Defused);
			TestCheck.NumStrikes(0);
		}

		[Teardown]
		public IEnumerator Teardown()
		{
			yield return defuseBot.GoToSetupRoom();
		}
	}


}
