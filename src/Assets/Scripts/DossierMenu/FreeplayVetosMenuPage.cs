/*
 * Edits the player's accessibility vetoes: each slot holds a module type, or Empty for no veto.
 * Initialize builds solvableTypes as Empty followed by every base-game solvable module, sorted by
 * localized name. The plus and minus entries move a slot to the next or previous type in that
 * list, skipping types that another slot already holds. Changes go straight into the
 * PlayerSettings veto array, then the labels are refreshed and settingsChanged is set. OnExit
 * saves the player settings once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Settings;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Assets.Scripts.DossierMenu
{
	public class FreeplayVetosMenuPage : MenuPage
	{
		protected enum CycleDirection
		{
			Forward,
			Backward
		}

		public Transform BackEntryTransform;

		protected MenuEntry BackEntry;

		/// <summary>
		/// Slot i in the UI edits AccessibilityVeto[i]. Slots past the end of that array are shown
		/// but never written.
		/// </summary>
		public MenuEntryPlusMinus[] Vetos = new MenuEntryPlusMinus[3];

		protected bool settingsChanged;

		protected List<ComponentTypeEnum> solvableTypes;

		public override void Initialize()
		{
			base.Initialize();
			menuTerm = "Dossier/label_accessibilityVetos";
			ComponentTypeEnum[] moduleTypes = MissionUtil.GetBaseGameSpecialComponentList(SpecialComponentTypeEnum.ALL_SOLVABLE).ToArray();
			string[] keysSorted = new string[moduleTypes.Length];
			for (int i = 0; i < moduleTypes.Length; i++)
			{
				keysSorted[i] = MissionUtil.GetLocalizedModuleName(moduleTypes[i]);
			}
			// Sorts moduleTypes by their localized names. For example, the names ["Wires",
			// "Keypad"] reorder the types to Keypad, Wires.
			Array.Sort(keysSorted, moduleTypes);
			// Empty is put at index 0, so stepping backward can always reach the "no veto" choice.
			solvableTypes = new List<ComponentTypeEnum> { ComponentTypeEnum.Empty };
			solvableTypes.AddRange(moduleTypes);
			UpdateText();
		}

		public override void CreateEntries()
		{
			entryList = new List<MenuEntry>();
			for (int i = 0; i < Vetos.Length; i++)
			{
				// The index is copied because the for-loop variable is shared across iterations.
				// Without the copy, every lambda would see the final value.
				int vetoIndex = i;
				Vetos[i].MinusEntry.OnInteract += () => DecreaseVeto(vetoIndex);
				Vetos[i].PlusEntry.OnInteract += () => IncreaseVeto(vetoIndex);
				entryList.Add(Vetos[i].MinusEntry);
				entryList.Add(Vetos[i].PlusEntry);
			}
			// Added after the minus/plus pairs, so entryList holds the veto pairs first and Back
			// last.
			BackEntry = AddEntry("Back", "General/menu_back", BackDelegate);
		}

		protected override void PositionEntries()
		{
			// Back takes the placeholder's pose, and the placeholder object is then destroyed. A
			// second call would find the placeholder already destroyed.
			BackEntry.transform.localPosition = BackEntryTransform.localPosition;
			BackEntry.transform.localRotation = BackEntryTransform.localRotation;
			UnityEngine.Object.Destroy(BackEntryTransform.gameObject);
		}

		protected override void SetupSelectionHierarchy()
		{
			int visibleCount = entryList.Where((MenuEntry x) => !x.IsHidden).Count();
			// Children gets one slot more than the visible entries, and the last slot is set to
			// BackEntry. With a row length of 2, each veto's minus and plus share a row.
			selectable.Children = new Selectable[visibleCount + 1];
			selectable.ChildRowLength = 2;
			int childIndex = 0;
			foreach (MenuEntry entry in entryList)
			{
				if (!entry.IsHidden)
				{
					selectable.Children[childIndex++] = entry.GetComponent<Selectable>();
				}
			}
			selectable.Children[selectable.Children.Length - 1] = BackEntry.GetComponent<Selectable>();
			foreach (Selectable child in selectable.Children)
			{
				child.Parent = this.selectable;
			}
			this.selectable.Init();
			if (KTInputManager.Instance.IsMotionControlMode())
			{
				this.selectable.OnDrillTo();
			}
		}

		protected bool DecreaseVeto(int vetoIndex)
		{
			logger.InfoFormat("DecreaseVeto " + vetoIndex);
			// Only the settings write is bounds-checked. The change flag, label refresh, sound and
			// haptic still run, and the haptic indexes Vetos directly.
			if (vetoIndex < PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto.Length)
			{
				PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto[vetoIndex] = CycleVeto(vetoIndex, CycleDirection.Backward);
			}
			settingsChanged = true;
			UpdateText();
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", base.transform);
			KTInputManager.Instance.AddInteractionPunch(Vetos[vetoIndex].MinusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
			return false;
		}

		protected bool IncreaseVeto(int vetoIndex)
		{
			logger.InfoFormat("IncreaseVeto " + vetoIndex);
			if (vetoIndex < PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto.Length)
			{
				PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto[vetoIndex] = CycleVeto(vetoIndex, CycleDirection.Forward);
			}
			settingsChanged = true;
			UpdateText();
			MasterAudio.PlaySound3DAtTransformAndForget("dossieroptionpressed", base.transform);
			KTInputManager.Instance.AddInteractionPunch(Vetos[vetoIndex].PlusEntry.transform.position, AbstractHapticUtil.HapticType.DossierPress);
			return false;
		}

		/// <summary>
		/// Steps from the slot's current position in the given direction to the first candidate
		/// that no other slot holds; Empty is always allowed. It does not wrap, so at either end
		/// the value stays the same. Example: with [Empty, Keypad, Maze, Wires], slot 0 = Keypad
		/// and slot 1 = Maze, stepping forward from slot 0 skips Maze and gives Wires. A current
		/// value not in the list gives an index of -1: forward then yields Empty, and backward does
		/// not loop, leaving the value unchanged.
		/// </summary>
		protected ComponentTypeEnum CycleVeto(int vetoIndex, CycleDirection direction)
		{
			ComponentTypeEnum[] accessibilityVeto = PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto;
			ComponentTypeEnum currentVeto = accessibilityVeto[vetoIndex];
			int currentIndex = solvableTypes.IndexOf(currentVeto);
			ComponentTypeEnum result = currentVeto;
			int startIndex = ((direction == CycleDirection.Forward) ? (currentIndex + 1) : (currentIndex - 1));
			int endIndex = ((direction == CycleDirection.Forward) ? solvableTypes.Count : 0);
			int step = ((direction == CycleDirection.Forward) ? 1 : (-1));
			for (int i = startIndex; (direction == CycleDirection.Forward) ? (i < endIndex) : (i >= endIndex); i += step)
			{
				ComponentTypeEnum candidate = solvableTypes[i];
				bool isAvailable = true;
				for (int j = 0; j < accessibilityVeto.Length; j++)
				{
					if (j != vetoIndex && candidate != ComponentTypeEnum.Empty && accessibilityVeto[j] == candidate)
					{
						isAvailable = false;
						break;
					}
				}
				if (isAvailable)
				{
					result = candidate;
					break;
				}
			}
			return result;
		}

		protected void UpdateText()
		{
			// Each slot's label is set to the localization term for its module name, covering only
			// slots that have a settings entry.
			for (int i = 0; i < Vetos.Length; i++)
			{
				if (i < PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto.Length)
				{
					ComponentTypeEnum veto = PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto[i];
					Localization.SetTerm(MissionUtil.GetTermForModuleName(veto), Vetos[i].Value.gameObject);
				}
			}
		}

		protected override bool OnExit()
		{
			// Saves once per visit, only if a veto changed, and clears the flag first.
			if (settingsChanged)
			{
				settingsChanged = false;
				PlayerSettingsManager.Instance.SavePlayerSettings();
			}
			return base.OnExit();
		}
	}
}
