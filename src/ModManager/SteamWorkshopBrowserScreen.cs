using System.Collections.Generic;
using Assets.Scripts.Mods;

/// <summary>
/// Lists the mods in the local mods folder; one opens in the child items popup.
/// </summary>
public class SteamWorkshopBrowserScreen : RootSelectableMenuScreen
{
	public Selectable BackButton;
	public List<ModInfo> Items = new List<ModInfo>();

	protected override void Awake()
	{
		base.Awake();
		BackButton.OnInteract = PopScreen;
	}

	public override void Load()
	{
		base.Load();
		Items = ModManager.Instance.GetInstalledModInfos();
	}

	public void ShowItem(ModInfo item)
	{
		SteamWorkshopChildItemsPopup popup = (SteamWorkshopChildItemsPopup)ParentMenuManager.LoadScreen(MenuManager.ScreenType.SteamWorkshopChildItemsPopup);
		popup.Item = item;
		ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.SteamWorkshopChildItemsPopup, MenuManager.TransitionType.PushToDepth);
	}
}
