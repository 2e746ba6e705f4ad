/*
 * Drives a dossier page of graphics options, turning plus/minus presses into changes of
 * anti-aliasing level, window mode, resolution and, in VR, the second-screen mode. Initialize
 * reads the live values into the current* fields, and CreateEntries builds the rows, with an extra
 * second-screen row in VR. Each Increase/Decrease handler moves one field, refreshes that row's
 * localized text and plays a sound and haptic punch. Anti-aliasing and second-screen choices are
 * written into PlayerSettings at once and flagged for saving on exit. Resolution and window mode
 * take effect only when Apply pushes them to the screen.
 */
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Settings;
using Assets.Scripts.Utility;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.DossierMenu
{
    public class GraphicsMenuPage : MenuPage
    {
        /// <summary>
        /// Each plus/minus row is created in CreateEntries; secondScreenModeEntry is assigned only
        /// in VR mode and stays null otherwise.
        /// </summary>
        protected MenuEntryPlusMinus antiAliasingEntry;
        protected MenuEntryPlusMinus secondScreenModeEntry;
        protected MenuEntryPlusMinus graphicsModeEntry;
        protected MenuEntryPlusMinus resolutionEntry;
        protected MenuEntry ApplyEntry;
        protected MenuEntry BackEntry;

        /// <summary>
        /// Anti-aliasing sample count; the handlers step it through 0, 2, 4 and 8.
        /// </summary>
        protected int currentAA;
        protected int currentSecondScreenMode;
        /// <summary>
        /// Index into GraphicsUtil.GraphicsModes; Initialize sets it to 1 when the screen is
        /// full-screen and to 0 otherwise.
        /// </summary>
        protected int currentGraphicsMode;
        /// <summary>
        /// Index into resolutions; the resolution handlers keep it between 0 and resolutions.Count
        /// - 1.
        /// </summary>
        protected int currentResolutionIndex;
        /// <summary>
        /// Set when a PlayerSettings value changes on this page; OnExit saves the settings and
        /// clears it.
        /// </summary>
        protected bool settingsChanged;
        protected List<Resolution> resolutions;

        /// <summary>
        /// Pairs a second-screen mode with the localization term shown for it.
        /// </summary>
        protected struct SecondScreenMode
        {
            public SecondScreenManager.SecondScreenModeEnum Mode;
            public string Term;
        }

        /// <summary>
        /// Order matters: currentSecondScreenMode is a position in this list, and the plus/minus
        /// handlers walk it from first to last.
        /// </summary>
        protected List<SecondScreenMode> secondScreenModes;

        public GraphicsMenuPage() : base()
        {
            secondScreenModes = new List<SecondScreenMode>
            {
                new SecondScreenMode { Mode = SecondScreenManager.SecondScreenModeEnum.StaticLogo, Term = "Dossier/secondscreen_none" },
                new SecondScreenMode { Mode = SecondScreenManager.SecondScreenModeEnum.InteractiveManual, Term = "Dossier/secondscreen_manual" },
                new SecondScreenMode { Mode = SecondScreenManager.SecondScreenModeEnum.MirroredVR, Term = "Dossier/secondscreen_mirror" }
            };
        }


        /// <summary>
        /// Loads state and refreshes every row. The resolution list is filled before
        /// base.Initialize, so anything that base call triggers already sees it. The Update calls
        /// at the end re-apply the row texts from the fields read here, so the rows show the live
        /// values whatever values they were built with.
        /// </summary>
        public override void Initialize()
        {
            //Get valid resolutions
            resolutions = GraphicsUtil.GetValidResolutions();

            base.Initialize();

            //Get current AA
            currentAA = PlayerSettingsManager.Instance.PlayerSettings.AntiAliasing;

            //Get current Resolution
            int currentResIndex;

            // If the current screen size is not among the valid resolutions, index 0 is used so
            // later lookups into resolutions stay in range.
            if (!GraphicsUtil.ContainsResolution(resolutions, GraphicsUtil.GetCurrentResolution(), out currentResIndex))
            {
                logger.ErrorFormat("'Current resolution' is not a part of the resolution list. This should never happen. Falling back to index 0...");
                currentResIndex = 0;
            }

            currentResolutionIndex = currentResIndex;

            // Maps the full-screen flag onto GraphicsUtil.GraphicsModes: true gives index 1 and
            // false gives index 0.
            currentGraphicsMode = Screen.fullScreen ? 1 : 0;

            if (AbstractPlatformUtil.Instance.IsVRMode())
            {
                InitializeVR();
            }
            else
            {
                InitializeNonVR();
            }

            UpdateAntiAliasingText();
            UpdateGraphicsModeText();
            UpdateResolutionValueText();
            UpdateResolutionLabel();
        }

        private void InitializeNonVR()
        {
            menuTerm = "Dossier/title_graphics";
        }


        /// <summary>
        /// Selects the list entry that matches SecondScreenManager's current mode; if none matches,
        /// currentSecondScreenMode keeps its previous value. Only this path refreshes the
        /// second-screen text, because that row exists only in VR.
        /// </summary>
        private void InitializeVR()
        {
            menuTerm = "Dossier/title_vrgraphics";

            for (int i = 0; i < secondScreenModes.Count; i++)
            {
                if (secondScreenModes[i].Mode == SecondScreenManager.Instance.CurrentMode)
                {
                    currentSecondScreenMode = i;
                    break;
                }
            }

            UpdateSecondScreenModeText();
        }

        /// <summary>
        /// Rebuilds entryList from scratch. In VR, a second-screen row is inserted and the graphics
        /// mode and resolution rows get SecondScreen-prefixed names; outside VR, the second-screen
        /// row is never created. The resolution row uses a term whose X and Y parameters are filled
        /// by UpdateResolutionValueText.
        /// </summary>
        public override void CreateEntries()
        {
            entryList = new List<MenuEntry>();

            antiAliasingEntry = AddPlusMinusEntry("Anti-Aliasing", "Dossier/label_antiAliasing", GetAntiAliasingTerm(),
                                                  DecreaseAntiAliasing, IncreaseAntiAliasing);

            if (AbstractPlatformUtil.Instance.IsVRMode())
            {
                secondScreenModeEntry = AddPlusMinusEntry("SecondScreenMode", "Dossier/label_secondScreen", GetSecondScreenModeTerm(),
                                                          DecreaseSecondScreenMode, IncreaseSecondScreenMode);

                graphicsModeEntry = AddPlusMinusEntry("SecondScreenGraphicsMode", "Dossier/label_graphicsMode", GetGraphicsModeTerm(),
                                                       DecreaseGraphicsMode, IncreaseGraphicsMode);

                resolutionEntry = AddPlusMinusEntry("SecondScreenResolution", "Dossier/label_resolution", "Dossier/resolution_value",
                                                    DecreaseResolution, IncreaseResolution);
            }
            else
            {
                graphicsModeEntry = AddPlusMinusEntry("GraphicsMode", "Dossier/label_graphicsMode", GetGraphicsModeTerm(),
                                                       DecreaseGraphicsMode, IncreaseGraphicsMode);

                resolutionEntry = AddPlusMinusEntry("Resolution", "Dossier/label_resolution", "Dossier/resolution_value",
                                                    DecreaseResolution, IncreaseResolution);
            }

            ApplyEntry = AddEntry("Apply", "Dossier/button_apply", Apply);
            BackEntry = AddEntry("Back", "General/menu_back", BackDelegate);
        }

        /// <summary>
        /// Moves one step down and stops at 0; the sound and haptic punch still play at the limit.
        /// Only the local index changes, and nothing reaches the screen until Apply.
        /// </summary>
        protected bool DecreaseGraphicsMode()
        {
            if (currentGraphicsMode > 0)
            {
                currentGraphicsMode--;
            }

            UpdateGraphicsModeText();
            logger.InfoFormat("DecreaseGraphicsMode: " + graphicsModeEntry.Value.text);
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            KTInputManager.Instance.AddInteractionPunch(graphicsModeEntry.MinusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
            return false;
        }

        /// <summary>
        /// Mirror of DecreaseGraphicsMode that stops at the last index of
        /// GraphicsUtil.GraphicsModes.
        /// </summary>
        protected bool IncreaseGraphicsMode()
        {
            if (currentGraphicsMode < GraphicsUtil.GraphicsModes.Count - 1)
            {
                currentGraphicsMode++;
            }

            UpdateGraphicsModeText();
            logger.InfoFormat("IncreaseGraphicsMode: " + graphicsModeEntry.Value.text);
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            KTInputManager.Instance.AddInteractionPunch(graphicsModeEntry.PlusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
            return false;
        }

        /// <summary>
        /// Steps to a smaller resolution index and stops at 0; the screen is not resized until
        /// Apply.
        /// </summary>
        protected bool DecreaseResolution()
        {
            if (currentResolutionIndex > 0)
            {
                currentResolutionIndex--;
            }

            UpdateResolutionValueText();
            logger.InfoFormat("DecreaseResolution: " + resolutionEntry.Value.text);
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            KTInputManager.Instance.AddInteractionPunch(resolutionEntry.MinusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
            return false;
        }

        /// <summary>
        /// Steps to the next resolution index and stops at the last entry in resolutions.
        /// </summary>
        protected bool IncreaseResolution()
        {
            if (currentResolutionIndex < resolutions.Count - 1)
            {
                currentResolutionIndex++;
            }

            UpdateResolutionValueText();
            logger.InfoFormat("IncreaseResolution: " + resolutionEntry.Value.text);
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            KTInputManager.Instance.AddInteractionPunch(resolutionEntry.PlusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
            return false;
        }

        /// <summary>
        /// Snaps down one level: 8 or more gives 4, 4 to 7 gives 2, and anything lower gives 0. For
        /// example, 8 → 4 → 2 → 0, while an odd value such as 3 goes straight to 0. The new value
        /// is stored in PlayerSettings at once, but the renderer changes only on Apply.
        /// </summary>
        protected bool DecreaseAntiAliasing()
        {
            if (currentAA >= 8)
            {
                currentAA = 4;
            }
            else if (currentAA >= 4)
            {
                currentAA = 2;
            }
            else
            {
                currentAA = 0;
            }

            UpdateAntiAliasingText();
            logger.InfoFormat("DecreaseAntiAliasing: " + antiAliasingEntry.Value.text);

            PlayerSettingsManager.Instance.PlayerSettings.AntiAliasing = currentAA;
            settingsChanged = true;
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            KTInputManager.Instance.AddInteractionPunch(antiAliasingEntry.MinusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
            return false;
        }

        /// <summary>
        /// Snaps up one level: 0 or less gives 2, 1 or 2 gives 4, and anything above gives 8. So 0
        /// → 2 → 4 → 8, and 8 stays 8.
        /// </summary>
        protected bool IncreaseAntiAliasing()
        {
            if (currentAA <= 0)
            {
                currentAA = 2;
            }
            else if (currentAA <= 2)
            {
                currentAA = 4;
            }
            else
            {
                currentAA = 8;
            }

            UpdateAntiAliasingText();
            logger.InfoFormat("IncreaseAntiAliasing: " + antiAliasingEntry.Value.text);

            PlayerSettingsManager.Instance.PlayerSettings.AntiAliasing = currentAA;
            settingsChanged = true;
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            KTInputManager.Instance.AddInteractionPunch(antiAliasingEntry.PlusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
            return false;
        }

        /// <summary>
        /// Unlike the other handlers, this one updates PlayerSettings, the text and settingsChanged
        /// only on an in-range step; at index 0, just the sound and haptic play.
        /// </summary>
        protected bool DecreaseSecondScreenMode()
        {
            if (currentSecondScreenMode > 0)
            {
                currentSecondScreenMode--;
                PlayerSettingsManager.Instance.PlayerSettings.SecondScreenMode = secondScreenModes[currentSecondScreenMode].Mode;
                logger.InfoFormat("DecreaseSecondScreenMode: " + secondScreenModes[currentSecondScreenMode].Term);

                UpdateSecondScreenModeText();
                settingsChanged = true;
            }

            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            KTInputManager.Instance.AddInteractionPunch(secondScreenModeEntry.MinusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
            return false;
        }

        /// <summary>
        /// Same as DecreaseSecondScreenMode, bounded by the last index of secondScreenModes.
        /// </summary>
        protected bool IncreaseSecondScreenMode()
        {
            if (currentSecondScreenMode < secondScreenModes.Count - 1)
            {
                currentSecondScreenMode++;
                PlayerSettingsManager.Instance.PlayerSettings.SecondScreenMode = secondScreenModes[currentSecondScreenMode].Mode;
                logger.InfoFormat("IncreaseSecondScreenMode: " + secondScreenModes[currentSecondScreenMode].Term);

                UpdateSecondScreenModeText();
                settingsChanged = true;
            }

            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            KTInputManager.Instance.AddInteractionPunch(secondScreenModeEntry.PlusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
            return false;
        }

        /// <summary>
        /// Writes the settings only if a handler changed something, and clears the flag first so a
        /// later exit does not save again.
        /// </summary>
        protected override bool OnExit()
        {
            if (settingsChanged)
            {
                settingsChanged = false;
                PlayerSettingsManager.Instance.SavePlayerSettings();
            }

            return base.OnExit();
        }

        /// <summary>
        /// Pushes the chosen values to the platform in order: second-screen mode (VR only), then
        /// anti-aliasing, then resolution with the full-screen flag of the selected graphics mode.
        /// settingsChanged is not touched here.
        /// </summary>
        public bool Apply()
        {
            if (AbstractPlatformUtil.Instance.IsVRMode())
            {
                SecondScreenManager.Instance.SwitchMode(secondScreenModes[currentSecondScreenMode].Mode);
            }

            AbstractPlatformUtil.Instance.SetAntiAliasing(currentAA);

            Resolution res = resolutions[currentResolutionIndex];
            GraphicsMode graphicsMode = GraphicsUtil.GraphicsModes[currentGraphicsMode];

            //Resolution change is immediate - no "acceptance" dialog
            Screen.SetResolution(res.width, res.height, graphicsMode.FullScreen);
            // The platform layer is told about the new size after Screen.SetResolution, with the
            // same width, height and full-screen flag.
            AbstractPlatformUtil.Instance.ResolutionChanged(res.width, res.height, graphicsMode.FullScreen);


            // Re-applies the resolution label term after the change.
            UpdateResolutionLabel();
            return false;
        }

        protected void UpdateResolutionLabel()
        {
            Localization.SetTerm("Dossier/label_resolution", resolutionEntry.Label.gameObject);
        }

        /// <summary>
        /// A value of 0 selects the "off" term; any other value selects the term meant to display
        /// the AA_VALUE parameter.
        /// </summary>
        protected string GetAntiAliasingTerm()
        {
            if (currentAA == 0)
            {
                return "Dossier/antialiasing_off";
            }
            else
            {
                return "Dossier/antialiasing_value";
            }
        }

        protected string GetSecondScreenModeTerm()
        {
            return secondScreenModes[currentSecondScreenMode].Term;
        }

        protected string GetGraphicsModeTerm()
        {
            GraphicsMode mode = GraphicsUtil.GraphicsModes[currentGraphicsMode];
            return mode.Term;
        }

        protected void UpdateAntiAliasingText()
        {
            // AA_VALUE is set on every refresh, including when the "off" term is chosen.
            Localization.SetTerm(GetAntiAliasingTerm(), antiAliasingEntry.Value.gameObject);
            Localization.SetParameter("AA_VALUE", currentAA.ToString(), antiAliasingEntry.Value.gameObject);
        }

        protected void UpdateSecondScreenModeText()
        {
            Localization.SetTerm(GetSecondScreenModeTerm(), secondScreenModeEntry.Value.gameObject);
        }

        protected void UpdateGraphicsModeText()
        {
            Localization.SetTerm(GetGraphicsModeTerm(), graphicsModeEntry.Value.gameObject);
        }

        /// <summary>
        /// Fills the X and Y parameters of the resolution value term, for example 1920 and 1080 for
        /// a 1920×1080 entry.
        /// </summary>
        protected void UpdateResolutionValueText()
        {
            Resolution res = resolutions[currentResolutionIndex];
            Localization.SetParameter("X", res.width.ToString(), resolutionEntry.Value.gameObject);
            Localization.SetParameter("Y", res.height.ToString(), resolutionEntry.Value.gameObject);
        }
    }
}
