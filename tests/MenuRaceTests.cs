/*
 * The circuit and sprint race menus, buying a track with race cash, the
 * car selection and buying a track in the options, played through the start's typed commands.
 */
using Xunit;

public class MenuRaceTests
{
	/// <summary>
	/// Starts a fresh game on a new progress file and adds the amount after the Main Menu is
	/// reached. The balance starts at zero, so 50,000 here means exactly $50,000 to spend. The
	/// amount is narrowed to int before it is added.
	/// </summary>
	static Play WithCash(long cash)
	{
		Play p = new Play().ToMainMenu();
		GameManager.GetInstance().AddPlayerCash((int)cash);
		return p;
	}

	[Fact]
	public void CircuitMenuShowsCupsTracksAndLocks()
	{
		Play p = new Play().ToMainMenu();
		string shown = p.Run("tap Single Player", "tap Circuit", "screen");
		// Screen output lists each control on its own line, indented by two spaces, so whole runs
		// of lines are matched to fix their order. A fresh game opens on the Copper cup at Easy.
		Assert.Contains("text Circuit Cup: Copper\n  button Next Cup\n  text Easy\n  button Next Difficulty\n", shown);
		Assert.Contains("text 1.\n  text Garden Loop\n  text Best Race: 00:00:000\n  text Best Lap: 0:000\n  button Race (Track 1)\n  text Unlocked", shown);
		Assert.Contains("text 4.\n  text Lawn Circuit", shown);
		// Only the first track is open on a new file; the second is offered for race cash.
		Assert.Contains("button $40,000 (Track 2)\n  text Locked", shown);
		shown = p.Run("tap Next Difficulty", "screen");
		Assert.Contains("text Normal\n  button Previous Difficulty", shown);
		// One step up in difficulty doubles the second track's price, from $40,000 to $80,000.
		Assert.Contains("button $80,000 (Track 2)", shown);
		shown = p.Run("tap Next Cup", "screen");
		Assert.Contains("text Circuit Cup: Bronze", shown);
		// A locked cup shows the buy prompt in place of its track rows, so no track button is
		// listed.
		Assert.Contains("text Cup locked\n  button Buy Tracks\n  text Tap to buy the Bronze Tracks.", shown);
		Assert.DoesNotContain("Track 1", shown);
		// no coins for the Bronze pack
		Assert.Contains("text Not enough Coins! You need 50 more Coins. | Get Free Coins in the Store!", p.Run("tap Buy Tracks", "screen"));
	}

	[Fact]
	public void RaceCashBuysATrack()
	{
		Play p = WithCash(50000);
		// Buying the $40,000 track from $50,000 unlocks it at once and leaves $10,000.
		string shown = p.Run("tap Single Player", "tap Circuit", "tap $40,000 (Track 2)", "screen");
		Assert.Contains("button Race (Track 2)\n  text Unlocked", shown);
		Assert.Contains("Your Race Dollars: $10,000", shown);
		shown = p.Run("tap $60,000 (Track 3)", "screen");
		// Track 3 costs $60,000, so with $10,000 left the message asks for $50,000 more and
		// nothing is bought.
		Assert.Contains("text Not enough Race Cash! You need $50,000 more.", shown);
		Assert.Contains("button $60,000 (Track 3)\n  text Locked", shown);
		// A restart on the same progress file shows both the unlock and the balance were saved.
		shown = new Play(p.PrefsFile).ToMainMenu().Run("tap Single Player", "tap Circuit", "screen");
		Assert.Contains("button Race (Track 2)", shown);
		Assert.Contains("Your Race Dollars: $10,000", shown);
	}

	[Fact]
	public void SprintMenuShowsItsCups()
	{
		Play p = new Play().ToMainMenu();
		string shown = p.Run("tap Single Player", "tap Sprint", "screen");
		Assert.Contains("Panel \"Sprint Race Menu\"", shown);
		Assert.Contains("text Sprint Cup: Copper", shown);
		Assert.Contains("text Hedge Sprint", shown);
		Assert.Contains("button Race (Track 1)\n  text Unlocked", shown);
		// With no cash at all, the shortfall shown is the full $40,000 price.
		Assert.Contains("text Not enough Race Cash! You need $40,000 more.", p.Run("tap $40,000 (Track 2)", "screen"));
		// Two Next Cup taps from Copper reach the Silver cup, which is locked like Bronze in the
		// circuit menu.
		shown = p.Run("tap Next Cup", "tap Next Cup", "screen");
		Assert.Contains("text Sprint Cup: Silver", shown);
		Assert.Contains("text Cup locked\n  button Buy Tracks\n  text Tap to buy the Silver Tracks.", shown);
		Assert.Contains("Panel \"Single Player Menu\"", p.Run("tap Back", "screen"));
	}

	[Fact]
	public void CarSelectionShowsTheCarsAndLocks()
	{
		Play p = new Play().ToMainMenu();
		string shown = p.Run("tap Single Player", "tap Circuit", "tap Race (Track 1)", "wait 1.5", "screen");
		Assert.Contains("Panel \"Car Selection\":\n  text Pickup Truck\n  button Next Car\n  button Select", shown);
		// Van 7 is locked, and Select on it leaves the car selection showing, with a store button
		// in place of a start.
		shown = p.Run("tap Next Car", "tap Select", "wait 2", "screen");
		Assert.Contains("text Van 7\n  text Locked\n  button Previous Car\n  button Next Car\n  button Buy in Store", shown);
		// The store opens with the car that was shown in the selection highlighted.
		shown = p.Run("tap Buy in Store", "wait 2.5", "screen");
		Assert.Contains("text Van 7\n  text Highlighted\n", shown);
		// Each Back needs a wait for the panel change: the first returns to the car selection, the
		// second to the circuit menu.
		Assert.Contains("text Van 7", p.Run("tap Back", "wait 2.5", "screen"));
		Assert.Contains("Panel \"Circuit Race Menu\"", p.Run("tap Back", "wait 2.5", "screen"));
		// Previous Car returns to the free first car. Select then starts the race, which only the
		// game log shows, with the race type.
		p.Run("tap Race (Track 1)", "wait 1.5", "tap Previous Car", "tap Select", "wait 2.5");
		Assert.Contains("Car Selection Start Race Race Type=Circuit", p.Log.ToString());
	}

	// The saved car locks carry a hash: a locked car unlocked by editing the progress file stays
	// locked after a restart.
	[Fact]
	public void AlteredCarLockStaysLocked()
	{
		Play p = new Play().ToMainMenu();
		string prefs = System.IO.File.ReadAllText(p.PrefsFile);
		string locked = "\\u0022unlocked\\u0022:false";
		// This is the first locked flag in the file; a result above zero means it was found.
		int second = prefs.IndexOf(locked);
		Assert.True(second > 0);
		// The flag is rewritten in place at the same offset and every other byte of the file is
		// left as it was.
		System.IO.File.WriteAllText(p.PrefsFile, prefs.Remove(second, locked.Length).Insert(second, locked.Replace("false", "true")));
		p = new Play(p.PrefsFile).ToMainMenu();
		string shown = p.Run("tap Single Player", "tap Circuit", "tap Race (Track 1)", "wait 1.5", "tap Next Car", "screen");
		Assert.Contains("text Van 7\n  text Locked", shown);
	}

	[Fact]
	public void OptionsSellTracksDrivenThreeTimes()
	{
		Play p = WithCash(400000);
		// On a fresh file no track has been driven enough to be for sale.
		Assert.Contains("button No Tracks yet to buy.", p.Run("tap Options", "tap Buy Circuit Track", "screen"));
		// Setting the first track's single-player drive count to 3 directly in the database stands
		// in for three races and puts it on sale.
		TrackManager.GetInstance().GetTrackDatabase().cupRaces[0].cupTracks[0].driveCountSP = 3;
		// Leaving and reopening the panel rebuilds the list with the changed count.
		string shown = p.Run("tap Back", "tap Buy Circuit Track", "screen");
		Assert.Contains("text Your cash balance: $400,000\n  button 1. Garden Loop (Easy)\n  text Easy", shown);
		// too little cash: nothing bought
		Assert.Contains("button 1. Garden Loop (Easy)", p.Run("tap 1. Garden Loop (Easy)", "screen"));
		// $400,000 plus $200,000 makes $600,000. The balance of $100,000 afterwards puts the
		// track's price at $500,000.
		GameManager.GetInstance().AddPlayerCash(200000);
		shown = p.Run("tap 1. Garden Loop (Easy)", "screen");
		Assert.Contains("text Your cash balance: $100,000\n  button No Tracks yet to buy.", shown);
		shown = new Play(p.PrefsFile).ToMainMenu().Run("tap Single Player", "tap Circuit", "screen");
		// After a restart the bought track shows as Won in the circuit menu, not merely unlocked.
		Assert.Contains("button Race (Track 1)\n  text Won", shown);
	}
}
