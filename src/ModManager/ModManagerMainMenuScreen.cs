/// <summary>
/// The mod manager's menu: the installed mods, browsing the mods folder, where manuals go, and
/// back to the game (which loads the mods).
/// </summary>
public class ModManagerMainMenuScreen : RootSelectableMenuScreen
{
	public Selectable ManageModsButton;
	public Selectable BrowseButton;
	public Selectable ManualInstructionButton;
	public Selectable ReturnButton;

	protected override void Awake()
	{
		base.Awake();
		ManageModsButton.OnInteract = delegate
		{
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ManageInstalledMods, MenuManager.TransitionType.PushToDepth);
			return true;
		};
		BrowseButton.OnInteract = delegate
		{
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.SteamWorkshopCategorySelect, MenuManager.TransitionType.PushToDepth);
			return true;
		};
		ManualInstructionButton.OnInteract = delegate
		{
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ModManagerManualInstructionScreen, MenuManager.TransitionType.PushToDepth);
			return true;
		};
		ReturnButton.OnInteract = delegate
		{
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ModLoadingScreen, MenuManager.TransitionType.PushAndReplace);
			return true;
		};
	}
}
