/*
 * Logs analytics events with one string parameter through the Flurry plug-in.
 */
using System.Collections.Generic;

public class FlurryHelper
{
	public static void LogStringParameter(string eventName, string key, string value)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(key, value);
		FlurryAndroid.logEvent(eventName, parameters);
	}

	public static void LogCarSelection(string carName)
	{
		LogStringParameter("Car Selection", "Car", carName);
	}
}
