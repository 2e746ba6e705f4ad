using System.Collections.Generic;
using Assets.Scripts.Mods;
using Assets.Scripts.Settings;

/// <summary>
/// The installed mods, each of which can be switched off or on (kept in the player's mod
/// settings) or shown in detail.
/// </summary>
public class ManageModsScreen : RootSelectableMenuScreen
{
	public Selectable BackButton;
	public List<ModInfo> Mods = new List<ModInfo>();

	protected override void Awake()
	{
		base.Awake();
		BackButton.OnInteract = PopScreen;
	}

	public override void Load()
	{
		base.Load();
		Mods = ModManager.Instance.GetInstalledModInfos();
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
