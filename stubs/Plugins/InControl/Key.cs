// Stand-in for InControl's Key: the keyboard keys an action can be bound to.
namespace InControl
{
	public enum Key
	{
		None,
		Backspace,
		Return,
		Space,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		Equals,
		Minus,
		PadPlus,
		PadMinus,
		T,
		F1
	}
}
