// The scenes of the game, as Unity would load them: each builder creates that scene's root
// objects with their references to prefabs, fields set before the objects wake.
using UnityEngine;

public static class GameScenes
{
	public const string First = "preloadingScene";

	public static void Register()
	{
		Headless.RegisterScene("preloadingScene", BuildPreloading);
		Headless.RegisterScene("mainScene", () => BuildSceneManager("UnlockStatePrefab", "SetupStatePrefab", "ModManagerStatePrefab"));
		Headless.RegisterScene("gameplayLoadingScene", BuildGameplayLoading);
		Headless.RegisterScene("gameplayScene", () => BuildSceneManager("GameplayStatePrefab", "PostGameStatePrefab"));
		Headless.RegisterScene("modManagerScene", () => BuildSceneManager("ModManagerStatePrefab"));
	}

	private static void BuildPreloading()
	{
		new GameObject("ProblemReporter").AddComponent<ProblemReporter>();
		GameObject root = new GameObject("LoadingManager");
		root.SetActive(false);
		root.AddComponent<BuildVersionLogger>();
		LoadingManager loadingManager = root.AddComponent<LoadingManager>();
		loadingManager.TitleScreen = Object.Instantiate(Resources.Load<GameObject>("Title/TitleScreen")).GetComponent<TitleScreen>();
		root.SetActive(true);
	}

	private static void BuildGameplayLoading()
	{
		GameObject root = new GameObject("GameplayLoadingManager");
		root.SetActive(false);
		root.AddComponent<GameplayLoadingManager>();
		root.SetActive(true);
	}

	/// <summary>
	/// The scene's SceneManager gets the state prefabs named (States/&lt;field without "Prefab"&gt;)
	/// and the shared Prefabs holder.
	/// </summary>
	private static void BuildSceneManager(params string[] stateFields)
	{
		GameObject root = new GameObject("SceneManager");
		root.SetActive(false);
		SceneManager sceneManager = root.AddComponent<SceneManager>();
		sceneManager.Prefabs = Resources.Load<GameObject>("All/Prefabs/Prefabs").GetComponent<Prefabs>();
		foreach (string field in stateFields)
		{
			GameObject prefab = Resources.Load<GameObject>("States/" + field.Replace("Prefab", ""));
			typeof(SceneManager).GetField(field).SetValue(sceneManager, prefab);
		}
		root.SetActive(true);
	}
}
