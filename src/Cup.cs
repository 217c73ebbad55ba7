/*
 * Serializable data for one cup: its name, tracks, overview text, unlock flags and minimum winning
 * ranks.
 */
using System;
using Boo.Lang.Runtime;
using JsonFx.Json;

[Serializable]
public class Cup
{
	public string name;

	public bool[] unlocked;

	public Track[] cupTracks;

	public string[] overviewDisplayText;

	public int[] minWinRank;

	public Cup()
	{
	}
}
