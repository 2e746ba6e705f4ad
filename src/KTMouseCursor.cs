using UnityEngine;

/// <summary>
/// The pointer drawn for the touch and mouse schemes.
/// </summary>
public class KTMouseCursor : MonoBehaviour
{
}
