/*
 * Drives a long soak run: the unlock and tutorial flows, then every non-tutorial mission three
 * ways (strike out, run out of time, solve), then fifteen freeplay rounds. GetTestCases builds the
 * whole ordered list itself by binding methods by name and adds no base class cases. Missions run
 * without a fixed bomb seed, and freeplay bombs get a random time, module count, hardcore flag and
 * needy flag from CreateRandomFreeplaySettings. The strike-fail mission test accepts only an
 * explosion from strikes, while the other fail tests accept either explosion cause. Setup skips
 * the move to the setup room until the current bomb class is unlocked, and teardown always returns
 * there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Settings;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.TestFixtures
{
	public class SoakTestFixture : TestFixture
	{
		[Setup]
		public IEnumerator GoToSetupRoom()
		{
			// Until the current bomb class is unlocked the move is skipped, leaving the game where
			// it is for TestVerificationUnlockThenGamepadTutorial, which is added first and
			// handles the unlock screens.
			if (ProgressionManager.Instance.HasUnlockedCurrentBombClass())
			{
				yield return defuseBot.GoToSetupRoom();
			}
		}

		/// <summary>
		/// Order is the three flow tests, then three cases per mission, then five rounds of three
		/// freeplay cases. Example: 20 missions give 3 + 60 + 15 = 78 cases. Methods are found by
		/// name on the runtime type, so renaming one yields a null MethodInfo.
		/// </summary>
		public override List<TestCase> GetTestCases()
		{
			List<TestCase> tests = new List<TestCase>();

			tests.Add(new TestCase()
			{
				MethodInfo = GetType().GetMethod("TestVerificationUnlockThenGamepadTutorial")
			});

			tests.Add(new TestCase()
			{
				MethodInfo = GetType().GetMethod("TestGameOverview")
			});

			tests.Add(new TestCase()
			{
				MethodInfo = GetType().GetMethod("TestGamepadTutorial")
			});

			List<TestMissionData> missionDataList = GenerateTestMissionData();

			foreach (TestMissionData data in missionDataList)
			{
				tests.Add(new TestCase()
				{
					MethodInfo = GetType().GetMethod("TestStrikeFailMission"),
					Arg = data
				});

				tests.Add(new TestCase()
				{
					MethodInfo = GetType().GetMethod("TestTimeFailMission"),
					Arg = data
				});

				tests.Add(new TestCase()
				{
					MethodInfo = GetType().GetMethod("TestPassMission"),
					Arg = data
				});
			}

			for (int i = 0; i < 5; ++i)
			{
				tests.Add(new TestCase()
				{
					MethodInfo = GetType().GetMethod("TestStrikeFailFreeplay")
				});

				tests.Add(new TestCase()
				{
					MethodInfo = GetType().GetMethod("TestTimeFailFreeplay")
				});

				tests.Add(new TestCase()
				{
					MethodInfo = GetType().GetMethod("TestPassFreeplay")
				});
			}

			return tests;
		}

		[Teardown]
		public IEnumerator Teardown()
		{
			yield return defuseBot.GoToSetupRoom();
		}

		/// <summary>
		/// OverrideBombSeed stays false, so each mission can get a different bomb per run; an
		/// absent mission database gives an empty list and no mission cases.
		/// </summary>
		public List<TestMissionData> GenerateTestMissionData()
		{
			List<TestMissionData> testData = new List<TestMissionData>();

			if (MissionManager.Instance.MissionDB != null)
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
								OverrideBombSeed = false
							});
						}
					}
				}
			}
			return testData;
		}

		public IEnumerator TestVerificationUnlockThenGamepadTutorial()
		{
			// Each screen is handled only if progression shows it is still pending, so the test
			// can also run on a save that has cleared some of them; every branch first waits for
			// the Unlock state.
			if (!ProgressionManager.Instance.HasWatchedGameOverview())
			{
				yield return defuseBot.WaitForState(SceneManager.State.Unlock);
				yield return defuseBot.HandleGameOverview();
			}

			// The verification screen is expected only while the bomb class is still locked and
			// only on platforms that require it.
			if (!ProgressionManager.Instance.HasUnlockedCurrentBombClass() && AbstractPlatformUtil.Instance.RequiresVerificationScreen())
			{
				yield return defuseBot.WaitForState(SceneManager.State.Unlock);
				yield return defuseBot.HandleVerificationScreen();
			}

			if (!ProgressionManager.Instance.HasCompletedControlsTutorial())
			{
				yield return defuseBot.WaitForState(SceneManager.State.Unlock);
				yield return defuseBot.HandleGamepadTutorial();
			}
			yield return defuseBot.WaitForState(SceneManager.State.Setup);
		}

		public IEnumerator TestGameOverview()
		{
			// Starting the overview mission leads to the Unlock state, where the bot plays the
			// overview before the game returns to Setup.
			yield return defuseBot.StartMission(new TestMissionData()
			{
				MissionID = MissionManager.GAME_OVERVIEW_MISSION_ID
			});
			yield return defuseBot.WaitForState(SceneManager.State.Unlock);
			yield return defuseBot.HandleGameOverview();
			yield return defuseBot.WaitForState(SceneManager.State.Setup);
		}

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

		public IEnumerator TestPassMission(TestMissionData missionData)
		{
			report.Name = string.Format("TestPass_{0}", missionData.MissionID);
			
			yield return defuseBot.StartMission(missionData);
			yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
			yield return defuseBot.SolveBomb();
			yield return defuseBot.WaitForState(SceneManager.State.PostGame);

			TestCheck.RoundResult(GameResultEnum.Defused);
			TestCheck.NumStrikes(0);
		}

		public IEnumerator TestStrikeFailMission(TestMissionData missionData)
		{
			report.Name = string.Format("TestStrikeFail_{0}", missionData.MissionID);
			yield return defuseBot.StartMission(missionData);
			yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
			yield return defuseBot.StrikeExplodeBomb();			
			yield return defuseBot.WaitForState(SceneManager.State.PostGame);

			// Only an explosion from strikes counts as a pass here.
			TestCheck.RoundResult(GameResultEnum.ExplodedDueToStrikes);
		}

		public IEnumerator TestTimeFailMission(TestMissionData missionData)
		{
			report.Name = string.Format("TestTimeFail_{0}", missionData.MissionID);
			yield return defuseBot.StartMission(missionData);
			yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
			yield return defuseBot.TimeExplodeBomb();
			yield return defuseBot.WaitForState(SceneManager.State.PostGame);

			// Either explosion cause is accepted for the time-out run.
			TestCheck.RoundResult(GameResultEnum.ExplodedDueToTime, GameResultEnum.ExplodedDueToStrikes);
		}

		public IEnumerator TestPassFreeplay()
		{
			yield return defuseBot.StartMission(new TestMissionData()
			{
				MissionID = FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
				FreeplaySettings = CreateRandomFreeplaySettings(),
				OverrideBombSeed = false
			});
			yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
			yield return defuseBot.SolveBomb();
			yield return defuseBot.WaitForState(SceneManager.State.PostGame);

			TestCheck.RoundResult(GameResultEnum.Defused);
			TestCheck.NumStrikes(0);
		}

		public IEnumerator TestStrikeFailFreeplay()
		{
			yield return defuseBot.StartMission(new TestMissionData()
			{
				MissionID = FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
				FreeplaySettings = CreateRandomFreeplaySettings(),
				OverrideBombSeed = false
			});

			yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
			yield return defuseBot.StrikeExplodeBomb();
			yield return defuseBot.WaitForState(SceneManager.State.PostGame);

			// Accepts either cause, unlike TestStrikeFailMission.
			TestCheck.RoundResult(GameResultEnum.ExplodedDueToTime, GameResultEnum.ExplodedDueToStrikes);
		}

		public IEnumerator TestTimeFailFreeplay()
		{
			yield return defuseBot.StartMission(new TestMissionData()
			{
				MissionID = FreeplayMissionGenerator.FREEPLAY_MISSION_ID,
				FreeplaySettings = CreateRandomFreeplaySettings(),
				OverrideBombSeed = false
			});
			yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
			yield return defuseBot.TimeExplodeBomb();
			yield return defuseBot.WaitForState(SceneManager.State.PostGame);

			TestCheck.RoundResult(GameResultEnum.ExplodedDueToTime, GameResultEnum.ExplodedDueToStrikes);
		}

		public static FreeplaySettings CreateRandomFreeplaySettings()
		{
			System.Random r = new System.Random();
			float time;
			// r.Next(0, 4) yields 0 to 3 with equal odds, mapping to 30, 60, 300 or 600 seconds;
			// for example, 2 gives 60 * 5 = 300 seconds.
			int randTime = r.Next(0, 4);
			if (randTime == 0)
			{
				time = 30.0f;
			}
			else if (randTime == 1)
			{
				time = 60.0f;
			}
			else if (randTime == 2)
			{
				time = 60.0f * 5;
			}
			else
			{
				time = 60.0f * 10;
			}
			// r.Next(3, 12) excludes its upper bound, so ModuleCount is 3 to 11; each flag is a
			// coin flip from r.Next(0, 2) == 1.
			FreeplaySettings settings = new FreeplaySettings()
			{
				ModuleCount = r.Next(3, 12),
				Time = time,
				IsHardCore = r.Next(0, 2) == 1,
				HasNeedy = r.Next(0, 2) == 1,
				OnlyMods = false
			};
			return settings;
		}
	}
}
