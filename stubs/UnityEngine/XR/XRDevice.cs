// Stands in for UnityEngine.XR.XRDevice: no headset is present until a test connects one (SetPresent);
// Headless.Reset does not unplug it, a test that connects one disconnects it again.
namespace UnityEngine.XR
{
	public static class XRDevice
	{
		public static bool isPresent { get; private set; }
		public static string model { get { return ""; } }

		/// <summary>Stand-in only: connects (true) or disconnects the headset.</summary>
		public static void SetPresent(bool present)
		{
			isPresent = present;
		}
	}
}
