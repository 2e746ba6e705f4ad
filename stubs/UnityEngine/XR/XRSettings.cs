// Stands in for UnityEngine.XR.XRSettings: no headset is loaded; the settings keep what is set on them.
namespace UnityEngine.XR
{
	public static class XRSettings
	{
		public static bool enabled { get; set; }
		public static bool showDeviceView { get; set; } = true;
		public static float eyeTextureResolutionScale { get; set; } = 1f;
		public static bool isDeviceActive { get { return false; } }
		public static string loadedDeviceName { get { return ""; } }

		/// <summary>Loads nothing: there is no headset.</summary>
		public static void LoadDeviceByName(string deviceName)
		{
		}

		public static void LoadDeviceByName(string[] prioritizedDeviceNameList)
		{
		}
	}
}
