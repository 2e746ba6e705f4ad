/*
 * Gives a bar an x scale of 1 minus twice the boundary percent; horizontal bars also add
 * ExtraWidth, so at 1920×1080 with a percent of 0.1 the x scale is 0.8 + 0.778 ≈ 1.578.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseGlanceBar : SizedAndAnchoredHUDObject
{
    public bool Horizontal;

    protected override void Scale(int screenWidth, int screenHeight)
    {
        Vector3 scale = new Vector3(MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT);
        scale.x = 1f - (MouseControls.SCREEN_BOUNDARY_PERCENT * 2);
        if (Horizontal)
        {
            scale.x += (ExtraWidth(screenWidth, screenHeight));
        }
        transform.localScale = scale;
    }
}
