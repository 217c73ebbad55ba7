// Stands in for the Tapjoy plug-in's event manager: the events the game listens to. Points are
// earned only when a test raises it (PluginHost.Tapjoy.RaiseEarnedPoints).
using System;
using UnityEngine;

public class TapjoyAndroidManager : MonoBehaviour
{
	public static event Action<int> getUpdatePointsEvent;
	public static event Action<string> earnedTapPointsEvent;

	internal static void RaiseUpdatePoints(int points)
	{
		if (getUpdatePointsEvent != null)
			getUpdatePointsEvent(points);
	}

	internal static void RaiseEarnedTapPoints(string points)
	{
		if (earnedTapPointsEvent != null)
			earnedTapPointsEvent(points);
	}

	internal static void ClearEvents()
	{
		getUpdatePointsEvent = null;
		earnedTapPointsEvent = null;
	}
}
