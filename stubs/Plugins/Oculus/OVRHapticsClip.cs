// Stand-in for the Oculus OVRHapticsClip: a buffer of haptic samples.
public class OVRHapticsClip
{
	public int Count { get; private set; }
	public int Capacity { get; private set; }
	public byte[] Samples { get; private set; }

	public OVRHapticsClip(byte[] samples, int samplesCount)
	{
		Samples = samples;
		Capacity = samples.Length;
		Count = samplesCount;
	}
}
