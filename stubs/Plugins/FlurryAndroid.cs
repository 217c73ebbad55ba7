// Stands in for the Flurry analytics plug-in for Android: logs each call and sends nothing.
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey)
	{
		Debug.Log("FlurryAndroid.onStartSession");
	}

	public static void onEndSession()
	{
		Debug.Log("FlurryAndroid.onEndSession");
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("FlurryAndroid.logEvent: " + eventName);
	}
}
