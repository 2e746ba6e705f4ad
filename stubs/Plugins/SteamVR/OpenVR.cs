// Stand-in for SteamVR's OpenVR API (Valve.VR: OpenVR, CVRCompositor, CVROverlay): no headset is present; overlay and compositor calls are accepted and do nothing.
namespace Valve.VR
{
	public enum EVROverlayError
	{
		None = 0
	}

	public class CVRCompositor
	{
		public void FadeToColor(float fSeconds, float fRed, float fGreen, float fBlue, float fAlpha, bool bBackground)
		{
		}
	}

	public class CVROverlay
	{
		private ulong nextHandle = 1;

		public EVROverlayError CreateOverlay(string pchOverlayKey, string pchOverlayName, ref ulong pOverlayHandle)
		{
			pOverlayHandle = nextHandle++;
			return EVROverlayError.None;
		}

		public EVROverlayError ShowOverlay(ulong ulOverlayHandle)
		{
			return EVROverlayError.None;
		}
	}

	public class OpenVR
	{
		private static CVRCompositor compositor = new CVRCompositor();
		private static CVROverlay overlay = new CVROverlay();

		public static CVRCompositor Compositor
		{
			get { return compositor; }
		}

		public static CVROverlay Overlay
		{
			get { return overlay; }
		}
	}
}
