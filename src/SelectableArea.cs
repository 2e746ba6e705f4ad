/*
 * Switches a set of colliders on and off as one hit area for its Selectable, keeping IsActive and
 * the Selectable's highlight scanline in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectableArea : MonoBehaviour
{
    public Selectable Selectable;
    public List<Collider> Colliders = new List<Collider>();

    public bool IsActive { get; protected set; }

    /// <summary>
    /// Starts inactive, holding every collider on this object; Selectable may add more colliders
    /// afterwards.
    /// </summary>
    public void Awake()
    {
        if (GetComponent<Collider>() != null)
        {
            Colliders.AddRange(GetComponents<Collider>());
        }

        IsActive = false;
    }

    /// <summary>
    /// IsActive is set before the loop, so this area is skipped when reached again through its own
    /// colliders. Another area on a collider's object is activated only if it is off, which keeps
    /// the cascade from looping.
    /// </summary>
    public void ActivateSelectableArea()
    {
        IsActive = true;

        if (Selectable != null)
        {
            Selectable.ToggleHighlightScanlineActive(true);
        }

        foreach (Collider c in Colliders)
        {
            c.enabled = true;
            if (c.GetComponent<SelectableArea>() != null && !c.GetComponent<SelectableArea>().IsActive)
            {
                c.GetComponent<SelectableArea>().ActivateSelectableArea();
            }
        }
    }

    /// <summary>
    /// Reverse of activation, using the same IsActive guard against visiting an area twice.
    /// </summary>
    public void DeactivateSelectableArea()
    {
        IsActive = false;

        if (Selectable != null)
        {
            Selectable.ToggleHighlightScanlineActive(false);
        }

        foreach (Collider c in Colliders)
        {
            c.enabled = false;
            if (c.GetComponent<SelectableArea>() != null && c.GetComponent<SelectableArea>().IsActive)
            {
                c.GetComponent<SelectableArea>().DeactivateSelectableArea();
            }
        }
    }
}
