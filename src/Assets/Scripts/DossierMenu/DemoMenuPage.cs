/*
 * Options page for demo settings, each entry showing and changing a flag or value on
 * DemoManager.Instance.Settings. Each handler changes the setting, plays the press sound, relabels
 * its entry from the new value and sets settingsChanged. OnExit saves the demo settings once, only
 * if something changed. The entry labels come from getters that map each boolean to a matching
 * _yes or _no localization term.
 */
using Assets.Scripts.Settings;
using DarkTonic.MasterAudio;

namespace Assets.Scripts.DossierMenu
{
	public class DemoMenuPage : MenuPage
	{
		/// <summary>
		/// Set by every handler and cleared in OnExit, so any number of changes leads to a single
		/// save.
		/// </summary>
		protected bool settingsChanged;

		protected MenuEntry recordsEntry;

		protected MenuEntry disableAlarmClockEntry;

		protected MenuEntry forgetLastGameSettingsEntry;

		protected MenuEntry customToCEntry;

		protected MenuEntry showInstructionsEntry;

		protected MenuEntry showPostGameAnimationEntry;

		public override void Initialize()
		{
			base.Initialize();
			menuTerm = "Dossier/title_demooptions";
		}

		public override void CreateEntries()
		{
			entryList = new System.Collections.Generic.List<MenuEntry>();
			// Each entry is kept so its handler can relabel it later. The initial terms reflect
			// the settings as they are when the entries are created.
			disableAlarmClockEntry = AddEntry("DisableAlarmClock", GetDisableAlarmClockTerm(), ToggleAlarmClock);
			forgetLastGameSettingsEntry = AddEntry("ForgetLastGameSettings", GetForgetLastGameSettingsEntryTerm(), ToggleForgetLastGameSettings);
			customToCEntry = AddEntry("CustomToC", "Dossier/button_customTableOfContents", CycleCustomToC);
			showInstructionsEntry = AddEntry("ShowInstructions", GetShowDemoInstructionsTerm(), ToggleShowDemoInstructions);
			// TOC_NAME is first filled with the enum's name, for example "None". CycleCustomToC
			// later replaces it with a localization term.
			Localization.SetParameter("TOC_NAME", DemoManager.Instance.Settings.CustomToC.ToString(), customToCEntry.EntryText.gameObject);
			AddEntry("Back", "General/menu_back", BackDelegate);
		}

		protected string GetDisableAlarmClockTerm()
		{
			// For example, DisableAlarmClockSound true gives "Dossier/disableAlarmClock_yes".
			return DemoManager.Instance.Settings.DisableAlarmClockSound ? "Dossier/disableAlarmClock_yes" : "Dossier/disableAlarmClock_no";
		}

		protected string GetForgetLastGameSettingsEntryTerm()
		{
			return DemoManager.Instance.Settings.ForgetLastGameSettings ? "Dossier/forgetLastGameSettings_yes" : "Dossier/forgetLastGameSettings_no";
		}

		protected string GetShowDemoInstructionsTerm()
		{
			return DemoManager.Instance.Settings.ShouldShowDemoInstruction ? "Dossier/showDemoInstructions_yes" : "Dossier/showDemoInstructions_no";
		}

		protected string GetShowPostGameAnimationTerm()
		{
			return DemoManager.Instance.Settings.ShowPostGameAnimation ? "Dossier/showPostGameAnimation_yes" : "Dossier/showPostGameAnimation_no";
		}

		protected bool ToggleAlarmClock()
		{
			logger.InfoFormat("ToggleAlarmClock");
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", base.transform);
			// The value is flipped before the relabel, so the label shows the new state.
			DemoManager.Instance.Settings.DisableAlarmClockSound = !DemoManager.Instance.Settings.DisableAlarmClockSound;
			disableAlarmClockEntry.SetTerm(GetDisableAlarmClockTerm(), null);
			settingsChanged = true;
			return false;
		}

		protected bool ToggleForgetLastGameSettings()
		{
			logger.InfoFormat("ToggleForgetLastGameSettings");
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", base.transform);
			DemoManager.Instance.Settings.ForgetLastGameSettings = !DemoManager.Instance.Settings.ForgetLastGameSettings;
			forgetLastGameSettingsEntry.SetTerm(GetForgetLastGameSettingsEntryTerm(), null);
			settingsChanged = true;
			return false;
		}

		protected bool ToggleShowDemoInstructions()
		{
			logger.InfoFormat("ToggleDemoInstructions");
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", base.transform);
			DemoManager.Instance.Settings.ShouldShowDemoInstruction = !DemoManager.Instance.Settings.ShouldShowDemoInstruction;
			showInstructionsEntry.SetTerm(GetShowDemoInstructionsTerm(), null);
			settingsChanged = true;
			return false;
		}

		protected bool ToggleShowPostGameAnimation()
		{
			logger.InfoFormat("ToggleShowPostGameAnimation");
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", base.transform);
			DemoManager.Instance.Settings.ShowPostGameAnimation = !DemoManager.Instance.Settings.ShowPostGameAnimation;
			showPostGameAnimationEntry.SetTerm(GetShowPostGameAnimationTerm(), null);
			settingsChanged = true;
			return false;
		}

		protected bool CycleCustomToC()
		{
			logger.InfoFormat("CycleCustomToC");
			// A two-way cycle: None becomes Conference and Conference becomes None. Any other
			// value is left as it is, but the label is still refreshed and the change flag set.
			switch (DemoManager.Instance.Settings.CustomToC)
			{
			case DemoSettings.CustomTableOfContents.None:
				DemoManager.Instance.Settings.CustomToC = DemoSettings.CustomTableOfContents.Conference;
				break;
			case DemoSettings.CustomTableOfContents.Conference:
				DemoManager.Instance.Settings.CustomToC = DemoSettings.CustomTableOfContents.None;
				break;
			}
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", base.transform);
			Localization.SetParameter("TOC_NAME", GetTermForCustomToC(DemoManager.Instance.Settings.CustomToC), customToCEntry.EntryText.gameObject);
			settingsChanged = true;
			return false;
		}

		protected string GetTermForCustomToC(DemoSettings.CustomTableOfContents tocType)
		{
			// Maps the current CustomToC setting to its label term. An unknown value is logged and
			// yields an empty string.
			switch (DemoManager.Instance.Settings.CustomToC)
			{
			case DemoSettings.CustomTableOfContents.None:
				return "Dossier/customToC_None";
			case DemoSettings.CustomTableOfContents.Conference:
				return "Dossier/customToC_Conference";
			default:
				logger.ErrorFormat("Cannot find term for custom toc type: {0}", DemoManager.Instance.Settings.CustomToC);
				return string.Empty;
			}
		}

		protected override bool OnExit()
		{
			// The flag is cleared before saving, so a later exit with no new changes does not save
			// again.
			if (settingsChanged)
			{
				settingsChanged = false;
				DemoManager.Instance.SaveDemoSettings(null);
			}
			return base.OnExit();
		}
	}
}
