/*
 * Makes this object's collider, if any, a trigger; HideCrosshair is read by Crosshair.
 */
using UnityEngine;

public class CrosshairOccluder : MonoBehaviour
{
    public bool HideCrosshair;

    void Awake()
    {
        Collider coll = GetComponent<Collider>();
        if (coll != null)
        {
            coll.isTrigger = true;
        }
    }
}
