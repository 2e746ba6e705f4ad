using System.Collections.Generic;
using Assets.Scripts.Mods;
using UnityEngine;

/// <summary>
/// Lists the mods in the local mods folder; one opens in the child items popup.
/// </summary>
public class SteamWorkshopBrowserScreen : RootSelectableMenuScreen
{
	public Selectable BackButton;
	public ModEntry EntryPrefab;
	public Transform EntryParent;
	public List<ModInfo> Items = new List<ModInfo>();

	protected override void Awake()
	{
		base.Awake();
		BackButton.OnInteract = PopScreen;
	}

	/// <summary>
	/// An entry per item (its open button; the on/off switch is hidden), then the back button.
	/// </summary>
	public override void Load()
	{
		base.Load();
		Items = ModManager.Instance.GetInstalledModInfos();
		Selectable selectable = GetComponent<Selectable>();
		List<Selectable> children = new List<Selectable>();
		for (int i = 0; i < Items.Count; i++)
		{
			ModInfo item = Items[i];
			ModEntry entry = Instantiate(EntryPrefab, EntryParent);
			entry.Setup(item, i, selectable);
			entry.EnabledSwitch.gameObject.SetActive(false);
			entry.OpenButton.OnInteract = delegate
			{
				ShowItem(item);
				return true;
			};
			children.Add(entry.OpenButton);
		}
		children.Add(BackButton);
		selectable.Children = children.ToArray();
	}

	public void ShowItem(ModInfo item)
	{
		SteamWorkshopChildItemsPopup popup = (SteamWorkshopChildItemsPopup)ParentMenuManager.LoadScreen(MenuManager.ScreenType.SteamWorkshopChildItemsPopup);
		popup.Item = item;
		ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.SteamWorkshopChildItemsPopup, MenuManager.TransitionType.PushToDepth);
	}
}
