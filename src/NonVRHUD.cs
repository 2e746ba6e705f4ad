using UnityEngine;

/// <summary>
/// The on-screen overlay shown in non-headset play.
/// </summary>
public class NonVRHUD : MonoBehaviour
{
}
