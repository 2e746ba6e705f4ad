namespace Assets.Scripts.Platform
{
	/// <summary>
	/// Called once a file load ends: the loaded object, or default and false on failure.
	/// </summary>
	public delegate void LoadComplete<T>(T result, bool success);
}
