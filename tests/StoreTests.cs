/*
 * The car pimp shop, the store, the car preview and the coins and cash
 * exchange, played through the start's typed commands.
 */
using Xunit;

public class StoreTests
{
	static Play WithCoins(int coins)
	{
		Play p = new Play().ToMainMenu();
		StoreManager.GetInstance().coins = coins;
		StoreManager.GetInstance().SaveCoinsConfig();
		return p;
	}

	[Fact]
	public void PimpShopBillsAndSavesTheLooks()
	{
		// Forty coins is less than the 60 the colour change bills, so Pay shows the shortfall and
		// Get Coins instead of paying; the antenna alone then bills 35, which leaves 40 - 35 = 5
		// coins.
		Play p = WithCoins(40);
		p.Run("tap Single Player", "tap Pimp Shop", "wait 1.5", "tap Colors", "slide Red 0.2", "tap Save");
		string shown = p.Run("tap Pay", "screen");
		Assert.Contains("text Your Bill: | Car Color: |\n  text | 60 Coins | Total: 60 Coins\n  text Your Coins: 40 (Not enough Coins, get more in the Store!)", shown);
		Assert.Contains("button Get Coins", shown);
		p.Run("tap Cancel", "tap Colors", "tap Reset Color", "tap Antenna", "slide Antenna Blue 1", "tap Save");
		shown = p.Run("screen", "tap Pay", "screen");
		Assert.Contains("text | 35 Coins | Total: 35 Coins\n  text Your Coins: 40\n  button Pay", shown);
		Assert.Equal(5, StoreManager.GetInstance().coins);
		// A second start from the same prefs file must still show the paid antenna setting, so the
		// looks were saved with the payment.
		shown = new Play(p.PrefsFile).ToMainMenu().Run("tap Single Player", "tap Pimp Shop", "wait 1.5", "tap Antenna", "screen");
		Assert.Contains("slider Antenna Blue = 1.00", shown);
		Assert.Contains("slider Red = 0.80", p.Run("tap Colors", "screen"));
		Assert.Contains("text Pickup Truck", p.Run("tap Back", "screen"));
	}

	[Fact]
	public void StoreSellsForCoinsAndReturns()
	{
		// Buying the 50-coin bronze tracks from 100 leaves 50, so the 350-coin Van 7 is refused
		// with 350 - 50 = 300 coins missing.
		Play p = WithCoins(100);
		string shown = p.Run("tap Store", "screen");
		Assert.Contains("text You currently have 100 coins.", shown);
		Assert.Contains("text Van 7\n  text Massive and heavy, but easy to drive.\n  text 350 Coins\n  button Buy (Van 7)\n  button Preview (Van 7)", shown);
		shown = p.Run("tap Buy (Circuit Bronze Tracks)", "tap Buy (Van 7)", "wait 1.5", "screen");
		Assert.Contains("text Not enough Coins! You need 300 more Coins.", shown);
		Assert.Contains("text 50 Coins\n  text Owned\n  text Circuit Silver Tracks", shown);
		Assert.Contains("Panel \"Main Menu\"", p.Run("tap Back", "screen"));
		// After a restart the bought cup shows a priced race button instead of its lock, so the
		// purchase outlived the session.
		shown = new Play(p.PrefsFile).ToMainMenu().Run("tap Single Player", "tap Circuit", "tap Next Cup", "screen");
		Assert.Contains("button $100,000 (Track 1)", shown);
		Assert.DoesNotContain("Cup locked", shown);
		Assert.Contains("text You currently have 50 coins.", p.Run("tap Store", "screen"));
	}

	[Fact]
	public void PreviewShowsTheCarAndBuysIt()
	{
		// With no coins, the preview's Buy reports the full 350 missing.
		Play p = WithCoins(0);
		string shown = p.Run("tap Store", "tap Preview (Van 7)", "wait 1.5", "slide Red 0.3", "tap Next Wheels", "screen");
		Assert.Contains("Panel \"Car Preview\":\n  text Van 7\n  slider Red = 0.30\n  slider Green = 0.30", shown);
		shown = p.Run("tap Buy", "wait 2.5", "screen");
		Assert.Contains("text Not enough Coins! You need 350 more Coins.", shown);
		// The coins are set only in memory here; the purchase that follows must save them, because
		// the restart below expects 400 - 350 = 50.
		StoreManager.GetInstance().coins = 400;
		shown = p.Run("tap Preview (Van 7)", "wait 1.5", "tap Buy", "wait 2.5", "screen");
		Assert.Contains("text Van 7\n  text Massive and heavy, but easy to drive.\n  text 350 Coins\n  button Preview (Van 7)\n  text Owned", shown);
		new Play(p.PrefsFile).ToMainMenu();
		Assert.False(((Car)CarSelectionManager.GetInstance().GetCarPrefab(StoreManager.IAP_CAR_VAN7).GetComponent(typeof(Car))).storeIsLocked);
		Assert.Equal(50, StoreManager.GetInstance().coins);
	}

	[Fact]
	public void ExchangeTradesCoinsAndCash()
	{
		// From 20 coins, the first 15-coin trade gives 5 coins and $600,000, and the second is
		// refused. Then $400,000 brings 10 coins and leaves $200,000, so the second cash trade is
		// refused too.
		Play p = WithCoins(20);
		GameManager.GetInstance().AddPlayerCash(500000);
		string shown = p.Run("tap Store", "tap Exchange", "tap 15 Coins for $100,000", "tap 15 Coins for $100,000", "screen");
		Assert.Contains("text Your Coins: 5\n  text Your Race Dollars: $600,000", shown);
		Assert.Contains("text You need 15 Coins.", shown);
		shown = p.Run("tap $400,000 for 5 Coins", "tap $400,000 for 5 Coins", "screen");
		Assert.Contains("text Your Coins: 10\n  text Your Race Dollars: $200,000", shown);
		Assert.Contains("text You need $400,000 Cash.", shown);
		Assert.Contains("text You currently have 10 coins.", p.Run("tap Back", "screen"));
		// The cash is read after a fresh start, so the exchange must have saved the $200,000
		// balance.
		new Play(p.PrefsFile).ToMainMenu();
		Assert.Equal(200000, GameManager.GetInstance().GetPlayerCash());
	}
}
