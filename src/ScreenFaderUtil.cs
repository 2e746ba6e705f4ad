/*
 * Two lazily created faders, one for state changes and one cosmetic, each animate a color over
 * time, and a post-render hook draws a full-screen quad from whichever is active, taking the
 * per-channel maximum when both are. Each fade fires any callback left over from an interrupted
 * fade, stops the running coroutine, then runs FadeRoutine, which lerps CurrentColor every frame
 * and finally clears or holds IsFading and calls onComplete. Nothing appears on screen unless
 * OnCustomPostRender is called during rendering.
 */
using System;
using System.Collections;
using log4net;
using UnityEngine;

public class ScreenFaderUtil : MonoBehaviour
{
    public Action OnStartFadeToBlack;

    /// <summary>
    /// Both instances are cleared in OnDestroy, so the accessors below build a new one after
    /// destruction.
    /// </summary>
    private static ScreenFaderUtil stateChangeFader = null;
    private static ScreenFaderUtil cosmeticFader = null;

    private static ILog logger = LogManager.GetLogger(typeof(ScreenFaderUtil));

    protected BombGame.VoidDelegate lastOnComplete;


    public bool IsFading
    {
        get;
        protected set;
    }

    public Color CurrentColor
    {
        get;
        protected set;
    }

    public static ScreenFaderUtil StateChangeFader
    {
        get
        {
            if (stateChangeFader == null)
            {
                // AddComponent runs Awake immediately, so the new fader already persists across
                // scenes and the shared material exists before it is returned.
                stateChangeFader = new GameObject("ScreenFadeUtil_StateChange").AddComponent<ScreenFaderUtil>();
            }
            return stateChangeFader;
        }
    }

    public static ScreenFaderUtil CosmeticFader
    {
        get
        {
            if (cosmeticFader == null)
            {
                cosmeticFader = new GameObject("ScreenFadeUtil_Cosmetic").AddComponent<ScreenFaderUtil>();
            }
            return cosmeticFader;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);

        // The material is static and shared by both faders, so only the first Awake creates it.
        if (fadeMaterial == null)
        {
            fadeMaterial = new Material(Shader.Find("Transparent/Diffuse"));
        }
    }

    private void OnDestroy()
    {
        if (this == stateChangeFader)
        {
            stateChangeFader = null;
        }
        else if (this == cosmeticFader)
        {
            cosmeticFader = null;
        }
    }

    private static Material fadeMaterial = null;

    private static void DrawQuad(Color color, Vector3[] frustumCorners)
    {
        // Clears depth but not color, so the quad is drawn over the rendered scene without being
        // depth-rejected.
        GL.Clear(true, false, Color.white);
        fadeMaterial.color = color;
        fadeMaterial.SetPass(0);
        GL.PushMatrix();

        // LoadOrtho maps 0..1 to the full viewport, so these four vertices cover the whole screen.
        GL.LoadOrtho();

        GL.Color(fadeMaterial.color);
        GL.Begin(GL.QUADS);

        GL.Vertex3(0f, 0f, -12f);
        GL.Vertex3(0f, 1f, -12f);
        GL.Vertex3(1f, 1f, -12f);
        GL.Vertex3(1f, 0f, -12f);

        GL.End();
        GL.PopMatrix();
    }

    private static void DrawQuadSwitch(Color color, Vector3[] frustumCorners)
    {
        GL.Clear(true, false, Color.black);
        fadeMaterial.color = color;
        fadeMaterial.SetPass(0);
        GL.PushMatrix();

        GL.Color(fadeMaterial.color);
        GL.Begin(GL.QUADS);

        foreach (Vector3 frustumCorner in frustumCorners)
            GL.Vertex3(frustumCorner.x, frustumCorner.y, frustumCorner.z);

        GL.End();

        GL.PopMatrix();
    }

    public static void OnCustomPostRender(Vector3[] frustumCorners)
    {
        if (StateChangeFader.IsFading && CosmeticFader.IsFading)
        {
            Color stateColor = StateChangeFader.CurrentColor;
            Color cosmeticColor = CosmeticFader.CurrentColor;
            // Example: state (0,0,0,0.5) and cosmetic (1,1,1,0.3) give (1,1,1,0.5).
            Color chosenColor = new Color(Mathf.Max(stateColor.r, cosmeticColor.r), Mathf.Max(stateColor.g, cosmeticColor.g), Mathf.Max(stateColor.b, cosmeticColor.b), Mathf.Max(stateColor.a, cosmeticColor.a));

            DrawQuad(chosenColor, frustumCorners);

        }
        else if (StateChangeFader.IsFading)
        {
            //Manually draw state change quad
            DrawQuad(StateChangeFader.CurrentColor, frustumCorners);
        }
        else if (CosmeticFader.IsFading)
        {
            //Manually draw cosmetic quad
            DrawQuad(CosmeticFader.CurrentColor, frustumCorners);
        }
    }

    public void FadeToBlack(float fadeDuration, bool hold, BombGame.VoidDelegate onComplete)
    {
        // Starting from CurrentColor continues from wherever the previous fade left off instead of
        // jumping.
        Fade(CurrentColor, Color.black, fadeDuration, hold, onComplete);
        if (OnStartFadeToBlack != null)
            OnStartFadeToBlack();
    }


    public void FlashWhiteFadeToBlack(float fadeDuration, bool hold, BombGame.VoidDelegate onComplete)
    {
        KTInputManager.Instance.Flash();
        Fade(CurrentColor, Color.black, fadeDuration, hold, onComplete);
        if (OnStartFadeToBlack != null)
            OnStartFadeToBlack();
    }

    public void FadeIn(Color fromColor, float fadeDuration, bool hold, BombGame.VoidDelegate onComplete)
    {
        // Keeps the RGB and drives alpha to 0, so the overlay fades out to transparent.
        Color toColor = new Color(fromColor.r, fromColor.g, fromColor.b, 0f);
        Fade(fromColor, toColor, fadeDuration, hold, onComplete);
    }

    protected void Fade(Color fromColor, Color toColor, float fadeDuration, bool hold, BombGame.VoidDelegate onComplete)
    {
        // A fade interrupted before finishing still gets its callback; it is cleared before the
        // call so it cannot fire twice.
        if (lastOnComplete != null)
        {
            BombGame.VoidDelegate pendingOnComplete = lastOnComplete;
            lastOnComplete = null;
            pendingOnComplete();
            logger.WarnFormat("Starting a fade but lastOnComplete is not null! Calling lastOnComplete early since you were relying on it! {0} {1}", pendingOnComplete.Target, pendingOnComplete.Method);
        }

        // Stops the previous FadeRoutine so two lerps never write CurrentColor at once.
        StopAllCoroutines();

        // With zero duration the target color is applied at once and from equals to, so the
        // routine only waits out its end frames before the callback.
        if (fadeDuration <= 0)
        {
            SetFade(toColor);
            fromColor = toColor;
        }

        StartCoroutine(FadeRoutine(fromColor, toColor, fadeDuration, hold, onComplete));
    }

    protected void SetFade(Color color)
    {
        IsFading = true;
        CurrentColor = color;
    }

    protected IEnumerator FadeRoutine(Color fromColor, Color toColor, float fadeDuration, bool hold, BombGame.VoidDelegate onComplete = null)
    {
        IsFading = true;
        // Stored so a Fade started before this one ends can fire it early.
        lastOnComplete = onComplete;
        float t = 0;
        while (t < 1)
        {
            CurrentColor = Color.Lerp(fromColor, toColor, t);
            yield return new WaitForEndOfFrame();
            // Example: duration 0.5 at 60 fps adds about 0.033 per frame, reaching 1 after roughly
            // 30 frames.
            if (fadeDuration <= 0f)
                t = 1f;
            else
                t = Mathf.Clamp01(t + Time.deltaTime / fadeDuration);
        }

        //Set the end state incase we didn't simply because of float comparision
        CurrentColor = toColor;

        // wait one frame before calling any callbacks
        yield return new WaitForEndOfFrame();

        //Let some stray fades through
        yield return null;

        // With hold, IsFading stays true so the final color keeps being drawn until another fade
        // ends without hold.
        if (!hold)
        {
            IsFading = false;
        }

        //If we have a callback, call it
        if (lastOnComplete != null)
        {
            // Cleared before invoking, so a Fade started from inside onComplete does not call it a
            // second time.
            if (lastOnComplete == onComplete)
            {
                lastOnComplete = null;
            }
            onComplete();
        }
    }
}
