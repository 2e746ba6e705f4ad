using UnityEngine;

/// <summary>
/// Prefabs shared by the whole game, reachable from anywhere through Instance. Highlight is the
/// outline object each Highlightable copies.
/// </summary>
public class GlobalPrefabs : MonoBehaviour
{
	public static GlobalPrefabs Instance { get; protected set; }

	public GameObject Highlight;

	protected void Awake()
	{
		Instance = this;
	}
}
