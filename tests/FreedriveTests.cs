/*
 * Through the start's typed commands: coin racing on the free track,
 * the steering setup with its test drive, and the car tuning OnGUI panel. Then the rules they rest
 * on: teleporters, coin pay-out, and the steering angle the setup and the tuning panel give.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FreedriveTests
{
	static Play ToCoinRacing()
	{
		Play p = new Play().ToMainMenu();
		p.Run("tap Single Player", "tap Coin Racing", "wait 1.5", "tap Select", "wait 1");
		return p;
	}

	// A coin appears at a teleporter exit with a message; driving to it pays $5,000; leaving
	// adds the collected cash to the player's, which a restart finds again.
	[Fact]
	public void CoinRacingPaysTheCoinsFoundWhenLeaving()
	{
		Play p = ToCoinRacing();
		Assert.Contains("Free drive", p.Run("screen"));
		string shown = p.Run("wait 16", "screen");
		Assert.Contains("New Coin spawned. Try to find it!", shown);
		Coin coin = Object.FindObjectOfType<Coin>();
		Assert.Contains(GameManager.GetInstance().teleportExits, exit => Vector3.Distance(exit.transform.position, coin.transform.position) < 0.5f);
		shown = p.Drive("Coin:", 20, s => s.Contains("Coin found!"));
		Assert.Contains("Coin found! $5,000", shown);
		Assert.Contains("HUD: 1 Coin | $5,000", shown);
		Assert.True(coin == null);

		p.Run("touch 214 66", "wait 0.5");
		Assert.Contains("Panel \"Game Pause Freedrive\"", p.Run("screen"));
		p.Run("tap Leave", "wait 2");
		Assert.Contains("Panel \"Single Player Menu\"", p.Run("screen"));
		Assert.Equal(5000, GameManager.GetInstance().GetPlayerCash());
		new Play(p.PrefsFile).ToMainMenu();
		Assert.Equal(5000, GameManager.GetInstance().GetPlayerCash());
	}

	// Driving into a teleporter puts the car at one of the exits, facing its way, at its speed.
	// Each coin pays $5,000 to the player's car and counts on the HUD; the next one comes 5 to 12 s
	// later.
	[Fact]
	public void TeleportersMoveTheCarAndEachCoinPays()
	{
		Play p = ToCoinRacing();
		Car player = Play.Player();
		player.transform.position = new Vector3(14, 0.2f, 14);
		player.transform.rotation = Quaternion.Euler(0, 45, 0);
		p.Run("touch 955 142 3");
		float speed = 0;
		for (int i = 0; i < 40 && player.transform.position.z > 0; i++)
		{
			speed = player.currentSpeed;
			p.Run("wait 0.05");
		}
		GameObject exit = System.Array.Find(GameManager.GetInstance().teleportExits, e => Vector3.Distance(e.transform.position, player.transform.position) < 2);
		Assert.NotNull(exit);
		Assert.InRange(Mathf.DeltaAngle(exit.transform.eulerAngles.y, player.transform.eulerAngles.y), -1, 1);
		Assert.InRange(player.currentSpeed, speed - 1.5f, speed + 1.5f);

		GameManager gm = GameManager.GetInstance();
		for (int coins = 1; coins <= 2; coins++)
		{
			for (int i = 0; i < 250 && gm.currentCoin == null; i++)
				p.Run("wait 0.1");
			gm.currentCoin.transform.position = player.transform.position;
			float found = Time.time;
			string shown = p.Run("wait 0.1", "screen");
			Assert.Contains("HUD: " + coins + (coins == 1 ? " Coin | $5,000" : " Coins | $10,000"), shown);
			Assert.InRange(gm.coinNextSpawnTime - found, 4.9f, 12.1f);
		}
		Assert.Equal(10000, player.GetTotalCash());
	}

	// The Car Setup sliders set and save steering force, centre force, max and high-speed
	// steering and brake force; Reset brings the defaults back; Test Drive starts free drive with
	// the setup panel, which ends the drive.
	[Fact]
	public void SteeringSetupSavesResetsAndTestDrives()
	{
		Play p = new Play().ToMainMenu();
		p.Run("tap Options", "tap Controls", "wait 1", "tap Car Setup",
			"slide Steering Force 1", "slide Center Force 0", "slide Max Steering 0", "slide High Speed Steering 1", "slide Brake Force 0.5", "tap Back");
		p = new Play(p.PrefsFile).ToMainMenu();
		string shown = p.Run("tap Options", "tap Controls", "wait 1", "tap Car Setup", "screen");
		Assert.Contains("text 10.00\n  slider Center Force = 0.00\n  text 0.50\n  slider Max Steering = 0.00\n  text 27.00\n  slider High Speed Steering = 1.00\n  text 25.00\n  slider Brake Force = 0.50\n  text 0.50", shown.Replace("\r", ""));
		shown = p.Run("tap Reset", "screen");
		Assert.Contains("text 8.00\n  slider Center Force = 0.74\n  text 0.87\n  slider Max Steering = 0.40\n  text 31.00\n  slider High Speed Steering = 0.33\n  text 18.25\n  slider Brake Force = 0.30\n  text 0.30", shown.Replace("\r", ""));
		Assert.DoesNotContain("End Test Drive", shown);

		p.Run("slide Max Steering 0", "tap Test Drive", "wait 1.5", "tap Select", "wait 3");
		shown = p.Run("screen");
		Assert.Contains("Panel \"Steering Setup\"", shown);
		Assert.Contains("button End Test Drive", shown);
		Assert.DoesNotContain("button Test Drive", shown);
		Assert.Contains("Free drive", shown);
		Assert.Equal(27, Play.Player().maxSteeringAngle);
		p.Run("tap End Test Drive", "wait 2");
		Assert.Contains("Panel \"Single Player Menu\"", p.Run("screen"));
		Assert.False(GameScene.Current.guiManager.carSetupMode);
	}

	// The front wheels' angle at full lock goes from the max steering angle (standing, as the
	// tuning panel's test shows) toward the high-speed angle as the car speeds up.
	[Fact]
	public void FullLockTurnsTheWheelsByTheSetupAngles()
	{
		Play p = ToCoinRacing();
		Car car = Play.Player();
		car.maxSteeringAngle = 30;
		car.highSpeed = 10;
		p.Run("touch 955 142 3", "wait 3", "tilt -0.5", "wait 0.5");
		Assert.True(car.currentSpeed > 8);
		Assert.InRange(WheelAngle(car), Lock(car) - 1, Lock(car) + 1);
		Assert.True(Lock(car) < 25);
	}

	static float Lock(Car car)
	{
		return Mathf.Lerp(30, 10, Mathf.Abs(car.currentSpeed) / car.topSpeed);
	}

	static float WheelAngle(Car car)
	{
		return Mathf.DeltaAngle(0, car.scriptWheelFL.transform.localEulerAngles.y);
	}

	// The tuning panel in a race picks the car with Set Car; its sliders and Load Defaults
	// change the car at once, within the sliders' ranges.
	[Fact]
	public void TuningPanelChangesTheCarLive()
	{
		Play p = ToCoinRacing();
		Car car = Play.Player();
		string shown = p.Run("screen");
		Assert.Contains("GUI button Set Car", shown);
		Assert.DoesNotContain("GUI slider", shown);
		shown = p.Run("gui Set Car", "screen");
		Assert.Contains("GUI slider 0 = " + car.maxSteeringAngle + " (20..40)", shown);
		p.Run("guislide 0 25");
		Assert.Equal(25, car.maxSteeringAngle);
		p.Run("tilt 0.5", "wait 1");
		Assert.InRange(WheelAngle(car), -25.1f, -24.9f);
		p.Run("guislide 1 12", "guislide 2 1.5", "guislide 3 0.5");
		Assert.Equal(12, car.highSpeed);
		Assert.Equal(1.5f, car.powerSteering);
		Assert.Equal(0.5f, car.scriptWheelBR.frictionSmoothing);
		p.Run("guislide 0 99");
		Assert.Contains("GUI label maxSteeringAngle: 40", p.Run("screen"));
		p.Run("gui Load Defaults");
		Assert.Equal(new float[] { 34, 19, 1, 1 }, new float[] { car.maxSteeringAngle, car.highSpeed, car.powerSteering, car.scriptWheelFL.frictionSmoothing });
	}
}
