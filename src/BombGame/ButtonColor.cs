namespace BombGame
{
	/// <summary>
	/// The big button's colours; values run 0..3 with no gaps, as ButtonComponent draws one by
	/// index.
	/// </summary>
	public enum ButtonColor
	{
		red,
		blue,
		white,
		yellow
	}
}
