/*
 * Plays the game as the console start does: starts it afresh (on a progress file of its own) and
 * feeds typed command lines through the start's own command handler. What the commands print and
 * what the game logs are kept for the assertions.
 */
using System;
using System.IO;
using System.Text;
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
}
