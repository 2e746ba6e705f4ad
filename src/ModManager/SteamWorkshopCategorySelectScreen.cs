/// <summary>
/// Picks what to browse. No workshop service is kept: browsing goes over the local mods folder.
/// </summary>
public class SteamWorkshopCategorySelectScreen : RootSelectableMenuScreen
{
	public Selectable BrowseButton;
	public Selectable BackButton;

	protected override void Awake()
	{
		base.Awake();
		BrowseButton.OnInteract = delegate
		{
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.SteamWorkshopBrowser, MenuManager.TransitionType.PushToDepth);
			return true;
		};
		BackButton.OnInteract = PopScreen;
	}
}
