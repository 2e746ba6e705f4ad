// Stand-in for UnityEngine.ScreenCapture: saves the screen, which shows nothing here, as a blank PNG of the screen's size.
using System.IO;

namespace UnityEngine
{
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
			CaptureScreenshot(filename, 1);
		}

		/// <summary>
		/// A relative filename is taken from the working folder; superSize multiplies the size.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int scale = Mathf.Max(1, superSize);
			Texture2D screen = new Texture2D(Screen.width * scale, Screen.height * scale, TextureFormat.RGB24, false);
			File.WriteAllBytes(filename, screen.EncodeToPNG());
		}
	}
}
