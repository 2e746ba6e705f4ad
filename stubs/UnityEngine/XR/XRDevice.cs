// Stands in for UnityEngine.XR.XRDevice: no headset is present.
namespace UnityEngine.XR
{
	public static class XRDevice
	{
		public static bool isPresent { get { return false; } }
		public static string model { get { return ""; } }
	}
}
