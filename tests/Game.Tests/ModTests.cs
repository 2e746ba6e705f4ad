using System;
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
		/// A mod folder with its info, settings, a manual and an assembly (a copy of log4net, which
		/// the tests have at hand, named as the mod's own).
		/// </summary>
		private static string MakeMod(string id)
		{
			string dir = Path.Combine(ModManager.ModsFolderPath, id + "Folder");
			Directory.CreateDirectory(Path.Combine(dir, "Manual", "Modules"));
			File.WriteAllText(Path.Combine(dir, "modInfo.json"), "{ \"id\": \"" + id + "\", \"title\": \"Dial\", \"unityVersion\": \"2017.4\" }");
			File.WriteAllText(Path.Combine(dir, "modSettings.json"), "{ \"Turns\": 3 }");
			File.WriteAllText(Path.Combine(dir, "Manual", "Modules", "Dial.PDF"), "");
			File.WriteAllText(Path.Combine(dir, "Manual", "Modules", "Dial.txt"), "");
			File.Copy(typeof(log4net.LogManager).Assembly.Location, Path.Combine(dir, id + ".dll"));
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

			int before = AppDomain.CurrentDomain.GetAssemblies().Count(a => a.GetName().Name == "log4net");
			Mod mod = Mod.LoadMod(dir, ModInfo.ModSourceEnum.Local);
			Assert.Equal("dialmod", mod.ModID);
			Assert.Equal("Dial", mod.Title);
			Assert.Equal(new[] { "Dial.PDF" }, mod.ModuleManualPaths.Select(Path.GetFileName));
			Assert.Equal(before + 1, AppDomain.CurrentDomain.GetAssemblies().Count(a => a.GetName().Name == "log4net"));

			string copy = Path.Combine(Application.persistentDataPath, "Modsettings", "dialmod-settings.txt");
			Assert.Equal("{ \"Turns\": 3 }", File.ReadAllText(copy));
			File.WriteAllText(copy, "{ \"Turns\": 5 }");
			Mod.LoadMod(dir, ModInfo.ModSourceEnum.Local);
			Assert.Equal("{ \"Turns\": 5 }", File.ReadAllText(copy));

			Assert.Null(Mod.LoadMod(Path.Combine(ModManager.ModsFolderPath, "NotAMod"), ModInfo.ModSourceEnum.Local));
		}

		/// <summary>
		/// With a mod installed the start shows the mod warning; continuing loads the mods and goes on
		/// to the setup room, whose brochure opens the mod manager in its own scene.
		/// </summary>
		[Fact]
		public void WarningLoadsModsAndBrochureOpensModManager()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			MakeMod("brochuremod");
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
			Interact(((ModWarningScreen)MenuManager.Instance.CurrentScreen).ContinueButton);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
			Assert.Contains(ModManager.Instance.LoadedMods, m => m.ModID == "brochuremod");

			SetupRoom room = UnityEngine.Object.FindObjectOfType<SetupRoom>();
			Assert.True(room.ModManagerHoldable.gameObject.activeSelf);
			Interact(room.ModManagerHoldable.GetComponent<Selectable>());
			Assert.True(Headless.RunUntil(() => MenuManager.Instance != null && MenuManager.Instance.CurrentScreen is ModManagerMainMenuScreen, 20f));
			Assert.Equal("modManagerScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

			foreach (Mod mod in ModManager.Instance.LoadedMods.ToArray())
			{
				ModManager.Instance.UnloadMod(mod);
			}
		}

		private static void Interact(Selectable selectable)
		{
			KTInputManager.Instance.SelectableManager.Select(selectable, true);
			KTInputManager.Instance.SelectableManager.HandleInteract();
			Headless.RunFrames(2);
		}
	}
}
