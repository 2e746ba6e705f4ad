namespace BombGame
{
	/// <summary>
	/// The colours of the Simon module's buttons.
	/// </summary>
	public enum SimonColor
	{
		Red,
		Blue,
		Green,
		Yellow
	}
}
