using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// The page before the controls tutorial; its continue button starts the tutorial.
/// </summary>
public class ControlsTutorialIntro : RootSelectableMenuScreen
{
	public Selectable ContinueButton;

	protected override void Awake()
	{
		base.Awake();
		ContinueButton.OnInteract += Continue;
	}

	protected bool Continue()
	{
		if (!selectionActive)
		{
			return false;
		}
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", ContinueButton.transform, 1f, null, 0f, null);
		ReleaseSelection();
		ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ControlsTutorialScreen, MenuManager.TransitionType.Swap, null);
		return false;
	}
}
