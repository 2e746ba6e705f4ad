namespace BombGame
{
	/// <summary>
	/// A step on a selection grid or a stick push. The four directions come first (0 to 3), as the
	/// maze solver counts on; None means no push.
	/// </summary>
	public enum Direction
	{
		Up,
		Down,
		Left,
		Right,
		None
	}
}
