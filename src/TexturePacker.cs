using UnityEngine;

/// <summary>
/// Marks the objects whose textures were packed into one atlas for the tutorial screen. The atlas
/// is made at build time; nothing is done at run time.
/// </summary>
public class TexturePacker : MonoBehaviour
{
}
