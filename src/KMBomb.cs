using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mod's bomb casing: its faces, each with the anchors modules are placed on. The first face is
/// the front.
/// </summary>
public class KMBomb : MonoBehaviour
{
	public List<KMBombFace> Faces = new List<KMBombFace>();
}
