namespace Assets.Scripts.BombBinder
{
	/// <summary>
	/// A binder page with its own selectable, shown in place of the table of contents.
	/// </summary>
	public interface IAdditionalPageSelectable
	{
		Selectable ParentSelectable();

		Selectable.OnCancelHandler OnCancel();
	}
}
