// Stands in for UnityEngine.XR.XRSettings: the settings keep what is set on them; LoadDeviceByName makes the
// named device the loaded one at once ("" or "None" unloads it), and XR stays off until enabled is set.
namespace UnityEngine.XR
{
	public static class XRSettings
	{
		public static bool enabled { get; set; }
		public static bool showDeviceView { get; set; } = true;
		public static float eyeTextureResolutionScale { get; set; } = 1f;
		public static string loadedDeviceName { get; private set; } = "";

		public static void LoadDeviceByName(string deviceName)
		{
			loadedDeviceName = deviceName == null || deviceName == "None" ? "" : deviceName;
		}

		public static void LoadDeviceByName(string[] prioritizedDeviceNameList)
		{
			LoadDeviceByName(prioritizedDeviceNameList.Length > 0 ? prioritizedDeviceNameList[0] : "");
		}
	}
}
