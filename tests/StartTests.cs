using Xunit;

public class StartTests
{
	// Through the intro (any key) and the warning (a tap) to the Main Menu, progress loaded;
	// a second start finds what the first saved.
	[Fact]
	public void StartsAtTheMainMenuWithSavedProgress()
	{
		Play first = new Play().ToMainMenu();
		string shown = first.Run("screen");
		Assert.Contains("Panel \"Main Menu\"", shown);
		Assert.Contains("button Single Player", shown);
		Assert.Contains("button Store", shown);
		Assert.DoesNotContain("Exception", first.Log.ToString());
		// what a race pays is saved as the game saves it
		GameManager.GetInstance().AddPlayerCash(1234);
		StoreManager.GetInstance().SaveCoinsConfig();
		long cash = GameManager.GetInstance().GetPlayerCash();
		int coins = StoreManager.GetInstance().coins;

		Play second = new Play(first.PrefsFile).ToMainMenu();
		Assert.Contains("Panel \"Main Menu\"", second.Run("screen"));
		Assert.Equal(cash, GameManager.GetInstance().GetPlayerCash());
		Assert.Equal(coins, StoreManager.GetInstance().coins);
		Assert.DoesNotContain("Exception", second.Log.ToString());
	}
}
