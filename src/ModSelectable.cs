using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's Selectable for a mod's KMSelectable. Its settings are copied from the proxy before
/// the object it belongs to wakes (ModHoldable, ModBombComponent).
/// </summary>
public class ModSelectable : Selectable
{
	protected KMSelectable proxy;

	public void CopySettingsFromProxy()
	{
		proxy = GetComponent<KMSelectable>();
		ChildRowLength = proxy.ChildRowLength;
		if (proxy.Children != null)
		{
			Children = new Selectable[proxy.Children.Length];
			for (int i = 0; i < proxy.Children.Length; i++)
			{
				if (proxy.Children[i] != null)
				{
					Selectable child = proxy.Children[i].GetComponent<ModSelectable>();
					Children[i] = child;
					if (child != null)
					{
						child.Parent = this;
					}
				}
			}
		}
		if (proxy.Highlight != null)
		{
			Highlight = proxy.Highlight.GetComponent<Highlightable>();
		}
		if (proxy.SelectableColliders != null && proxy.SelectableColliders.Length > 0 && SelectableArea == null)
		{
			SelectableArea = gameObject.AddComponent<SelectableArea>();
			SelectableArea.Selectable = this;
			SelectableArea.Colliders = new List<Collider>(proxy.SelectableColliders);
		}
		// A mod selectable without a handler is handled, as the game's own are.
		OnInteract = delegate
		{
			return proxy.OnInteract == null || proxy.OnInteract();
		};
	}

	public override void OnInteractEnded()
	{
		base.OnInteractEnded();
		if (proxy != null && proxy.OnInteractEnded != null)
		{
			proxy.OnInteractEnded();
		}
	}
}
