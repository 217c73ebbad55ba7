// Stand-in for the engine's saved preferences (UnityEngine.PlayerPrefs): kept in a JSON file named by the
// environment variable GAME_PLAYERPREFS (default playerprefs.json in the current directory), written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath => Environment.GetEnvironmentVariable("GAME_PLAYERPREFS") is string p && p.Length > 0 ? p : "playerprefs.json";

		static Store Data
		{
			get
			{
				if (store == null) Reload();
				return store;
			}
		}

		internal static void Reload()
		{
			store = null;
			try
			{
				if (File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
			}
			catch (Exception e) { Debug.LogError("PlayerPrefs file " + FilePath + " unreadable: " + e.Message); }
			store = store ?? new Store();
		}

		static void Write()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		/// <summary>
		/// Each set rewrites the whole JSON file at once, while Unity keeps changes in memory and
		/// writes them to disk on Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Write(); }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Write(); }

		public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;

		public static void DeleteAll() { store = new Store(); Write(); }
		public static void Save() { Write(); }
	}
}
