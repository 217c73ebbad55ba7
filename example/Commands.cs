/*
 * The typed commands of the console start, one a line, turned into the player's input through the
 * host API of the engine and EZ GUI stand-ins. The program feeds standard input through Run, and
 * tests feed the same lines. After each input command the game runs ReactSeconds so it reacts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityHost;
using EZGUIHost;

public static class Commands
{
	/// <summary>
	/// Seconds the engine runs at the end of Run for every verb that breaks out of the switch, and
	/// the touch length when a touch line gives no SECONDS.
	/// </summary>
	public static float ReactSeconds = 0.1f;
	public const string Help = "screen, tap BUTTON, slide SLIDER VALUE, type FIELD TEXT, touch X Y [SECONDS], tilt VALUE, key NAME, gui BUTTON, guislide INDEX VALUE, wait SECONDS, quit";

	// Runs one command line; false when the game ends (quit typed or Application.Quit called).
	public static bool Run(string line, TextWriter output)
	{
		// Blank lines and lines starting with # do nothing and run no engine time, but still
		// report whether a quit is pending.
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return !Engine.QuitRequested;
		// The verb is everything before the first space, lowercased so "TAP" also works; rest is
		// what follows, trimmed, or empty when there is no space. Example: "Slide  Volume 0.5"
		// gives verb "slide" and rest "Volume 0.5".
		int space = line.IndexOf(' ');
		string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		float[] numbers;
		switch (verb)
		{
			// Returns at once, without running any engine time after the quit.
			case "quit":
				Application.Quit();
				return false;
			case "screen":
				Screen(output);
				return !Engine.QuitRequested;
			// Wait runs the engine for exactly the given seconds instead of ReactSeconds. Screen
			// also returns early, so it never advances the game.
			case "wait":
				if (!Numbers(rest, 1, 1, out numbers)) { output.WriteLine("Usage: wait SECONDS"); break; }
				Engine.Run(numbers[0]);
				return !Engine.QuitRequested;
			case "tap":
				if (!Tap(rest, output)) return !Engine.QuitRequested;
				break;
			case "slide":
				if (!Slide(rest, output)) return !Engine.QuitRequested;
				break;
			case "type":
				if (!Type(rest, output)) return !Engine.QuitRequested;
				break;
			// Two or three numbers: "touch 100 200" holds for ReactSeconds, and "touch 100 200
			// 1.5" holds for 1.5 seconds.
			case "touch":
				if (!Numbers(rest, 2, 3, out numbers)) { output.WriteLine("Usage: touch X Y [SECONDS]"); break; }
				HostInput.Touch(numbers[0], numbers[1], numbers.Length > 2 ? numbers[2] : ReactSeconds);
				break;
			case "tilt":
				if (!Numbers(rest, 1, 1, out numbers)) { output.WriteLine("Usage: tilt VALUE"); break; }
				HostInput.Tilt(numbers[0]);
				break;
			case "gui":
				HostGui.Click(rest);
				break;
			case "guislide":
				if (!Numbers(rest, 2, 2, out numbers)) { output.WriteLine("Usage: guislide INDEX VALUE"); break; }
				// The cast truncates the index, so "guislide 1.9 0.3" uses control 1.
				HostGui.Slide((int)numbers[0], numbers[1]);
				break;
			case "key":
				if (rest.Length == 0) { output.WriteLine("Usage: key NAME"); break; }
				HostInput.Key(rest);
				break;
			// An unknown verb prints the command list and runs no engine time.
			default:
				output.WriteLine("Unknown command \"" + verb + "\". Commands: " + Help);
				return !Engine.QuitRequested;
		}
		// Reached by every verb that breaks out of the switch, including those that only printed a
		// usage line, so each of them advances the game by ReactSeconds.
		Engine.Run(ReactSeconds);
		return !Engine.QuitRequested;
	}

	/// <summary>
	/// Splits on spaces and tabs with empty parts dropped, then fails when the count lies outside
	/// min..max or any part is not a float in the invariant culture ("0.5" parses, "0,5" does not).
	/// values is allocated first so the out parameter is set on every path.
	/// </summary>
	static bool Numbers(string text, int min, int max, out float[] values)
	{
		string[] parts = text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		values = new float[parts.Length];
		if (parts.Length < min || parts.Length > max)
			return false;
		for (int i = 0; i < parts.Length; i++)
			if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
				return false;
		return true;
	}

	/// <summary>
	/// True in every scene other than intro and warning, the game scene included.
	/// </summary>
	static bool InMenus()
	{
		return Engine.LoadedScene != Start.IntroScene && Engine.LoadedScene != Start.WarningScene;
	}

	// ---- what is on the screen ----

	public static void Screen(TextWriter output)
	{
		if (Engine.LoadedScene == Start.IntroScene)
		{
			output.WriteLine("Intro scene (any key skips the intro).");
			return;
		}
		if (Engine.LoadedScene == Start.WarningScene)
		{
			output.WriteLine("Warning scene (a tap or 20 seconds go on to the game).");
			return;
		}
		// Counts the listed panels so that an empty menu still prints a line.
		int shown = 0;
		foreach (UIPanel panel in Ui.ShownPanels)
		{
			shown++;
			output.WriteLine("Panel \"" + panel.name + "\":");
			foreach (string line in Ui.Describe(panel))
				output.WriteLine("  " + line);
		}
		if (shown == 0)
			output.WriteLine("No menu panel shown.");
		// HUD and weapon lines only in the game scene once it is built; Hud.Describe itself prints
		// nothing outside a race.
		if (GameScene.Current != null && Engine.LoadedScene == Start.GameSceneName)
		{
			Hud.Describe(GameScene.Current, output);
			WeaponPrefabs.Describe(output);
		}
		foreach (string drawn in HostGui.Drawn)
			output.WriteLine("GUI " + drawn);
	}

	/// <summary>
	/// Runs of whitespace collapse to one space and the ends are trimmed before an ordinal
	/// case-insensitive compare, so "Main  Menu " equals "main menu".
	/// </summary>
	static bool Same(string a, string b)
	{
		return string.Equals(Regex.Replace(a, @"\s+", " ").Trim(), Regex.Replace(b, @"\s+", " ").Trim(), StringComparison.OrdinalIgnoreCase);
	}

	// The shown control of that kind whose label or object name is the given name; else says so
	// and lists the candidates.
	static GameObject Find(string name, Predicate<GameObject> kind, string what, TextWriter output)
	{
		// Candidates are collected across all shown panels in panel order, and the first one whose
		// label or object name matches wins.
		List<GameObject> candidates = new List<GameObject>();
		foreach (UIPanel panel in Ui.ShownPanels)
			foreach (GameObject go in Ui.Controls(panel))
				if (kind(go))
					candidates.Add(go);
		foreach (GameObject go in candidates)
			if (Same(Ui.Label(go), name) || Same(go.name, name))
				return go;
		// The miss message lists the candidates' labels, not their object names.
		List<string> labels = candidates.ConvertAll(go => "\"" + Ui.Label(go) + "\"");
		output.WriteLine("No " + what + " \"" + name + "\" on the screen. " + (labels.Count == 0 ? "There is none." : "Candidates: " + string.Join(", ", labels)));
		return null;
	}

	// ---- input ----

	static bool Tap(string name, TextWriter output)
	{
		// In the intro and warning scenes the name is ignored and the centre of a 1024x768 screen
		// is touched for 0.05 seconds.
		if (!InMenus())
		{
			HostInput.Touch(512, 384, 0.05f);
			return true;
		}
		// A button here is any control that has neither a slider nor a text field.
		GameObject control = Find(name, go => go.GetComponent(typeof(UISlider)) == null && go.GetComponent(typeof(UITextField)) == null, "button", output);
		if (control == null)
			return false;
		// A locked control still returns true, so Run goes on to advance the game.
		if (!Ui.Tap(control))
			output.WriteLine("\"" + name + "\" does not react (input locked).");
		return true;
	}

	static bool Slide(string rest, TextWriter output)
	{
		// The value is the last space-separated word and the slider name is everything before it:
		// "Music Volume 0.8" gives "Music Volume" and 0.8.
		int space = rest.LastIndexOf(' ');
		float value;
		if (space < 0 || !float.TryParse(rest.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			output.WriteLine("Usage: slide SLIDER VALUE");
			return false;
		}
		GameObject slider = Find(rest.Substring(0, space).Trim(), go => go.GetComponent(typeof(UISlider)) != null, "slider", output);
		if (slider == null)
			return false;
		Ui.Slide((UISlider)slider.GetComponent(typeof(UISlider)), value);
		return true;
	}

	// The field is the longest leading part of the line that names a shown field; the rest is the text.
	static bool Type(string rest, TextWriter output)
	{
		// The longest label or object name wins, followed by a space or forming the whole line;
		// fields "Name" and "Name Tag" with rest "Name Tag Bob" pick "Name Tag". Unlike Same,
		// whitespace inside names is not collapsed.
		GameObject best = null;
		string bestName = string.Empty;
		foreach (UIPanel panel in Ui.ShownPanels)
			foreach (GameObject go in Ui.Controls(panel))
				if (go.GetComponent(typeof(UITextField)) != null)
					foreach (string name in new string[] { Ui.Label(go), go.name })
						if (name.Length > bestName.Length && (rest.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase) || string.Equals(rest, name, StringComparison.OrdinalIgnoreCase)))
						{
							best = go;
							bestName = name;
						}
		if (best == null)
		{
			// Called only for its message, with the first word as the name.
			Find(rest.Split(' ')[0], go => go.GetComponent(typeof(UITextField)) != null, "field", output);
			return false;
		}
		// The text is what follows the matched name, trimmed, and is empty when the line was just
		// the name.
		Ui.Type((UITextField)best.GetComponent(typeof(UITextField)), rest.Substring(bestName.Length).Trim());
		return true;
	}
}
