using UnityEngine;

/// <summary>
/// A haptic envelope that can be turned into an OVR haptics clip.
/// </summary>
public class HapticCurve : ScriptableObject
{
    /// <summary>
    /// The total duration of the HapticCurve. One cycle defined from [0] to [n] of our unit time.
    /// </summary>
    public AnimationCurve Curve;

    /// <summary>
    /// The number of additional times to repeat the haptic curve, in addition to the first time.
    /// </summary>
    public int RepeatCount = 0;

    /// <summary>
    /// The number of times per second to "vibrate", representing the strumming motion of the drum and the surface the haptic device is on.
    /// </summary>
    public float OscillationsPerSecond;

    public float TimeScale = 1;

    public int IntensityScale = 1;

    public float TotalDuration
    {
        get
        {
            // The curve's length is the time of its last key, so the curve needs at least one key.
            // With the last key at 0.5, RepeatCount 1 and TimeScale 2, this gives 0.5*2/2 = 0.5 s.
            float duration = Curve.keys[Curve.keys.Length - 1].time;
            return duration * (RepeatCount + 1) / TimeScale;
        }
    } 

    public static OVRHapticsClip CreateOVRHapticsClipFromCurve(HapticCurve hapticCurve)
    {
        // Create a new OVRHapticsClip object with a desired length.
        // The length of the clip in samples.
        float duration = hapticCurve.TotalDuration;

        const int samplesPerSecond = 320;
        // At 320 samples per second, 0.5 s gives 160 samples. Fractions of a sample are cut off.
        var lengthInSamples = (int)(duration * samplesPerSecond);
        var buffer = new byte[lengthInSamples];
        
        // Fill in the buffer with our custom curve that represents the strumming motion,
        // mapped to [0,TotalDuration]
        float unit = duration / lengthInSamples;
        // A duration under one sample gives a zero-length buffer, so the loop does not run.
        for (int x = 0; x < lengthInSamples; x++)
        {
            // The curve is sampled from 0 up to last key times (RepeatCount+1), so the repeats
            // depend on the curve's wrap mode. The cosine adds OscillationsPerSecond cycles per
            // second.
            var yScale = (byte)Mathf.Clamp(hapticCurve.Curve.Evaluate(unit * x * hapticCurve.TimeScale) * 
                Mathf.Cos(x * Mathf.PI * 2 / samplesPerSecond * hapticCurve.OscillationsPerSecond) 
                * hapticCurve.IntensityScale, 0f, 255f);

            buffer[x] = yScale;
        }
        
        return new OVRHapticsClip(buffer, buffer.Length);
    }
}
