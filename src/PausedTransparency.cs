/*
 * Stores an element's alpha at pause time for later depth fades.
 */
using UnityEngine;

public class PausedTransparency : MonoBehaviour
{
    public float Transparency;
}
