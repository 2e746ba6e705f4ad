namespace Assets.Scripts.Platform
{
	/// <summary>
	/// Called once a file save ends.
	/// </summary>
	public delegate void SaveComplete(bool success);
}
