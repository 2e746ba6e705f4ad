using UnityEngine;

/// <summary>
/// Keeps a mod's service object alive across scene loads.
/// </summary>
public class ModService : MonoBehaviour
{
	protected void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
