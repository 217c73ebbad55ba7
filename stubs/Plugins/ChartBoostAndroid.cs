// Stands in for the ChartBoost ads plug-in for Android: logs each call and shows nothing.
using UnityEngine;

public static class ChartBoostAndroid
{
	public static void init(string appId, string appSignature)
	{
		Debug.Log("ChartBoostAndroid.init");
	}

	public static void cacheInterstitial(string location)
	{
		Debug.Log("ChartBoostAndroid.cacheInterstitial");
	}

	public static void showInterstitial(string location)
	{
		Debug.Log("ChartBoostAndroid.showInterstitial");
	}

	public static void cacheMoreApps()
	{
		Debug.Log("ChartBoostAndroid.cacheMoreApps");
	}

	public static void showMoreApps()
	{
		Debug.Log("ChartBoostAndroid.showMoreApps");
	}
}
