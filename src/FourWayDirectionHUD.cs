using UnityEngine;

/// <summary>
/// FourWayDirectionHUDManager. Manages the HUD that shows the direction in which the bomb is being rotated.
/// </summary>
public class FourWayDirectionHUD : MonoBehaviour
{
    ////////////////////
    //      PUBLIC
    ////////////////////

    public GameObject Background;
    public GameObject UpIndicator;
    public GameObject DownIndicator;
    public GameObject LeftIndicator;
    public GameObject RightIndicator;
    /// <summary>
    /// A speed of 1 at 60 fps raises alpha by about 0.017 per frame, so reaching 0.75 takes 0.75 s.
    /// </summary>
    public float FadeSpeed = 1.0f; // Alpha change per second
    public float FullAlpha = 0.75f;

    ////////////////////
    // PUBLIC PROPERTIES
    ////////////////////

    public bool Visible { get; set; }
    public BombGame.Direction Direction { get; set; }

    ////////////////////
    // UNITY METHODS
    ////////////////////

    void Start ()
    {
        // make all faded out
        FadeOutRenderer(Background.GetComponent<Renderer>(), false);
        // Snap everything to transparent at once rather than fading on the first frames.
        FadeOutRenderer(UpIndicator.GetComponent<Renderer>(), false);
        FadeOutRenderer(DownIndicator.GetComponent<Renderer>(), false);
        FadeOutRenderer(LeftIndicator.GetComponent<Renderer>(), false);
        FadeOutRenderer(RightIndicator.GetComponent<Renderer>(), false);
    }

    void Update ()
    {
        if (Visible)
        {
            // Fade in background
            FadeInRenderer(Background.GetComponent<Renderer>());

            // Any other direction leaves the indicators at their current alpha while the
            // background still fades in.
            switch(Direction)
            {
                case BombGame.Direction.Up:
                    // Fade in up indicator. Fade out all others
                    FadeInRenderer(UpIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(DownIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(LeftIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(RightIndicator.GetComponent<Renderer>());
                    break;
                case BombGame.Direction.Down:
                    // Fade in down indicator. Fade out all others
                    FadeOutRenderer(UpIndicator.GetComponent<Renderer>());
                    FadeInRenderer(DownIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(LeftIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(RightIndicator.GetComponent<Renderer>());
                    break;
                case BombGame.Direction.Left:
                    // Fade in left indicator. Fade out all others
                    FadeOutRenderer(UpIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(DownIndicator.GetComponent<Renderer>());
                    FadeInRenderer(LeftIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(RightIndicator.GetComponent<Renderer>());
                    break;
                case BombGame.Direction.Right:
                    // Fade in right indicator. Fade out all others
                    FadeOutRenderer(UpIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(DownIndicator.GetComponent<Renderer>());
                    FadeOutRenderer(LeftIndicator.GetComponent<Renderer>());
                    FadeInRenderer(RightIndicator.GetComponent<Renderer>());
                    break;
                default:
                    break;
            }
        }
        else
        {
            FadeOutRenderer(Background.GetComponent<Renderer>());
            FadeOutRenderer(UpIndicator.GetComponent<Renderer>());
            FadeOutRenderer(DownIndicator.GetComponent<Renderer>());
            FadeOutRenderer(LeftIndicator.GetComponent<Renderer>());
            FadeOutRenderer(RightIndicator.GetComponent<Renderer>());
            
        }
    }

    ////////////////////
    // PROTECTED METHODS
    ////////////////////

    protected void FadeOutRenderer(Renderer theRenderer, bool animate = true)
    {
        // Reading .material gives this renderer its own material copy, so fading one indicator
        // leaves others sharing the material unchanged.
        Color color = theRenderer.material.color;
        if (color.a > 0)
        {
            // Lower its alpha to fade out
            if (animate)
            {
                color.a -= FadeSpeed * Time.deltaTime;
                // Clamp so a large frame time cannot push alpha below zero.
                if (color.a < 0) color.a = 0.0f;
            }
            else
            {
                color.a = 0.0f;
            }

            // Change the alpha
            theRenderer.material.color = color;
        }
    }
    protected void FadeInRenderer(Renderer theRenderer, bool animate = true)
    {
        Color color = theRenderer.material.color;
        // Alpha already at or above FullAlpha is left as it is and never lowered to FullAlpha.
        if (color.a < FullAlpha)
        {
            // Raise its alpha to fade in
            // If not animated, set it to WHOLE alpha
            if (animate)
            {
                color.a += FadeSpeed * Time.deltaTime;
                // Clamp so fading in stops at FullAlpha, not at full opacity.
                if (color.a > FullAlpha) color.a = FullAlpha;
            }
            else
            {
                color.a = FullAlpha;
            }
            // Change the alpha
            theRenderer.material.color = color;
        }
    }
}
