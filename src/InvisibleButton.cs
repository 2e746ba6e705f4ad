/*
 * A Graphic that reports a hit for every raycast it is asked about but clears its mesh, so it
 * draws nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI; // Required when Using UI elements.

public class InvisibleButton : Graphic
{
    public override bool Raycast(Vector2 sp, Camera eventCamera)
    {
        return true;
    }
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
