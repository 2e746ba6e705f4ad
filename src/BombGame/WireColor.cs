namespace BombGame
{
	/// <summary>
	/// Wire colours; SnippableWire draws one of the five values 0..4.
	/// </summary>
	public enum WireColor
	{
		black,
		blue,
		red,
		white,
		yellow
	}
}
