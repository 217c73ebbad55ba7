/*
 * Serializable data for one track: its name, track data, unlock prices, unlock, win and best-time
 * arrays, and drive counters.
 */
using System;
using Boo.Lang.Runtime;
using JsonFx.Json;

[Serializable]
public class Track
{
	public string name;

	public int[] unlockPrice;

	public string trackData;

	public bool[] unlocked;

	public bool[] won;

	public float[] bestLapTime;

	public float[] bestRaceTime;

	public int startCountSP;

	public int driveCountSP;

	public int driveCountCircuit;

	public Track()
	{
	}
}
