/*
 * Each LateUpdate casts a ray from GazeTracker and places the crosshair along it, just in front of
 * what it hits. It faces the crosshair along the main camera and scales it by its distance from
 * that camera. The hit distance is kept through frames with no hit, so a miss leaves the crosshair
 * at its last depth. SwitchRenderMode turns a hit into a solid HitMaterial. A miss, or a hit on a
 * CrosshairOccluder with HideCrosshair set, becomes a fade to transparent. Tweens start only when
 * the mode actually changes.
 */
using Assets.Scripts.Platform;

using UnityEngine;
using Assets.Scripts.Input;

public class Crosshair : MonoBehaviour
{
    public GazeTracker GazeTracker;
    public Material HitMaterial;

    protected Transform thisTransform;
    protected float lastHitDistance;
    protected float currentDistance;
    protected CrosshairModeEnum currentRenderMode;
    protected bool showCrosshair;

    public float offsetFromObjects = 0.1f;

    // Size of crosshair based on distance
    public float MinScale = 0.01f;
    public float MaxScale = 0.5f;

    public float FadeOutTime = 0.5f;
    /// <summary>
    /// Depth changes larger than this jump straight to the new hit distance. Smaller ones are eased
    /// at CrosshairLerpSpeed.
    /// </summary>
    protected float MaxDistanceToLerpCrosshair = 0.2f;
    protected float CrosshairLerpSpeed = 10f;


    public enum CrosshairModeEnum
    {
        FadeOut,
        Hit
    }

    private void Awake()
    {
        thisTransform = transform;
        // Starting in FadeOut with a transparent color keeps the crosshair invisible until the
        // first hit, and makes that first hit count as a mode change in SwitchRenderMode.
        currentRenderMode = CrosshairModeEnum.FadeOut;
        UpdateFadeColor(new Color(1, 1, 1, 0));
        lastHitDistance = 0.5f;
    }

    protected virtual void LateUpdate()
    {
        Vector3 mainCameraPosition = Assets.Scripts.Platform.AbstractPlatformUtil.Instance.PlayerController.GetMainCamera().transform.position;
        Vector3 mainCameraForward = Assets.Scripts.Platform.AbstractPlatformUtil.Instance.PlayerController.GetMainCamera().transform.forward;

        Ray cameraGazeRay = new Ray(GazeTracker.transform.position, GazeTracker.transform.forward);
        Debug.DrawRay(cameraGazeRay.origin, cameraGazeRay.direction, Color.red, 0.3f);

        RaycastHit hit;
        int ignoreRaycastViewLayerMask = 1 << 11;
        // 1 << 11 limits the cast to colliders on layer 11, out to 100 units.
        bool hitSomething = Physics.Raycast(cameraGazeRay, out hit, 100f, ignoreRaycastViewLayerMask);
        if (hitSomething)
        {
            lastHitDistance = hit.distance;
            if (Mathf.Abs(lastHitDistance - currentDistance) > MaxDistanceToLerpCrosshair)
            {
                currentDistance = lastHitDistance;
            }

            CrosshairOccluder occluder = hit.collider.GetComponent<CrosshairOccluder>();
            // An occluder with HideCrosshair hides the crosshair under every control type except
            // ThreeDOF.
            if (occluder != null && occluder.HideCrosshair && KTInputManager.Instance.CurrentControlType != ControlType.ThreeDOF)
            {
                showCrosshair = false;
            }
            else
            {
                showCrosshair = true;
            }
        }

        currentDistance = Mathf.Lerp(currentDistance, lastHitDistance, Time.deltaTime * CrosshairLerpSpeed);

        // The offset against the camera's forward pulls the crosshair offsetFromObjects units back
        // toward the viewer, in front of the surface it marks.
        thisTransform.position = cameraGazeRay.origin + cameraGazeRay.direction * currentDistance + -mainCameraForward * offsetFromObjects ;
        thisTransform.forward = mainCameraForward;

        float distanceFromCamera = (mainCameraPosition - thisTransform.position).magnitude;
        // Mathf.Lerp clamps its fraction to 0..1, so scale grows linearly out to 10 units from the
        // camera and stays at MaxScale beyond that. At 2 units it is 0.01 + 0.49 × 0.2 = 0.108.
        float scaleFactor =
            Mathf.Clamp(Mathf.Lerp(MinScale, MaxScale,  distanceFromCamera /10), MinScale, MaxScale);
        transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

        if (hitSomething && showCrosshair)
            SwitchRenderMode(CrosshairModeEnum.Hit);
        else
            SwitchRenderMode(CrosshairModeEnum.FadeOut);
    }

    public void SwitchRenderMode(CrosshairModeEnum newRenderMode)
    {
        if (currentRenderMode != newRenderMode)
        {
            currentRenderMode = newRenderMode;
            // Cancelling first stops a running fade from later overwriting the color set for Hit.
            LeanTween.cancel(gameObject);

            switch (currentRenderMode)
            {
                case CrosshairModeEnum.FadeOut:
                    {
                        LeanTween.value(gameObject, UpdateFadeColor, Color.white, new Color(1f, 1f, 1f, 0f),
                            FadeOutTime);
                        break;
                    }
                case CrosshairModeEnum.Hit:
                    {
                        // From LateUpdate, Hit is chosen only when showCrosshair is true, so this
                        // enables the renderer. FadeOut leaves the enabled flag unchanged.
                        GetComponent<Renderer>().enabled = showCrosshair;
                        // Color writes go to the shared material, so every renderer using
                        // HitMaterial sees the same change.
                        GetComponent<Renderer>().sharedMaterial = HitMaterial;
                        GetComponent<Renderer>().sharedMaterial.color = Color.white;
                        break;
                    }
            }
        }
    }

    protected void UpdateFadeColor(Color color)
    {
        GetComponent<Renderer>().sharedMaterial.color = color;
    }
}
