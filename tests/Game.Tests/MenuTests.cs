/*
 * Drives the program's menus as a player would, through a virtual gamepad bound to the game's
 * defuser actions or through the MissionTests and DefuseBot helpers, and checks progression,
 * settings and screens. StartToTitle must run first: it resets the headless engine onto a fresh
 * save folder, loads the first scene and waits for the title to listen. It then fills the actions
 * and pad fields that Press, Choose and WaitForScreen use. Choose walks the d-pad until the target
 * is selected and then presses Select. Settings tests reinitialize the managers from the same save
 * folder to show that a change was written.
 */
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Progression;
using Assets.Scripts.Rules;
using Assets.Scripts.Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The program from its first scene: the title, then the unlock screens of a first start, walked
	/// with the game's virtual gamepad bound as DefuseBot binds it.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// The defuser actions the helpers press, bound in StartToTitle to the d-pad, face buttons,
		/// right stick and Start.
		/// </summary>
		internal DefuserActions actions;
		/// <summary>
		/// The virtual device the actions are fed through; StartToTitle attaches it to InControl
		/// and makes it the game's current device.
		/// </summary>
		private KTVirtualGamepadDevice pad;

		/// <summary>
		/// Each call starts over: Headless.Reset, a new temporary save folder and
		/// PlatformTests.FreshStart come before the first scene loads, so no state from an earlier
		/// test is read.
		/// </summary>
		internal void StartToTitle()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			PlatformTests.FreshStart();
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			// Waits up to 10 seconds for the title's LoadingManager to exist and to listen for the
			// continue press; the assert fails otherwise.
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null && Object.FindObjectOfType<LoadingManager>().IsListeningForContinue, 10f));
			actions = new DefuserActions();
			actions.ChangeSelectionLeft.AddDefaultBinding(InControl.InputControlType.DPadLeft);
			actions.ChangeSelectionUp.AddDefaultBinding(InControl.InputControlType.DPadUp);
			actions.ChangeSelectionRight.AddDefaultBinding(InControl.InputControlType.DPadRight);
			actions.ChangeSelectionDown.AddDefaultBinding(InControl.InputControlType.DPadDown);
			actions.Select.AddDefaultBinding(InControl.InputControlType.Action1);
			actions.Deselect.AddDefaultBinding(InControl.InputControlType.Action2);
			actions.RotateLeft.AddDefaultBinding(InControl.InputControlType.RightStickLeft);
			actions.Menu.AddDefaultBinding(InControl.InputControlType.Start);
			// The pad is attached and made current only after the actions are bound, since Press
			// sends every action through it.
			pad = new KTVirtualGamepadDevice();
			InControl.InputManager.AttachDevice(pad);
			KTInputManager.Instance.SetCurrentDevice(pad);
		}

		/// <summary>
		/// Sends one action through the pad and lets three frames run so the game reacts before the
		/// next check.
		/// </summary>
		internal void Press(InControl.PlayerAction action)
		{
			pad.DoAction(action, false);
			Headless.RunFrames(3);
		}

		/// <summary>
		/// Steps the selection to target with the d-pad, then presses Select on it.
		/// </summary>
		internal void Choose(Selectable target)
		{
			// At most 20 steps; each compares grid coordinates and fixes the row first, turning to
			// the column only once y matches. From (0,0) to (2,1), if each press moves one cell,
			// it presses Down once, then Right twice.
			for (int i = 0; i < 20 && KTInputManager.Instance.GetCurrentSelectable() != target; i++)
			{
				Selectable current = KTInputManager.Instance.GetCurrentSelectable();
				if (current.y < target.y) Press(actions.ChangeSelectionDown);
				else if (current.y > target.y) Press(actions.ChangeSelectionUp);
				else if (current.x < target.x) Press(actions.ChangeSelectionRight);
				else Press(actions.ChangeSelectionLeft);
			}
			// Fails if 20 steps did not reach the target, before Select can be pressed on the
			// wrong object.
			Assert.Same(target, KTInputManager.Instance.GetCurrentSelectable());
			Press(actions.Select);
		}

		internal T WaitForScreen<T>() where T : MenuScreen
		{
			// Returns only when the current screen is a T and the selection sits directly under
			// that screen's Selectable, so the next press reaches the new screen; waits up to 20
			// seconds and names T in the failure message.
			Assert.True(Headless.RunUntil(() => MenuManager.Instance != null && MenuManager.Instance.CurrentScreen is T && KTInputManager.Instance.GetCurrentSelectable() != null && KTInputManager.Instance.GetCurrentSelectable().Parent == MenuManager.Instance.CurrentScreen.GetComponent<Selectable>(), 20f), "waiting for " + typeof(T).Name);
			return (T)MenuManager.Instance.CurrentScreen;
		}

		internal static void EnterCode(VerificationScreen screen, string code, System.Action<Selectable> press)
		{
			// The press callback is Choose for the gamepad; each character of code is taken as a
			// decimal digit.
			Selectable[] keys = screen.GetComponent<Selectable>().Children;
			foreach (char c in code)
			{
				int digit = c - '0';
				// Digits 1-9 fill three rows of a four-column keypad; 0 sits at 13.
				int slot = digit == 0 ? 13 : (digit - 1) / 3 * 4 + (digit - 1) % 3;
				press(keys[slot]);
			}
			// The key at slot 15 is pressed once after all digits, then five frames pass for the
			// screen to respond.
			press(keys[15]);
			Headless.RunFrames(5);
		}

		private static string FindCode(System.Predicate<string> accepts)
		{
			// Tries every three-digit string from 000 to 999 in order, padded with zeros (7
			// becomes 007), and returns the first one the predicate accepts; throws a test failure
			// when none is accepted.
			for (int n = 0; n < 1000; n++)
			{
				if (accepts(n.ToString("000")))
				{
					return n.ToString("000");
				}
			}
			throw new Xunit.Sdk.XunitException("no such lock code");
		}

		private void ReadNotice(VerificationScreen verification, string code, string message)
		{
			// Enters the code, expects the notice with exactly this message and a Continue button,
			// chooses Continue and checks that the same verification screen instance is current
			// again.
			EnterCode(verification, code, Choose);
			IncorrectLanguageCodeScreen notice = WaitForScreen<IncorrectLanguageCodeScreen>();
			Assert.Equal(message, notice.transform.Find("Message").GetComponent<TMPro.TextMeshPro>().text);
			Assert.Equal("Continue", notice.ContinueButton.GetComponentInChildren<TMPro.TextMeshPro>().text);
			Choose(notice.ContinueButton);
			Assert.Same(verification, WaitForScreen<VerificationScreen>());
		}

		internal static void Run(MonoBehaviour host, System.Collections.IEnumerator routine)
		{
			// Starts the routine on host and waits up to 20 seconds of engine time for it to
			// finish; the assert fails if it does not.
			bool done = false;
			host.StartCoroutine(RunThen(routine, () => done = true));
			Assert.True(Headless.RunUntil(() => done, 20f));
		}

		private static System.Collections.IEnumerator RunThen(System.Collections.IEnumerator routine, System.Action then)
		{
			// The flag is set only after the yielded routine has run to its end, so Run does not
			// return early.
			yield return routine;
			then();
		}

		/// <summary>
		/// A first start from the title through the overview, a wrong lock code, another language's
		/// and an outdated one with their notices, the right code and the controls tutorial, to the
		/// setup room.
		/// </summary>
		[Fact]
		public void FirstStartWalksTheUnlockScreensToTheSetupRoomWhereTheSoundPageSavesTheMusicVolume()
		{
			StartToTitle();
			// Select on the title leads into the unlock state of a first start.
			Press(actions.Select);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentState == SceneManager.State.Unlock, 20f));

			LearnMoreScreenNonVR overview = WaitForScreen<LearnMoreScreenNonVR>();
			// Next is chosen once per tablet panel, which must finish the overview and record it
			// as watched.
			for (int page = 0; page < overview.PanelsTablet.Length; page++)
			{
				Choose(overview.NextButton.GetComponent<Selectable>());
			}
			Assert.True(ProgressionManager.Instance.HasWatchedGameOverview());

			VerificationScreen verification = WaitForScreen<VerificationScreen>();
			string code = RuleManager.Instance.CurrentRules.ManualMetaData.LockCode;
			// Only the first digit changes, so the code surely differs: 241 becomes 941, and 952
			// becomes 152.
			string wrong = (code[0] == '9' ? "1" : "9") + code.Substring(1);
			EnterCode(verification, wrong, Choose);
			Assert.False(ProgressionManager.Instance.HasUnlockedCurrentBombClass());
			// After a rejected code, the first digit display is cleared and the verification
			// screen stays current.
			Assert.Equal(string.Empty, verification.Digits[0].text);
			Assert.Same(verification, MenuManager.Instance.CurrentScreen);

			// The code of another language's manual and an outdated code each bring up their notice,
			// whose Continue returns to the code entry.
			string otherLanguage = FindCode(c => c != code && RuleManager.Instance.IsLockCodeValidInSomeLanguage(c));
			// FindCode skips the right code, so this entry reaches the other-language notice and
			// not an unlock.
			ReadNotice(verification, otherLanguage, "That code is for the manual in another language. Enter the code from the manual in the language you are playing in.");
			// Codes valid in some language are excluded, so the chosen code is outdated and valid
			// in no language.
			string outdated = FindCode(c => RuleManager.Instance.IsLockCodeOutdated(c) && !RuleManager.Instance.IsLockCodeValidInSomeLanguage(c));
			ReadNotice(verification, outdated, "That code is from an older version of the manual. Enter the code from the current version of the manual.");
			Assert.False(ProgressionManager.Instance.HasUnlockedCurrentBombClass());

			EnterCode(verification, code, Choose);
			// The unlock is awaited for up to 5 seconds rather than asserted at once.
			Assert.True(Headless.RunUntil(() => ProgressionManager.Instance.HasUnlockedCurrentBombClass(), 5f));
			ControlsTutorialIntro intro = WaitForScreen<ControlsTutorialIntro>();
			Choose(intro.ContinueButton);

			ControlsTutorialScreen tutorial = WaitForScreen<ControlsTutorialScreen>();
			Assert.True(Headless.RunUntil(() => tutorial.CurrentState == ControlsTutorialScreen.State.SelectBomb, 5f));
			Choose(tutorial.Bomb1);
			Assert.True(Headless.RunUntil(() => tutorial.CurrentState == ControlsTutorialScreen.State.CutWire, 5f));
			TutorialWireSetComponent wires = tutorial.Bomb1.GetComponentInChildren<TutorialWireSetComponent>();
			Headless.RunFor(1f);
			// The menu button brings up the dossier over the tutorial; putting it down gives the bomb
			// back as the stick turned it.
			Quaternion facing = tutorial.Bomb1.transform.rotation;
			// RotateLeft is held for five frames, then cleared and given half a second; the bomb
			// must have turned more than 30 degrees.
			pad.DoAction(actions.RotateLeft, true);
			Headless.RunFrames(5);
			pad.ClearAction(actions.RotateLeft);
			Headless.RunFor(0.5f);
			Quaternion turned = tutorial.Bomb1.transform.rotation;
			Assert.True(Quaternion.Angle(facing, turned) > 30f);
			// Kept so that the selection after the dossier is put down can be compared with it.
			Selectable beforeDossier = KTInputManager.Instance.GetCurrentSelectable();
			Press(actions.Menu);
			// Waits until the holdable in hand is the dossier, found by its MainMenu component,
			// while the tutorial stays the current screen.
			Assert.True(Headless.RunUntil(() => KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable() != null && KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable().GetComponent<MainMenu>() != null, 10f));
			Assert.Same(tutorial, MenuManager.Instance.CurrentScreen);
			Headless.RunFor(1f);
			Press(actions.Deselect);
			Assert.True(Headless.RunUntil(() => KTInputManager.Instance.GetCurrentSelectable() == beforeDossier, 10f));
			Assert.Same(tutorial.Bomb1.GetComponent<FloatingHoldable>(), KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable());
			Assert.Equal(ControlsTutorialScreen.State.CutWire, tutorial.CurrentState);
			Headless.RunFor(0.5f);
			Assert.True(Quaternion.Angle(turned, tutorial.Bomb1.transform.rotation) < 1f);
			Choose(wires.GetComponent<Selectable>());
			Choose(wires.wires[2].GetComponent<Selectable>());
			// The >= check relies on the order of the State enum, so any state after
			// SelectNewBombA also passes.
			Assert.True(Headless.RunUntil(() => tutorial.CurrentState >= ControlsTutorialScreen.State.SelectNewBombA, 5f));
			// Two Deselect presses and a second of time must move the tutorial on to the second
			// bomb.
			Press(actions.Deselect);
			Press(actions.Deselect);
			Headless.RunFor(1f);
			Assert.True(Headless.RunUntil(() => tutorial.CurrentState >= ControlsTutorialScreen.State.SelectNewBombB, 5f));
			Choose(tutorial.Bomb2);
			Assert.True(Headless.RunUntil(() => tutorial.CurrentState == ControlsTutorialScreen.State.PressButton, 5f));
			Headless.RunFor(1f);
			TutorialButtonComponent button = tutorial.Bomb2.GetComponentInChildren<TutorialButtonComponent>();
			Choose(button.GetComponent<Selectable>());
			Choose(button.button.GetComponent<Selectable>());
			Headless.RunFor(1f);
			Assert.True(Headless.RunUntil(() => tutorial.CurrentState == ControlsTutorialScreen.State.Rotate, 5f));
			// RotateLeft stays held until the tutorial reaches DeselectAndFinish, for up to 10
			// seconds, and is cleared afterwards.
			pad.DoAction(actions.RotateLeft, true);
			Assert.True(Headless.RunUntil(() => tutorial.CurrentState == ControlsTutorialScreen.State.DeselectAndFinish, 10f));
			pad.ClearAction(actions.RotateLeft);
			Press(actions.Deselect);
			Press(actions.Deselect);
			ControlsTutorialComplete complete = WaitForScreen<ControlsTutorialComplete>();
			Choose(complete.ContinueButton);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.CurrentState == SceneManager.State.Setup, 10f));
			Assert.True(ProgressionManager.Instance.HasCompletedControlsTutorial());

			// In the setup room, the dossier's sound page steps the music volume down.
			Headless.RunFor(2f);
			// From here a DefuseBot drives the setup room instead of the pad.
			DefuseBot bot = new GameObject("DefuseBot").AddComponent<DefuseBot>();
			MainMenu dossier = Object.FindObjectOfType<MainMenu>();
			Run(bot, bot.PickupHoldable(dossier.FloatingHoldable));
			Headless.RunFor(1f);
			Run(bot, bot.ChangeToAndSelect(GameObject.Find("Options").GetComponent<Selectable>()));
			Headless.RunFor(1f);
			Run(bot, bot.ChangeToAndSelect(GameObject.Find("Sound").GetComponent<Selectable>()));
			Headless.RunFor(1f);
			Run(bot, bot.ChangeToAndSelect(dossier.SoundMenuPage.MusicEntryLeft));
			// One press on the music volume's left entry must leave it at 90.
			Assert.Equal(90, PlayerSettingsManager.Instance.PlayerSettings.MusicVolume);
			// Three LetGo calls and a second of time unwind what the bot selected before the save
			// is checked.
			Run(bot, bot.LetGo());
			Run(bot, bot.LetGo());
			Run(bot, bot.LetGo());
			Headless.RunFor(1f);

			// Leaving the sound page saved the setting; a fresh start reads it back.
			PlatformTests.FreshStart();
			// Initialize is called after FreshStart so the manager reads the settings again before
			// they are compared.
			PlayerSettingsManager.Instance.Initialize();
			Assert.Equal(90, PlayerSettingsManager.Instance.PlayerSettings.MusicVolume);
		}

		private MainMenu OpenTitleDossier()
		{
			// Presses Menu and waits for the dossier title screen, then until the dossier is in
			// hand with its setup page active; one more second passes before it is returned.
			Press(actions.Menu);
			Assert.True(Headless.RunUntil(() => MenuManager.Instance.CurrentScreen is DossierTitleMenuScreen, 10f));
			MainMenu dossier = ((DossierTitleMenuScreen)MenuManager.Instance.CurrentScreen).MainMenu;
			Assert.True(Headless.RunUntil(() => KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable() == dossier.FloatingHoldable && dossier.SetupMenuPage.gameObject.activeSelf, 10f));
			Headless.RunFor(1f);
			return dossier;
		}

		/// <summary>
		/// On the overview screen of a first start the menu button brings up the dossier, already in
		/// hand: its options page toggles vibration and saves it when left, its language entry
		/// opens the language screen, whose cancel returns to the overview, and putting the dossier
		/// down returns there too.
		/// </summary>
		[Fact]
		public void MenuButtonOnTheTitleMenusOpensTheDossier()
		{
			StartToTitle();
			Press(actions.Select);
			LearnMoreScreenNonVR overview = WaitForScreen<LearnMoreScreenNonVR>();
			MainMenu dossier = OpenTitleDossier();

			// Choosing Vibration on the options page must turn rumble off.
			Choose(Entry(dossier.SetupMenuPage, "Options"));
			Choose(Entry(dossier.OptionsMenuPage, "Vibration"));
			Assert.False(PlayerSettingsManager.Instance.PlayerSettings.RumbleEnabled);
			// Deselect steps back to the setup page so that its language entry can be chosen.
			Press(actions.Deselect);
			Choose(dossier.SetupMenuPage.LanguageEntry);
			LanguageScreen languages = WaitForScreen<LanguageScreen>();
			Choose(languages.CancelButton);
			Assert.Same(overview, WaitForScreen<LearnMoreScreenNonVR>());
			// The dossier is opened a second time only to check that putting it down returns to
			// the same overview.
			OpenTitleDossier();
			Press(actions.Deselect);
			Assert.Same(overview, WaitForScreen<LearnMoreScreenNonVR>());

			// Reloading from the save shows that the vibration change was written.
			PlatformTests.FreshStart();
			PlayerSettingsManager.Instance.Initialize();
			Assert.False(PlayerSettingsManager.Instance.PlayerSettings.RumbleEnabled);
		}

		internal static Selectable Entry(Component page, string name)
		{
			// Looks up a direct child of the page by its object name and returns its Selectable.
			return page.transform.Find(name).GetComponent<Selectable>();
		}

		/// <summary>
		/// In the setup room the dossier's options page toggles vibration, the sound page steps the
		/// effects volume down, the graphics page steps anti-aliasing and the resolution and applies
		/// them, the credits page turns to the licences and the freeplay vetoes page picks modules
		/// to leave out of freeplay bombs; each page saves as it is left, a fresh start reads the
		/// settings back, and after a restart the graphics page shows the applied resolution.
		/// </summary>
		[Fact]
		public void DossierPagesChangeAndSaveTheSettings()
		{
			SetupRoom room = MissionTests.StartInSetupRoom(true);
			MainMenu dossier = room.MainMenu;
			PlayerSettings settings = PlayerSettingsManager.Instance.PlayerSettings;
			// The defaults are checked first, so each later value shows a change: rumble on,
			// anti-aliasing 2.
			Assert.True(settings.RumbleEnabled);
			Assert.Equal(2, settings.AntiAliasing);
			MissionTests.Interact(dossier.Selectable);
			MissionTests.Interact(Entry(dossier.SetupMenuPage, "Options"));
			MissionTests.Interact(Entry(dossier.OptionsMenuPage, "Vibration"));
			Assert.False(settings.RumbleEnabled);

			MissionTests.Interact(Entry(dossier.OptionsMenuPage, "Sound"));
			// Two presses on the effects entry's left side must give 80%, both as the page's text
			// and as MasterAudio's master volume of 0.8, compared to three decimals.
			MissionTests.Interact(dossier.SoundMenuPage.SfxEntryLeft);
			MissionTests.Interact(dossier.SoundMenuPage.SfxEntryLeft);
			Assert.Equal(0.8f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel, 3);
			Assert.Equal("80%", dossier.SoundMenuPage.SfxValue.text);
			Assert.Equal(settings.MusicVolume + "%", dossier.SoundMenuPage.MusicValue.text);
			MissionTests.Interact(Entry(dossier.SoundMenuPage, "Back"));

			MissionTests.Interact(Entry(dossier.OptionsMenuPage, "Graphics"));
			// Width before the change; after Apply the screen must be narrower and anti-aliasing
			// must go from 2 to 4.
			int width = Screen.width;
			MissionTests.Interact(dossier.GraphicsMenuPage.transform.Find("Anti-Aliasing").GetComponent<MenuEntryPlusMinus>().PlusEntry);
			MissionTests.Interact(dossier.GraphicsMenuPage.transform.Find("Resolution").GetComponent<MenuEntryPlusMinus>().MinusEntry);
			MissionTests.Interact(Entry(dossier.GraphicsMenuPage, "Apply"));
			Assert.Equal(4, QualitySettings.antiAliasing);
			Assert.True(Screen.width < width);
			// Kept to compare with the graphics page after the restart.
			string resolution = ResolutionText(dossier);
			MissionTests.Interact(Entry(dossier.GraphicsMenuPage, "Back"));

			MissionTests.Interact(Entry(dossier.OptionsMenuPage, "Credits"));
			MissionTests.Interact(dossier.CreditsMenuPage.ToggleEntry);
			Assert.True(dossier.CreditsMenuPage.LicenseText.gameObject.activeInHierarchy);
			Assert.False(dossier.CreditsMenuPage.CreditsText.gameObject.activeInHierarchy);
			MissionTests.Interact(dossier.CreditsMenuPage.BackEntry);

			MissionTests.Interact(Entry(dossier.OptionsMenuPage, "Accessibility"));
			MissionTests.Interact(Entry(dossier.AccessibilityMenuPage, "FreeplayVetos"));
			MissionTests.Interact(dossier.FreeplayVetosMenuPage.Vetos[0].PlusEntry);
			MissionTests.Interact(dossier.FreeplayVetosMenuPage.Vetos[1].PlusEntry);
			MissionTests.Interact(dossier.FreeplayVetosMenuPage.Vetos[2].PlusEntry);
			// Cloned so that the expected vetoes stay fixed even if the settings array changes
			// later.
			Assets.Scripts.Missions.ComponentTypeEnum[] vetoes = (Assets.Scripts.Missions.ComponentTypeEnum[])settings.AccessibilitySettings.AccessibilityVeto.Clone();
			// The first veto must be set and must differ from the second.
			Assert.NotEqual(Assets.Scripts.Missions.ComponentTypeEnum.Empty, vetoes[0]);
			Assert.NotEqual(vetoes[0], vetoes[1]);
			MissionTests.Interact(Entry(dossier.FreeplayVetosMenuPage, "Back"));
			MissionTests.Interact(Entry(dossier.AccessibilityMenuPage, "Back"));
			MissionTests.Interact(Entry(dossier.OptionsMenuPage, "Back"));
			Assert.True(dossier.SetupMenuPage.gameObject.activeSelf);
			// Cancels out of the dossier, with the setup page showing, before the freeplay device
			// is used.
			KTInputManager.Instance.SelectableManager.HandleCancel();

			// A freeplay bomb leaves the vetoed modules out.
			Bomb bomb = MissionTests.StartFreeplay(room.FreeplayDevice);
			// No module on the freeplay bomb may have a vetoed type; IndexOf gives -1 for types
			// not in the array.
			Assert.DoesNotContain(bomb.BombComponents, component => System.Array.IndexOf(vetoes, component.ComponentType) >= 0);

			PlatformTests.FreshStart();
			PlayerSettingsManager.Instance.Initialize();
			// Settings is fetched again after Initialize so that the reloaded values are the ones
			// checked.
			settings = PlayerSettingsManager.Instance.PlayerSettings;
			Assert.False(settings.RumbleEnabled);
			Assert.Equal(80, settings.SFXVolume);
			Assert.Equal(4, settings.AntiAliasing);
			Assert.Equal(vetoes, settings.AccessibilitySettings.AccessibilityVeto);

			// The graphics page shows the applied resolution when the program starts again.
			string saveFolder = Application.persistentDataPath;
			Application.Quit();
			Headless.Reset();
			// The save folder is set again after Reset so the restarted program reads the settings
			// just saved.
			Application.persistentDataPath = saveFolder;
			PlatformTests.FreshStart();
			dossier = MissionTests.ContinueToSetupRoom(true).MainMenu;
			MissionTests.Interact(dossier.Selectable);
			MissionTests.Interact(Entry(dossier.SetupMenuPage, "Options"));
			MissionTests.Interact(Entry(dossier.OptionsMenuPage, "Graphics"));
			// The resolution text must match the one shown right after Apply.
			Assert.Equal(resolution, ResolutionText(dossier));
		}

		private static string ResolutionText(MainMenu dossier)
		{
			// Text of the resolution entry's value on the graphics page.
			return dossier.GraphicsMenuPage.transform.Find("Resolution").GetComponent<MenuEntryPlusMinus>().Value.text;
		}

		/// <summary>
		/// With demo settings that ask for it, the setup page leads to the demo options, whose
		/// toggles and table of contents are saved as the page is left.
		/// </summary>
		[Fact]
		public void DemoOptionsPageSavesTheDemoSettings()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			PlatformTests.FreshStart();
			// The demo settings are set to show the demo menu and saved before a second
			// FreshStart, so the setup room starts from that saved file.
			DemoManager.Instance.Initialize();
			DemoManager.Instance.Settings.ShowDemoSettingsMenu = true;
			DemoManager.Instance.SaveDemoSettings(null);
			PlatformTests.FreshStart();
			MainMenu dossier = MissionTests.ContinueToSetupRoom(false).MainMenu;

			MissionTests.Interact(dossier.Selectable);
			MissionTests.Interact(Entry(dossier.SetupMenuPage, "DemoOptions"));
			MissionTests.Interact(Entry(dossier.DemoMenuPage, "DisableAlarmClock"));
			// One press of CustomToC must select Conference as the table of contents.
			MissionTests.Interact(Entry(dossier.DemoMenuPage, "CustomToC"));
			Assert.True(DemoManager.Instance.Settings.DisableAlarmClockSound);
			MissionTests.Interact(Entry(dossier.DemoMenuPage, "Back"));
			Assert.True(dossier.SetupMenuPage.gameObject.activeSelf);

			// Reloading shows that both demo changes were written when the page was left.
			PlatformTests.FreshStart();
			DemoManager.Instance.Initialize();
			Assert.True(DemoManager.Instance.Settings.DisableAlarmClockSound);
			Assert.Equal(DemoSettings.CustomTableOfContents.Conference, DemoManager.Instance.Settings.CustomToC);
		}

		/// <summary>
		/// During a round the dossier opens on the gameplay page, whose return entry ends the round
		/// and brings the players back to the setup room; there the setup page's quit entry ends
		/// the program.
		/// </summary>
		[Fact]
		public void GameplayPageReturnsToSetupAndSetupPageQuits()
		{
			// A freeplay round from the setup room; the dossier found next is the one in the
			// round.
			MissionTests.StartFreeplay(MissionTests.StartInSetupRoom(true).FreeplayDevice);
			MainMenu dossier = Object.FindObjectOfType<MainMenu>();
			MissionTests.Interact(dossier.Selectable);
			// During a round the dossier opens on its gameplay page.
			Assert.True(dossier.GameplayMenuPage.gameObject.activeSelf);
			MissionTests.Interact(Entry(dossier.GameplayMenuPage, "ReturnToSetupRoom"));
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
			Assert.Equal("mainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

			Headless.RunFrames(2);
			// After the return, the setup room's own dossier is looked up again rather than
			// reusing the one from the round.
			dossier = Object.FindObjectOfType<SetupRoom>().MainMenu;
			MissionTests.Interact(dossier.Selectable);
			MissionTests.Interact(Entry(dossier.SetupMenuPage, "QuitGame"));
			// Quitting shows as Headless.QuitRequested, awaited for up to 10 seconds.
			Assert.True(Headless.RunUntil(() => Headless.QuitRequested, 10f));
		}

		/// <summary>
		/// The dossier's language entry: choosing French and confirming reloads the game through
		/// the preloading scene in French.
		/// </summary>
		[Fact]
		public void ChoosingAnotherLanguageReloadsTheGameInIt()
		{
			SetupRoom room = MissionTests.StartInSetupRoom(false);
			// The try/finally puts English back even when an assert fails, so later tests do not
			// start in French.
			try
			{
				MissionTests.Interact(room.MainMenu.Selectable);
				MissionTests.Interact(room.MainMenu.SetupMenuPage.LanguageEntry);
				Assert.True(Headless.RunUntil(() => MenuManager.Instance != null && MenuManager.Instance.CurrentScreen is LanguageScreen, 10f));
				LanguageScreen languages = (LanguageScreen)MenuManager.Instance.CurrentScreen;
				// French is picked by its language code among the select buttons.
				MissionTests.Interact(languages.LanguageSelectButtons.Find(button => button.LangCode == "fr").Selectable);
				Assert.True(Headless.RunUntil(() => MenuManager.Instance != null && MenuManager.Instance.CurrentScreen is LanguageConfirmScreen, 10f));
				LanguageConfirmScreen confirm = (LanguageConfirmScreen)MenuManager.Instance.CurrentScreen;
				// The confirm title names the language and its manual version, taken from the
				// valid manual metadata for fr.
				Assert.Equal("Play in Français with manual version " + RuleManager.Instance.ValidManualMetaDatas["fr"].ManualVersion + "?", confirm.TextTitle.text);
				Assert.Equal("Continue", confirm.ContinueButton.GetComponentInChildren<TMPro.TextMeshPro>().text);
				MissionTests.Interact(confirm.ContinueButton);

				// A LoadingManager listening again means the game went back through the preloading
				// scene; the language code must then be fr.
				Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null && Object.FindObjectOfType<LoadingManager>().IsListeningForContinue, 20f));
				Assert.Equal("fr", Localization.GetCurrentLanguageCode());
			}
			finally
			{
				Localization.ChangeLanguageByLanguageCode("en", true);
			}
		}
	}
}
