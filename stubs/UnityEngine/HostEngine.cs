// Host side of the engine stand-in (not part of the engine's API): the start and the tests register and
// load scenes, tick frames and read the log through it. README.md lists it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
	public static class Engine
	{
		public static Action<string> Log = Console.WriteLine;

		// forget every object, scene, timer, coroutine and input; clock back to 0; PlayerPrefs re-read
		public static void Reset()
		{
			EngineLoop.Reset();
			Time.Reset();
			UnityEngine.Random.Reset();
			HostInput.Clear();
			PlayerPrefs.Reload();
			Screen.Reset();
			AudioListener.volume = 1f;
		}

		public static void RegisterScene(string name, Action build)
		{
			int i = EngineLoop.SceneIndex(name);
			var entry = new KeyValuePair<string, Action>(name, build);
			if (i >= 0) EngineLoop.scenes[i] = entry;
			else EngineLoop.scenes.Add(entry);
		}

		// loads the scene now (Application.LoadLevel waits for the end of the frame)
		public static void LoadScene(string name) { EngineLoop.LoadScene(name, false); }

		public static string LoadedScene => EngineLoop.loadedScene;

		public static void Frame() { EngineLoop.Frame(); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / 0.02);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		public static bool QuitRequested => EngineLoop.quitRequested;

		// every object of the scenes (active or not), prefabs left out
		public static IEnumerable<GameObject> AllObjects => EngineLoop.SceneObjects();

		// makes the object a prefab: outside the scene (no events, not found by Find*), only copied by Instantiate
		public static GameObject Prefab(GameObject prefab)
		{
			prefab.transform.parent = null;
			prefab.isAsset = true;
			EngineLoop.Refresh(prefab);
			return prefab;
		}
	}
}
