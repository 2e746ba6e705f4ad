/// <summary>
/// Warns that installed mods may change the game. Continue loads them; Manage opens the mod manager.
/// </summary>
public class ModWarningScreen : RootSelectableMenuScreen
{
	public Selectable ContinueButton;
	public Selectable ManageModsButton;

	protected override void Awake()
	{
		base.Awake();
		ContinueButton.OnInteract = delegate
		{
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ModLoadingScreen, MenuManager.TransitionType.PushAndReplace);
			return true;
		};
		ManageModsButton.OnInteract = delegate
		{
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ModManagerLoadingScreen, MenuManager.TransitionType.PushAndReplace);
			return true;
		};
	}
}
