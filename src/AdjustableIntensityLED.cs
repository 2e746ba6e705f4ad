/*
 * Drives an LED's material "_Blend" value and the glow object's scale from one tracked intensity.
 * SetIntensity tweens from the last applied value through UpdateMaterialIntensity, and Blink
 * restarts a coroutine that keeps calling SetIntensity to fade between the maximum and zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdjustableIntensityLED : MonoBehaviour
{
    public MeshRenderer LEDRenderer;
    public GameObject LightGlow;

    protected float currentIntensity;

    protected void Awake()
    {
        InstanceDestroyer.AddObjectToDestroy(LEDRenderer.gameObject, LEDRenderer.GetComponent<Renderer>().material);
    }

    public void SetIntensity(float targetIntensity, float time, bool hold)
    {
        if (hold)
        {
            // Stops any running blink. Intensity tweens already running are cancelled too.
            StopAllCoroutines();
            LeanTween.cancel(gameObject);
        }
        LeanTween.value(gameObject, UpdateMaterialIntensity, currentIntensity, targetIntensity, time);
    }

    protected void UpdateMaterialIntensity(float intensity)
    {
        currentIntensity = intensity;
        LEDRenderer.material.SetFloat("_Blend", intensity);

        // Mathf.Lerp clamps its third argument to 0..1, so the glow scale stays within 0..1 even
        // if the intensity goes outside that range.
        float lightGlowIntensity = Mathf.Lerp(0f, 1f, currentIntensity);
        LightGlow.transform.localScale = new Vector3(lightGlowIntensity, lightGlowIntensity, lightGlowIntensity);
    }

    public void Blink(float blinkDuration, float maxIntensity)
    {
        StopAllCoroutines();

        StartCoroutine(BlinkCoroutine(blinkDuration, maxIntensity));
    }

    protected IEnumerator BlinkCoroutine(float blinkDuration, float maxIntensity)
    {
        while (true)
        {
            // Each fade takes half of blinkDuration and the wait is the full blinkDuration, so
            // with 0.4 the LED fades for 0.2 s and then sits at the new level for 0.2 s.
            SetIntensity(maxIntensity, blinkDuration / 2f, false);
            yield return new WaitForSeconds(blinkDuration);
            SetIntensity(0f, blinkDuration / 2f, false);
            yield return new WaitForSeconds(blinkDuration);
        }
    }
}
