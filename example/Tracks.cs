/*
 * The TrackDatabase of the Game scene: four circuit cups and four sprint cups of four tracks each
 * (the menus number a track cup*4 + race + 1 and sell cups 1 to 3), the free-drive and credits
 * tracks, unlock prices and minWinRank per difficulty. A track's layout is read from
 * Data/Tracks/<name>.txt (the format TrackManager.LoadTrackInternal reads and ProcessSubObj
 * writes); a track without a file has no layout.
 */
using System;
using System.IO;

public static class Tracks
{
	public static readonly string[] CupNames = { "Copper", "Bronze", "Silver", "Gold" };

	static readonly string[] CircuitNames = {
		"Garden Loop", "Patio Ring", "Driveway Dash", "Lawn Circuit",
		"Garage Run", "Pool Side", "Shed Bend", "Fence Line",
		"Rooftop Ring", "Chimney Curve", "Gutter Track", "Skylight Loop",
		"Street Corner", "Market Square", "Harbour Ring", "Town Hall" };

	static readonly string[] SprintNames = {
		"Hedge Sprint", "Flowerbed Run", "Gravel Path", "Sandbox Dash",
		"Porch Sprint", "Garden Gate", "Hose Alley", "Compost Climb",
		"Attic Dash", "Balcony Run", "Antenna Sprint", "Roof Ridge",
		"Bridge Sprint", "Canal Run", "Station Dash", "Old Town Sprint" };

	// Races to win a cup's track: top 3 on easy and medium, top 2 on hard, first on ultra.
	static readonly int[] MinWinRank = { 3, 3, 2, 1 };

	public const string FreedriveName = "Free Drive";
	public const string CreditsName = "Credits";

	public static string Folder = Path.Combine(AppContext.BaseDirectory, "Data", "Tracks");

	public static void Build(TrackDatabase db)
	{
		db.cupRaces = Cups(CircuitNames);
		db.sprintTracks = Cups(SprintNames);
		db.freedriveTrack = Read(FreedriveName);
		db.creditsTrack = Read(CreditsName);
		db.foxhoundTrack = string.Empty;
	}

	static Cup[] Cups(string[] names)
	{
		Cup[] cups = new Cup[CupNames.Length];
		for (int c = 0; c < cups.Length; c++)
		{
			Cup cup = new Cup();
			cup.name = CupNames[c];
			cup.unlocked = new bool[Common.DIFFICULTY_SIZE];
			cup.unlocked[0] = c == 0;
			cup.minWinRank = (int[])MinWinRank.Clone();
			cup.overviewDisplayText = new string[Common.DIFFICULTY_SIZE];
			cup.cupTracks = new Track[4];
			for (int t = 0; t < 4; t++)
			{
				Track track = new Track();
				track.name = names[c * 4 + t];
				track.trackData = Read(track.name);
				track.unlocked = new bool[Common.DIFFICULTY_SIZE];
				track.unlocked[0] = c == 0 && t == 0;
				track.won = new bool[Common.DIFFICULTY_SIZE];
				track.bestLapTime = new float[Common.DIFFICULTY_SIZE];
				track.bestRaceTime = new float[Common.DIFFICULTY_SIZE];
				track.unlockPrice = new int[Common.DIFFICULTY_SIZE];
				for (int d = 0; d < Common.DIFFICULTY_SIZE; d++)
					track.unlockPrice[d] = 20000 * (c * 4 + t + 1) * (d + 1);
				cup.cupTracks[t] = track;
			}
			cups[c] = cup;
		}
		return cups;
	}

	public static string Read(string name)
	{
		string file = Path.Combine(Folder, name + ".txt");
		return File.Exists(file) ? File.ReadAllText(file).Replace("\r", string.Empty) : string.Empty;
	}
}
