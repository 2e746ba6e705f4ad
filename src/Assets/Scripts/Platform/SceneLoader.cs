namespace Assets.Scripts.Platform
{
	/// <summary>
	/// Loads the game's scenes by name through the engine.
	/// </summary>
	public class SceneLoader
	{
		public void LoadScene(string sceneName)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
		}
	}
}
