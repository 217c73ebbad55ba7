// Stands in for the Flurry analytics plug-in for Android: logs each call and sends nothing.
using System.Collections.Generic;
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

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string text = "";
		foreach (KeyValuePair<string, string> parameter in parameters)
			text += " " + parameter.Key + "=" + parameter.Value;
		Debug.Log("FlurryAndroid.logEvent: " + eventName + text);
	}
}
