// Stands in for the Tapjoy offers plug-in for Android: logs each call and shows nothing. Asked for
// its points it answers at once, through TapjoyAndroidManager, that there are none.
using UnityEngine;

public static class TapjoyAndroid
{
	public static void init(string appId, string secretKey, bool debug)
	{
		Debug.Log("TapjoyAndroid.init");
	}

	public static void getTapPoints()
	{
		Debug.Log("TapjoyAndroid.getTapPoints");
		TapjoyAndroidManager.RaiseUpdatePoints(0);
	}

	public static void showOffers()
	{
		Debug.Log("TapjoyAndroid.showOffers");
	}

	public static void showFeaturedApp()
	{
		Debug.Log("TapjoyAndroid.showFeaturedApp");
	}
}
