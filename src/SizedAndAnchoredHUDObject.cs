/*
 * Sizes and places a HUD object from its vertical and horizontal anchors, redoing both whenever
 * the platform reports a new resolution. Subclasses override Scale, and Position then places the
 * object using the new scale, so Scale must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Platform;

public class SizedAndAnchoredHUDObject : MonoBehaviour
{
    public enum VertAnchor
    {
        Top,
        Middle,
        Bottom,
    }
    public enum HorizAnchor
    {
        Left,
        Center,
        Right,
    }

    public VertAnchor VerticalAnchor;
    public HorizAnchor HorizontalAnchor;

    protected AbstractPlatformUtil abstractPlatformUtil;

    /// <summary>
    /// Width beyond a square screen as a fraction of height: 1920×1080 gives 840/1080 ≈ 0.778, a
    /// square screen gives 0, and a portrait screen gives a negative value.
    /// </summary>
    protected float ExtraWidth(int screenWidth, int screenHeight)
    {
        return (screenWidth - screenHeight) / (float) screenHeight;
    }

    protected virtual void Start()
    {
        Scale(Screen.width, Screen.height);
        Position(Screen.width, Screen.height);

        AbstractPlatformUtil.Instance.OnResolutionChange += OnResolutionChange;
        // Kept so OnDestroy can unsubscribe; it stays null if Start never ran, which the null
        // check there covers.
        abstractPlatformUtil = AbstractPlatformUtil.Instance;
    }

    protected virtual void OnDestroy()
    {
        if (abstractPlatformUtil != null)
        {
            abstractPlatformUtil.OnResolutionChange -= OnResolutionChange;
        }
    }

    protected virtual void OnResolutionChange(int newScreenWidth, int newScreenHeight, bool fullScreen)
    {
        Scale(newScreenWidth, newScreenHeight);
        Position(newScreenWidth, newScreenHeight);
    }

    protected virtual void Scale(int screenWidth, int screenHeight)
    {
        transform.localScale = new Vector3(MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT);
    }

    /// <summary>
    /// The math treats height as spanning -0.5 to 0.5 and width as reaching 0.5 + ExtraWidth/2 on
    /// each side, then puts the object's edge on that border.
    /// </summary>
    protected virtual void Position(int screenWidth, int screenHeight)
    {
        Vector3 pos = transform.localPosition;

        switch (VerticalAnchor)
        {
            case VertAnchor.Top:
                pos.y = 0.5f - transform.localScale.y / 2;
                break;
            case VertAnchor.Middle:
                pos.y = 0f;
                break;
            case VertAnchor.Bottom:
                pos.y = -0.5f + transform.localScale.y / 2;
                break;
        }

        switch (HorizontalAnchor)
        {
            case HorizAnchor.Left:
                // Horizontal offsets also use scale.y, treating the object as square. At 1920×1080
                // with scale.y 0.1, Right gives 0.5 - 0.05 + 0.389 ≈ 0.839.
                pos.x = -0.5f + transform.localScale.y / 2 - ExtraWidth(screenWidth, screenHeight) / 2;
                break;
            case HorizAnchor.Center:
                pos.x = 0f;
                break;
            case HorizAnchor.Right:
                pos.x = 0.5f - transform.localScale.y / 2 + ExtraWidth(screenWidth, screenHeight) / 2;
                break;
            default:
                break;
        }

        transform.localPosition = pos;
    }
}
