using Assets.Scripts.Input;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// The page before the controls tutorial; its continue button starts the tutorial.
/// </summary>
public class ControlsTutorialIntro : MenuScreen
{
	public Selectable ContinueButton;

	protected override void Awake()
	{
		base.Awake();
		ContinueButton.OnInteract += Continue;
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		KTInputManager.Instance.RootSelectable = GetComponent<Selectable>();
		KTInputManager.Instance.SelectRootDefault();
	}

	public override void ReleaseSelection()
	{
		base.ReleaseSelection();
		KTInputManager.Instance.RootSelectable = null;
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
