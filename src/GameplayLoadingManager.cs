using UnityEngine;

/// <summary>
/// The loading scene's one job: go on to the gameplay scene.
/// </summary>
public class GameplayLoadingManager : MonoBehaviour
{
	public string GameplaySceneName = "gameplayScene";

	protected void Start()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(GameplaySceneName);
	}
}
