// Stands in for the Heyzap social plug-in: logs each call and does nothing else.
using UnityEngine;

public static class HeyzapLib
{
	public static void load()
	{
		Debug.Log("HeyzapLib.load");
	}

	public static void checkin()
	{
		Debug.Log("HeyzapLib.checkin");
	}
}
