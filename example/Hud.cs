/*
 * The race HUD of the Game scene (the objects the HUD managers hold, as blank sprite texts and
 * renderers): ranking, laps, lap time, race cash, ammo, countdown, the message lines and faders,
 * turbo, the touch controls and joysticks, the free coins button and the warming up text. Its
 * managers sit on the always-active "HUD" object; what they switch on and off are its children.
 * Also the race camera's parts: its blur, vignette and direction arrow.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Creates the race HUD objects and sets them on the HUD managers, the input manager, the game
/// manager and the camera manager of a GameScene, then reads them back as text for the screen
/// command. Build needs the scene's cameras and managers to exist already. Describe prints only
/// texts that are active and non-empty, strips colour tags from sprite texts, and gives targets as
/// distance and angle from the player's car. Touch points come from private Rect fields of
/// InputManager, read by reflection.
/// </summary>
public static class Hud
{
	public static void Build(GameScene s)
	{
		GameObject hud = Blank.Object("HUD", null);
		// Left and right groups 12 units either side of the centre and 8 up; most texts hang under
		// one of them.
		GameObject left = Blank.Object("Left HUD", hud, new Vector3(-12, 8, 0));
		GameObject right = Blank.Object("Right HUD", hud, new Vector3(12, 8, 0));

		s.hudManager = Blank.Add<HUDManager>(hud);
		s.hudManager.leftHUD = left;
		s.hudManager.rightHUD = right;

		s.rankingDisplayManager = Blank.Add<RankingDisplayManager>(hud);
		s.rankingDisplayManager.rankingDigit = Blank.Text("Ranking", left, "1");

		s.lapsDisplayManager = Blank.Add<LapsDisplayManager>(hud);
		s.lapsDisplayManager.lapsText = Blank.Text("Laps Text", left, "Lap");
		s.lapsDisplayManager.lapsDigits = Blank.Text("Laps Digits", left, "0/3");

		s.lapTimeManager = Blank.Add<LapTimeManager>(hud);
		s.lapTimeManager.currentLapText = Blank.Text("Current Lap Text", left, "Time").gameObject;
		GameObject digits = Blank.Object("Lap Time Digits", left);
		s.lapTimeManager.digitsTransform = digits.transform;
		// Six digit texts under one transform, each starting as "-".
		s.lapTimeManager.digits = new SpriteText[6];
		for (int i = 0; i < 6; i++)
			s.lapTimeManager.digits[i] = Blank.Text("Digit " + i, digits, "-");

		s.raceCashDisplayManager = Blank.Add<RaceCashDisplayManager>(hud);
		s.raceCashDisplayManager.cashText = Blank.Text("Race Cash", right, "$0");

		s.ammoDisplayManager = Blank.Add<AmmoDisplayManager>(hud);
		s.ammoDisplayManager.missilesText = Blank.Text("Missiles", left, "0");
		s.ammoDisplayManager.minesText = Blank.Text("Mines", left, "0");

		s.countdownManager = Blank.Add<CountdownManager>(hud);
		GameObject countdown = Blank.Object("Countdown", hud);
		s.countdownManager.countdownGO = countdown;
		s.countdownManager.myRenderer = Blank.Renderer(countdown, Color.white);
		// Index 0 is the "Go" material and indices 1 to 3 are the numbers. Describe prints the
		// material name without "Countdown ", so "Countdown 2" shows as "2".
		s.countdownManager.materials = new Material[] {
			Blank.Material("Countdown Go", Color.green), Blank.Material("Countdown 1", Color.white),
			Blank.Material("Countdown 2", Color.white), Blank.Material("Countdown 3", Color.white) };

		s.messageScrollSystem = Blank.Add<MessageScrollSystem>(hud);
		s.messageScrollSystem.messageLines = new SpriteText[4];
		for (int i = 0; i < 4; i++)
			s.messageScrollSystem.messageLines[i] = Blank.Text("Message Line " + i, hud, string.Empty);
		s.hudManager.messages = s.messageScrollSystem;
		// Each fader is its own empty sprite text carrying a MessageFader, separate from the four
		// scroll lines.
		s.hudManager.messageAirtime = Fader("Airtime Message", hud);
		s.hudManager.messageCrashCash = Fader("Crash Cash Message", hud);
		s.hudManager.messageExplosionCash = Fader("Explosion Cash Message", hud);

		SpriteText turboText = Blank.Text("Turbo", right, string.Empty);
		// Turbo sits on its own text object, which is where Describe gets the turbo text with
		// GetComponent. The colour correction goes on the main camera and starts disabled.
		s.turbo = Blank.Add<Turbo>(turboText.gameObject);
		SpriteText turboBlink = Blank.Text("Turbo Blink", right, "Turbo");
		s.turbo.turboBlinkSprite = turboBlink;
		s.turbo.turboBlinkText = (MeshRenderer)turboBlink.gameObject.GetComponent(typeof(MeshRenderer));
		s.turbo.colorCorrectCurvesEffect = Blank.Add<ColorCorrectionCurves>(s.mainCameraObject);
		s.turbo.colorCorrectCurvesEffect.enabled = false;

		s.hudManager.tapJoyFreeCoins = Blank.Text("Free Coins", hud, "Free Coins").gameObject;

		// touch controls (InputManager shows them in a race)
		GameObject steering = Blank.Object("Accelerometer Steering", hud);
		s.inputManager.accelerometerSteering = steering;
		s.inputManager.accelPedals = Blank.Object("Pedals", steering);
		Blank.Text("Gas Pedal", s.inputManager.accelPedals, "Gas");
		Blank.Text("Brake Pedal", s.inputManager.accelPedals, "Brake");
		s.inputManager.accelActionKeys = Blank.Object("Action Keys", steering);
		// Five action key texts under the action keys group, which InputManager gets as
		// accelActionKeys.
		foreach (string key in new string[] { "Missile", "Mine", "Reset", "Menu", "Rear View" })
			Blank.Text(key + " Button", s.inputManager.accelActionKeys, key);

		s.joystickInfo = Blank.Add<JoystickInfo>(hud);
		Joystick(hud, "Left", out s.joystickInfo.joystickLeft, out s.joystickInfo.joystickLeftText, out s.joystickInfo.joystickLeftRenderer);
		Joystick(hud, "Right", out s.joystickInfo.joystickRight, out s.joystickInfo.joystickRightText, out s.joystickInfo.joystickRightRenderer);

		s.gameManager.warmingUpRenderer = Blank.Text("Warming Up", hud, "Warming up...").gameObject;

		// the race camera: chase, blur, vignette, and the arrow toward the next checkpoint
		CameraManager cm = s.cameraManager;
		cm.smoothFollow2 = s.smoothFollow2;
		// The blur is on the main camera. The vignette starts inactive half a unit in front of it,
		// and the direction arrow rides 4 units ahead and 1.2 up.
		cm.motionBlur = Blank.Add<BlurEffect>(s.mainCameraObject);
		cm.vignette = Blank.Asleep(Blank.Object("Vignette", s.mainCameraObject, new Vector3(0, 0, 0.5f)));
		Blank.Renderer(cm.vignette, Color.black);
		cm.directionArrow = Blank.Renderer(Blank.Object("Direction Arrow", s.mainCameraObject, new Vector3(0, 1.2f, 4)), Color.green);
		s.cameraShake.smoothFollow2 = s.smoothFollow2;
	}

	static MessageFader Fader(string name, GameObject parent)
	{
		return Blank.Add<MessageFader>(Blank.Text(name, parent, string.Empty).gameObject);
	}

	/// <summary>
	/// One object per side carries the background renderer and four direction texts in the order
	/// Top, Bottom, Left, Right. renderers[i] is the MeshRenderer that Blank.Text gave texts[i].
	/// </summary>
	static void Joystick(GameObject hud, string side, out MeshRenderer background, out SpriteText[] texts, out MeshRenderer[] renderers)
	{
		GameObject stick = Blank.Object(side + " Joystick", hud);
		background = Blank.Renderer(stick, Color.gray);
		texts = new SpriteText[4];
		renderers = new MeshRenderer[4];
		string[] directions = { "Top", "Bottom", "Left", "Right" };
		for (int i = 0; i < 4; i++)
		{
			texts[i] = Blank.Text(side + " Joystick " + directions[i], stick, string.Empty);
			renderers[i] = (MeshRenderer)texts[i].gameObject.GetComponent(typeof(MeshRenderer));
		}
	}

	// The touch areas of the InputManager (set in its Start), with the point to touch in screen
	// pixels, origin bottom left.
	static readonly string[,] Areas = {
		{ "gas pedal", "pedalRightRect" }, { "brake", "pedalLeftRect" }, { "missile", "missileButtonRect" }, { "mine", "mineButtonRect" },
		{ "menu", "menuButtonRect" }, { "reset", "resetButtonRect" }, { "rear view", "rearCameraButtonRect" } };

	// What the race HUD shows, for the start's screen command: the race, difficulty and field; rank,
	// laps, lap time, cash, ammo, the countdown and the messages; then where the player's car is,
	// its speed, where the direction arrow points (the next checkpoint, in free drive the coin) and
	// the next waypoint lie, and where to touch. Nothing outside a race.
	public static void Describe(GameScene s, TextWriter output)
	{
		// Prints nothing when there is no object named "Car Player" or when the race state is
		// STOPPED.
		GameObject player = GameObject.Find("Car Player");
		if (player == null || s.gameManager.GetRaceState() == RaceState.STOPPED)
			return;
		List<string> hud = new List<string>();
		Add(hud, s.rankingDisplayManager.rankingDigit, "");
		Add(hud, s.lapsDisplayManager.lapsDigits, Plain(s.lapsDisplayManager.lapsText) + " ");
		// The lap time is its label followed by all six digit texts joined and trimmed; digits
		// "0","1","2","3","4","5" give "Time 012345".
		if (s.lapTimeManager.currentLapText.activeInHierarchy)
			hud.Add(Plain(s.lapTimeManager.currentLapText.GetComponent<SpriteText>()) + " " + string.Concat(System.Array.ConvertAll(s.lapTimeManager.digits, Plain)).Trim());
		Add(hud, s.raceCashDisplayManager.cashText, "");
		Add(hud, s.ammoDisplayManager.missilesText, "Missiles ");
		Add(hud, s.ammoDisplayManager.minesText, "Mines ");
		if (s.turbo.show)
			Add(hud, s.turbo.GetComponent<SpriteText>(), "");
		GameManager g = s.gameManager;
		// Any mode other than CUP or SPRINT is reported as free drive.
		string race = g.raceMode == RaceMode.CUP ? "Circuit race, " + Common.GetDifficultyString(g.difficultySetting)
			: g.raceMode == RaceMode.SPRINT ? "Sprint race, " + Common.GetDifficultyString(g.difficultySettingSprint) : "Free drive";
		// FindGameObjectsWithTag returns only active objects, so the count covers active objects
		// tagged "Car".
		int cars = GameObject.FindGameObjectsWithTag("Car").Length;
		output.WriteLine(race + ", " + cars + (cars == 1 ? " car" : " cars") + ". HUD: " + string.Join(" | ", hud));
		CountdownManager cd = s.countdownManager;
		// The countdown is shown only while its object is active and its material's alpha is above
		// zero.
		if (cd.countdownGO.activeInHierarchy && cd.myRenderer.material.color.a > 0)
			output.WriteLine("Countdown: " + cd.myRenderer.material.name.Replace("Countdown ", ""));
		// The four scroll lines plus the three fader texts; each one prints when it is not null,
		// has alpha above zero and is non-empty.
		List<SpriteText> messages = new List<SpriteText>(s.messageScrollSystem.messageLines);
		foreach (MessageFader fader in new MessageFader[] { s.hudManager.messageAirtime, s.hudManager.messageCrashCash, s.hudManager.messageExplosionCash })
			messages.Add(fader.spriteText);
		foreach (SpriteText message in messages)
			if (message != null && message.color.a > 0 && Plain(message).Length > 0)
				output.WriteLine("Message: " + Plain(message));

		Car car = player.GetComponent<Car>();
		Transform t = player.transform;
		// Gives the position on the ground plane (x and z), the heading as the y rotation, and the
		// speed times 3.6, so 25 m/s reads as 90 km/h.
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "Car: at ({0:0.0}, {1:0.0}) heading {2:0} deg, speed {3:0.0} m/s ({4:0} km/h){5}",
			t.position.x, t.position.z, t.eulerAngles.y, car.currentSpeed, car.currentSpeed * 3.6f, (car.raceFinished ? ", finished" : "") + (car.smokeEmitter.emit ? ", smoking" : "")));
		Direction(output, g.raceMode == RaceMode.FREEDRIVE ? "Coin" : "Next checkpoint", t, s.cameraManager.directionArrowTarget);
		Direction(output, "Next waypoint", t, car.currentWaypoint != null ? car.currentWaypoint.transform : null);
		List<string> areas = new List<string>();
		for (int i = 0; i < Areas.GetLength(0); i++)
		{
			// The second column of Areas has to match InputManager's private Rect field names
			// exactly. The y value is flipped against Screen.height: on a 768-pixel screen a rect
			// centre at y=100 prints as 668.
			Rect r = (Rect)typeof(InputManager).GetField(Areas[i, 1], BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.inputManager);
			areas.Add(Areas[i, 0] + " " + Mathf.RoundToInt(r.center.x) + " " + Mathf.RoundToInt(Screen.height - r.center.y));
		}
		output.WriteLine("Touch: " + string.Join(", ", areas) + "; tilt > 0 steers left, < 0 right");
	}

	static void Direction(TextWriter output, string what, Transform car, Transform target)
	{
		if (target == null)
			return;
		// Puts the target into the car's own space. The distance uses x and z only, and Atan2(x,
		// z) is 0 straight ahead and positive to the right. A local point (3, 0, 4) prints as 5 m,
		// 37 deg right.
		Vector3 local = car.InverseTransformPoint(target.position);
		float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} m, {2:0} deg {3}", what, Mathf.RoundToInt(new Vector2(local.x, local.z).magnitude),
			Mathf.Abs(angle), angle < 0 ? "left" : "right"));
	}

	static void Add(List<string> hud, SpriteText text, string label)
	{
		// Skips null, inactive and empty texts, and puts label in front of the text.
		if (text != null && text.gameObject.activeInHierarchy && Plain(text).Length > 0)
			hud.Add(label + Plain(text));
	}

	static string Plain(SpriteText text)
	{
		// Removes colour tags of the form [#RRGGBB], so "[#FF0000]1st" becomes "1st"; a null text
		// counts as empty.
		return Regex.Replace(text.Text ?? "", @"\[#[0-9a-fA-F]{6}\]", "");
	}
}
