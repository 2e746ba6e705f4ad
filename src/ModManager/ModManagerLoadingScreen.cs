using System;
using System.IO;

/// <summary>
/// Makes sure the mods folder exists, then opens the main menu, or the error screen when the
/// folder cannot be made.
/// </summary>
public class ModManagerLoadingScreen : MenuScreen
{
	public override void EnterScreenComplete()
	{
		base.EnterScreenComplete();
		try
		{
			Directory.CreateDirectory(ModManager.ModsFolderPath);
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ModManagerMainMenu, MenuManager.TransitionType.PushAndReplace);
		}
		catch (Exception ex)
		{
			logger.ErrorFormat("Mods folder {0} cannot be made: {1}", ModManager.ModsFolderPath, ex.Message);
			ModManagerErrorScreen error = (ModManagerErrorScreen)ParentMenuManager.LoadScreen(MenuManager.ScreenType.ModManagerErrorScreen);
			error.Message = ex.Message;
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ModManagerErrorScreen, MenuManager.TransitionType.PushAndReplace);
		}
	}
}
