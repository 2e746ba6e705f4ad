using UnityEngine;

/// <summary>
/// The shared prefabs the round makes at run time. The scene's SceneManager holds the one in use.
/// </summary>
public class Prefabs : MonoBehaviour
{
	public static Prefabs Instance
	{
		get { return SceneManager.Instance.Prefabs; }
	}

	public BombGenerator BombGenerator;

	public NeedyTimer NeedyTimerPrefab;

	public DeathBar DeathBarPrefab;

	public StatusLight StatusLightPrefab;
}
