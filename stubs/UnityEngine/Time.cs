// Stand-in for the engine's clock (UnityEngine.Time): advanced by the frame loop in fixed 0.02 s frames.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue;
		internal static float delta;
		internal static bool inFixedStep;

		public static float time => (float)timeValue;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeValue = 0;
			delta = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
