/*
 * Builds the options page and turns its entries into toggles for persistent player settings.
 * CreateEntries adds the sound, graphics and vibration entries, a leaderboards entry only where
 * the services support leaderboards, then accessibility, credits and back, and links each entry
 * that opens a sub-page to that page's Selectable. Each toggle flips one PlayerSettings value,
 * relabels its entry from the matching Get*Term method, sets settingsChanged and plays a click.
 * OnExit writes the settings once, and only if one of them changed, before leaving the page.
 */
using System.Collections.Generic;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Services;
using Assets.Scripts.Settings;
using BombGame;
using Assets.Scripts.VR;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Assets.Scripts.DossierMenu
{
    // For the Options menu
    public class OptionsMenuPage : MenuPage
    {
        #region Instance Data
        /// <summary>
        /// Set by the toggles and checked by OnExit, so settings are written once when leaving
        /// rather than on every press.
        /// </summary>
        protected bool settingsChanged = false;
        protected MenuEntry soundEntry;
        protected MenuEntry graphicsEntry;
        protected MenuEntry vibrationEntry;
        protected MenuEntry touchpadInvertEntry;
        protected MenuEntry accessibilityEntry;
        protected MenuEntry creditsEntry;
        protected MenuEntry streamMirrorEntry;
        protected MenuEntry showLeaderboardsEntry;
        protected MenuEntry showScanlineEntry;
        protected MenuEntry showRotationUIEntry;
        #endregion

        #region Methods
        public override void Initialize()
        {
            base.Initialize();
            // menuTerm is read only by Show, so switching it after base.Initialize has built the
            // entries still gives the options title.
            menuTerm = "Dossier/title_options";
        }

        public override void CreateEntries()
        {
            entryList = new List<MenuEntry>();
            // Child entries
            soundEntry = AddEntry("Sound", "Dossier/button_sound", ShowSoundMenu);
            graphicsEntry = AddEntry("Graphics", "Dossier/button_graphics", ShowGraphicsMenu);
            // The label comes from the current setting, so the entry opens already showing its
            // state.
            vibrationEntry = AddEntry("Vibration", GetVibrationTerm(), ToggleVibration);

            if (AbstractServices.Instance.LeaderboardsSupported())
            {
                // ShowLeaderboards relabels showLeaderboardsEntry, and it is wired only to this
                // entry, so it runs only when this entry was created.
                showLeaderboardsEntry = AddEntry("ShowLeaderboards", GetShowLeaderboardsTerm(), ShowLeaderboards);
            }
            // Entries that open a sub-page get that page's Selectable, taken from Parent, as their
            // only child.
            graphicsEntry.Children = new Selectable[] { Parent.GraphicsMenuPage.GetComponent<Selectable>() };
            accessibilityEntry = AddEntry("Accessibility", "Dossier/button_accessibility", ShowAccessibilityMenu);
            
            creditsEntry = AddEntry("Credits", "Dossier/button_credits", ShowCreditsMenu);

            // Back
            AddEntry("Back", "General/menu_back", BackDelegate);

            // setup children draw order
            soundEntry.Children = new Selectable[] { Parent.SoundMenuPage.GetComponent<Selectable>() };
            accessibilityEntry.Children = new Selectable[] { Parent.AccessibilityMenuPage.GetComponent<Selectable>() };
            creditsEntry.Children = new Selectable[] { Parent.CreditsMenuPage.GetComponent<Selectable>() };
        }


        protected string GetVibrationTerm()
        {
            // The Get*Term methods map one bool setting to one of two localization terms; toggles
            // call them after flipping so the label shows the new value.
            return PlayerSettingsManager.Instance.PlayerSettings.RumbleEnabled ?
                   "Dossier/vibration_yes" : "Dossier/vibration_no";
        }

        protected bool ToggleVibration()
        {
            logger.InfoFormat("ToggleVibration");
            // Flip, relabel, mark for saving, give feedback and return false: the same order the
            // other toggles follow.
            PlayerSettingsManager.Instance.PlayerSettings.RumbleEnabled = !PlayerSettingsManager.Instance.PlayerSettings.RumbleEnabled;
            vibrationEntry.SetTerm(GetVibrationTerm());
            settingsChanged = true;
            // Vibration triggered from the game, for full immersion and also confirmation that the setting worked.
            if (PlayerSettingsManager.Instance.PlayerSettings.RumbleEnabled)
            {
                KTInputManager.Instance.Vibrate(AbstractHapticUtil.HapticType.SettingsToggle);
            }
            else
            {
                // Turning vibration off also stops any vibration already running.
                KTInputManager.Instance.StopVibrate();
            }
            MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);
            return false;
        }

        protected string GetTouchpadInvertTerm()
        {
            return PlayerSettingsManager.Instance.PlayerSettings.TouchpadInvert ?
                   "Dossier/touchpadInverted_yes" : "Dossier/touchpadInverted_no";
        }

        protected bool ToggleTouchpadInvert()
        {
            logger.InfoFormat("TouchpadInvert");
            // Same pattern as ToggleVibration without the haptic feedback.
            PlayerSettingsManager.Instance.PlayerSettings.TouchpadInvert = !PlayerSettingsManager.Instance.PlayerSettings.TouchpadInvert;
            touchpadInvertEntry.SetTerm(GetTouchpadInvertTerm());
            settingsChanged = true;
            MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);
            return false;
        }

        protected override bool OnExit()
        {
            if (settingsChanged)
            {
                // The flag is cleared before saving, and base.OnExit then leaves the page; cancel
                // and BackDelegate in motion control mode both arrive here.
                settingsChanged = false;
                PlayerSettingsManager.Instance.SavePlayerSettings();
            }
            return base.OnExit();
        }

        public bool StreamMirror()
        {
            // Only MirroredVR counts as on: from MirroredVR the mode becomes InteractiveManual,
            // and from any other mode it becomes MirroredVR.
            bool wasOn = PlayerSettingsManager.Instance.PlayerSettings.SecondScreenMode == SecondScreenManager
                            .SecondScreenModeEnum.MirroredVR;
            if (wasOn)
            {
                PlayerSettingsManager.Instance.PlayerSettings.SecondScreenMode = SecondScreenManager.SecondScreenModeEnum
                    .InteractiveManual;
            }
            else
            {
                PlayerSettingsManager.Instance.PlayerSettings.SecondScreenMode = SecondScreenManager.SecondScreenModeEnum
                    .MirroredVR;
            }

            // The setting changes even when no SecondScreenManager exists; the live mode is
            // switched only when one is present.
            if (SecondScreenManager.Instance != null)
            {
                SecondScreenManager.Instance.SwitchMode(PlayerSettingsManager.Instance.PlayerSettings.SecondScreenMode);
            }

            streamMirrorEntry.SetTerm(GetStreamMirrorTerm());
            settingsChanged = true;
            MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);
            return false;
        }

        public string GetStreamMirrorTerm()
        {
            var mirrorChecked = PlayerSettingsManager.Instance.PlayerSettings.SecondScreenMode == SecondScreenManager
                        .SecondScreenModeEnum.MirroredVR;
            return mirrorChecked
                ? "Dossier/button_streamMirrorVR"
                : "Dossier/button_streamMirrorManual";
        }

        public bool ShowLeaderboards()
        {
            // Same pattern as the other toggles, applied to the leaderboards visibility setting.
            var currentSetting = PlayerSettingsManager.Instance.PlayerSettings.ShowLeaderBoards;
            PlayerSettingsManager.Instance.PlayerSettings.ShowLeaderBoards = !currentSetting;
            showLeaderboardsEntry.SetTerm(GetShowLeaderboardsTerm());
            settingsChanged = true;
            MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);
            return false;
        }

        public string GetShowLeaderboardsTerm()
        {
            var showLeaderBoardChecked = PlayerSettingsManager.Instance.PlayerSettings.ShowLeaderBoards;
            return showLeaderBoardChecked
                ? "Dossier/showLeaderboards_yes"
                : "Dossier/showLeaderboards_no";
        }

        protected string GetShowScanlineTerm()
        {
            var showScanlineChecked = PlayerSettingsManager.Instance.PlayerSettings.ShowScanline;
            return showScanlineChecked
                ? "Dossier/showScanline_yes"
                : "Dossier/showScanline_no";
        }

        protected bool ToggleShowScanline()
        {
            logger.InfoFormat("ToggleShowScanline");
            // Same pattern as the other toggles, applied to the scanline setting.
            PlayerSettingsManager.Instance.PlayerSettings.ShowScanline = !PlayerSettingsManager.Instance.PlayerSettings.ShowScanline;
            showScanlineEntry.SetTerm(GetShowScanlineTerm());
            settingsChanged = true;
            MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);
            return false;
        }

        protected string GetShowRotationUITerm()
        {
            var showRotationUIChecked = PlayerSettingsManager.Instance.PlayerSettings.ShowRotationUI;
            return showRotationUIChecked
                ? "Dossier/showRotationUI_yes"
                : "Dossier/showRotationUI_no";
        }

        protected bool ToggleShowRotationUI()
        {
            logger.InfoFormat("ToggleShowRotationUI");
            // Same pattern as the other toggles, applied to the rotation UI setting.
            PlayerSettingsManager.Instance.PlayerSettings.ShowRotationUI = !PlayerSettingsManager.Instance.PlayerSettings.ShowRotationUI;
            showRotationUIEntry.SetTerm(GetShowRotationUITerm());
            settingsChanged = true;
            MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);
            return false;
        }
        #endregion
    }
}
