using System;
using UnityEngine;

/// <summary>
/// The mod kit's mark on something the player can select. ModSelectable copies these settings into
/// the game's Selectable and calls OnInteract/OnInteractEnded.
/// </summary>
public class KMSelectable : MonoBehaviour
{
	/// <summary>
	/// Row by row, ChildRowLength to a row; null entries are empty places.
	/// </summary>
	public KMSelectable[] Children;
	public int ChildRowLength = 1;
	public KMHighlightable Highlight;
	public Collider[] SelectableColliders;

	public Func<bool> OnInteract;
	public Action OnInteractEnded;
}
