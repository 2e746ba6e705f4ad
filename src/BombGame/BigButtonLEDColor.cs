namespace BombGame
{
	/// <summary>
	/// The colour the big button's strip lights while it is held; values run 0..3 with no gaps.
	/// </summary>
	public enum BigButtonLEDColor
	{
		Red,
		Blue,
		Yellow,
		White
	}
}
