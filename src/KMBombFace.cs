using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One face of a mod's bomb casing: one anchor per module slot.
/// </summary>
public class KMBombFace : MonoBehaviour
{
	public List<Transform> Anchors = new List<Transform>();
}
