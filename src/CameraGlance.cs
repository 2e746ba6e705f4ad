/*
 * Eases one glance axis toward its target, clamped to -1..1, by a lerp scaled by frame time. It
 * snaps exactly onto the target once within 0.0001, e.g. old 0, target 1, speed 5, deltaTime 0.02
 * gives 0.1.
 */
using UnityEngine;

public class CameraGlance
{
    protected static readonly float snapThreshold = 0.0001f;

    public static float CalculateAxis(float oldValue, float newValue, float baseRotateSpeed)
    {
        newValue = Mathf.Clamp(newValue, -1f, 1f);

        float change = Mathf.Lerp(oldValue, newValue, baseRotateSpeed * Time.deltaTime);
        change = Mathf.Clamp(change, -1f, 1f);

        if (Mathf.Abs(newValue - change) < snapThreshold)
        {
            change = newValue;
        }

        return change;
    }
}
