/*
 * Stores the player's saved preferences: audio, controls, display, accessibility and mod options.
 * The constructor sets the defaults, and ToString writes them out as one line for logging.
 */
using System;
using System.Linq;
using Assets.Scripts.Input;
using UnityEngine;

namespace Assets.Scripts.Settings
{
	[Serializable]
	public class PlayerSettings
	{
		public bool RumbleEnabled;

		public bool InvertTiltControls;

		public int MusicVolume;

		public int SFXVolume;

		public int AntiAliasing;

		public bool VRModeRequested;

		public SecondScreenManager.SecondScreenModeEnum SecondScreenMode;

		// Determines whether or not to invert touchpad controls (makes the direction of swiping match the direction on the screen).
		// DEFAULT this value to false so existing setting files aren't broken.
		public bool TouchpadInvert;

		public int VSync;

		public AccessibilitySettings AccessibilitySettings;

		public ControlType[] DisabledControlTypes;

		public bool UseModsAlways;

		public bool SkipTitleScreen;

		public bool UseParallelModLoading;

		public string LanguageCode;

		public bool LockMouseToWindow;

		public bool ShowLeaderBoards;
		
		public bool ShowScanline;

		public bool ShowRotationUI;


		/// <summary>
		/// Fields not set here keep the language defaults: InvertTiltControls, TouchpadInvert,
		/// UseModsAlways, SkipTitleScreen and UseParallelModLoading start false, and
		/// DisabledControlTypes and LanguageCode start null.
		/// </summary>
		public PlayerSettings()
		{
			RumbleEnabled = true;

			// Volumes start at 100, and the other volume settings are measured against that value.
			MusicVolume = 100;
			SFXVolume = 100;
			// The anti-aliasing default comes from the platform layer, so it can differ per
			// platform rather than being a fixed number.
			AntiAliasing = Platform.AbstractPlatformUtil.GetDefaultAA();
			VRModeRequested = true;
			SecondScreenMode = SecondScreenManager.SecondScreenModeEnum.InteractiveManual;
			VSync = 1;
			// A fresh AccessibilitySettings is created so the field is not null on a new object,
			// although ToString still guards against null.
			AccessibilitySettings = new AccessibilitySettings();
			LockMouseToWindow = true;
			ShowLeaderBoards = true;
			ShowScanline = true;
			ShowRotationUI = true;
		}

		/// <summary>
		/// Null fields print as "None", so a settings object loaded without DisabledControlTypes or
		/// LanguageCode can still be logged. The control types are joined with ", " and appear
		/// after the accessibility text.
		/// </summary>
		public override string ToString()
		{
			return string.Format(
				"PlayerSettings: InvertTiltControls: {0}, TouchpadInvert: {1}, RumbleEnabled: {2}, MusicVolume: {3}, SFXVolume: {4}, AntiAliasing: {5}, VRModeRequested: {6}, SecondScreenMode: {7}, VSync: {8}, AccessibilitySettings: {9}, DisabledControlTypes: {10} LanguageCode: {11}",
				InvertTiltControls,
				TouchpadInvert,
				RumbleEnabled,
				MusicVolume,
				SFXVolume,
				AntiAliasing,
				VRModeRequested,
				SecondScreenMode,
				VSync,
				AccessibilitySettings == null ? "None" : AccessibilitySettings.ToString(),
				DisabledControlTypes == null ? "None" : string.Join(", ", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(DisabledControlTypes, x => x.ToString()))),
                LanguageCode == null ? "None" : LanguageCode
			);
		}
	}
}
