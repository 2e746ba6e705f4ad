/*
 * Builds the setup page, whose entries depend on runtime conditions. Options always comes first.
 * Language appears when more than one language exists, unless a one-shot static flag suppresses
 * it. Demo options, reset room, reset orientation and the profile entry depend on demo settings,
 * control mode and platform, and the last entry is either restart demo or, where the platform
 * allows, quit.
 */
using System.Collections.Generic;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using BombGame;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Assets.Scripts.DossierMenu
{
    // For the Setup menu
    public class SetupMenuPage : MenuPage
    {
        #region Instance Data
        protected MenuEntry optionsMenuEntry;
        protected MenuEntry demoMenuEntry;

        public MenuEntry LanguageEntry { get; protected set; }

        /// <summary>
        /// One-shot flag: the next CreateEntries consumes and clears it, skipping the language
        /// entry that one time only.
        /// </summary>
        public static bool DisableLanguageSelectionOnNextInitialize = false;
        #endregion

        #region Methods
        public override void CreateEntries()
        {
            entryList = new List<MenuEntry>();

            // Child entries
            optionsMenuEntry = AddEntry("Options", "Dossier/button_options", ShowOptionsMenu);
            if (DisableLanguageSelectionOnNextInitialize)
            {
                // prevent the language selection button from appearing this time
                DisableLanguageSelectionOnNextInitialize = false;
            }
            else
            {
                // The language entry is offered only when more than one language code is
                // available.
                if (Localization.GetAllLanguageCodes().Count > 1)
                {
                    LanguageEntry = AddEntry("Language", "Dossier/button_language_sel", ShowLanguageScreen);
                }
            }
			
			// demoMenuEntry is created only under this setting, and the same setting guards
			// attaching its Children below, so both checks must stay in step.
			if( DemoManager.Instance.Settings.ShowDemoSettingsMenu)
			{
            	demoMenuEntry = AddEntry("DemoOptions", "Dossier/button_demoOptions", ShowDemoMenu);
			}

           if (KTInputManager.Instance.IsMotionControlMode())
            {
                AddEntry("ResetRoom", "Dossier/button_resetRoom", CommonMenuUtil.ResetRoom);
            }

            if (AbstractPlatformUtil.Instance.IsVRMode())
            {
                AddEntry("ResetOrientation", "Dossier/button_resetOrientation",  ResetOrientation);
            }

            if (AbstractPlatformUtil.Instance.ShowChangeUserInDossierMenu())
            {
                AddCurrentProfileEntry("ChangeProfile", CommonMenuUtil.ChangeUser);
            }

	        // With restart-demo labels the restart entry takes the place of quit; otherwise quit
	        // appears only where the platform allows it.
	        if( DemoManager.Instance.Settings.ShowRestartDemoLabels )
	        {
		        AddEntry("RestartDemo", "Dossier/button_restartDemo", CommonMenuUtil.RestartDemo);
	        }
	        else
	        {
                if (AbstractPlatformUtil.Instance.ShowQuitButton())
                {
		            AddEntry("QuitGame", "Dossier/button_quitGame", CommonMenuUtil.ReturnToLauncher);
	            }
	        }

            // setup children draw order
            optionsMenuEntry.Children = new Selectable[] { Parent.OptionsMenuPage.GetComponent<Selectable>() };
            if (DemoManager.Instance.Settings.ShowDemoSettingsMenu)
            {
                demoMenuEntry.Children = new Selectable[] {Parent.DemoMenuPage.GetComponent<Selectable>()};
            }
        }

        public bool ResetOrientation()
        {
            logger.InfoFormat("ResetOrientation");
            // Fades and recentres the camera, then plays the option click; returns false like the
            // settings toggles.
            AbstractPlatformUtil.Instance.PlayerController.FadeAndRecenterCamera();
            MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

            return false;
        }

        // Go to mod manager state
        public bool GoToModManagerState()
        {
            logger.InfoFormat("GoToModManagerState");
            SceneManager.Instance.EnterModManagerStateFromSetup();
            return false;
        }
        #endregion
    }
}
