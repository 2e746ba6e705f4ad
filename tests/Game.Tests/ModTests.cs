using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Mods;
using Assets.Scripts.Progression;
using Assets.Scripts.Rules;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A mod placed in the mods folder: found, loaded through Mod.LoadMod, and the mod manager state
	/// the setup room's brochure opens.
	/// </summary>
	public class ModTests
	{
		/// <summary>
		/// A mod folder with its info, settings, a manual, its assembly (a copy of this test assembly,
		/// which holds the mod's DialModule, named as the mod's own), its bundle (Mods/dial.bundle: a
		/// module, a holdable, a mission and a table of contents) and a malformed bundle.
		/// </summary>
		private static string MakeMod(string id)
		{
			string dir = Path.Combine(ModManager.ModsFolderPath, id + "Folder");
			Directory.CreateDirectory(Path.Combine(dir, "Manual", "Modules"));
			File.WriteAllText(Path.Combine(dir, "modInfo.json"), "{ \"id\": \"" + id + "\", \"title\": \"Dial\", \"unityVersion\": \"2017.4\" }");
			File.WriteAllText(Path.Combine(dir, "modSettings.json"), "{ \"Turns\": 3 }");
			File.WriteAllText(Path.Combine(dir, "Manual", "Modules", "Dial.PDF"), "");
			File.WriteAllText(Path.Combine(dir, "Manual", "Modules", "Dial.txt"), "");
			File.Copy(typeof(ModTests).Assembly.Location, Path.Combine(dir, id + ".dll"));
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Mods", "dial.bundle"), Path.Combine(dir, "dial.bundle"));
			File.WriteAllText(Path.Combine(dir, "broken.bundle"), "{ \"Dial.prefab\": ");
			return dir;
		}

		[Fact]
		public void ModIsFoundLoadedAndItsSettingsCopiedOnce()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			Assert.False(ModManager.Instance.ModsFound());
			string dir = MakeMod("dialmod");
			Directory.CreateDirectory(Path.Combine(ModManager.ModsFolderPath, "NotAMod"));

			Assert.True(ModManager.Instance.ModsFound());
			Assert.Equal(new[] { "dialmod" }, ModManager.Instance.GetInstalledModInfos().Select(i => i.ID));

			string assembly = typeof(ModTests).Assembly.GetName().Name;
			int before = AppDomain.CurrentDomain.GetAssemblies().Count(a => a.GetName().Name == assembly);
			Mod mod = Mod.LoadMod(dir, ModInfo.ModSourceEnum.Local);
			Assert.Equal("dialmod", mod.ModID);
			Assert.Equal("Dial", mod.Title);
			Assert.Equal(new[] { "Dial.PDF" }, mod.ModuleManualPaths.Select(Path.GetFileName));
			Assert.Equal(before + 1, AppDomain.CurrentDomain.GetAssemblies().Count(a => a.GetName().Name == assembly));

			string copy = Path.Combine(Application.persistentDataPath, "Modsettings", "dialmod-settings.txt");
			Assert.Equal("{ \"Turns\": 3 }", File.ReadAllText(copy));
			File.WriteAllText(copy, "{ \"Turns\": 5 }");
			Mod.LoadMod(dir, ModInfo.ModSourceEnum.Local);
			Assert.Equal("{ \"Turns\": 5 }", File.ReadAllText(copy));

			Assert.Null(Mod.LoadMod(Path.Combine(ModManager.ModsFolderPath, "NotAMod"), ModInfo.ModSourceEnum.Local));
		}

		/// <summary>
		/// With a mod installed the start shows the mod warning; continuing loads the mods (the
		/// malformed bundle is logged and skipped) and goes on to the setup room. The mod's holdable
		/// stands there, and the pad picks it up and puts it down; the binder lists the mod's table of
		/// contents, and its mission puts the mod's module on the bomb, where the pad goes into it and
		/// its button solves it. Back in the setup room the brochure opens the mod manager in its own
		/// scene, whose list of installed mods turns the mod off: after Return it is not loaded.
		/// </summary>
		[Fact]
		public void WarningLoadsModsWhoseContentReachesTheGameUntilTurnedOff()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			MakeMod("brochuremod");
			List<string> errors = new List<string>();
			Application.LogCallback logged = delegate(string text, string stack, LogType type)
			{
				if (type == LogType.Error) errors.Add(text);
			};
			Application.logMessageReceived += logged;
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			Assert.True(Headless.RunUntil(() => UnityEngine.Object.FindObjectOfType<LoadingManager>() != null && UnityEngine.Object.FindObjectOfType<LoadingManager>().IsListeningForContinue, 10f));
			ProgressionManager.Instance.RecordHasWatchedGameOverview();
			ProgressionManager.Instance.RecordCompletedControlsTutorial();
			ProgressionManager.Instance.RecordUnlockedBombClass(RuleManager.Instance.GetManualVersion());
			ProgressionManager.Instance.RecordStartedAGame();
			Input.SetKey(KeyCode.Space, true);
			Headless.Step();
			Input.SetKey(KeyCode.Space, false);

			Assert.True(Headless.RunUntil(() => MenuManager.Instance != null && MenuManager.Instance.CurrentScreen is ModWarningScreen, 20f));
			Assert.Equal(SceneManager.State.ModManager, SceneManager.Instance.CurrentState);
			Headless.RunFrames(2);
			Assert.Same(((ModWarningScreen)MenuManager.Instance.CurrentScreen).ContinueButton, KTInputManager.Instance.SelectableManager.GetCurrentSelectable());
			KTInputManager.Instance.SelectableManager.HandleInteract();
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
			Application.logMessageReceived -= logged;
			Assert.Contains(ModManager.Instance.LoadedMods, m => m.ModID == "brochuremod");
			Assert.Contains(errors, e => e.Contains("broken.bundle"));

			SetupRoom room = UnityEngine.Object.FindObjectOfType<SetupRoom>();
			ModHoldable lamp = room.GetComponentInChildren<ModHoldable>();
			Assert.Equal(room.SpawnPoints.AdditionalSpawnPoints[0].transform.position, lamp.transform.position);
			// The pad picks the mod's holdable up, and Deselect puts it back.
			DefuseBot bot = new GameObject("DefuseBot").AddComponent<DefuseBot>();
			MenuTests.Run(bot, bot.PickupHoldable(lamp));
			Assert.Equal(FloatingHoldable.HoldStateEnum.Held, lamp.HoldState);
			Assert.Same(lamp.GetComponent<Selectable>().Children[0], KTInputManager.Instance.GetCurrentSelectable());
			MenuTests.Run(bot, bot.LetGo());
			Assert.True(Headless.RunUntil(() => lamp.HoldState == FloatingHoldable.HoldStateEnum.Idle, 5f));
			Assert.Null(KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable());

			MissionTableOfContentsPageManager pages = room.BombBinder.MissionTableOfContentsPageManager;
			Interact(room.BombBinder.Selectable);
			Interact(pages.CurrentToCPage.GetToCEntry("mod_brochuremod_toc0").Selectable);
			int tocIndex, pageIndex;
			MissionTableOfContentsMissionEntry entry;
			Assert.True(pages.FindMissionInBinder("mod_brochuremod_dial", out tocIndex, out pageIndex, out entry));
			Assert.Same(pages.CurrentToCPage, entry.GetComponentInParent<MissionTableOfContentsPage>());
			Interact(entry.Selectable);
			Interact(room.BombBinder.MissionDetailPage.StartButton);

			BombComponent dial = Assert.Single(MissionTests.WaitForBomb().BombComponents);
			Assert.Equal("Dial", dial.GetModuleDisplayName());
			Assert.NotNull(SceneManager.Instance.GameplayState.Room.GetComponentInChildren<ModHoldable>());
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.GameplayState.RoundStarted, 20f));
			// With the pad: the bomb in hand, Select on the mod's module moves into it, and its button solves it.
			bot = new GameObject("DefuseBot").AddComponent<DefuseBot>();
			MenuTests.Run(bot, bot.PickupHoldable(dial.Bomb.GetComponent<FloatingHoldable>()));
			MenuTests.Run(bot, bot.ChangeToFace(dial.GetComponent<Selectable>().Parent.GetComponentInParent<BombFace>()));
			MenuTests.Run(bot, bot.ChangeToAndSelect(dial.GetComponent<Selectable>()));
			Assert.Same(dial.GetComponent<Selectable>().Children[0], KTInputManager.Instance.GetCurrentSelectable());
			MenuTests.Run(bot, bot.Select());
			Assert.True(dial.IsSolved);

			Assert.True(Headless.RunUntil(() => SceneManager.Instance.CurrentState == SceneManager.State.PostGame, 60f));
			Headless.RunFor(10f);
			Interact(SceneManager.Instance.PostGameState.MissionDefusedPage.ContinueButton);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
			room = UnityEngine.Object.FindObjectOfType<SetupRoom>();
			Assert.True(room.ModManagerHoldable.gameObject.activeSelf);
			Interact(room.ModManagerHoldable.GetComponent<Selectable>());
			Assert.True(Headless.RunUntil(() => MenuManager.Instance != null && MenuManager.Instance.CurrentScreen is ModManagerMainMenuScreen, 20f));
			Assert.Equal("modManagerScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

			ModManagerMainMenuScreen menu = (ModManagerMainMenuScreen)MenuManager.Instance.CurrentScreen;
			Interact(menu.ManageModsButton);
			Assert.True(Headless.RunUntil(() => MenuManager.Instance.CurrentScreen is ManageModsScreen, 5f));
			ManageModsScreen manage = (ManageModsScreen)MenuManager.Instance.CurrentScreen;
			ModEntry modEntry = Assert.Single(manage.GetComponentsInChildren<ModEntry>());
			Interact(modEntry.OpenButton);
			Assert.True(Headless.RunUntil(() => MenuManager.Instance.CurrentScreen is ModDetailScreen, 5f));
			Interact(((ModDetailScreen)MenuManager.Instance.CurrentScreen).BackButton);
			Assert.True(Headless.RunUntil(() => MenuManager.Instance.CurrentScreen == manage, 5f));
			Interact(modEntry.EnabledSwitch.GetComponent<Selectable>());
			Interact(manage.BackButton);
			Assert.True(Headless.RunUntil(() => MenuManager.Instance.CurrentScreen is ModManagerMainMenuScreen, 5f));
			Interact(((ModManagerMainMenuScreen)MenuManager.Instance.CurrentScreen).ReturnButton);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
			Assert.Empty(ModManager.Instance.LoadedMods);
			Assert.False(UnityEngine.Object.FindObjectOfType<SetupRoom>().BombBinder.MissionTableOfContentsPageManager.HasMultipleToCs());

			// The progression manager loads its save once per process; the progress recorded here
			// must not reach later tests' first starts.
			typeof(ProgressionManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		}

		private static void Interact(Selectable selectable)
		{
			KTInputManager.Instance.SelectableManager.Select(selectable, true);
			KTInputManager.Instance.SelectableManager.HandleInteract();
			Headless.RunFrames(2);
		}
	}

	/// <summary>
	/// The mod's behaviour of its module, loaded from the mod's assembly: its button solves it.
	/// </summary>
	public class DialModule : MonoBehaviour
	{
		public KMSelectable Button;

		private void Awake()
		{
			Button.OnInteract = delegate
			{
				GetComponent<KMBombModule>().HandlePass();
				return false;
			};
		}
	}
}
