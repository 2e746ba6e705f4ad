/*
 * Copies highlight scale and outline amount from the KMHighlightable proxy before base
 * initialization.
 */
using UnityEngine;

public class ModHighlightable : Highlightable
{
	protected override void Awake ()
	{
		KMHighlightable proxy = GetComponent<KMHighlightable> ();
		HighlightScale = proxy.HighlightScale;
		OutlineAmount = proxy.OutlineAmount;
		base.Awake ();
	}
}
