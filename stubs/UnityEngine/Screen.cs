// Stands in for UnityEngine.Screen: the display. It is not drawn to; it keeps the size, mode and
// orientation set on it and gives them back (Headless.Reset restores the start-up orientation). As the
// engine does, the resolution and full-screen mode are kept in the player preferences, so they are
// there at the next start.
namespace UnityEngine
{
	public static class Screen
	{
		private static readonly Resolution[] available = new Resolution[]
		{
			new Resolution() { width = 1024, height = 768, refreshRate = 60 },
			new Resolution() { width = 1280, height = 720, refreshRate = 60 },
			new Resolution() { width = 1600, height = 900, refreshRate = 60 },
			new Resolution() { width = 1920, height = 1080, refreshRate = 60 }
		};

		private const string WidthKey = "Screen Width";
		private const string HeightKey = "Screen Height";
		private const string FullScreenKey = "Screen Full Screen";

		static Screen()
		{
			Restore();
			Headless.Resetting += Restore;
		}

		private static void Restore()
		{
			orientation = ScreenOrientation.LandscapeLeft;
			autorotateToPortrait = true;
			autorotateToLandscapeLeft = true;
			autorotateToLandscapeRight = true;
			sleepTimeout = SleepTimeout.SystemSetting;
		}

		public static int width { get { return PlayerPrefs.GetInt(WidthKey, 1920); } }
		public static int height { get { return PlayerPrefs.GetInt(HeightKey, 1080); } }
		public static bool fullScreen
		{
			get { return PlayerPrefs.GetInt(FullScreenKey, 0) == 1; }
			set { PlayerPrefs.SetInt(FullScreenKey, value ? 1 : 0); }
		}
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static int sleepTimeout { get; set; }

		public static Resolution[] resolutions
		{
			get { return (Resolution[])available.Clone(); }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			PlayerPrefs.SetInt(WidthKey, width);
			PlayerPrefs.SetInt(HeightKey, height);
			fullScreen = fullscreen;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString()
		{
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
		Landscape = 3
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
