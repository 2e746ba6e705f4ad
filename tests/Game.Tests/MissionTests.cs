using System.IO;
using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Progression;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;
using Assets.Scripts.Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The setup room, its binder and freeplay device, and the results after a round, as the program
	/// runs them from "mainScene". Input goes through the game's SelectableManager.
	/// </summary>
	public class MissionTests
	{
		/// <summary>
		/// Starts the program, records the first-time screens as done (as the unlock screens would),
		/// for freeplay a game already started, and the missions given as beaten; continues past the
		/// title and waits in the setup room.
		/// </summary>
		internal static SetupRoom StartInSetupRoom(bool hasStartedAGame, params string[] beatenMissions)
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			PlatformTests.FreshStart();
			return ContinueToSetupRoom(hasStartedAGame, beatenMissions);
		}

		/// <summary>
		/// As StartInSetupRoom, in the save folder already set.
		/// </summary>
		internal static SetupRoom ContinueToSetupRoom(bool hasStartedAGame, params string[] beatenMissions)
		{
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null && Object.FindObjectOfType<LoadingManager>().IsListeningForContinue, 10f));
			ProgressionManager.Instance.RecordHasWatchedGameOverview();
			ProgressionManager.Instance.RecordCompletedControlsTutorial();
			ProgressionManager.Instance.RecordUnlockedBombClass(RuleManager.Instance.GetManualVersion());
			if (hasStartedAGame)
			{
				ProgressionManager.Instance.RecordStartedAGame();
			}
			foreach (string missionID in beatenMissions)
			{
				ProgressionManager.Instance.RecordBeatMission(missionID);
			}

			Input.SetKey(KeyCode.Space, true);
			Headless.Step();
			Input.SetKey(KeyCode.Space, false);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
			Headless.RunFrames(2);
			return Object.FindObjectOfType<SetupRoom>();
		}

		internal static void Interact(Selectable selectable)
		{
			KTInputManager.Instance.SelectableManager.Select(selectable, true);
			KTInputManager.Instance.SelectableManager.HandleInteract();
			Headless.RunFrames(2);
		}

		/// <summary>
		/// Steps to the selectable with the d-pad of a DefuseBot's virtual gamepad and presses Select.
		/// </summary>
		internal static void ChooseWithDPad(Selectable target)
		{
			DefuseBot bot = new GameObject("DefuseBot").AddComponent<DefuseBot>();
			MenuTests.Run(bot, bot.ChangeToAndSelect(target));
		}

		internal static Bomb WaitForBomb()
		{
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentState == SceneManager.State.Gameplay && SceneManager.Instance.GameplayState.Bomb != null, 30f));
			Assert.Equal("gameplayScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			return SceneManager.Instance.GameplayState.Bomb;
		}

		/// <summary>
		/// A freeplay bomb of 30 s, 5 modules with a needy one, hardcore, set with the device's buttons
		/// (the device keeps the last settings, so each is stepped until it matches).
		/// </summary>
		internal static Bomb StartFreeplay(FreeplayDevice device)
		{
			Interact(device.GetComponent<Selectable>());
			while (device.CurrentSettings.Time > 30f)
			{
				Interact(device.TimeDecrement);
			}
			while (device.CurrentSettings.ModuleCount != 5)
			{
				Interact(device.CurrentSettings.ModuleCount < 5 ? device.ModuleCountIncrement : device.ModuleCountDecrement);
			}
			if (!device.CurrentSettings.HasNeedy)
			{
				Interact(device.NeedyToggle.GetComponent<Selectable>());
			}
			if (!device.CurrentSettings.IsHardCore)
			{
				Interact(device.HardcoreToggle.GetComponent<Selectable>());
			}
			Interact(device.StartButton);
			return WaitForBomb();
		}

		/// <summary>
		/// On PC without the in-game manual cheat the room holds no manual; the binder starts the
		/// first mission with its bomb.
		/// </summary>
		[Fact]
		public void BinderStartsTheFirstMissionWithItsBomb()
		{
			SetupRoom room = StartInSetupRoom(false);
			Assert.Null(Object.FindObjectOfType<ManualHoldable>());
			BombBinder binder = room.BombBinder;
			Interact(binder.Selectable);

			int tocIndex, pageIndex;
			MissionTableOfContentsMissionEntry entry;
			Assert.True(binder.MissionTableOfContentsPageManager.FindMissionInBinder("firsttime", out tocIndex, out pageIndex, out entry));
			Assert.True(entry.IsUnlocked);
			Interact(entry.Selectable);
			Assert.True(binder.MissionDetailPage.gameObject.activeSelf);
			Interact(binder.MissionDetailPage.StartButton);

			Bomb bomb = WaitForBomb();
			Mission mission = MissionManager.Instance.GetMission("firsttime");
			Assert.Equal(mission.GeneratorSetting.GetComponentCount(), bomb.BombComponents.Count);
			Assert.Equal(mission.GeneratorSetting.NumStrikes, bomb.NumStrikesToLose);
			Assert.Equal(mission.GeneratorSetting.TimeLimit, bomb.GetTimer().TimeRemaining, 0);
		}

		private static MissionTableOfContentsMissionEntry FindEntry(SetupRoom room, string missionID)
		{
			int tocIndex, pageIndex;
			MissionTableOfContentsMissionEntry entry;
			Assert.True(room.BombBinder.MissionTableOfContentsPageManager.FindMissionInBinder(missionID, out tocIndex, out pageIndex, out entry), missionID);
			return entry;
		}

		/// <summary>
		/// With the first two missions beaten the second section opens and the third stays
		/// redacted, as the game's save-file fixture expects; beaten missions carry the check stamp.
		/// </summary>
		[Fact]
		public void SectionsOpenAsMissionsAreBeaten()
		{
			SetupRoom room = StartInSetupRoom(false, "firsttime", "somethingoldsomethingnew");

			foreach (string id in new[] { "firsttime", "somethingoldsomethingnew", "doubleyourmoney", "pickupthepace", "onestepup" })
			{
				Assert.True(FindEntry(room, id).IsUnlocked, id);
			}
			foreach (string id in new[] { "ahiddenmessage", "asmallwrinkle", "wireseverywhere", "pickupthepacefour", "blinkenlights" })
			{
				Assert.False(FindEntry(room, id).IsUnlocked, id);
			}
			Assert.True(FindEntry(room, "firsttime").CheckStamp.activeSelf);
			Assert.False(FindEntry(room, "doubleyourmoney").CheckStamp.activeSelf);
		}

		/// <summary>
		/// The binder turns to the next page and back; cancel leaves a detail page for its entry,
		/// then puts the binder down.
		/// </summary>
		[Fact]
		public void BinderPagesTurnAndCancelLeadsBackOut()
		{
			SetupRoom room = StartInSetupRoom(false);
			MissionTableOfContentsPageManager pages = room.BombBinder.MissionTableOfContentsPageManager;
			Interact(room.BombBinder.Selectable);
			Interact(pages.CurrentToCPage.NextButton.GetComponent<Selectable>());
			Assert.Equal(1, pages.GetCurrentPage());
			Interact(pages.CurrentToCPage.PreviousButton.GetComponent<Selectable>());
			Assert.Equal(0, pages.GetCurrentPage());

			MissionTableOfContentsMissionEntry entry = FindEntry(room, MissionManager.GAME_OVERVIEW_MISSION_ID);
			Interact(entry.Selectable);
			Assert.True(room.BombBinder.TutorialDetailPage.gameObject.activeSelf);
			KTInputManager.Instance.SelectableManager.HandleCancel();
			Assert.False(room.BombBinder.TutorialDetailPage.gameObject.activeSelf);
			Assert.Same(entry.Selectable, KTInputManager.Instance.SelectableManager.GetCurrentSelectable());
			KTInputManager.Instance.SelectableManager.HandleCancel();
			Assert.Null(KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable());
		}

		/// <summary>
		/// Demo settings for a conference: the binder's first pickup shows the first-time mission,
		/// and behind it the conference table of contents lies open at the category named.
		/// </summary>
		[Fact]
		public void ConferenceBinderOpensAtItsCategoryUnderTheFirstMission()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			PlatformTests.FreshStart();
			DemoManager.Instance.Initialize();
			DemoManager.Instance.Settings.CustomToC = DemoSettings.CustomTableOfContents.Conference;
			DemoManager.Instance.Settings.ConferenceToCSectionName = "Missions/section_ConferenceHard";
			DemoManager.Instance.Settings.ShowFirstTimeMissionOnInitialBombBinderPickup = true;
			DemoManager.Instance.SaveDemoSettings(null);
			PlatformTests.FreshStart();
			SetupRoom room = ContinueToSetupRoom(false);

			Interact(room.BombBinder.Selectable);
			Assert.Equal("The First Bomb", room.BombBinder.MissionDetailPage.TextTitle.SingleLine.text);
			KTInputManager.Instance.SelectableManager.HandleCancel();
			MissionTableOfContentsMissionEntry entry = FindEntry(room, "wireseverywhere");
			Assert.True(entry.gameObject.activeInHierarchy);
			Assert.True(entry.IsUnlocked);
			PlatformTests.FreshStart();
		}

		[Fact]
		public void FreeplayBombMatchesTheDeviceSettings()
		{
			SetupRoom room = StartInSetupRoom(true);
			// The elevator switch beside the device shows only under motion controls.
			Assert.False(room.ElevatorSwitch.gameObject.activeInHierarchy);
			FreeplayDevice device = room.FreeplayDevice;
			Bomb bomb = StartFreeplay(device);

			Assert.Equal(10f, device.DifficultyIndicator.Difficulty);
			Assert.Equal(5, bomb.BombComponents.Count);
			Assert.Single(bomb.BombComponents, c => c.GetComponent<NeedyComponent>() != null);
			Assert.Equal(1, bomb.NumStrikesToLose);
			Assert.Equal(30f, bomb.GetTimer().TimeRemaining, 0);
		}

		[Fact]
		public void ResultsPageShowsTheRoundAndContinueReturnsToSetup()
		{
			StartFreeplay(StartInSetupRoom(true).FreeplayDevice);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.CurrentState == SceneManager.State.PostGame, 60f));

			ResultFreeplayRecordPage page = SceneManager.Instance.PostGameState.FreeplayExplodedPage as ResultFreeplayRecordPage;
			Assert.True(page.gameObject.activeInHierarchy);
			Assert.Equal(GameResultEnum.ExplodedDueToTime, RecordManager.Instance.GetCurrentRecord().Result);
			DarkTonic.MasterAudio.PlaylistController music = MusicManager.Instance.MusicController.GetComponent<DarkTonic.MasterAudio.PlaylistController>();
			Assert.Equal("PostGameLose", music.CurrentPlaylist.playlistName);
			Assert.NotNull(music.CurrentPlaylistClip);

			Headless.RunFor(10f);
			Assert.Equal("Time left:", page.RemainingTimeTitle.GetComponent<TMPro.TextMeshPro>().text);
			Assert.Equal("Cause of explosion:", page.CauseOfExplosionTitle.GetComponent<TMPro.TextMeshPro>().text);
			Assert.Equal("The timer ran out", page.CauseOfExplosion.GetComponent<TMPro.TextMeshPro>().text);
			ChooseWithDPad(page.ContinueButton);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
			Assert.StartsWith("SetupRoom", music.CurrentPlaylist.playlistName);
		}
	}
}
