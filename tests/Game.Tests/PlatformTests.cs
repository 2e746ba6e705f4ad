/*
 * Checks that saved settings, progress and round records come back after a simulated restart, and
 * that command-line flags configure the automated test manager. FreshStart clears the static
 * singleton of four save-data managers by reflection, so the next Instance access builds a new
 * object that must read its files again. NewSaveFolder pairs this with a reset headless runtime
 * and a new temporary persistentDataPath, so each test starts from empty saves. The save tests
 * write through the managers, then call FreshStart and Initialize, and compare what is read back.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.AutomatedTesting;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform.Common;
using Assets.Scripts.Progression;
using Assets.Scripts.Records;
using Assets.Scripts.Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlatformTests
	{
		/// <summary>
		/// A new program start: the saved-data managers are created again and read their files.
		/// </summary>
		internal static void FreshStart()
		{
			// Each type must keep its singleton in a non-public static field named "instance"; if
			// the field were renamed, GetField would return null and the SetValue call would
			// throw.
			foreach (System.Type type in new[] { typeof(PlayerSettingsManager), typeof(DemoManager), typeof(ProgressionManager), typeof(RecordManager) })
			{
				type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			}
		}

		private static void NewSaveFolder()
		{
			Headless.Reset();
			// A fresh temporary folder per test keeps other tests' files from leaking in, which is
			// why MusicVolume starts at its default of 100.
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			FreshStart();
		}

		[Fact]
		public void SavedSettingsAndProgressComeBackOnTheNextStart()
		{
			NewSaveFolder();
			PlayerSettingsManager.Instance.Initialize();
			DemoManager.Instance.Initialize();
			ProgressionManager.Instance.Initialize();
			Assert.Equal(100, PlayerSettingsManager.Instance.PlayerSettings.MusicVolume);

			PlayerSettingsManager.Instance.PlayerSettings.MusicVolume = 40;
			PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto[1] = ComponentTypeEnum.Maze;
			PlayerSettingsManager.Instance.SavePlayerSettings();
			DemoManager.Instance.Settings.HideTimerInMirrorOverlay = true;
			DemoManager.Instance.SaveDemoSettings(null);
			ProgressionManager.Instance.RecordBeatMission("firsttime");
			ProgressionManager.Instance.RecordStartedAGame();
			ProgressionManager.Instance.WriteProgressionSaveData();

			// Every Save or Write call must come before this; anything held only in memory is lost
			// once the instances are dropped.
			FreshStart();
			PlayerSettingsManager.Instance.Initialize();
			DemoManager.Instance.Initialize();
			ProgressionManager.Instance.Initialize();

			Assert.Equal(40, PlayerSettingsManager.Instance.PlayerSettings.MusicVolume);
			Assert.Equal(ComponentTypeEnum.Maze, PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto[1]);
			Assert.True(DemoManager.Instance.Settings.HideTimerInMirrorOverlay);
			Assert.True(ProgressionManager.Instance.HasBeatenMission("firsttime"));
			Assert.False(ProgressionManager.Instance.HasBeatenMission("onestepup"));
			Assert.True(ProgressionManager.Instance.CanPlayFreeplay());
		}

		[Fact]
		public void RoundRecordKeepsResultStrikesAndOnlyTheBestTime()
		{
			NewSaveFolder();
			RecordManager.Instance.Initialize();
			Mission mission = new Mission { ID = "firsttime", GeneratorSetting = new GeneratorSetting { TimeLimit = 300f } };

			RecordManager.Instance.StartNewRound(mission, null, null);
			RecordManager.Instance.RecordStrike(new StrikeSource { ComponentType = ComponentTypeEnum.Wires, InteractionType = InteractionTypeEnum.CutWire, Time = 12f });
			RecordManager.Instance.SetResult(GameResultEnum.Defused, 42f, 45f);
			RecordManager.Instance.FinalizeRound();

			GameRecord record = RecordManager.Instance.GetCurrentRecord();
			Assert.Equal(GameResultEnum.Defused, record.Result);
			// The 258 s follows from the mission's 300 s time limit less the 42 passed to
			// SetResult.
			Assert.Equal(258f, record.TimeRemaining);
			Assert.Single(record.Strikes);

			// A slower defusal and an explosion leave the best record as it was.
			RecordManager.Instance.StartNewRound(mission, null, null);
			RecordManager.Instance.SetResult(GameResultEnum.Defused, 100f, 100f);
			RecordManager.Instance.FinalizeRound();
			RecordManager.Instance.StartNewRound(mission, null, null);
			RecordManager.Instance.SetResult(GameResultEnum.ExplodedDueToTime, 300f, 300f);
			RecordManager.Instance.FinalizeRound();
			RecordManager.Instance.WriteRecordsSaveData();

			FreshStart();
			RecordManager.Instance.Initialize();
			GameRecord best = RecordManager.Instance.GetBestRecordForMission("firsttime");
			// The best record keeps its strike list, so the first round's Wires strike survives
			// alongside its time, while a mission never played has no record at all.
			Assert.Equal(258f, best.TimeRemaining);
			Assert.Equal(ComponentTypeEnum.Wires, best.Strikes[0].ComponentType);
			Assert.Null(RecordManager.Instance.GetBestRecordForMission("onestepup"));
		}

		[Fact]
		public void AutomatedTestFlagsReachTheTestManager()
		{
			Headless.Reset();
			// Clearing the instance stops a manager from an earlier test from being found, so the
			// next check shows that -waitForVR alone creates none.
			TestManager.Instance = null;
			CommonPlatformHelper.ParseCommandLineArgs(new[] { "game", "-waitForVR" });
			Assert.Null(Object.FindObjectOfType<TestManager>());

			// With -testFixtures present a TestManager is created; the comma-separated value
			// becomes the fixture list in order, and -stopAfter and -timeScale are read as
			// numbers.
			CommonPlatformHelper.ParseCommandLineArgs(new[] { "game", "-testFixtures", "SoakTestFixture,SaveFileTestFixture", "-waitForVR", "-stopAfter", "2", "-timeScale", "3" });

			TestManager testManager = Object.FindObjectOfType<TestManager>();
			Assert.Equal(new List<string> { "SoakTestFixture", "SaveFileTestFixture" }, testManager.TestFixturesToExecute);
			Assert.True(testManager.WaitForVR);
			Assert.False(testManager.CaptureProfilerData);
			Assert.True(testManager.ExitOnCompletion);
			Assert.Equal(2f, testManager.StopAfter);
			Assert.Equal(3f, testManager.TimeScale);
		}
	}
}
