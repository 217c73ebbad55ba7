// Stand-in for the engine's screen (UnityEngine.Screen): a landscape display, 1024x768
// fullscreen until the game saves another size or mode under the Screenmanager keys.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		static Screen() { Reset(); }

		// the size and mode saved under the Screenmanager keys
		internal static void Reset()
		{
			width = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1024);
			height = PlayerPrefs.GetInt("Screenmanager Resolution Height", 768);
			fullScreen = PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode", 1) == 1;
			showCursor = false;
			orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}
}
