/*
 * Scales the arrow to twice the screen boundary percent in width and once that percent in height
 * and depth; a percent of 0.1 would give (0.2, 0.1, 0.1).
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseGlanceArrow : SizedAndAnchoredHUDObject
{

    protected override void Scale(int screenWidth, int screenHeight)
    {
        transform.localScale = new Vector3(MouseControls.SCREEN_BOUNDARY_PERCENT * 2, MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT);
    }
}
