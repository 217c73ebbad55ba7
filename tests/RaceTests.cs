/*
 * Circuit and sprint races driven to their end through the start's
 * typed commands (the pedal touched, the device tilted by what the screen shows), the pause panel,
 * and TrackManager's load and save of track data; the rules the races rest on (ranking, lap
 * counting and the result's cash) are watched in the first circuit race.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RaceTests
{
	static Car[] Cars()
	{
		return GameObject.FindGameObjectsWithTag("Car").Select(go => go.GetComponent<Car>()).ToArray();
	}

	// Collects the countdown the screen shows until Go; returns the last screen.
	static string Countdown(Play p, List<string> seen)
	{
		string shown = "";
		for (int i = 0; i < 50 && !seen.Contains("Go"); i++)
		{
			shown = p.Run("wait 0.2", "screen");
			Match m = Regex.Match(shown, @"Countdown: (\w+)");
			if (m.Success && !seen.Contains(m.Groups[1].Value))
				seen.Add(m.Groups[1].Value);
		}
		return shown;
	}

	static long Cash(string shown, string line)
	{
		Match m = Regex.Match(shown, "text " + Regex.Escape(line.TrimEnd()) + @"\s+text \$([\d,]+)");
		Assert.True(m.Success, line + " not in " + shown);
		return long.Parse(m.Groups[1].Value.Replace(",", ""));
	}

	// The first circuit track with the free car: a field of four AI cars on easy, the
	// countdown, the HUD; driven to the end (its ranking and laps watched on the way), the result
	// panel and its cash; the AI cars race on to the finish; Menu goes back to the circuit menu;
	// cash, records, stats and the win come back after a restart.
	[Fact]
	public void CircuitRaceIsDrivenToItsResultAndSaved()
	{
		Play p = new Play().ToMainMenu().ToRace("Circuit");
		List<string> countdown = new List<string>();
		string shown = Countdown(p, countdown);
		Assert.Equal(new[] { "3", "2", "1", "Go" }, countdown);
		Assert.Contains("Circuit race, Easy, 5 cars. HUD: 5th | Lap 1/3 | Time", shown);
		Assert.Contains("| $0 | Missiles 0 | Mines 0", shown);
		Assert.All(Cars().Where(c => !c.humanCar), c => Assert.True(c.GetAIComponent().superEasyMode));

		RankingWatch ranking = new RankingWatch(p);
		LapWatch laps = new LapWatch();
		shown = p.DriveToResult(120, () => { ranking.Check(); laps.Check(); });
		Assert.Contains("Panel \"Game Over Menu Circuit\"", shown);
		Car player = Play.Player();
		int place = player.ranking;
		Assert.True(ranking.checks > 100);
		Assert.Equal(1 + Cars().Count(c => c != player && c.raceFinished && c.lapPointsCompare > player.lapPointsCompare), place);
		Assert.Equal(3, player.lap);
		Assert.Equal(4, laps.near);
		Assert.Contains(place == 1 ? "text Race Over - You Won!" : "text Race Over - Place " + place, shown);
		Assert.Contains("x Best Lap Time:", shown);
		long total = ResultCash(shown, player);
		Assert.Equal(total, GameManager.GetInstance().GetPlayerCash());
		Assert.Equal(place <= 3, shown.Contains("text You have beaten this track!"));
		float best = TrackManager.GetInstance().GetTrackDatabase().cupRaces[0].cupTracks[0].bestRaceTime[0];

		p.Run("wait 40");
		Assert.All(Cars(), c => Assert.True(c.raceFinished && c.lap == 3));
		shown = p.Run("tap Menu", "wait 1", "screen");
		Assert.Contains("Panel \"Circuit Race Menu\"", shown);
		Assert.Contains("text Best Race: " + Common.GetTimeFormattedFixedFragments(best), shown);
		Assert.Empty(Cars());

		new Play(p.PrefsFile).ToMainMenu();
		Track track = TrackManager.GetInstance().GetTrackDatabase().cupRaces[0].cupTracks[0];
		Assert.Equal(total, GameManager.GetInstance().GetPlayerCash());
		Assert.Equal(best, track.bestRaceTime[0], 2);
		Assert.True(track.bestLapTime[0] > 0);
		Assert.Equal(place <= 3, track.won[0]);
		Assert.Equal(1, PersistenceManager.GetInstance().stats_racesDriven);
	}

	// The first sprint track: one lap to the finish waypoint, the sprint result panel;
	// Restart starts the race again; after it Menu goes back to the sprint menu, where the faster
	// lap driven shows as the track's best lap.
	[Fact]
	public void SprintRaceEndsAtTheFinishWaypointAndRestarts()
	{
		Play p = new Play().ToMainMenu().ToRace("Sprint");
		string shown = Countdown(p, new List<string>());
		Assert.Contains("Sprint race, Easy, 5 cars. HUD: 5th | Lap 1/1 |", shown);
		shown = p.DriveToResult(90);
		Assert.Contains("Panel \"Game Over Menu Sprint\"", shown);
		Assert.Contains("Lap 1/1", shown);
		Assert.DoesNotContain("Best Lap", shown);
		Assert.True(Play.Player().raceFinished && Play.Player().currentWaypoint == null);
		float lap = Play.Player().GetRaceTime();
		Assert.Equal(Cash(shown, "Total Cash Won:"), GameManager.GetInstance().GetPlayerCash());

		shown = p.Run("tap Restart", "wait 2", "screen");
		Assert.DoesNotContain("Game Over", shown);
		Assert.Contains("Sprint race, Easy, 5 cars. HUD: 5th | Lap 1/1 | Time -:--", shown);
		Assert.False(Play.Player().raceFinished);
		Assert.Contains("Panel \"Game Over Menu Sprint\"", p.DriveToResult(90));
		lap = Mathf.Min(lap, Play.Player().GetRaceTime());
		shown = p.Run("tap Menu", "wait 2", "screen");
		Assert.Contains("Panel \"Sprint Race Menu\"", shown);
		Assert.Contains("text Best Lap: " + Common.GetTimeStringFormatted(lap), shown);
	}

	// Winning the last unwon track of a cup moves the menu on to the next cup, or (the last cup)
	// to the next difficulty; the race record still goes to the track and difficulty driven. Three
	// cars, so every finish wins.
	[Fact]
	public void WinningACupKeepsTheRecordOnTheTrackDriven()
	{
		Play p = new Play().ToMainMenu();
		StoreManager.GetInstance().coins = 100;
		p.Run("tap Options", "tap Game", "tap Less Cars", "tap Less Cars", "tap Back", "tap Back", "tap Store", "tap Buy (Sprint Gold Tracks)", "wait 1.5", "tap Back");
		TrackDatabase db = TrackManager.GetInstance().GetTrackDatabase();
		for (int t = 1; t < 4; t++)
			db.cupRaces[0].cupTracks[t].won[0] = db.sprintTracks[3].cupTracks[t].won[0] = true;
		db.sprintTracks[3].cupTracks[0].unlocked[0] = true;

		p.ToRace("Circuit");
		Assert.Contains("text You have beaten this track!", p.DriveToResult(120));
		Assert.Equal(Play.Player().GetRaceTime(), db.cupRaces[0].cupTracks[0].bestRaceTime[0], 2);
		Assert.Equal(0, db.cupRaces[1].cupTracks[0].bestRaceTime[0]);

		p.Run("tap Menu", "wait 2", "tap Back", "tap Sprint", "tap Next Cup", "tap Next Cup", "tap Next Cup", "tap Race (Track 1)", "wait 1.5", "tap Select", "wait 1");
		Assert.Contains("Now try in", p.DriveToResult(90));
		Assert.Equal(Play.Player().GetRaceTime(), db.sprintTracks[3].cupTracks[0].bestRaceTime[0], 2);
		Assert.Equal(0, db.sprintTracks[3].cupTracks[0].bestRaceTime[1]);
	}

	// The menu button during a race brings in the Game Pause panel and stops the time; Help
	// and back, Resume, Restart (a new countdown) and Abort (back to the circuit menu).
	[Fact]
	public void PauseStopsTheRaceAndResumesRestartsOrAborts()
	{
		Play p = new Play().ToMainMenu().ToRace("Circuit");
		Countdown(p, new List<string>());
		p.Run("touch 955 142 2", "wait 2", "touch 214 66 0.1", "wait 0.3");
		float paused = Time.time;
		string shown = p.Run("wait 2", "screen");
		Assert.Equal(paused, Time.time);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Panel \"Game Pause\":\n  button Help\n  button Resume\n  button Restart\n  button Abort", shown.Replace("\r", ""));
		Assert.Contains("Panel \"Help Menu\"", p.Run("tap Help", "screen"));
		Assert.Contains("Panel \"Game Pause\"", p.Run("tap Back", "screen"));

		shown = p.Run("tap Resume", "wait 1", "screen");
		Assert.Contains("No menu panel shown.", shown);
		Assert.True(Time.time > paused + 0.9f);

		p.Run("touch 214 66 0.1", "wait 0.3", "tap Restart", "wait 1");
		Assert.Equal(1, Time.timeScale);
		List<string> countdown = new List<string>();
		shown = Countdown(p, countdown);
		Assert.Equal(new[] { "3", "2", "1", "Go" }, countdown);
		Assert.Contains("HUD: 5th | Lap 1/3", shown);

		shown = p.Run("touch 214 66 0.1", "wait 0.3", "tap Abort", "wait 1.5", "screen");
		Assert.Contains("Panel \"Circuit Race Menu\"", shown);
		Assert.Empty(Cars());
		Assert.Equal(2, PersistenceManager.GetInstance().stats_racesDriven);
	}

	// Ranking: at each refresh the places are 1 to 5, a car a waypoint or more further along is
	// ahead, finished cars are ahead of the others in the order they finished, and the HUD shows
	// the player's place.
	class RankingWatch
	{
		static readonly FieldInfo RefreshTime = typeof(GameManager).GetField("refreshCounterTime", BindingFlags.NonPublic | BindingFlags.Instance);
		readonly Play p;
		public int checks;

		public RankingWatch(Play p) { this.p = p; }

		public void Check()
		{
			// frame by frame until the GameManager has just refreshed the ranking
			object next = RefreshTime.GetValue(GameManager.GetInstance());
			for (int i = 0; i < 10 && RefreshTime.GetValue(GameManager.GetInstance()).Equals(next); i++)
				p.Run("wait 0.02");
			if (GameManager.GetInstance().GetRaceState() != RaceState.STARTED)
				return;
			Car[] cars = Cars();
			Assert.Equal(Enumerable.Range(1, 5), cars.Select(c => c.ranking).OrderBy(r => r));
			foreach (Car a in cars)
				foreach (Car b in cars)
					if (a.raceFinished != b.raceFinished ? a.raceFinished : a.lapPointsCompare > b.lapPointsCompare + (a.raceFinished ? 0 : 1000))
						Assert.True(a.ranking < b.ranking, a.name + " ahead of " + b.name);
			RankingDisplayManager hud = RankingDisplayManager.GetInstance();
			Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "5th" }[Play.Player().ranking - 1], hud.rankingDigit.Text);
			checks++;
		}
	}

	// Laps: the grid stands behind the start line, so its first pass starts lap 1; each further
	// pass (reaching the line, or within 3 m of the gate's centre) starts the next lap (HUD and lap
	// time), and the pass after the third lap finishes.
	class LapWatch
	{
		readonly Transform start = WaypointManager.GetInstance().GetStartWaypoint().transform;
		int over;
		public int near;
		float before = -10, lapStart;

		public void Check()
		{
			Car car = Play.Player();
			Vector3 d = car.transform.position - start.position;
			float along = Vector3.Dot(d, start.forward);
			if (Mathf.Abs(Vector3.Dot(d, start.right)) < 10)
			{
				over += before < 0 && along >= 0 ? 1 : 0;
				near += before < -3 && along >= -3 ? 1 : 0;
			}
			before = along;
			if (car.raceFinished)
				return;
			Assert.InRange(car.lap, Math.Max(1, over), Math.Max(1, near));
			Assert.Equal(car.lap + "/3", LapsDisplayManager.GetInstance().lapsDigits.Text);
			if (car.lapTime != lapStart)
			{
				Assert.True(car.lap == 1 || Time.time - car.lapTime < 0.3f);
				lapStart = car.lapTime;
			}
		}
	}

	// Result cash of a first race on the track: the place pays (minWinRank + 1 - place) x $10,000
	// within minWinRank, else nothing; the new best race time pays $10,000; the total is the sum of
	// its lines. Returns the total.
	static long ResultCash(string shown, Car player)
	{
		int place = player.ranking;
		long placeCash = Cash(shown, place <= 3 ? new[] { "Gold", "Silver", "Bronze" }[place - 1] + " Cash for Place " + place + ":" : "No Cash for Place " + place + ":");
		Assert.Equal(place <= 3 ? (4 - place) * 10000 : 0, placeCash);
		long raceCash = Cash(shown, "Best Race Time: " + Common.GetTimeStringFormatted(player.GetRaceTime()));
		Assert.Equal(10000, raceCash);
		long lines = placeCash + raceCash + Cash(shown, "Crash Cash:") + Cash(shown, "Explosion Cash:")
			+ Cash(shown, player.GetBestLaps() + "x Best Lap Time:") + Cash(shown, player.GetAirtime() + " sec. Airtime:");
		long total = Cash(shown, "Total Cash Won:");
		Assert.Equal(lines, total);
		return total;
	}

	// Each track's data, loaded by TrackManager and saved again, is the same text (also the
	// free drive's, with its teleporter exits); its waypoints are chained from the start (round to the start on a circuit, to the finish on a
	// sprint) and each checkpoint has its poles.
	[Fact]
	public void TrackDataLoadsAndSavesBackTheSameLayout()
	{
		Play p = new Play().ToMainMenu();
		TrackManager tm = TrackManager.GetInstance();
		TrackDatabase db = tm.GetTrackDatabase();
		string first = db.cupRaces[0].cupTracks[0].trackData;
		foreach (Cup[] cups in new[] { db.cupRaces, db.sprintTracks })
			foreach (Track track in cups.SelectMany(c => c.cupTracks))
			{
				string data = track.trackData;
				tm.LoadTrackInternal(data, true);
				tm.SaveTrack(0, 0);
				Assert.Equal(data, db.cupRaces[0].cupTracks[0].trackData);

				GameObject[] all = GameObject.FindGameObjectsWithTag("Waypoint");
				Waypoint start = (Waypoint)WaypointManager.GetInstance().GetStartWaypoint().GetComponent(typeof(Waypoint));
				List<Waypoint> chain = new List<Waypoint> { start };
				for (Waypoint w = start.nextWaypoint; w != null && w != start; w = w.nextWaypoint)
					chain.Add(w);
				Assert.Equal(all.Length, chain.Count);
				Assert.Equal(cups == db.sprintTracks, chain.Last().finishWaypoint);
				Assert.Equal(cups == db.cupRaces, chain.Last().nextWaypoint == start);
				int checkpoints = chain.Count(w => w.isCheckpoint);
				GameObject[] poles = GameObject.FindGameObjectsWithTag("Checkpoint Pole");
				Assert.Equal(checkpoints, poles.Length);
				foreach (Waypoint w in chain.Where(w => w.isCheckpoint))
					Assert.Contains(poles, pole => Vector3.Distance(pole.transform.position, w.transform.position) < 0.01f && pole.transform.childCount == 6);
				tm.PurgeTrack();
				p.Run("wait 0.1");
			}
		db.cupRaces[0].cupTracks[0].trackData = first;

		string free = db.freedriveTrack;
		tm.LoadFreedrive();
		tm.SaveFreedrive();
		Assert.Equal(free, db.freedriveTrack);
		Assert.Equal(4, GameManager.GetInstance().teleportExits.Length);
	}
}
