using UnityEngine;

namespace Assets.Scripts.Settings
{
	/// <summary>
	/// Serializable so the whole block can be stored with the other settings.
	/// </summary>
	[System.Serializable]
	public class DemoSettings
	{
		public enum DemoModeEnum
		{
			Off,
			Conference,
			FromFile
		}

		public enum CustomTableOfContents
		{
			None,
			Conference,
		}
		
		public DemoModeEnum Mode = DemoModeEnum.Off;
		public bool DisableAlarmClockSound = false;
		public bool SkipVerificationFlow = false;
		public bool ForgetLastGameSettings = false;
		public bool AlwaysShowControlsTutorial = false;
		public bool ShowFirstTimeMissionOnInitialBombBinderPickup = false;
		public bool HideProgressionStamps = false;
		public bool HideTimerInMirrorOverlay = false;
		public bool ShowRestartDemoLabels = false;
		public bool HideFreeplayDevice = false;
		public CustomTableOfContents CustomToC = DemoSettings.CustomTableOfContents.None;
		// If using the conference ToC, this is the name of the category to start the game on. If this is null or empty, a random category will be used.
		public string ConferenceToCSectionName = string.Empty;
		public bool ShowScoreboardInMirrorOverlay = false;
		public float MotionControlMenuButtonHoldTime = 0f;
		public bool ShowScoreboardAtTop = false;
		public bool SkipTournamentPostGame = false;

		// Hides the menu you can select action settings from at the end of demo mode.
		public bool ShowDemoSettingsMenu;
		
		// Determines if demo settings should be saved between sessions or wiped after the session is complete.
		public bool ShouldSaveDemoSettings;
		
		// Shows the instructions sign for the demo
		public bool ShouldShowDemoInstruction;

		public bool ShowPostGameAnimation;

		/// <summary>
		/// Only these three defaults are set here: the settings menu starts hidden, settings are
		/// kept between sessions and the post-game animation plays. Every other flag starts false.
		/// </summary>
		public DemoSettings ()
		{
			ShowDemoSettingsMenu = false;
			ShouldSaveDemoSettings = true;
			ShowPostGameAnimation = true;
		}

		/// <summary>
		/// Only the mode and the first three flags are logged. Add a field here if it needs to
		/// appear in logs.
		/// </summary>
		public override string ToString ()
		{
			return string.Format (
				"[Mode: {0}], [DisableAlarmClockSound: {1}], [SkipVerificationFlow: {2}], [ForgetLastGameSettings: {3}]", 
				Mode, 
				DisableAlarmClockSound, 
				SkipVerificationFlow,
				ForgetLastGameSettings
				);
		}
	}
}
