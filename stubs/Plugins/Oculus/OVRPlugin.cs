// Stand-in for the Oculus OVRPlugin: no headset is present.
public static class OVRPlugin
{
	public enum SystemHeadset
	{
		None = 0,
		Rift_DK1 = 0x1000,
		Rift_DK2,
		Rift_CV1,
		Rift_CB,
		Rift_S,
		Oculus_Link_Quest,
		Placeholder_9 = 0x1008,
		Oculus_Quest = 8
	}

	public static bool occlusionMesh;

	public static SystemHeadset GetSystemHeadsetType()
	{
		return SystemHeadset.None;
	}
}
