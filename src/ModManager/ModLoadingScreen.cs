/// <summary>
/// Shown while the mods load; then the mod manager state is left.
/// </summary>
public class ModLoadingScreen : MenuScreen
{
	public override void EnterScreenComplete()
	{
		base.EnterScreenComplete();
		ModManager.Instance.LoadMods();
		SceneManager.Instance.ModManagerState.ExitTransition();
	}
}
