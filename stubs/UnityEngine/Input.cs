// Stand-in for the engine's input (UnityEngine.Input): touches, accelerometer, buttons and the mouse button,
// as UnityHost.HostInput feeds them frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<string> down = new HashSet<string>();
		internal static Touch[] touchList = new Touch[0];
		internal static Vector3 accelerationValue = new Vector3(0f, 0f, -1f);
		internal static bool mouseHeld, mouseDown;

		public static Touch[] touches => (Touch[])touchList.Clone();
		public static int touchCount => touchList.Length;

		public static AccelerationEvent[] accelerationEvents =>
			new[] { new AccelerationEvent { acceleration = accelerationValue, deltaTime = Time.deltaTime } };

		/// <summary>
		/// Any button name is looked up here; Unity throws for a name not set up in the input
		/// manager.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool anyKeyDown => down.Count > 0 || mouseDown;

		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration { get; internal set; }
		public float deltaTime { get; internal set; }
	}
}
