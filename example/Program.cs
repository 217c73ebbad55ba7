/*
 * The console start: boots the scenes, loads the intro and turns the typed commands (one a line
 * from standard input) into the player's input. The game's log lines go to the console as they
 * come.
 */
using System;
using UnityEngine;
using UnityHost;

public static class Program
{
	public static void Main(string[] args)
	{
		Start.Run();
		Engine.Run(Commands.ReactSeconds);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Commands.Run(line, Console.Out))
				break;
		}
		// the end of the input closes the game as closing the app does
		Application.Quit();
	}
}
