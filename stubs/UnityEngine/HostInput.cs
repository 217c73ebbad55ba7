// Host side of the engine stand-in's input (not part of the engine's API): keys, touches and tilt for the
// next frames, turned into UnityEngine.Input's state at the start of each frame. README.md lists it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
	public static class HostInput
	{
		class Finger
		{
			public int id, framesHeld, frames;
			public Vector2 position;
			public bool ended;
		}

		static readonly List<string> pendingKeys = new List<string>();
		static readonly List<Finger> fingers = new List<Finger>();

		// that key (or button of that name) is down for the next frame
		public static void Key(string name) { pendingKeys.Add(name); }

		// a finger at screen pixel (x, y), origin bottom left, held that long
		public static void Touch(float x, float y, float seconds)
		{
			int id = 0;
			while (fingers.Exists(f => f.id == id)) id++;
			fingers.Add(new Finger { id = id, position = new Vector2(x, y), frames = Math.Max(1, (int)Math.Round(seconds / 0.02)) });
		}

		// the device's tilt: the game steers from the accelerometer's y axis (landscape), so that is what it sets
		public static void Tilt(float x) { Input.accelerationValue = new Vector3(0f, x, -1f); }

		public static void Clear()
		{
			pendingKeys.Clear();
			fingers.Clear();
			Input.down.Clear();
			Input.touchList = new UnityEngine.Touch[0];
			Input.accelerationValue = new Vector3(0f, 0f, -1f);
			Input.mouseHeld = Input.mouseDown = false;
		}

		internal static void BeginFrame()
		{
			Input.down.Clear();
			Input.down.UnionWith(pendingKeys);
			pendingKeys.Clear();

			var touches = new List<UnityEngine.Touch>();
			bool began = false, held = false;
			foreach (var f in fingers.ToArray())
			{
				TouchPhase phase;
				if (f.ended) { fingers.Remove(f); continue; }
				if (f.framesHeld == 0) phase = TouchPhase.Began;
				else if (f.framesHeld < f.frames) phase = TouchPhase.Stationary;
				else { phase = TouchPhase.Ended; f.ended = true; }
				f.framesHeld++;
				began |= phase == TouchPhase.Began;
				held |= phase != TouchPhase.Ended;
				touches.Add(new UnityEngine.Touch { fingerId = f.id, position = f.position, deltaTime = 0.02f, tapCount = 1, phase = phase });
			}
			Input.touchList = touches.ToArray();
			Input.mouseDown = began;
			Input.mouseHeld = held;
		}
	}
}
