// Host side of the plug-in stand-ins (only the tests call it).
namespace PluginHost
{
	public static class Tapjoy
	{
		// Tapjoy reports that the player earned points with an offer.
		public static void RaiseEarnedPoints(int points)
		{
			TapjoyAndroidManager.RaiseEarnedTapPoints(points.ToString());
		}

		// Forgets the game's listeners (they outlive a scene), e.g. between tests.
		public static void Reset()
		{
			TapjoyAndroidManager.ClearEvents();
		}
	}
}
