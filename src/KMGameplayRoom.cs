using UnityEngine;

/// <summary>
/// A mod's gameplay room: where the player stands and where the bomb goes.
/// </summary>
public class KMGameplayRoom : MonoBehaviour
{
	public Transform PlayerSpawnPosition;
	public Transform BombSpawnPosition;
}
