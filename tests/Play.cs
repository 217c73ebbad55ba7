/*
 * Plays the game as the console start does: starts it afresh (on a progress file of its own) and
 * feeds typed command lines through the start's own command handler. What the commands print and
 * what the game logs are kept for the assertions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityHost;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly string PrefsFile;
	public readonly StringBuilder Log = new StringBuilder();

	public Play() : this(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json")) { }

	// Starts the program on the given progress file, as a restart of the game would.
	public Play(string prefsFile)
	{
		PrefsFile = prefsFile;
		Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", prefsFile);
		Engine.Reset();
		Engine.Log = line => { lock (Log) Log.AppendLine(line); };
		Start.Run();
		Engine.Run(Commands.ReactSeconds);
	}

	// Runs the typed lines and returns what they printed.
	public string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			Commands.Run(line, output);
		return output.ToString();
	}

	// From the start through the intro and the warning to the Main Menu.
	public Play ToMainMenu()
	{
		Run("key Space", "wait 1", "tap", "wait 1");
		return this;
	}

	// From the Main Menu to the countdown of the first track of that kind (Circuit, Sprint) with the
	// free car.
	public Play ToRace(string kind)
	{
		Run("tap Single Player", "tap " + kind, "tap Race", "wait 1.5", "tap Select", "wait 1");
		return this;
	}

	// Drives as a player who reads the screen: gas held, tilted (> 0 steers left) toward a pickup
	// ahead within 25 m, else toward what the screen names after aim, until done holds or the time
	// is up. Each step calls watch, if given. Returns the last screen.
	public string Drive(string aim, float seconds, Func<string, bool> done, Action watch = null)
	{
		Run("touch 955 142 " + seconds.ToString(CultureInfo.InvariantCulture));
		string shown = "";
		for (float t = 0; t < seconds; t += 0.2f)
		{
			shown = Run("screen");
			if (done(shown))
				break;
			Match m = Regex.Match(shown, aim + @" (\d+) m, (\d+) deg (left|right)");
			Match pickup = Regex.Match(shown, @"pickup \w+( x\d+)? (\d+) m, (\d+) deg (left|right)");
			if (pickup.Success && int.Parse(pickup.Groups[2].Value) < 25 && int.Parse(pickup.Groups[3].Value) < 50)
				m = Regex.Match(pickup.Value, @"(\d+) m, (\d+) deg (left|right)");
			float angle = m.Success ? float.Parse(m.Groups[2].Value) * (m.Groups[3].Value == "left" ? 1 : -1) : 0;
			Run("tilt " + Mathf.Clamp(angle / 60, -0.45f, 0.45f).ToString(CultureInfo.InvariantCulture), "wait 0.1");
			watch?.Invoke();
		}
		return shown;
	}

	// Drives to the race's result panel.
	public string DriveToResult(float seconds, Action watch = null)
	{
		return Drive("Next waypoint:", seconds, s => s.Contains("Panel \"Game Over Menu"), watch);
	}

	public static Car Player()
	{
		return GameObject.Find("Car Player").GetComponent<Car>();
	}
}
