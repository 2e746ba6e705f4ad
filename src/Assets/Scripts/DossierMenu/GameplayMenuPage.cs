/*
 * Top-level in-game dossier page. Which entries it shows depends on the demo settings,
 * motion-control input and VR mode, all checked once in CreateEntries. The options and
 * demo-options entries get the matching sibling page as their selectable child. On every Show, the
 * return/restart entry is hidden unless the scene is in the Gameplay state, and the layout is
 * refreshed.
 */
using Assets.Scripts.Platform;
using DarkTonic.MasterAudio;

namespace Assets.Scripts.DossierMenu
{
	public class GameplayMenuPage : MenuPage
	{
		protected MenuEntry optionsMenuEntry;

		protected MenuEntry demoMenuEntry;

		protected MenuEntry returnToSetupEntry;

		public override void CreateEntries()
		{
			entryList = new System.Collections.Generic.List<MenuEntry>();
			optionsMenuEntry = AddEntry("Options", "Dossier/button_options", ShowOptionsMenu);
			// When this flag is off, demoMenuEntry stays null, so the same check guards its
			// Children assignment below.
			if (DemoManager.Instance.Settings.ShowDemoSettingsMenu)
			{
				demoMenuEntry = AddEntry("DemoOptions", "Dossier/button_demoOptions", ShowDemoMenu);
			}
			if (KTInputManager.Instance.IsMotionControlMode())
			{
				AddEntry("ResetRoom", "Dossier/button_resetRoom", CommonMenuUtil.ResetRoom);
			}
			if (AbstractPlatformUtil.Instance.IsVRMode())
			{
				AddEntry("ResetOrientation", "Dossier/button_resetOrientation", ResetOrientation);
			}
			// Exactly one of restart or return is added. Both are stored in returnToSetupEntry so
			// Show can hide whichever one exists.
			if (DemoManager.Instance.Settings.ShowRestartDemoLabels)
			{
				returnToSetupEntry = AddEntry("RestartDemo", "Dossier/button_restartDemo", CommonMenuUtil.RestartDemo);
			}
			else
			{
				returnToSetupEntry = AddEntry("ReturnToSetupRoom", "Dossier/button_returnToSetupRoom", ReturnToSetupRoom);
			}
			optionsMenuEntry.Children = new Selectable[1] { Parent.OptionsMenuPage.GetComponent<Selectable>() };
			if (DemoManager.Instance.Settings.ShowDemoSettingsMenu)
			{
				demoMenuEntry.Children = new Selectable[1] { Parent.DemoMenuPage.GetComponent<Selectable>() };
			}
		}

		public override void Show(float titleTypeDelay, bool playSound = true)
		{
			// For example, outside Gameplay the entry is hidden. RefreshLayout runs after the
			// visibility change and before showing.
			returnToSetupEntry.IsHidden = !(SceneManager.Instance.CurrentState == SceneManager.State.Gameplay);
			RefreshLayout();
			base.Show(titleTypeDelay, playSound);
		}

		protected bool ReturnToSetupRoom()
		{
			logger.InfoFormat("ReturnToSetupRoom");
			// Any active gameplay state is exited before returning to setup.
			if (SceneManager.Instance.GameplayState != null)
			{
				SceneManager.Instance.GameplayState.ExitState();
			}
			SceneManager.Instance.ReturnToSetupState();
			return true;
		}

		public bool ResetOrientation()
		{
			logger.InfoFormat("ResetOrientation");
			AbstractPlatformUtil.Instance.PlayerController.FadeAndRecenterCamera();
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", base.transform);
			return false;
		}
	}
}
