/*
 * A dossier menu page that steps music and sound-effect volume up or down by 10 within 0 to 100,
 * applies each change at once and saves it to disk only when the page is left. CreateEntries hooks
 * the four arrow entries to the volume handlers and adds a Back entry. PositionEntries moves Back
 * onto a placeholder transform, and SetupSelectionHierarchy lays all entries out for navigation
 * with Back last. Each handler changes the stored setting, pushes it to the scene, sets
 * settingsChanged, refreshes both labels and gives sound and haptic feedback. OnExit reads that
 * flag to decide whether to save.
 */
using DarkTonic.MasterAudio;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Input;
using Assets.Scripts.Settings;
using System;

namespace Assets.Scripts.DossierMenu
{
	public class SoundMenuPage : MenuPage
	{
		public MenuEntry MusicEntryLeft;
		public TMPro.TextMeshPro MusicValue;
		public MenuEntry MusicEntryRight;
		public MenuEntry SfxEntryLeft;
		public TMPro.TextMeshPro SfxValue;
		public MenuEntry SfxEntryRight;
		public Transform BackEntryTransform;

		protected MenuEntry BackEntry;

		/// <summary>
		/// Set by every volume handler and cleared in OnExit after saving, so several presses in
		/// one visit lead to a single save.
		/// </summary>
		protected bool settingsChanged;
		/// <summary>
		/// Step used by all four handlers before clamping to 0..100; for example, music at 95 plus
		/// 10 gives 105, which clamps to 100, and 5 minus 10 clamps to 0.
		/// </summary>
		public static readonly int VOLUME_STEP_SIZE = 10;

		public override void Initialize()
		{
			base.Initialize();

			menuTerm = "Dossier/title_sound";
			// Fills the labels with the stored values before any press, so the page opens showing
			// the current settings.
			UpdateVolumeText();
		}

		public override void CreateEntries()
		{
			entryList = new List<MenuEntry>();

			MusicEntryLeft.OnInteract += DecreaseMusicVolume;
			entryList.Add(MusicEntryLeft);

			MusicEntryRight.OnInteract += IncreaseMusicVolume;
			entryList.Add(MusicEntryRight);
			
			SfxEntryLeft.OnInteract += DecreaseSFXVolume;
			entryList.Add(SfxEntryLeft);
			
			SfxEntryRight.OnInteract += IncreaseSFXVolume;
			entryList.Add(SfxEntryRight);

			BackEntry = AddEntry("Back", "General/menu_back", BackDelegate);
		}

		protected override void PositionEntries()
		{
			// Back takes its pose from a placeholder set up in the scene, and the placeholder is
			// then destroyed, so BackEntryTransform can't be read again after this.
			BackEntry.transform.localPosition = BackEntryTransform.localPosition;
			BackEntry.transform.localRotation = BackEntryTransform.localRotation;

			Destroy(BackEntryTransform.gameObject);
		}

		protected override void SetupSelectionHierarchy()
		{
			// Hidden entries get no slot; the extra slot reserved below always holds Back.
			int visibleEntries = entryList.Where(x => !x.IsHidden).Count();

			// With all four arrows visible this makes five children: music left, music right, sfx
			// left, sfx right, then Back.
			selectable.Children = new Selectable[visibleEntries + 1];
			selectable.ChildRowLength = 2;
			
			int i = 0;
			foreach(MenuEntry entry in entryList)
			{
				if(!entry.IsHidden)
				{
					selectable.Children[i++] = entry.GetComponent<Selectable>();
				}
			}
			// Back is written into the final slot directly, so it stays last whatever number of
			// entries are hidden.
			selectable.Children[selectable.Children.Length - 1] = BackEntry.GetComponent<Selectable>();

			// Parents are linked before Init so the hierarchy is complete when it initialises.
			foreach (Selectable s in selectable.Children)
			{
				s.Parent = selectable;
			}
			selectable.Init();

			// In motion-control mode the page drills into its own selection straight away.
			if (KTInputManager.Instance.IsMotionControlMode())
			{
				selectable.OnDrillTo();
			}
		}

		/// <summary>
		/// Lowers music by one step, clamped at 0, and applies it at once through
		/// UpdateSoundSettings(true); saving waits for OnExit, so closing the app before leaving
		/// the page loses the change.
		/// </summary>
		protected bool DecreaseMusicVolume()
		{
			logger.InfoFormat("DecreaseMusicVolume");
			PlayerSettingsManager.Instance.PlayerSettings.MusicVolume = Mathf.Clamp(PlayerSettingsManager.Instance.PlayerSettings.MusicVolume - VOLUME_STEP_SIZE, 0, 100);
			SceneManager.Instance.UpdateSoundSettings(true);
			settingsChanged = true;
			UpdateVolumeText();
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

			// The haptic punch comes from the pressed arrow's position, not from the page.
			KTInputManager.Instance.AddInteractionPunch(MusicEntryLeft.transform.position, AbstractHapticUtil.HapticType.DossierPress, 1f, 0.75f, 0.3f);
			return false;
		}

		/// <summary>
		/// Same as the decrease handler with the step added, so the value stops at 100.
		/// </summary>
		protected bool IncreaseMusicVolume()
		{
			logger.InfoFormat("IncreaseMusicVolume");
			PlayerSettingsManager.Instance.PlayerSettings.MusicVolume = Mathf.Clamp(PlayerSettingsManager.Instance.PlayerSettings.MusicVolume + VOLUME_STEP_SIZE, 0, 100);
			SceneManager.Instance.UpdateSoundSettings(true);
			settingsChanged = true;
			UpdateVolumeText();
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

			KTInputManager.Instance.AddInteractionPunch(MusicEntryRight.transform.position, AbstractHapticUtil.HapticType.DossierPress, 1f, 0.75f, 0.3f);
			return false;
		}

		/// <summary>
		/// Sound-effect counterpart of the music handlers, changing SFXVolume instead.
		/// </summary>
		protected bool DecreaseSFXVolume()
		{
			logger.InfoFormat("DecreaseSFXVolume");
			PlayerSettingsManager.Instance.PlayerSettings.SFXVolume = Mathf.Clamp(PlayerSettingsManager.Instance.PlayerSettings.SFXVolume - VOLUME_STEP_SIZE, 0, 100);
			SceneManager.Instance.UpdateSoundSettings(true);
			settingsChanged = true;
			UpdateVolumeText();
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

			KTInputManager.Instance.AddInteractionPunch(SfxEntryLeft.transform.position, AbstractHapticUtil.HapticType.DossierPress, 1f, 0.75f, 0.3f);
			return false;
		}

		protected bool IncreaseSFXVolume()
		{
			logger.InfoFormat("IncreaseSFXVolume");
			PlayerSettingsManager.Instance.PlayerSettings.SFXVolume = Mathf.Clamp(PlayerSettingsManager.Instance.PlayerSettings.SFXVolume + VOLUME_STEP_SIZE, 0, 100);
			SceneManager.Instance.UpdateSoundSettings(true);
			settingsChanged = true;
			UpdateVolumeText();
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", transform);

			KTInputManager.Instance.AddInteractionPunch(SfxEntryRight.transform.position, AbstractHapticUtil.HapticType.DossierPress, 1f, 0.75f, 0.3f);
			return false;
		}
		
		/// <summary>
		/// Both labels use the same PERCENT_NUMBER parameter but on different game objects, so each
		/// one shows its own value.
		/// </summary>
		protected void UpdateVolumeText()
		{
			Localization.SetParameter("PERCENT_NUMBER", PlayerSettingsManager.Instance.PlayerSettings.MusicVolume.ToString(), MusicValue.gameObject);
			Localization.SetParameter("PERCENT_NUMBER", PlayerSettingsManager.Instance.PlayerSettings.SFXVolume.ToString(), SfxValue.gameObject);
		}

		/// <summary>
		/// The flag is cleared before saving, so a later exit with no new presses doesn't save
		/// again.
		/// </summary>
		protected override bool OnExit()
		{
			if(settingsChanged)
			{
				settingsChanged = false;
				PlayerSettingsManager.Instance.SavePlayerSettings();
			}

			return base.OnExit();
		}
	}
}
