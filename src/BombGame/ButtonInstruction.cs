namespace BombGame
{
	/// <summary>
	/// The word on the big button; values run 0..3 with no gaps.
	/// </summary>
	public enum ButtonInstruction
	{
		Detonate,
		Press,
		Hold,
		Abort
	}
}
