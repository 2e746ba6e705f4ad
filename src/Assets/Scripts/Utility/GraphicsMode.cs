namespace Assets.Scripts.Utility
{
	/// <summary>
	/// A display mode offered on the graphics page, with its label term.
	/// </summary>
	public class GraphicsMode
	{
		public bool FullScreen;
		public string Term;
	}
}
