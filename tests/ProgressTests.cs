/*
 * Resetting progress, free coins, the e-mail unlock and quitting,
 * played through the start's typed commands; what is saved is checked in a restart or the file.
 */
using System.IO;
using UnityHost;
using Xunit;

public class ProgressTests
{
	[Fact]
	public void ResetProgressRestoresTheDefaultOptions()
	{
		Play p = new Play().ToMainMenu();
		// An audio option and a game option are changed first, so the reset has values to restore.
		p.Run("tap Options", "tap Audio", "slide Music Volume 0.3", "tap Back", "tap Game", "tap Pole Collisions", "tap Back");
		p.Run("tap Profile", "tap Reset Progress", "tap Back");
		p = new Play(p.PrefsFile).ToMainMenu();
		// After a reset and a restart, the music volume is back at 0.75 and Pole Collisions at
		// Off.
		Assert.Contains("slider Music Volume = 0.75", p.Run("tap Options", "tap Audio", "screen", "tap Back"));
		Assert.Contains("button Off [Pole Collisions]", p.Run("tap Game", "screen"));
		// The reset file still records free drive as unlocked.
		Assert.Contains("FreedriveUnlocked:True", File.ReadAllText(p.PrefsFile));
	}

	[Fact]
	public void FreeCoinsShowATweetAndOffersAndEarnedPointsAddCoins()
	{
		// Clears the offer plugin's state before the game starts, so points raised by another test
		// do not carry over.
		PluginHost.Tapjoy.Reset();
		Play p = new Play().ToMainMenu();
		string shown = p.Run("tap Free Coins", "screen", "tap Free Coin Offers", "screen");
		Assert.Contains("Panel \"Twitter\"", shown);
		Assert.Contains("TapjoyAndroid.showOffers", p.Log.ToString());
		Assert.EndsWith("text Your currently have 0 coins.\n  button Back\n", shown.Replace("\r", ""));
		// Earned points become coins only after a frame runs. The same step posts the first
		// scrolling message.
		PluginHost.Tapjoy.RaiseEarnedPoints(5);
		Assert.Contains("text Your currently have 5 coins.", p.Run("wait 1", "screen"));
		Assert.Equal("You received 5 Coins!", GameScene.Current.messageScrollSystem.messageLines[0].Text);
		// after a store visit the Single Player button may show the TapJoy Menu instead (once a start)
		p.Run("tap Back", "tap Store", "wait 1", "tap Back", "wait 1");
		// The offer menu appears in place of the Single Player menu only once per start, so the
		// loop retries up to 40 times.
		for (int i = 0; i < 40 && !shown.StartsWith("Panel \"TapJoy Menu\""); i++)
			shown = p.Run("tap Back", "tap Single Player", "wait 0.5", "screen");
		Assert.StartsWith("Panel \"Twitter\"", p.Run("tap Free Coins", "screen"));
		PluginHost.Tapjoy.Reset();
		// The plugin is reset again before the restart, so the 5 coins shown come from the
		// progress file.
		Assert.Contains("text Your currently have 5 coins.", new Play(p.PrefsFile).ToMainMenu().Run("screen"));
	}

	[Fact]
	public void EmailIsCheckedSentAndSaved()
	{
		Play p = new Play().ToMainMenu();
		p.Run("tap Options", "tap E-Mail Unlock", "type Email me@example");
		// An address without a dot is refused with a message, and nothing is sent.
		Assert.Contains("text The email is missing the dot char.", p.Run("tap Send", "screen"));
		string shown = p.Run("type Email me@example.com", "tap Send", "wait 1", "screen");
		Assert.Contains("text Thanks. The Lord GT cars are now unlocked.", shown);
		// The accepted address is saved under SPECIAL_CAR in the progress file.
		Assert.Contains("\"SPECIAL_CAR\": \"me@example.com\"", File.ReadAllText(p.PrefsFile));
	}

	[Fact]
	public void MoreGamesShowsTheAdsAndQuitEndsTheGame()
	{
		Play p = new Play().ToMainMenu();
		p.Run("tap More Games");
		// More Games calls the ad plugin, which only the game log shows.
		Assert.Contains("ChartBoostAndroid.showMoreApps", p.Log.ToString());
		p.Run("tap Quit", "wait 2");
		// Quit only sets the engine's quit request. The two-second wait lets that request be made.
		Assert.True(Engine.QuitRequested);
	}
}
