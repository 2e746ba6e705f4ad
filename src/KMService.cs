using UnityEngine;

/// <summary>
/// Marks a mod object that lives for the whole session (a service), instead of being placed on a
/// bomb or in a room.
/// </summary>
public class KMService : MonoBehaviour
{
}
