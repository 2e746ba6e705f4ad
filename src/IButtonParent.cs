/// <summary>
/// A module that owns KeypadButtons: it is told of each press and release and decides whether a
/// press latches the button.
/// </summary>
public interface IButtonParent
{
	/// <summary>
	/// Returns true when the press was right and the button stays down.
	/// </summary>
	bool ButtonDown(int index);

	bool ButtonUp(int index);

	/// <summary>
	/// While locked (the bomb has gone off) the buttons ignore input.
	/// </summary>
	bool IsLocked();
}
