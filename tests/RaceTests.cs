/*
 * Jobs 6, 7, 8 and 30 of JOBS.md: circuit and sprint races driven to their end through the start's
 * typed commands (the pedal touched, the device tilted by what the screen shows), the pause panel,
 * and TrackManager's load and save of track data; then the rules the races rest on: ranking, lap
 * counting and the result's cash.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RaceTests
{
	// From the Main Menu to the countdown of the first circuit (or sprint) track with the free car.
	static Play ToRace(string kind)
	{
		Play p = new Play().ToMainMenu();
		p.Run("tap Single Player", "tap " + kind, "tap Race", "wait 1.5", "tap Select", "wait 1");
		return p;
	}

	// Drives as a player who reads the screen: holds the gas pedal and tilts toward the next
	// waypoint the screen names (tilt > 0 steers left) until a result panel shows or the time is up.
	// Each step calls watch, if given. Returns the last screen.
	static string Drive(Play p, float seconds, Action watch = null)
	{
		p.Run("touch 955 142 " + seconds.ToString(CultureInfo.InvariantCulture));
		string shown = "";
		for (float t = 0; t < seconds; t += 0.2f)
		{
			shown = p.Run("screen");
			if (shown.Contains("Panel \"Game Over Menu"))
				break;
			Match m = Regex.Match(shown, @"Next waypoint: \d+ m, (\d+) deg (left|right)");
			float angle = m.Success ? float.Parse(m.Groups[1].Value) * (m.Groups[2].Value == "left" ? 1 : -1) : 0;
			p.Run("tilt " + Mathf.Clamp(angle / 60, -0.45f, 0.45f).ToString(CultureInfo.InvariantCulture), "wait 0.1");
			watch?.Invoke();
		}
		return shown;
	}

	static Car[] Cars()
	{
		return GameObject.FindGameObjectsWithTag("Car").Select(go => go.GetComponent<Car>()).ToArray();
	}

	static Car Player()
	{
		return GameObject.Find("Car Player").GetComponent<Car>();
	}

	// Job 30: each track's data, loaded by TrackManager and saved again, is the same text (also the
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
