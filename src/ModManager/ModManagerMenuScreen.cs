/// <summary>
/// A mod manager screen whose buttons are the children of its own Selectable: while the screen
/// holds selection, that Selectable is the input root with its default button selected.
/// </summary>
public class ModManagerMenuScreen : MenuScreen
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
}
