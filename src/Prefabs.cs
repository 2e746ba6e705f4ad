using UnityEngine;

/// <summary>
/// The shared prefabs the round makes at run time. The scene holds one; it registers itself on Awake.
/// </summary>
public class Prefabs : MonoBehaviour
{
	public static Prefabs Instance { get; protected set; }

	public BombGenerator BombGenerator;

	public NeedyTimer NeedyTimerPrefab;

	public DeathBar DeathBarPrefab;

	public StatusLight StatusLightPrefab;

	protected void Awake()
	{
		Instance = this;
	}
}
