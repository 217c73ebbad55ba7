// Stand-in for the engine's application control (UnityEngine.Application): scene loads, quit, URLs, platform.
namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { EngineLoop.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { EngineLoop.QueueLoad(name, true); }

		public static void Quit() { EngineLoop.Quit(); }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		// Nothing is drawn, so there is no picture to save: the call is logged.
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot " + filename); }

		public static bool isEditor => false;
		public static RuntimePlatform platform => RuntimePlatform.IPhonePlayer;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}
}
