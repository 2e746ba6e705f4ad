using UnityEngine;

/// <summary>
/// The mod kit's mark on a highlight; ModHighlightable copies its values.
/// </summary>
public class KMHighlightable : MonoBehaviour
{
	public Vector3 HighlightScale = Vector3.zero;
	public float OutlineAmount;
}
