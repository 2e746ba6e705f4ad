/*
 * A one-button screen that pops itself off the menu stack when Continue is pressed, or when the
 * back button is pressed while it holds selection.
 */
using System;
using Assets.Scripts.Platform;
using DarkTonic.MasterAudio;

public class IncorrectLanguageCodeScreen : MenuScreen
{
	public Selectable ContinueButton;

	protected override void Awake()
	{
		base.Awake();
		this.SetupButtons(base.GetComponent<Selectable>());
	}

	public override void EnterScreen(Action onComplete)
	{
		base.EnterScreen(onComplete);
	}

	protected void SetupButtons(Selectable buttonParent)
	{
		this.ContinueButton.OnInteract += delegate()
		{
			// The sound plays at the first child of the screen's selectable, so that selectable
			// needs at least one child.
			MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", buttonParent.Children[0].transform, 1f, null, 0f, null);
			this.Cancel();
			return false;
		};
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		KTInputManager.Instance.RootSelectable = base.GetComponent<Selectable>();
		KTInputManager.Instance.SelectRootDefault();
	}

	public override void ReleaseSelection()
	{
		base.ReleaseSelection();
		KTInputManager.Instance.RootSelectable = null;
	}

	protected override void Update()
	{
		base.Update();
		if (this.selectionActive)
		{
			// The back button is Action2, or Action1 when the platform swaps controller buttons.
			InControl.InputControl inputControl = (!AbstractPlatformUtil.Instance.SwapControllerButtons()) ? KTInputManager.CurrentDevice.Action2 : KTInputManager.CurrentDevice.Action1;
			if (inputControl.WasPressed)
			{
				this.Cancel();
			}
		}
	}

	protected void Cancel()
	{
		this.ParentMenuManager.PopScreen(null);
	}
}
