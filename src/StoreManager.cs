/*
 * Sells cars, track sets, bundles and coin packs for an on-device coin balance, and swaps coins
 * for race cash. The catalog is a fixed list of coin-priced StoreKitProduct records built in
 * SortProductArray. ShowStore clears the product list, then rebuilds the scroll rows through
 * OnAllProductsReceived, which marks a row owned when its id has a stored PlayerPrefs flag of 1.
 * BuyProduct checks the coin price against the balance, deducts it and passes the id to
 * OnPurchaseSuccessful, which credits coins, sets track flags or unlocks cars. The balance and the
 * player's cash are stored together as one JSON string, loaded in Start and rewritten after every
 * change. Several steps are reached by method-name strings passed to Invoke, StartCoroutine,
 * SendMessage and the fade calls, so those names must stay in step with the methods.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using JsonFx.Json;

[Serializable]
public class StoreManager : MonoBehaviour
{
	/// <summary>
	/// Each product id also serves as a PlayerPrefs key. A stored int of 1 under a track or bundle
	/// id marks it owned: OnPurchaseSuccessful writes these flags and CheckTransactions reads them
	/// back. Changing an id string therefore leaves any flag already saved under the old string
	/// unread.
	/// </summary>
	[NonSerialized]
	public static string IAP_320_COINS = "IOS_RCMR_320_Coins";
	[NonSerialized]
	public static string IAP_640_COINS = "IOS_RCMR_640_Coins";
	[NonSerialized]
	public static string IAP_960_COINS = "IOS_RCMR_960_Coins";
	[NonSerialized]
	public static string IAP_1280_COINS = "IOS_RCMR_1280_Coins";
	[NonSerialized]
	public static string IAP_1600_COINS = "IOS_RCMR_1600_Coins";
	[NonSerialized]
	public static string IAP_2240_COINS = "IOS_RCMR_2240_Coins";
	[NonSerialized]
	public static string IAP_3200_COINS = "IOS_RCMR_3200_Coins";
	[NonSerialized]
	public static string IAP_4160_COINS = "IOS_RCMR_4160_Coins";
	[NonSerialized]
	public static string IAP_5120_COINS = "IOS_RCMR_5120_Coins";
	[NonSerialized]
	public static string IAP_6400_COINS = "IOS_RCMR_6400_Coins";
	[NonSerialized]
	public static string IAP_8000_COINS = "IOS_RCMR_8000_Coins";
	[NonSerialized]
	public static string IAP_9600_COINS = "IOS_RCMR_9600_Coins";
	/// <summary>
	/// Car ids are passed unchanged to CarSelectionManager, both to unlock a car and to look up its
	/// preview prefab.
	/// </summary>
	[NonSerialized]
	public static string IAP_CAR_VAN7 = "IOS_RCMR_Car_Van7";
	[NonSerialized]
	public static string IAP_CAR_WOLF = "IOS_RCMR_Car_Wolf";
	[NonSerialized]
	public static string IAP_CAR_SUV_RAMPAGE = "IOS_RCMR_Car_SUV_Rampage";
	[NonSerialized]
	public static string IAP_CAR_SPORT_X = "IOS_RCMR_Car_Sport_X";
	[NonSerialized]
	public static string IAP_CAR_BOLD = "IOS_RCMR_Car_Bold";
	[NonSerialized]
	public static string IAP_CAR_LEETLE = "IOS_RCMR_Car_Leetle";
	[NonSerialized]
	public static string IAP_CAR_BI_TURBO = "IOS_RCMR_Car_Bi_Turbo";
	[NonSerialized]
	public static string IAP_CAR_BIGFOOT = "IOS_RCMR_Car_Bigfoot";
	[NonSerialized]
	public static string IAP_CAR_COBRA = "IOS_RCMR_Car_Cobra";
	[NonSerialized]
	public static string IAP_CAR_MARELLO_TB = "IOS_RCMR_Car_MarelloTB";
	[NonSerialized]
	public static string IAP_CAR_SPEEDA = "IOS_RCMR_Car_Speeda";
	[NonSerialized]
	public static string IAP_CAR_FLUKE_GT = "IOS_RCMR_Car_FlukeGT";
	[NonSerialized]
	public static string IAP_CAR_RENGA_XL = "IOS_RCMR_Car_RengaXL";
	[NonSerialized]
	public static string IAP_CAR_SPEEDSTA_TURBO = "IOS_RCMR_Car_Speedsta_Turbo";
	[NonSerialized]
	public static string IAP_CAR_RELAXX = "IOS_RCMR_Car_RelaxX";
	[NonSerialized]
	public static string IAP_CAR_SPEEDCAT = "IOS_RCMR_Car_Speedcat";
	[NonSerialized]
	public static string IAP_CAR_SPIDER = "IOS_RCMR_Car_Spider";
	[NonSerialized]
	public static string IAP_CAR_DE_LOREAN = "IOS_RCMR_Car_DeLorean";
	[NonSerialized]
	public static string IAP_CAR_KUEBELWAGEN = "IOS_RCMR_Car_Kuebelwagen";
	[NonSerialized]
	public static string IAP_CAR_AMBULANCE = "IOS_RCMR_Car_Ambulance";
	[NonSerialized]
	public static string IAP_CAR_RC_CAR = "IOS_RCMR_Car_RC_Car";
	[NonSerialized]
	public static string IAP_CAR_RENTWOOD = "IOS_RCMR_Car_Rentwood";
	[NonSerialized]
	public static string IAP_CAR_GRANADA = "IOS_RCMR_Car_Granada";
	[NonSerialized]
	public static string IAP_CAR_OLGA = "IOS_RCMR_Car_Olga";
	/// <summary>
	/// Bundle ids are expanded in OnPurchaseSuccessful into the track flags and car unlocks they
	/// cover; only the two all-cars bundles also store a flag under their own id.
	/// </summary>
	[NonSerialized]
	public static string IOS_RCMR_ALL_TRACKS = "IOS_RCMR_ALL_TRACKS";
	[NonSerialized]
	public static string IOS_RCMR_SPORT_CARS = "IOS_RCMR_SPORT_CARS";
	[NonSerialized]
	public static string IOS_RCMR_ALL_CARS_BUNDLE = "IOS_RCMR_ALL_CARS_BUNDLE";
	[NonSerialized]
	public static string IOS_RCMR_ALL_CARS_ALL_TRACKS = "IOS_RCMR_ALL_CARS_ALL_TRACKS";
	[NonSerialized]
	public static string IAP_CIRCUIT_BRONZE = "IOS_RCMR_CIRCUIT_BRONZE";
	[NonSerialized]
	public static string IAP_CIRCUIT_SILVER = "IOS_RCMR_CIRCUIT_SILVER";
	[NonSerialized]
	public static string IAP_CIRCUIT_GOLD = "IOS_RCMR_CIRCUIT_GOLD";
	[NonSerialized]
	public static string IAP_SPRINT_COPPER = "IOS_RCMR_SPRINT_COPPER";
	[NonSerialized]
	public static string IAP_SPRINT_BRONZE = "IOS_RCMR_SPRINT_BRONZE";
	[NonSerialized]
	public static string IAP_SPRINT_SILVER = "IOS_RCMR_SPRINT_SILVER";
	[NonSerialized]
	public static string IAP_SPRINT_GOLD = "IOS_RCMR_SPRINT_GOLD";
	[NonSerialized]
	private static string keyPlayerPrefsCoins = "Coins";
	[NonSerialized]
	private static StoreManager instance;
	public MenuBackgroundPlane menuBackgroundPlane;
	public UnityScript.Lang.Array iapItemList;
	/// <summary>
	/// SortProductArray keeps received products only when their id is in this list. Rows for these
	/// ids never show the owned hook, even when a matching transaction exists.
	/// </summary>
	public UnityScript.Lang.Array iapConsumeableItemList;
	public UnityScript.Lang.Array iapNonConsumeableItemList;
	/// <summary>
	/// Rows whose id is in this list get a preview button. Both all-cars bundles unlock every id
	/// here, in this order.
	/// </summary>
	public UnityScript.Lang.Array iapCarList;
	public UnityScript.Lang.Array iapTrackList;
	public UnityScript.Lang.Array iapBundleList;
	private string connectingAppleStoreText = "Connecting to Apple Store\nto retrieve product list...";
	private string connectingAppleStoreFailedText = "Failed to connect to Apple Store. Make sure you're connected to the Internet.";
	public UIPanelManager uiPanelManager;
	public GuiManager guiManager;
	public GameManager gameManager;
	public StoreKitManager storeKitManager;
	/// <summary>
	/// Product records behind the store rows. SortProductArray replaces this list wholesale, so an
	/// entry added by OnProductReceived survives a sort only if its id is consumable.
	/// </summary>
	public UnityScript.Lang.Array productArray = new UnityScript.Lang.Array();
	/// <summary>
	/// Ownership records rebuilt from PlayerPrefs by CheckTransactions on each store build.
	/// OnAllProductsReceived matches rows against these records to set their hooks.
	/// </summary>
	public UnityScript.Lang.Array storeKitTransactions = new UnityScript.Lang.Array();
	public UIScrollList iapScrollList;
	public GameObject iapPurchaseItemDefault;
	public GameObject iapPurchaseItemHighlighted;
	public GameObject iapPurchaseItemSpacer;
	public GameObject iapPurchaseItemTapJoy;
	public SpriteText contactingServerMsg;
	public SpriteText yourOSText;
	/// <summary>
	/// Passed as-is to every row's SetHighlight. It differs from highlightItem, which chooses the
	/// prefab for one row.
	/// </summary>
	public string highlightPurchaseItem;
	/// <summary>
	/// Name of the panel that LeaveStore, a cancelled purchase and the error screens return to.
	/// ShowStore overwrites it with the caller's menu.
	/// </summary>
	public string jumpBackMenu = "Main Menu";
	public SpriteText coinsInventoryText;
	/// <summary>
	/// In-memory coin balance. Every change to it in this class is followed by SaveCoinsConfig,
	/// which stores it together with the current cash.
	/// </summary>
	public int coins;
	private bool canMakePayments;
	/// <summary>
	/// Id set by ShowStore. Its row uses the highlighted prefab, and when there are more than six
	/// products the list scrolls to it.
	/// </summary>
	private string highlightItem = string.Empty;
	/// <summary>
	/// Holds the id from PreviewProduct until ShowPreviewMenu reads it later; it is not cleared
	/// afterwards.
	/// </summary>
	private string previewIAPId;
	/// <summary>
	/// Device id passed into every CoinsConfiguration. Start sets it before LoadCoinsConfig, which
	/// may need to build a fresh config.
	/// </summary>
	public string uniqueDeviceIdentifier;
	public bool fullscreenModeWhenEnteringStore;
	public SpriteText exchangeErrorLineText;
	public SpriteText exchangeCoinsText;
	public SpriteText exchangeCashText;
	public SpriteText notificationText;
	public CircuitMenuManager circuitMenuManager;
	public SprintMenuManager sprintMenuManager;
	
	public virtual void Start()
	{
		// GetInstance returns the StoreManager found in the scene; with the one expected instance,
		// that is this object. The id has to be set before LoadCoinsConfig runs below.
		uniqueDeviceIdentifier = GetInstance().GetUniqueSystemID();
		// The id lists are built before LoadCoinsConfig and before any store screen opens, because
		// SortProductArray, BuyProduct and OnAllProductsReceived all read them.
		iapItemList = new UnityScript.Lang.Array();
		iapItemList.Add(IAP_320_COINS);
		iapItemList.Add(IAP_640_COINS);
		iapItemList.Add(IAP_960_COINS);
		iapItemList.Add(IAP_1280_COINS);
		iapItemList.Add(IAP_1600_COINS);
		iapItemList.Add(IAP_2240_COINS);
		iapItemList.Add(IAP_3200_COINS);
		iapItemList.Add(IAP_4160_COINS);
		iapItemList.Add(IAP_6400_COINS);
		iapItemList.Add(IAP_9600_COINS);
		iapItemList.Add(IOS_RCMR_SPORT_CARS);
		iapItemList.Add(IOS_RCMR_ALL_CARS_BUNDLE);
		iapItemList.Add(IOS_RCMR_ALL_CARS_ALL_TRACKS);
		iapItemList.Add(IAP_CAR_VAN7);
		iapItemList.Add(IAP_CAR_WOLF);
		iapItemList.Add(IAP_CAR_SUV_RAMPAGE);
		iapItemList.Add(IAP_CAR_SPORT_X);
		iapItemList.Add(IAP_CAR_BOLD);
		iapItemList.Add(IAP_CAR_LEETLE);
		iapItemList.Add(IAP_CAR_BI_TURBO);
		iapItemList.Add(IAP_CAR_BIGFOOT);
		iapItemList.Add(IAP_CAR_COBRA);
		iapItemList.Add(IAP_CAR_MARELLO_TB);
		iapItemList.Add(IAP_CAR_SPEEDA);
		iapItemList.Add(IAP_CAR_FLUKE_GT);
		iapItemList.Add(IAP_CAR_RENGA_XL);
		iapItemList.Add(IAP_CAR_SPEEDSTA_TURBO);
		iapItemList.Add(IAP_CAR_RELAXX);
		iapItemList.Add(IAP_CAR_SPEEDCAT);
		iapItemList.Add(IAP_CAR_SPIDER);
		iapItemList.Add(IAP_CAR_DE_LOREAN);
		iapItemList.Add(IAP_CAR_KUEBELWAGEN);
		iapItemList.Add(IAP_CAR_AMBULANCE);
		iapItemList.Add(IAP_CAR_RC_CAR);
		iapItemList.Add(IAP_CAR_RENTWOOD);
		iapItemList.Add(IAP_CAR_GRANADA);
		iapItemList.Add(IAP_CAR_OLGA);
		iapItemList.Add(IOS_RCMR_ALL_TRACKS);
		iapItemList.Add(IAP_CIRCUIT_BRONZE);
		iapItemList.Add(IAP_CIRCUIT_SILVER);
		iapItemList.Add(IAP_CIRCUIT_GOLD);
		iapItemList.Add(IAP_SPRINT_SILVER);
		iapTrackList = new UnityScript.Lang.Array();
		iapTrackList.Add(IOS_RCMR_ALL_TRACKS);
		iapTrackList.Add(IAP_CIRCUIT_BRONZE);
		iapTrackList.Add(IAP_CIRCUIT_SILVER);
		iapTrackList.Add(IAP_CIRCUIT_GOLD);
		iapTrackList.Add(IAP_SPRINT_BRONZE);
		iapTrackList.Add(IAP_SPRINT_SILVER);
		iapTrackList.Add(IAP_SPRINT_GOLD);
		iapNonConsumeableItemList = new UnityScript.Lang.Array();
		iapNonConsumeableItemList.Add(IAP_CAR_VAN7);
		iapNonConsumeableItemList.Add(IAP_CAR_WOLF);
		iapNonConsumeableItemList.Add(IAP_CAR_SPEEDA);
		iapNonConsumeableItemList.Add(IAP_CAR_RENTWOOD);
		iapNonConsumeableItemList.Add(IAP_CAR_GRANADA);
		iapNonConsumeableItemList.Add(IAP_CAR_OLGA);
		iapNonConsumeableItemList.Add(IAP_CAR_LEETLE);
		iapNonConsumeableItemList.Add(IAP_CAR_BIGFOOT);
		iapNonConsumeableItemList.Add(IAP_CAR_BOLD);
		iapNonConsumeableItemList.Add(IAP_CAR_RELAXX);
		iapNonConsumeableItemList.Add(IAP_CAR_SPEEDCAT);
		iapNonConsumeableItemList.Add(IAP_CAR_COBRA);
		iapNonConsumeableItemList.Add(IAP_CAR_SUV_RAMPAGE);
		iapNonConsumeableItemList.Add(IAP_CAR_BI_TURBO);
		iapNonConsumeableItemList.Add(IAP_CAR_RENGA_XL);
		iapNonConsumeableItemList.Add(IAP_CAR_SPIDER);
		iapNonConsumeableItemList.Add(IAP_CAR_AMBULANCE);
		iapNonConsumeableItemList.Add(IAP_CAR_RC_CAR);
		iapNonConsumeableItemList.Add(IAP_CAR_SPORT_X);
		iapNonConsumeableItemList.Add(IAP_CAR_DE_LOREAN);
		iapNonConsumeableItemList.Add(IAP_CAR_KUEBELWAGEN);
		iapNonConsumeableItemList.Add(IAP_CAR_SPEEDSTA_TURBO);
		iapNonConsumeableItemList.Add(IAP_CAR_MARELLO_TB);
		iapNonConsumeableItemList.Add(IAP_CAR_FLUKE_GT);
		iapNonConsumeableItemList.Add(IOS_RCMR_ALL_TRACKS);
		iapNonConsumeableItemList.Add(IAP_CIRCUIT_BRONZE);
		iapNonConsumeableItemList.Add(IAP_CIRCUIT_SILVER);
		iapNonConsumeableItemList.Add(IAP_CIRCUIT_GOLD);
		iapNonConsumeableItemList.Add(IAP_SPRINT_BRONZE);
		iapNonConsumeableItemList.Add(IAP_SPRINT_SILVER);
		iapNonConsumeableItemList.Add(IAP_SPRINT_GOLD);
		iapNonConsumeableItemList.Add(IOS_RCMR_SPORT_CARS);
		iapNonConsumeableItemList.Add(IOS_RCMR_ALL_CARS_BUNDLE);
		iapNonConsumeableItemList.Add(IOS_RCMR_ALL_CARS_ALL_TRACKS);
		iapBundleList = new UnityScript.Lang.Array();
		iapBundleList.Add(IOS_RCMR_SPORT_CARS);
		iapBundleList.Add(IOS_RCMR_ALL_CARS_BUNDLE);
		iapBundleList.Add(IOS_RCMR_ALL_CARS_ALL_TRACKS);
		iapCarList = new UnityScript.Lang.Array();
		iapCarList.Add(IAP_CAR_VAN7);
		iapCarList.Add(IAP_CAR_WOLF);
		iapCarList.Add(IAP_CAR_SPEEDA);
		iapCarList.Add(IAP_CAR_RENTWOOD);
		iapCarList.Add(IAP_CAR_GRANADA);
		iapCarList.Add(IAP_CAR_OLGA);
		iapCarList.Add(IAP_CAR_LEETLE);
		iapCarList.Add(IAP_CAR_BIGFOOT);
		iapCarList.Add(IAP_CAR_BOLD);
		iapCarList.Add(IAP_CAR_RELAXX);
		iapCarList.Add(IAP_CAR_SPEEDCAT);
		iapCarList.Add(IAP_CAR_COBRA);
		iapCarList.Add(IAP_CAR_SUV_RAMPAGE);
		iapCarList.Add(IAP_CAR_BI_TURBO);
		iapCarList.Add(IAP_CAR_RENGA_XL);
		iapCarList.Add(IAP_CAR_SPIDER);
		iapCarList.Add(IAP_CAR_AMBULANCE);
		iapCarList.Add(IAP_CAR_RC_CAR);
		iapCarList.Add(IAP_CAR_SPORT_X);
		iapCarList.Add(IAP_CAR_DE_LOREAN);
		iapCarList.Add(IAP_CAR_KUEBELWAGEN);
		iapCarList.Add(IAP_CAR_SPEEDSTA_TURBO);
		iapCarList.Add(IAP_CAR_MARELLO_TB);
		iapCarList.Add(IAP_CAR_FLUKE_GT);
		// Only these five coin packs count as consumable. SortProductArray walks this list first,
		// so its order is the order those packs appear at the top of the store.
		iapConsumeableItemList = new UnityScript.Lang.Array();
		iapConsumeableItemList.Add(IAP_320_COINS);
		iapConsumeableItemList.Add(IAP_640_COINS);
		iapConsumeableItemList.Add(IAP_1280_COINS);
		iapConsumeableItemList.Add(IAP_3200_COINS);
		iapConsumeableItemList.Add(IAP_9600_COINS);
		// On a first run coins is still 0 here, so the default config that LoadCoinsConfig creates
		// and stores carries a zero balance.
		LoadCoinsConfig();
		fullscreenModeWhenEnteringStore = Screen.fullScreen;
	}
	
	public virtual void UpdateFullscreenSettings()
	{
		fullscreenModeWhenEnteringStore = Screen.fullScreen;
	}
	
	public virtual void LoadCoinsConfig()
	{
		// The empty default means a missing key reads as "". That value takes the same path as a
		// stored empty string.
		string text = PlayerPrefs.GetString(keyPlayerPrefsCoins, string.Empty);
		if(null == text || text.Length == 0)
		{
			// A missing entry is replaced by a config built from the current coins and
			// GameManager's cash. It is written with SetString but not flushed with
			// PlayerPrefs.Save at this point.
			text = CreateCoinsConfig();
			PlayerPrefs.SetString(keyPlayerPrefsCoins, text);
		}
		// The stored JSON is read back into a CoinsConfiguration. Both the balance and the cash
		// are taken from it, so the stored cash replaces whatever GameManager held before the
		// load.
		CoinsConfiguration coinsConfiguration = new JsonReader(text).Deserialize<CoinsConfiguration>();
		coins = coinsConfiguration.GetCoins();
		gameManager.SetPlayerCash(coinsConfiguration.GetCash());
	}
	
	public virtual void SaveCoinsConfig()
	{
		// Builds the JSON from the current state and flushes it at once, so a new balance is on
		// disk as soon as this returns.
		PlayerPrefs.SetString(keyPlayerPrefsCoins, CreateCoinsConfig());
		PlayerPrefs.Save();
	}
	
	public virtual string CreateCoinsConfig()
	{
		// The config is seeded with Common.SALT and the device id, then given the balance and
		// GameManager's cash. JsonFx serialises the object into the StringBuilder, and the
		// resulting text is what gets stored.
		CoinsConfiguration coinsConfiguration = new CoinsConfiguration(Common.SALT, uniqueDeviceIdentifier);
		coinsConfiguration.SetCoins(coins);
		coinsConfiguration.SetCash(gameManager.GetPlayerCash());
		StringBuilder stringBuilder = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(stringBuilder);
		jsonWriter.Write((object)coinsConfiguration);
		return stringBuilder.ToString();
	}
	
	public virtual void PreviewProduct(string appleProductID)
	{
		// Saved for ShowPreviewMenu. That method is named as a string in the fade call below
		// rather than called directly, so renaming it means changing that string too.
		previewIAPId = appleProductID;
		menuBackgroundPlane.StartCoroutine_Auto(menuBackgroundPlane.FadeToDark(0f, 1f, 1f, false, gameObject, "ShowPreviewMenu"));
		uiPanelManager.Dismiss();
		FlurryHelper.LogStringParameter("Store Manager", "Preview Car", string.Empty + appleProductID);
	}
	
	public virtual void ShowPreviewMenu()
	{
		uiPanelManager.BringIn("Car Preview");
		// Opens the preview panel, then shows the prefab CarSelectionManager returns for the id
		// stored by PreviewProduct.
		CarPreviewManager.GetInstance().ShowMenu(CarSelectionManager.GetInstance().GetCarPrefab(previewIAPId));
	}
	
	public virtual void BuyCircuitTracksMenu()
	{
		BuyCircuitTracks();
		// The circuit screen is refreshed 0.1 s later through Invoke by method name. By then
		// BuyProduct has already saved the balance.
		Invoke("ReloadCircuitMenu", 0.1f);
	}
	
	public virtual void BuySprintTracksMenu()
	{
		BuySprintTracks();
		Invoke("SetupSprintScreenData", 0.1f);
	}
	
	public virtual void ReloadCircuitMenu()
	{
		guiManager.SetupCircuitScreenData();
	}
	
	public virtual void SetupSprintScreenData()
	{
		guiManager.SetupSprintScreenData();
	}
	
	public virtual void BuyCircuitTracks()
	{
		// The current cup picks the tier: 1 is bronze, 2 silver and 3 gold. Any other value buys
		// and logs nothing. showStore is false, so the store is not reopened after a purchase.
		int currentCup = gameManager.GetCurrentCup();
		switch(currentCup)
		{
			case 1:
			{
				BuyProduct(IAP_CIRCUIT_BRONZE, false);
				FlurryAndroid.logEvent("Buy Track " + IAP_CIRCUIT_BRONZE, false);
				break;
			}
			case 2:
			{
				BuyProduct(IAP_CIRCUIT_SILVER, false);
				FlurryAndroid.logEvent("Buy Track " + IAP_CIRCUIT_SILVER, false);
				break;
			}
			case 3:
			{
				BuyProduct(IAP_CIRCUIT_GOLD, false);
				FlurryAndroid.logEvent("Buy Track " + IAP_CIRCUIT_GOLD, false);
				break;
			}
		}
	}
	
	public virtual void BuySprintTracks()
	{
		// Same mapping for the sprint cup: 1 bronze, 2 silver, 3 gold. Any other value does
		// nothing, and the sprint screen is refreshed by the caller after 0.1 s.
		int currentSprintCup = gameManager.GetCurrentSprintCup();
		switch(currentSprintCup)
		{
			case 1:
			{
				BuyProduct(IAP_SPRINT_BRONZE, false);
				FlurryAndroid.logEvent("Buy Track " + IAP_SPRINT_BRONZE, false);
				break;
			}
			case 2:
			{
				BuyProduct(IAP_SPRINT_SILVER, false);
				FlurryAndroid.logEvent("Buy Track " + IAP_SPRINT_SILVER, false);
				break;
			}
			case 3:
			{
				BuyProduct(IAP_SPRINT_GOLD, false);
				FlurryAndroid.logEvent("Buy Track " + IAP_SPRINT_GOLD, false);
				break;
			}
		}
	}
	
	public virtual void BuyProductJumpBack(string appleProductID)
	{
		BuyProduct(appleProductID, true);
	}
	
	public virtual void BuyProduct(string appleProductID, bool showStore)
	{
		// Clears any earlier message, so a new failure text is not appended to stale text.
		SetNotificationText(string.Empty);
		int coinCost = 0;
		// Sorting first ensures the fixed, coin-priced catalog is present even if the list had
		// been cleared.
		productArray = SortProductArray(productArray);
		// The loop does not stop at the first match; if an id appears more than once, the last
		// record's price is used.
		foreach(object item in productArray)
		{
			StoreKitProduct storeKitProduct = (StoreKitProduct)item;
			if(storeKitProduct.productIdentifier.Equals(appleProductID))
			{
				coinCost = storeKitProduct.coins;
			}
		}
		Debug.Log("BuyProduct->product id: " + appleProductID);
		// Example: with 400 coins, a 350-coin car leaves 50. With 300 coins the else branch
		// reports 50 missing, and nothing is deducted or granted.
		if(coins >= coinCost)
		{
			coins -= coinCost;
			// The balance is saved before OnPurchaseSuccessful, which saves again after granting
			// the item.
			SaveCoinsConfig();
			OnPurchaseSuccessful(appleProductID, showStore);
		}
		else
		{
			SoundManager.GetInstance().PlaySound((int)Sounds.Buzzer);
			// The shortfall is the price minus the balance; for example, a 500-coin car with 120
			// coins gives 380.
			int missingCoins = coinCost - coins;
			string text = "Not enough Coins! You need " + missingCoins + " more Coins.\nGet Free Coins in the Store!";
			string msg = "Not enough Coins! You need " + missingCoins + " more Coins.";
			SetNotificationTextBlink(msg);
			// The longer text, with the store hint, goes to both race menus; the notification line
			// gets the short form and blinks.
			sprintMenuManager.SetWinRankingText(text);
			circuitMenuManager.SetWinRankingText(text);
		}
		// Logged to the analytics helper whether the purchase succeeded or not.
		FlurryHelper.LogStringParameter("Store Manager", "Buy Product", appleProductID);
	}
	
	public virtual void DebugCoins()
	{
		// Adds 100,000 coins and stores them at once, like any other change to the balance.
		coins += 100000;
		SaveCoinsConfig();
	}
	
	public virtual void OnClearProductList()
	{
		productArray.Clear();
		// The scroll rows are cleared only when the list exists and has rows; productArray is
		// emptied either way.
		if(iapScrollList && iapScrollList.Count > 0)
		{
			iapScrollList.ClearList(true);
		}
	}
	
	public virtual void OnProductReceived(StoreKitProduct product)
	{
		// Appended unsorted; ordering and filtering happen later in SortProductArray.
		productArray.Add(product);
	}
	
	public virtual void ScrollToItem(string iapProductId)
	{
		// Index i counts every scroll row, including the extra row OnAllProductsReceived places
		// first. The loop keeps going after a match, so the last matching row sets the final
		// position.
		for(int i = 0; i < iapScrollList.Count; i++)
		{
			UIListItemContainer listItem = (UIListItemContainer)iapScrollList.GetItem(i);
			PurchaseItem purchaseItem = (PurchaseItem)listItem.gameObject.GetComponent(typeof(PurchaseItem));
			if(null != purchaseItem && null != purchaseItem.myIAPProductID && iapProductId.Equals(purchaseItem.myIAPProductID))
			{
				// Row index over row count minus three gives the scroll fraction; for example, 30
				// rows with a match at i = 10 gives 10 / 27, about 0.37 of the range.
				float ratio = (float)i / (iapScrollList.Count - 3);
				iapScrollList.ScrollListTo(ratio);
			}
		}
	}
	
	public virtual void CheckTransactions()
	{
		// Rebuilt from scratch each time, so ownership from an earlier store visit does not carry
		// over.
		storeKitTransactions.Clear();
		int purchased = 0;
		foreach(object item in productArray)
		{
			StoreKitProduct storeKitProduct = (StoreKitProduct)item;
			// A product counts as owned only when the int stored under its id is exactly 1; a
			// missing key reads as 0.
			purchased = PlayerPrefs.GetInt(storeKitProduct.productIdentifier, 0);
			if(1 == purchased)
			{
				storeKitTransactions.Add(new StoreKitTransaction(storeKitProduct.productIdentifier));
			}
		}
		// CarSelectionManager receives the list as built so far. The two bundle entries below are
		// appended only after this call.
		CarSelectionManager.GetInstance().AddUnlockedCars(storeKitTransactions);
		purchased = PlayerPrefs.GetInt(IOS_RCMR_ALL_CARS_BUNDLE, 0);
		if(1 == purchased)
		{
			storeKitTransactions.Add(new StoreKitTransaction(IOS_RCMR_ALL_CARS_BUNDLE));
		}
		purchased = PlayerPrefs.GetInt(IOS_RCMR_ALL_CARS_ALL_TRACKS, 0);
		if(1 == purchased)
		{
			storeKitTransactions.Add(new StoreKitTransaction(IOS_RCMR_ALL_CARS_ALL_TRACKS));
		}
	}
	
	public virtual void OnAllProductsReceived()
	{
		// Clears the connecting text that ShowStore set just before.
		SetStatusMessage(string.Empty);
		// The same sort as in BuyProduct. Right after ShowStore's clear, this yields only the
		// fixed catalog entries.
		productArray = SortProductArray(productArray);
		CheckTransactions();
		// Whenever there is any product, an extra row goes first. It is set up through
		// SendMessage, so "SetupTapJoy" is resolved by name on that row's object at runtime.
		if(productArray.length > 0)
		{
			UIListItemContainer tapJoyItem = (UIListItemContainer)iapScrollList.CreateItem(iapPurchaseItemTapJoy);
			tapJoyItem.gameObject.SendMessage("SetupTapJoy");
		}
		foreach(object item in productArray)
		{
			StoreKitProduct storeKitProduct = (StoreKitProduct)item;
			UIListItemContainer listItem = null;
			// Only the row whose id equals highlightItem uses the highlighted prefab; all other
			// rows use the default prefab.
			if(storeKitProduct.productIdentifier.Equals(highlightItem))
			{
				listItem = (UIListItemContainer)iapScrollList.CreateItem(iapPurchaseItemHighlighted);
			}
			else
			{
				listItem = (UIListItemContainer)iapScrollList.CreateItem(iapPurchaseItemDefault);
			}
			PurchaseItem purchaseItem = (PurchaseItem)listItem.gameObject.GetComponent(typeof(PurchaseItem));
			purchaseItem.SetTitle(string.Empty + storeKitProduct.title);
			purchaseItem.SetDescription(string.Empty + storeKitProduct.description);
			// The label is the price string followed by the currency symbol; a regular car row
			// reads "350 Coins".
			purchaseItem.SetCurrencyAndPrice(storeKitProduct.price + " " + storeKitProduct.currencySymbol);
			purchaseItem.SetMyIAPProductID(string.Empty + storeKitProduct.productIdentifier);
			purchaseItem.SetButtonText("Buy");
			purchaseItem.SetHighlight(highlightPurchaseItem);
			purchaseItem.coinCost = storeKitProduct.coins;
			// The preview button starts hidden and is switched on below only for ids found in
			// iapCarList.
			purchaseItem.ShowPreviewButton(false);
			foreach(object carItem in iapCarList)
			{
				string carId = (string)carItem;
				if(carId.Equals(storeKitProduct.productIdentifier))
				{
					purchaseItem.ShowPreviewButton(true);
				}
			}
			// A matching transaction marks the row owned unless the id is consumable, so coin
			// packs never show the hook.
			bool purchased = false;
			foreach(object transactionItem in storeKitTransactions)
			{
				StoreKitTransaction storeKitTransaction = (StoreKitTransaction)transactionItem;
				if(storeKitTransaction.productIdentifier == storeKitProduct.productIdentifier)
				{
					purchased = true;
					foreach(object consumableItem in iapConsumeableItemList)
					{
						string consumableId = (string)consumableItem;
						if(consumableId.Equals(storeKitProduct.productIdentifier))
						{
							purchased = false;
						}
					}
				}
			}
			purchaseItem.ToggleHook(purchased);
		}
		// Scrolling happens only with more than six products and a non-empty highlight id.
		if(productArray.length == 0)
		{
			SetStatusMessage("Unable to retrieve product list.\nPlease try again later.\nEither no Internet connection or\nconnection error with Apple.");
		}
		else if(productArray.length > 6 && null != highlightItem && highlightItem.Length > 0)
		{
			ScrollToItem(highlightItem);
		}
	}
	
	public virtual UnityScript.Lang.Array SortProductArray(UnityScript.Lang.Array ar)
	{
		// Builds a new list rather than reordering ar. First come any products in ar with a
		// consumable id, in iapConsumeableItemList order, then the fixed entries below. Every
		// other record in ar is dropped, which is why sorting the same list again does not
		// duplicate the fixed entries.
		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
		foreach(object item in iapConsumeableItemList)
		{
			string productId = (string)item;
			foreach(object productItem in ar)
			{
				StoreKitProduct storeKitProduct = (StoreKitProduct)productItem;
				if(storeKitProduct.productIdentifier.Equals(productId))
				{
					list.Add(storeKitProduct);
				}
			}
		}
		// Each fixed entry has a display price string and a numeric coins field. Rows show the
		// string, while BuyProduct charges the number, so the two must change together; here
		// "5,500" is shown and 5500 is charged.
		StoreKitProduct product = new StoreKitProduct();
		product.productIdentifier = IOS_RCMR_ALL_CARS_BUNDLE;
		product.title = "All Cars Bundle";
		product.description = "Get ALL Cars at once in this Bundle!";
		product.price = "5,500";
		product.coins = 5500;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IOS_RCMR_ALL_CARS_ALL_TRACKS;
		product.title = "All Cars + All Tracks";
		product.description = "Get All Cars and All Tracks in this bundle!";
		product.price = "5,800";
		product.coins = 5800;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CIRCUIT_BRONZE;
		product.title = "Circuit Bronze Tracks";
		product.description = "Get All Circuit Bronze Tracks";
		product.price = "50";
		product.coins = 50;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CIRCUIT_SILVER;
		product.title = "Circuit Silver Tracks";
		product.description = "Get All Circuit Silver Tracks";
		product.price = "100";
		product.coins = 100;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CIRCUIT_GOLD;
		product.title = "Circuit Gold Tracks";
		product.description = "Get All Circuit Gold Tracks";
		product.price = "100";
		product.coins = 100;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_SPRINT_BRONZE;
		product.title = "Sprint Bronze Tracks";
		product.description = "Get All Sprint Bronze Tracks";
		product.price = "50";
		product.coins = 50;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_SPRINT_SILVER;
		product.title = "Sprint Silver Tracks";
		product.description = "Get All Sprint Silver Tracks";
		product.price = "100";
		product.coins = 100;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_SPRINT_GOLD;
		product.title = "Sprint Gold Tracks";
		product.description = "Get All Sprint Gold Tracks";
		product.price = "100";
		product.coins = 100;
		product.currencySymbol = "Coins";
		list.Add(product);
		// Car entries follow the track sets in display order: most cost 350 coins, then four at
		// 400 and four at 500.
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_VAN7;
		product.title = "Van 7";
		product.description = "Massive and heavy, but easy to drive.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_WOLF;
		product.title = "Wolf";
		product.description = "Hot-tuned and ready to rock.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_SPEEDA;
		product.title = "Speeda";
		product.description = "Looks like a lamb, drives like a Fox.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_RENTWOOD;
		product.title = "Rentwood";
		product.description = "Pure U.S. power Muscle Car.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_GRANADA;
		product.title = "Granada";
		product.description = "70's style car with lots of power.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_OLGA;
		product.title = "Olga";
		product.description = "Eastern Europe car, funky to drive.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_LEETLE;
		product.title = "Leetle";
		product.description = "Light and fast retro car.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_BIGFOOT;
		product.title = "Bigfoot";
		product.description = "Smooth suspension and slick look.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_BOLD;
		product.title = "Bold";
		product.description = "Bold and heavy, ready to rumble.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_RELAXX;
		product.title = "RelaxX";
		product.description = "Fast and light-weighted, but easy to drive.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_SPEEDCAT;
		product.title = "Speedcat";
		product.description = "Fast, slick, rad. Your winner car.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_COBRA;
		product.title = "Cobra";
		product.description = "Fast, versatile and tends to bite!";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_SUV_RAMPAGE;
		product.title = "SUV Rampage";
		product.description = "Drive the SUV Rampage.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_BI_TURBO;
		product.title = "Bi Turbo";
		product.description = "90's Sports car with excellent suspension.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_RENGA_XL;
		product.title = "Renga XL";
		product.description = "Spacious and fast shoulder-runner.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_SPIDER;
		product.title = "Spider";
		product.description = "Strong, big, bold, pusher. And fast.";
		product.price = "350";
		product.coins = 350;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_AMBULANCE;
		product.title = "Ambulance";
		product.description = "Yes. You see it right. Drive an Ambulance car!";
		product.price = "400";
		product.coins = 400;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_RC_CAR;
		product.title = "RC Buggy";
		product.description = "Born to drive on dirt. Fullpower 4x4 Buggy.";
		product.price = "400";
		product.coins = 400;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_DE_LOREAN;
		product.title = "DeJordean";
		product.description = "Outta time and incredibly cool car. Must have!";
		product.price = "400";
		product.coins = 400;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_KUEBELWAGEN;
		product.title = "Kübelwagen";
		product.description = "Old and rusty Kübelwagen. Still driving!";
		product.price = "400";
		product.coins = 400;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_SPORT_X;
		product.title = "Sport X";
		product.description = "An elegant and powerful sports car.";
		product.price = "500";
		product.coins = 500;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_SPEEDSTA_TURBO;
		product.title = "Speedsta Turbo";
		product.description = "Stylish uncompromising race power in your hands.";
		product.price = "500";
		product.coins = 500;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_MARELLO_TB;
		product.title = "Marello TB";
		product.description = "One of the finest sportscars on this planet.";
		product.price = "500";
		product.coins = 500;
		product.currencySymbol = "Coins";
		list.Add(product);
		product = new StoreKitProduct();
		product.productIdentifier = IAP_CAR_FLUKE_GT;
		product.title = "Fluke GT";
		product.description = "Right from the race track on the street. Hot!";
		product.price = "500";
		product.coins = 500;
		product.currencySymbol = "Coins";
		list.Add(product);
		return list;
	}
	
	public virtual string GetUniqueSystemID()
	{
		// Unity's per-device identifier; Start stores it and it goes into every
		// CoinsConfiguration.
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	public virtual void SetNotificationText(string msg)
	{
		notificationText.Text = msg;
	}
	
	public virtual void SetNotificationTextBlink(string msg)
	{
		notificationText.Text = msg;
		// Started by method name, so the coroutine must keep the name Blinker. Each call starts a
		// new run.
		StartCoroutine("Blinker");
	}
	
	public virtual IEnumerator Blinker()
	{
		// Three off-and-on cycles at 0.2 s steps, 1.2 s in total, always ending with the text
		// visible.
		yield return new WaitForSeconds(0.2f);
		notificationText.gameObject.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.2f);
		notificationText.gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.2f);
		notificationText.gameObject.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.2f);
		notificationText.gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.2f);
		notificationText.gameObject.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.2f);
		notificationText.gameObject.SetActiveRecursively(true);
	}
	
	public virtual void ShowStore(string lastMenu, string iapId)
	{
		// Clears the rows and rebuilds them in one call. No products are requested here, so the
		// rows shown come from the fixed catalog in SortProductArray.
		SetNotificationText(string.Empty);
		// Remembers the caller so LeaveStore, a cancelled purchase or an error screen can return
		// to it.
		jumpBackMenu = lastMenu;
		highlightItem = iapId;
		canMakePayments = true;
		OnClearProductList();
		uiPanelManager.BringIn("Store");
		coinsInventoryText.Text = "You currently have " + Common.FormatNumberLong(coins) + " coins.";
		// This text is replaced almost at once, because OnAllProductsReceived, called next in the
		// same frame, clears the status line.
		SetStatusMessage(connectingAppleStoreText);
		OnAllProductsReceived();
		// Sets this flag to 1 on every store visit and flushes it at once.
		PlayerPrefs.SetInt(GuiManager.PREFS_TAPJOY_INTERCEPTION_SCREEN_AVAILABLE, 1);
		PlayerPrefs.Save();
	}
	
	public virtual void LeaveStore()
	{
		// Car menus are dismissed and reached after a fade that names the method to run. The race
		// menus are brought in directly and their screen data refreshed. Any other name is brought
		// in as a panel as-is.
		StopStoreListener();
		contactingServerMsg.enabled = false;
		if(jumpBackMenu.Equals("Car Selection"))
		{
			uiPanelManager.Dismiss();
			menuBackgroundPlane.StartCoroutine_Auto(menuBackgroundPlane.FadeToDark(0f, 1f, 1f, false, gameObject, "ShowCarSelectionMenu"));
		}
		else if(jumpBackMenu.Equals("Car Pimp Shop"))
		{
			uiPanelManager.Dismiss();
			menuBackgroundPlane.StartCoroutine_Auto(menuBackgroundPlane.FadeToDark(0f, 1f, 1f, false, gameObject, "ShowCarPimpMenu"));
		}
		else if(jumpBackMenu.Equals("Circuit Race Menu"))
		{
			uiPanelManager.BringIn(jumpBackMenu);
			guiManager.SetupCircuitScreenData();
		}
		else if(jumpBackMenu.Equals("Sprint Race Menu"))
		{
			uiPanelManager.BringIn(jumpBackMenu);
			guiManager.SetupSprintScreenData();
		}
		else
		{
			uiPanelManager.BringIn(jumpBackMenu);
		}
		// The car lock config and the coins are saved on every exit, whichever menu is the target.
		CarSelectionManager.GetInstance().CreateCarLockConfig();
		SaveCoinsConfig();
		// The product list is cleared 0.45 s later, after the target menu has been brought in,
		// through Invoke by method name.
		Invoke("OnClearProductList", 0.45f);
	}
	
	public virtual void ShowCarPimpMenu()
	{
		// Reached by name from LeaveStore's fade, while jumpBackMenu still holds the name of the
		// menu being returned to.
		uiPanelManager.BringIn(jumpBackMenu);
		CarSelectionManager.GetInstance().ShowMenu();
		CarPimpShopManager.GetInstance().SetupCar();
	}
	
	public virtual void ShowCarSelectionMenu()
	{
		// Same as ShowCarPimpMenu, but the car lock config is rebuilt on the way in.
		uiPanelManager.BringIn(jumpBackMenu);
		CarSelectionManager.GetInstance().ShowMenu();
		CarSelectionManager.GetInstance().CreateCarLockConfig();
	}
	
	public virtual void StoreCantAccessButton()
	{
		StopStoreListener();
		// Returns to the saved menu without the saving and delayed clearing that LeaveStore
		// performs.
		uiPanelManager.BringIn(jumpBackMenu);
	}
	
	public virtual void StoreErrorBackToList()
	{
		// Reopens the store with the same return menu and highlighted item.
		ShowStore(jumpBackMenu, highlightItem);
	}
	
	public virtual void StopStoreListener()
	{
	}
	
	public virtual void SetStatusMessage(string text)
	{
		contactingServerMsg.Text = text;
		// UpdateMesh is called after setting Text so the status line is drawn with the new string.
		contactingServerMsg.UpdateMesh();
	}
	
	public virtual void OnProductsFailedToReceive(string error)
	{
		Debug.Log("OnProductsFailedToReceive: " + error);
		// Shows the fixed failure text in the status line; the raw error goes only to the log and
		// the analytics helper.
		SetStatusMessage(connectingAppleStoreFailedText);
		FlurryHelper.LogStringParameter("Store Manager", "OnProductsFailedToReceive", error);
	}
	
	public virtual void OnPurchaseFailed(string error)
	{
		Debug.Log("OnPurchaseFailed: " + error);
		// A failed purchase switches to the failure panel instead of rebuilding the store.
		uiPanelManager.BringIn("Store Purchase failed");
		FlurryHelper.LogStringParameter("Store Manager", "OnPurchaseFailed", error);
	}
	
	public virtual void OnPurchaseCancelled(string error)
	{
		Debug.Log("OnPurchaseCancelled: " + error);
		// A cancel rebuilds the store with the same return menu and highlighted item.
		ShowStore(jumpBackMenu, highlightItem);
		FlurryHelper.LogStringParameter("Store Manager", "OnPurchaseCancelled", error);
	}
	
	public virtual void OnPurchaseSuccessful(string data, bool jumpBack)
	{
		string productId = data;
		SoundManager.GetInstance().PlaySound((int)Sounds.Karate_Ya);
		// The coins credited come from these literals, not from the numbers in the constant names:
		// the 640 pack adds 650 and the 9600 pack adds 14000. The 5120 and 8000 packs are handled
		// here too, although no list built in Start contains them.
		if(productId.Equals(IAP_320_COINS))
		{
			coins += 320;
		}
		else if(productId.Equals(IAP_640_COINS))
		{
			coins += 650;
		}
		else if(productId.Equals(IAP_960_COINS))
		{
			coins += 990;
		}
		else if(productId.Equals(IAP_1280_COINS))
		{
			coins += 1350;
		}
		else if(productId.Equals(IAP_1600_COINS))
		{
			coins += 1700;
		}
		else if(productId.Equals(IAP_2240_COINS))
		{
			coins += 2500;
		}
		else if(productId.Equals(IAP_3200_COINS))
		{
			coins += 3500;
		}
		else if(productId.Equals(IAP_4160_COINS))
		{
			coins += 4600;
		}
		else if(productId.Equals(IAP_5120_COINS))
		{
			coins += 5800;
		}
		else if(productId.Equals(IAP_6400_COINS))
		{
			coins += 8000;
		}
		else if(productId.Equals(IAP_8000_COINS))
		{
			coins += 11000;
		}
		else if(productId.Equals(IAP_9600_COINS))
		{
			coins += 14000;
		}
		else if(productId.Equals(IOS_RCMR_ALL_TRACKS))
		{
			// All-tracks sets the six track flags but stores no flag under its own id.
			PlayerPrefs.SetInt(IAP_CIRCUIT_BRONZE, 1);
			PlayerPrefs.SetInt(IAP_CIRCUIT_SILVER, 1);
			PlayerPrefs.SetInt(IAP_CIRCUIT_GOLD, 1);
			PlayerPrefs.SetInt(IAP_SPRINT_BRONZE, 1);
			PlayerPrefs.SetInt(IAP_SPRINT_SILVER, 1);
			PlayerPrefs.SetInt(IAP_SPRINT_GOLD, 1);
		}
		else if(productId.Equals(IOS_RCMR_SPORT_CARS))
		{
			// The sport bundle unlocks four named cars and stores no PlayerPrefs flag.
			CarSelectionManager.GetInstance().UnlockCar(IAP_CAR_DE_LOREAN);
			CarSelectionManager.GetInstance().UnlockCar(IAP_CAR_SPEEDSTA_TURBO);
			CarSelectionManager.GetInstance().UnlockCar(IAP_CAR_FLUKE_GT);
			CarSelectionManager.GetInstance().UnlockCar(IAP_CAR_MARELLO_TB);
		}
		else if(productId.Equals(IOS_RCMR_ALL_CARS_BUNDLE))
		{
			// Unlocks each of the 24 ids in iapCarList, then stores the bundle's own flag so
			// CheckTransactions shows its row as owned.
			foreach(object item in iapCarList)
			{
				string carName = (string)item;
				CarSelectionManager.GetInstance().UnlockCar(carName);
			}
			PlayerPrefs.SetInt(IOS_RCMR_ALL_CARS_BUNDLE, 1);
		}
		else if(productId.Equals(IOS_RCMR_ALL_CARS_ALL_TRACKS))
		{
			// Everything the all-cars bundle grants, plus all six track flags and both bundle
			// flags, so both bundle rows show as owned afterwards.
			foreach(object item in iapCarList)
			{
				string carName = (string)item;
				CarSelectionManager.GetInstance().UnlockCar(carName);
			}
			PlayerPrefs.SetInt(IAP_CIRCUIT_BRONZE, 1);
			PlayerPrefs.SetInt(IAP_CIRCUIT_SILVER, 1);
			PlayerPrefs.SetInt(IAP_CIRCUIT_GOLD, 1);
			PlayerPrefs.SetInt(IAP_SPRINT_BRONZE, 1);
			PlayerPrefs.SetInt(IAP_SPRINT_SILVER, 1);
			PlayerPrefs.SetInt(IAP_SPRINT_GOLD, 1);
			PlayerPrefs.SetInt(IOS_RCMR_ALL_CARS_ALL_TRACKS, 1);
			PlayerPrefs.SetInt(IOS_RCMR_ALL_CARS_BUNDLE, 1);
		}
		else if(productId.Equals(IAP_CIRCUIT_BRONZE))
		{
			// Each single track tier stores just its own flag; the race menus read ownership from
			// these keys.
			PlayerPrefs.SetInt(IAP_CIRCUIT_BRONZE, 1);
			Debug.Log("PlayerPrefs: " + IAP_CIRCUIT_BRONZE);
		}
		else if(productId.Equals(IAP_CIRCUIT_SILVER))
		{
			PlayerPrefs.SetInt(IAP_CIRCUIT_SILVER, 1);
			Debug.Log("PlayerPrefs: " + IAP_CIRCUIT_SILVER);
		}
		else if(productId.Equals(IAP_CIRCUIT_GOLD))
		{
			PlayerPrefs.SetInt(IAP_CIRCUIT_GOLD, 1);
			Debug.Log("PlayerPrefs: " + IAP_CIRCUIT_GOLD);
		}
		else if(productId.Equals(IAP_SPRINT_BRONZE))
		{
			PlayerPrefs.SetInt(IAP_SPRINT_BRONZE, 1);
			Debug.Log("PlayerPrefs: " + IAP_SPRINT_BRONZE);
		}
		else if(productId.Equals(IAP_SPRINT_SILVER))
		{
			PlayerPrefs.SetInt(IAP_SPRINT_SILVER, 1);
			Debug.Log("PlayerPrefs: " + IAP_SPRINT_SILVER);
		}
		else if(productId.Equals(IAP_SPRINT_GOLD))
		{
			PlayerPrefs.SetInt(IAP_SPRINT_GOLD, 1);
			Debug.Log("PlayerPrefs: " + IAP_SPRINT_GOLD);
		}
		else
		{
			// Any id not matched above is treated as a car id and passed to UnlockCar unchanged.
			CarSelectionManager.GetInstance().UnlockCar(productId);
		}
		// Saves the balance and cash, then flushes the flags set above. With jumpBack true the
		// store is rebuilt, so the rows pick up their new owned hooks.
		SaveCoinsConfig();
		PlayerPrefs.Save();
		if(jumpBack) ShowStore(jumpBackMenu, highlightItem);
		FlurryHelper.LogStringParameter("Store Manager", "OnPurchaseSuccessful", productId);
	}
	
	public virtual void OnRestoreTransationsFailed()
	{
		uiPanelManager.BringIn("Store Restore Transactions failed");
		FlurryHelper.LogStringParameter("Store Manager", "OnRestoreTransationsFailed", "Restore Transactions failed");
	}
	
	public virtual void RestorePurchasedTransactions()
	{
	}
	
	public virtual void OpenAppStoreLion()
	{
	}
	
	public virtual void ExchangeBuyCash()
	{
		// Example: with 20 coins the exchange leaves 5 coins and adds 100,000 cash. With 14 coins
		// nothing changes, and the error line and buzzer report it.
		if(coins < 15)
		{
			SoundManager.GetInstance().PlaySound((int)Sounds.Buzzer);
			exchangeErrorLineText.Text = "You need 15 Coins.";
		}
		else
		{
			coins -= 15;
			GameManager.GetInstance().AddPlayerCash(100000);
			SaveCoinsConfig();
			SoundManager.GetInstance().PlaySound((int)Sounds.Cash_Register);
			// The confirmation path clears the error line and refreshes both balance texts.
			ShowExchangeMenu();
			UpdateExchangeCashDisplay();
			FlurryHelper.LogStringParameter("Store Manager", "ExchangeBuyCash", "15 Coins paid for 100,000$");
		}
	}
	
	public virtual void ExchangeBuyCoins()
	{
		// Cash is compared as a long. At exactly 400,000 the exchange goes through, leaving 0 cash
		// and adding 5 coins.
		if(GameManager.GetInstance().GetPlayerCash() < 400000L)
		{
			SoundManager.GetInstance().PlaySound((int)Sounds.Buzzer);
			exchangeErrorLineText.Text = "You need $400,000 Cash.";
		}
		else
		{
			GameManager.GetInstance().SubtractFromPlayerCash(400000);
			coins += 5;
			SaveCoinsConfig();
			SoundManager.GetInstance().PlaySound((int)Sounds.Cash_Register);
			ShowExchangeMenu();
			UpdateExchangeCashDisplay();
			// The analytics event name matches the one used by ExchangeBuyCash; only the message
			// text tells the two exchanges apart.
			FlurryHelper.LogStringParameter("Store Manager", "ExchangeBuyCash", "400,000$ paid for 5 Coins");
		}
	}
	
	public virtual void ShowExchangeMenu()
	{
		// An error left by an earlier failed exchange is cleared whenever this menu is shown.
		exchangeErrorLineText.Text = string.Empty;
		UpdateExchangeCashDisplay();
	}
	
	public virtual void UpdateExchangeCashDisplay()
	{
		exchangeCoinsText.Text = "Your Coins: " + coins;
		// Cash is read from GameManager on each refresh and formatted with Common.FormatPrice;
		// coins are shown unformatted.
		exchangeCashText.Text = "Your Race Dollars: " + Common.FormatPrice(GameManager.GetInstance().GetPlayerCash());
	}
	
	public static StoreManager GetInstance()
	{
		// Lazy lookup: the first call scans the scene with FindObjectOfType and caches the result.
		// If none is found it logs and returns null, and the next call searches again.
		if(null == instance)
		{
			instance = (StoreManager)UnityEngine.Object.FindObjectOfType(typeof(StoreManager));
			if(null == instance)
			{
				Debug.Log("Could not locate a StoreManager object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}
	
	public virtual void OnApplicationQuit()
	{
		// Drops the cached reference, so the next GetInstance call searches the scene again.
		instance = null;
	}
	
	public virtual void Main()
	{
	}
}
