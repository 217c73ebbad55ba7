/*
 * Scene component that holds the cup and sprint lists and the free-drive, foxhound and credits
 * track strings.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngineInternal;

[Serializable]
public class TrackDatabase : MonoBehaviour
{
	public Cup[] cupRaces;

	public string freedriveTrack;

	public string foxhoundTrack;

	public Cup[] sprintTracks;

	public string creditsTrack;

	public TrackDatabase()
	{
	}

	public void Main()
	{
	}
}
