/*
 * Connects the Tapjoy Android offer wall to the game's coin balance. Start initializes Tapjoy,
 * subscribes to its points events and asks for the current points, and OnDestroy unsubscribes the
 * same handlers. An earned-points event adds the amount to StoreManager's coins, saves it, plays a
 * sound and shows HUD text. Regaining focus asks for points again, but only once a points callback
 * has arrived. A static instance is found in the scene on first request and cleared on quit.
 */
using System;
using UnityEngine;

[Serializable]
public class TapJoyOfferManager : MonoBehaviour
{
	[NonSerialized]
	private static TapJoyOfferManager instance;

	private bool tapJoyInitialized;

	public TapJoyOfferManager()
	{
	}

	public void Start()
	{
		TapjoyAndroid.init("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", false);
		TapjoyAndroidManager.getUpdatePointsEvent += new Action<int>(TapPointsReceived);
		TapjoyAndroidManager.earnedTapPointsEvent += new Action<string>(TappointsEarnedEvent);
		Debug.Log("Calling TapjoyAndroid.getTapPoints...");
		TapjoyAndroid.getTapPoints();
	}

	public void OnDestroy()
	{
		// A newly created delegate still detaches the handler added in Start, because delegate
		// equality compares the target and the method.
		TapjoyAndroidManager.getUpdatePointsEvent -= new Action<int>(TapPointsReceived);
		TapjoyAndroidManager.earnedTapPointsEvent -= new Action<string>(TappointsEarnedEvent);
	}

	public void OnEnable()
	{
		Debug.Log("########### OnEnable");
	}

	public void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			// Only the two points callbacks set this flag, so no query is sent on focus before
			// Tapjoy has answered once.
			if (tapJoyInitialized)
			{
				TapjoyAndroid.getTapPoints();
			}
		}
	}

	public void TapPointsReceived(int amount)
	{
		Debug.Log("########### TapPointsReceived: " + amount);
		tapJoyInitialized = true;
	}

	public void TappointsEarnedEvent(string amountStr)
	{
		tapJoyInitialized = true;
		Debug.Log("############################ TappointsEarnedEvent: " + amountStr);
		// Convert.ToInt32 returns 0 for null and throws FormatException for non-numeric text.
		int coinsReceived = Convert.ToInt32(amountStr);
		StoreManager.GetInstance().coins = StoreManager.GetInstance().coins + coinsReceived;
		StoreManager.GetInstance().SaveCoinsConfig();
		SoundManager.GetInstance().PlaySound((int)Sounds.Cash_Register);
		HUDManager.GetInstance().AddAppendMessage("You received " + coinsReceived + " Coins!", 3f);
		if (GameManager.GetInstance().raceMode == RaceMode.FREEDRIVE)
		{
			// Singular wording only for exactly one coin, so 1 gives "1 Coin" and 5 gives "5
			// Coins"; this text is set only in free-drive mode.
			if (1 == coinsReceived)
			{
				RankingDisplayManager.GetInstance().SetRankingText(coinsReceived + " Coin");
			}
			else
			{
				RankingDisplayManager.GetInstance().SetRankingText(coinsReceived + " Coins");
			}
		}
	}

	public void VirtualGoodPurchased()
	{
		Debug.Log("########### VirtualGoodPurchased");
	}

	public void CoinDrivingButton()
	{
		Debug.Log("########### CoinDrivingButton");
		TapjoyAndroid.showOffers();
	}

	public void ShowOfferwall()
	{
		TapjoyAndroid.showOffers();
	}

	public void FlurryFreeCoinsButton()
	{
		FlurryHelper.LogStringParameter("TapJoyScreen", "Exit Button", "Free Coins Button");
	}

	public void FlurryNoThanksButton()
	{
		FlurryHelper.LogStringParameter("TapJoyScreen", "Exit Button", "No Thanks Button");
	}

	/// <summary>
	/// Caches the first object FindObjectOfType returns; if there is none it logs, returns null and
	/// searches again on the next call.
	/// </summary>
	public static TapJoyOfferManager GetInstance()
	{
		if (null == instance)
		{
			instance = (TapJoyOfferManager)UnityEngine.Object.FindObjectOfType(typeof(TapJoyOfferManager));
			if (null == instance)
			{
				Debug.Log("Could not locate a TapJoyOfferManager object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}

	public void OnApplicationQuit()
	{
		// Clearing the static reference stops GetInstance from returning this object after it is
		// destroyed.
		instance = null;
	}

	public void Main()
	{
	}
}
