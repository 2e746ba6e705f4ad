using UnityEngine;

/// <summary>
/// A mod's setup room: where the player stands.
/// </summary>
public class KMSetupRoom : MonoBehaviour
{
	public Transform PlayerSpawnPosition;
}
