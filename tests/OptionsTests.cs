/*
 * The options panels, help, music and credits, played through the
 * start's typed commands; what is saved is checked after a restart on the same progress file.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class OptionsTests
{
	[Fact]
	public void AudioVolumesApplyAndComeBack()
	{
		Play p = new Play().ToMainMenu();
		p.Run("tap Options", "tap Audio", "slide Music Volume 0.3", "slide Sound Volume 0.6", "tap Back");
		// The music volume reaches the playing music at once, before any restart, within three
		// decimals.
		Assert.Equal(0.3f, GameScene.Current.music.volume, 3);
		// The sliders print their values with two decimals. The Audio panel offers no Speaker
		// control.
		string shown = new Play(p.PrefsFile).ToMainMenu().Run("tap Options", "tap Audio", "screen");
		Assert.Contains("slider Sound Volume = 0.60", shown);
		Assert.Contains("slider Music Volume = 0.30", shown);
		Assert.DoesNotContain("Speaker", shown);
	}

	[Fact]
	public void GraphicsOptionsCycleAndAreSaved()
	{
		Play p = new Play().ToMainMenu();
		// Each tap moves a setting one step. The final "quit" comes after Back, so the saved
		// values are those left when the panel closed.
		string shown = p.Run("tap Options", "tap Graphics", "tap Rendering", "tap Detail Level", "tap Higher Resolution",
			"tap Apply Resolution", "tap FPS Display", "tap Fullscreen", "wait 1", "screen", "tap Back", "quit");
		Assert.Contains("button Advanced [Rendering]", shown);
		Assert.Contains("button High [Detail Level]", shown);
		Assert.Contains("button 1280x800 [Apply Resolution]", shown);
		Assert.Contains("button On [FPS Display]", shown);
		Assert.Contains("button No [Fullscreen]", shown);
		// After the restart, Rendering and Detail Level are tapped once more. Simple and Low are
		// the steps that follow the saved Advanced and High, which shows those values were kept.
		shown = new Play(p.PrefsFile).ToMainMenu().Run("tap Options", "tap Graphics", "tap Rendering", "tap Detail Level", "screen");
		Assert.Contains("button Simple [Rendering]", shown);
		Assert.Contains("button Low [Detail Level]", shown);
		Assert.Contains("button On [FPS Display]", shown);
		Assert.Contains("button 1280x800 [Apply Resolution]", shown);
		Assert.Contains("button No [Fullscreen]", shown);
	}

	[Fact]
	public void GameOptionsKeepCarCountInRangeAndAreSaved()
	{
		Play p = new Play().ToMainMenu();
		p.Run("tap Options", "tap Game");
		// Seven More Cars taps leave the count at 10.
		for (int i = 0; i < 7; i++)
			p.Run("tap More Cars");
		string shown = p.Run("tap Pole Collisions", "tap Own Explosion Hits", "screen");
		Assert.Contains("text 10 Cars", shown);
		shown = new Play(p.PrefsFile).ToMainMenu().Run("tap Options", "tap Game", "screen");
		Assert.Contains("text 10 Cars", shown);
		Assert.Contains("button On [Pole Collisions]", shown);
		Assert.Contains("button On [Own Explosion Hits]", shown);
		// The saved car count also reaches the game manager after a restart, not only the panel
		// text.
		Assert.Equal(10, GameScene.Current.gameManager.totalCars);
	}

	[Fact]
	public void ProfileShowsTheStatisticsOfTheRacesDriven()
	{
		Play p = new Play().ToMainMenu().ToRace("Sprint");
		Assert.Contains("Panel \"Game Over Menu Sprint\"", p.DriveToResult(90));
		Car player = Play.Player();
		// The race time is rounded to whole seconds and written as minutes and seconds. For
		// example, 83.6 s gives 84, then "01:24", then "01m:24", matching the profile line
		// "0d:00h:01m:24s".
		string time = System.TimeSpan.FromSeconds(System.Math.Round(player.GetRaceTime())).ToString(@"mm\:ss").Replace(":", "m:");
		string crash = Common.FormatPrice(player.GetCrashCash());
		// A non-zero crash amount makes the profile check a real value and not the empty default.
		Assert.NotEqual("$0", crash);
		// Menu on the result panel, then two Backs, return to the Main Menu before opening
		// Options.
		string shown = p.Run("tap Menu", "wait 2", "tap Back", "wait 1", "tap Back", "wait 1", "tap Options", "tap Profile", "screen");
		Assert.Contains("text Races driven: 1", shown);
		Assert.Contains("text Race Time: 0d:00h:" + time + "s", shown);
		Assert.Contains("text Crash Cash: " + crash, shown);
	}

	[Fact]
	public void ControlsShowTheInputMethodAndSaveTheSensitivity()
	{
		Play p = new Play().ToMainMenu();
		// The Controls panel names tilt steering as the input method.
		string shown = p.Run("tap Options", "tap Controls", "slide Steering Sensitivity 0.4", "screen", "tap Back");
		Assert.Contains("text Rotate device like a steering wheel to turn car.", shown);
		shown = new Play(p.PrefsFile).ToMainMenu().Run("tap Options", "tap Controls", "screen", "tap Car Setup", "screen");
		Assert.Contains("slider Steering Sensitivity = 0.40", shown);
		Assert.Contains("Panel \"Steering Setup\"", shown);
		// The steering setup opens with Max Steering at 0.40 on a file whose setup was never
		// changed.
		Assert.Contains("slider Max Steering = 0.40", shown);
	}

	[Fact]
	public void HelpReturnsToTheMainMenuOrThePause()
	{
		Play p = new Play().ToMainMenu();
		Assert.Contains("Panel \"Help Menu\"", p.Run("tap Help", "screen"));
		Assert.StartsWith("Panel \"Main Menu\"", p.Run("tap Back", "screen"));
		// The touch at 214 66, ten seconds into the race, opens the pause panel.
		p.Run("tap Single Player", "tap Circuit", "tap Race", "wait 1.5", "tap Select", "wait 10", "touch 214 66", "wait 0.5");
		Assert.StartsWith("Panel \"Help Menu\"", p.Run("tap Help", "screen"));
		// Help opened from the pause goes back to the pause and not to the Main Menu.
		Assert.StartsWith("Panel \"Game Pause\"", p.Run("tap Back", "screen"));
	}

	[Fact]
	public void MusicPlaysIntroThenSongsWithoutRepeatsAndCreditsSong()
	{
		Play p = new Play().ToMainMenu();
		for (int i = 0; i < 4; i++)
			p.Run("key Next Music Track", "wait 1");
		// Every song start is logged as "Music: name". Four skips plus the intro give five
		// entries, and the four after the intro must all differ.
		string[] songs = Regex.Matches(p.Log.ToString(), "Music: (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();
		Assert.Equal(5, songs.Length);
		Assert.Equal("Intro Song", songs[0]);
		Assert.Equal(4, songs.Skip(1).Distinct().Count());
		p.Run("tap Credits", "wait 3");
		// Opening the credits switches to their own song, which is the last logged line.
		Assert.EndsWith("Music: Credits Song", p.Log.ToString().Trim());
		p = new Play().ToMainMenu();
		p.Run("tap Single Player", "tap Circuit", "tap Race", "wait 1.5", "tap Select", "wait 10", "key Next Music Track", "wait 1");
		// During a race, skipping the song also puts a "Now playing" message on screen.
		Assert.Contains("Message: Now playing ", p.Run("screen"));
	}

	[Fact]
	public void CreditsScrollAndGoBackToTheMainMenu()
	{
		Play p = new Play().ToMainMenu();
		// Three seconds of scrolling bring the closing thanks line onto the credits panel.
		string shown = p.Run("tap Credits", "wait 3", "screen");
		Assert.Contains("Panel \"Credits Demo\"", shown);
		Assert.Contains("Thanks for playing!", shown);
		Assert.StartsWith("Panel \"Main Menu\"", p.Run("tap Back", "wait 1", "screen"));
	}
}
