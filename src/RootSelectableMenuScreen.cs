/// <summary>
/// A menu screen whose buttons are the children of its own Selectable: while the screen holds
/// selection, that Selectable is the input root with its default button selected.
/// </summary>
public class RootSelectableMenuScreen : MenuScreen
{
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

	/// <summary>
	/// A back button's handler: returns to the screen below.
	/// </summary>
	protected bool PopScreen()
	{
		ParentMenuManager.PopScreen();
		return true;
	}
}
