using System.Collections.Generic;
using Assets.Scripts.Mods;
using Assets.Scripts.Settings;
using UnityEngine;

/// <summary>
/// The installed mods, each of which can be switched off or on (kept in the player's mod
/// settings) or shown in detail.
/// </summary>
public class ManageModsScreen : RootSelectableMenuScreen
{
	public Selectable BackButton;
	public ModEntry EntryPrefab;
	public Transform EntryParent;
	public List<ModInfo> Mods = new List<ModInfo>();

	protected override void Awake()
	{
		base.Awake();
		BackButton.OnInteract = PopScreen;
	}

	/// <summary>
	/// An entry per mod (its switch and its detail button side by side), then the back button.
	/// </summary>
	public override void Load()
	{
		base.Load();
		Mods = ModManager.Instance.GetInstalledModInfos();
		Selectable selectable = GetComponent<Selectable>();
		List<Selectable> children = new List<Selectable>();
		for (int i = 0; i < Mods.Count; i++)
		{
			ModInfo mod = Mods[i];
			ModEntry entry = Instantiate(EntryPrefab, EntryParent);
			entry.Setup(mod, i, selectable);
			entry.EnabledSwitch.SetInitialState(!ModManager.Instance.IsModDisabled(mod.FilePath));
			entry.EnabledSwitch.OnToggle = delegate { ToggleMod(mod); };
			entry.OpenButton.OnInteract = delegate
			{
				ShowDetail(mod);
				return true;
			};
			children.Add(entry.EnabledSwitch.GetComponent<Selectable>());
			children.Add(entry.OpenButton);
		}
		children.Add(BackButton);
		children.Add(null);
		selectable.Children = children.ToArray();
		selectable.ChildRowLength = 2;
	}

	/// <summary>
	/// A disabled mod is not loaded the next time mods load.
	/// </summary>
	public void ToggleMod(ModInfo mod)
	{
		ModSettingsManager.Instance.Initialize();
		List<string> disabled = new List<string>(ModSettingsManager.Instance.ModSettings.DisabledModPaths);
		if (!disabled.Remove(mod.FilePath))
		{
			disabled.Add(mod.FilePath);
		}
		ModSettingsManager.Instance.ModSettings.DisabledModPaths = disabled.ToArray();
		ModSettingsManager.Instance.SaveModSettings();
	}

	public void ShowDetail(ModInfo mod)
	{
		ModDetailScreen detail = (ModDetailScreen)ParentMenuManager.LoadScreen(MenuManager.ScreenType.ModDetail);
		detail.Mod = mod;
		ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ModDetail, MenuManager.TransitionType.PushToDepth);
	}
}
