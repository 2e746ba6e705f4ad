/*
 * Finds what lies inside a sphere of Radius around this object. Both queries rerun
 * Physics.OverlapSphereNonAlloc on layer 11 into one shared buffer, follow each hit collider's
 * SelectableArea to its Selectable, and return the first match. GetFloatingHoldableGO keeps
 * selectables carrying a FloatingHoldable that does not ignore motion controls, and GetSelectable
 * keeps active areas whose selectable carries none, so the two never return the same object.
 * HasInteraction and HasHoldable are yes/no wrappers that run a full query on each call.
 */
using System.Collections.Generic;

using UnityEngine;

using log4net;

public class OverlapSphereZone : MonoBehaviour
{
    public float Radius;

    /// <summary>
    /// Colliders beyond the hundredth are not stored, and the returned hit count covers only those
    /// written.
    /// </summary>
    protected Collider[] hitColliders = new Collider[100];
    protected List<FloatingHoldable> currentOverlappingFloatingHoldables = new List<FloatingHoldable>();
    protected List<Selectable> currentOverlappingSelectables = new List<Selectable>();

    public GameObject GetFloatingHoldableGO()
    {
        GameObject ret = null;

        currentOverlappingFloatingHoldables.Clear();

        // Only colliders on layer 11 are considered.
        int layerMask = 1 << 11;
        int hits = Physics.OverlapSphereNonAlloc(transform.position, Radius, hitColliders, layerMask);

        for (int i = 0; i < hits; i++)
        {
            SelectableArea selectableArea = hitColliders[i].gameObject.GetComponent<SelectableArea>();
            if (selectableArea != null && selectableArea.Selectable != null)
            {
                FloatingHoldable floatingHoldable = selectableArea.Selectable.GetComponent<FloatingHoldable>();
                // Several areas can belong to one selectable, so Contains keeps each holdable
                // once; this query does not check whether the area is active.
                if (floatingHoldable != null && !floatingHoldable.IgnoreMotionControls && !currentOverlappingFloatingHoldables.Contains(floatingHoldable))
                {
                    currentOverlappingFloatingHoldables.Add(floatingHoldable);
                }
            }
        }

        if (currentOverlappingFloatingHoldables.Count > 0)
        {
            ret = currentOverlappingFloatingHoldables[0].gameObject;
        }

        return ret;
    }

    public Selectable GetSelectable()
    {
        Selectable ret = null;

        currentOverlappingSelectables.Clear();

        int layerMask = 1 << 11;
        int hits = Physics.OverlapSphereNonAlloc(transform.position, Radius, hitColliders, layerMask);

        for (int i = 0; i < hits; i++)
        {
            SelectableArea selectableArea = hitColliders[i].gameObject.GetComponent<SelectableArea>();
            // Unlike the holdable query, inactive or disabled areas are skipped here.
            if (selectableArea != null && selectableArea.IsActive && selectableArea.isActiveAndEnabled && selectableArea.Selectable != null)
            {
                FloatingHoldable floatingHoldable = selectableArea.Selectable.GetComponent<FloatingHoldable>();

                if (floatingHoldable == null && !currentOverlappingSelectables.Contains(selectableArea.Selectable))
                {
                    currentOverlappingSelectables.Add(selectableArea.Selectable);
                }
            }
        }

        if (currentOverlappingSelectables.Count > 0)
        {
            ret = currentOverlappingSelectables[0];
        }

        return ret;
    }

    public bool HasInteraction()
    {
        return GetSelectable() != null;
    }

    public bool HasHoldable()
    {
        return GetFloatingHoldableGO() != null;
    }

    void OnDrawGizmosSelected()
    {
        Color oldColor = Gizmos.color;
        Gizmos.color = Color.green;
        // Restores the previous color so other gizmo drawing is unaffected.
        Gizmos.DrawWireSphere(transform.position, Radius);
        Gizmos.color = oldColor;
    }
}
