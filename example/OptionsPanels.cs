/*
 * The option panels of the Game scene and the panels around them: the Options Menu with the audio,
 * graphics, game, profile, controls (and the Steering Setup it opens) and e-mail panels, the Help
 * Menu, the Credits Demo, the free coins panels (Twitter, TapJoy Menu) and the Help buttons of the
 * pause panels (GamePause and GamePauseFreedrive, which the race menus may extend). A button that
 * opens a panel which its handler fills (LoadData, SetupOptionsGame, SetupControlsMenuWithDelay)
 * calls that handler; a Back button saves where the panel's handler has a SaveData. The start also
 * starts the local stand-in of the e-mail server here and sends the game's web requests to it.
 */
using UnityEngine;
using UnityHost;
using MailServerStub;

public static class OptionsPanels
{
	public const string Audio = "Options Audio";
	public const string Graphics = "Options Graphics";
	public const string Game = "Options Game";
	public const string Profile = "Options Profile";
	public const string Controls = "Options Controls";
	public const string EmailName = "Options Email";
	public const string SteeringSetupName = "Steering Setup";

	public static UIPanel GamePause;
	public static UIPanel GamePauseFreedrive;

	public static void Build(GameScene s)
	{
		if (string.IsNullOrEmpty(HostNet.Redirect))
			HostNet.Redirect = LocalMailServer.Start();
		Blank.Add<MusicSpeaker>(s.musicManager.gameObject).channel = s.music;

		OptionsMenu(s);
		AudioPanel(s);
		GraphicsPanel(s);
		GamePanel(s);
		ProfilePanel(s);
		ControlsPanel(s);
		SteeringSetupPanel(s);
		EmailPanel(s);
		HelpPanel(s);
		CreditsPanel(s);
		FreeCoinsPanels(s);
		GamePause = PausePanel(s, "Game Pause", "ComesFromGamePauseMenu");
		GamePauseFreedrive = PausePanel(s, "Game Pause Freedrive", "ComesFromPauseMenuFreedrive");
	}

	static void OptionsMenu(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, MenuPanels.OptionsMenu).gameObject;
		Open(s, p, "Audio", Audio, s.optionsAudio, "LoadData");
		Open(s, p, "Graphics", Graphics, s.optionsGraphics, "LoadData");
		Open(s, p, "Game", Game, s.optionsController, "SetupOptionsGame");
		Open(s, p, "Profile", Profile, s.optionsProfile, "LoadData");
		Open(s, p, "Controls", Controls, s.inputManager, "SetupControlsMenuWithDelay");
		Open(s, p, "E-Mail Unlock", EmailName, null, null);
		Open(s, p, "Back", MenuPanels.MainMenu, null, null);
	}

	static void AudioPanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, Audio).gameObject;
		OptionsAudio a = s.optionsAudio;
		a.audioSlider = MenuPanels.Slider(p, "Sound Volume", a, "SetAudioVolumeSlider");
		a.musicSlider = MenuPanels.Slider(p, "Music Volume", a, "SetMusicVolumeSlider");
		a.speakerLabel = MenuPanels.Text(p, "Speaker Mode Label", "Speaker Mode:");
		a.speakerButton = Toggle(s, p, "Speaker Mode", s.soundManager, "SetAudioSpeakerMode", s.persistenceManager.audioSpeakerSetting);
		Open(s, p, "Back", MenuPanels.OptionsMenu, a, "SaveData");
	}

	static void GraphicsPanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, Graphics).gameObject;
		OptionsGraphics g = s.optionsGraphics;
		g.renderingButton = Toggle(s, p, "Rendering", g, "ChangeRendering", "Good");
		g.detailLevelButton = Toggle(s, p, "Detail Level", g, "ToggleDetailLevel", s.persistenceManager.detailLevel);
		MenuPanels.Button(s, p, "Lower Resolution", g, "LowerResolution");
		g.resolutionButton = Toggle(s, p, "Apply Resolution", g, "SetResolution", g.GetResolutionString(g.resolutions[g.resolutionIndex]));
		MenuPanels.Button(s, p, "Higher Resolution", g, "HigherResolution");
		g.fpsButton = Toggle(s, p, "FPS Display", g, "ToggleFPS", "Off");
		g.fullscreenButton = Toggle(s, p, "Fullscreen", g, "ToggleFullscreen", Screen.fullScreen ? "Yes" : "No");
		Open(s, p, "Back", MenuPanels.OptionsMenu, g, "SaveData");
	}

	static void GamePanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, Game).gameObject;
		OptionsController c = s.optionsController;
		MenuPanels.Button(s, p, "Less Cars", c, "LessCars");
		c.carCountSprite = MenuPanels.Text(p, "Car Count", string.Empty);
		MenuPanels.Button(s, p, "More Cars", c, "MoreCars");
		c.poleCollisionsButton = Toggle(s, p, "Pole Collisions", c, "TogglePoleCollisions", "Off");
		c.ownExplosionHitsButton = Toggle(s, p, "Own Explosion Hits", c, "ToggleOwnExplosionHits", "Off");
		Open(s, p, "Back", MenuPanels.OptionsMenu, null, null);
	}

	static void ProfilePanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, Profile).gameObject;
		OptionsProfile o = s.optionsProfile;
		o.racesDriven = MenuPanels.Text(p, "Races Driven", string.Empty);
		o.racesWon = MenuPanels.Text(p, "Races Won", string.Empty);
		o.missilesFired = MenuPanels.Text(p, "Missiles Fired", string.Empty);
		o.MinesDropped = MenuPanels.Text(p, "Mines Dropped", string.Empty);
		o.explosions = MenuPanels.Text(p, "Explosions", string.Empty);
		o.airtime = MenuPanels.Text(p, "Airtime", string.Empty);
		o.racetime = MenuPanels.Text(p, "Race Time", string.Empty);
		o.crashCash = MenuPanels.Text(p, "Crash Cash", string.Empty);
		o.explosionCash = MenuPanels.Text(p, "Explosion Cash", string.Empty);
		MenuPanels.Button(s, p, "Reset Progress", s.persistenceManager, "ClearData");
		Open(s, p, "Back", MenuPanels.OptionsMenu, null, null);
	}

	static void ControlsPanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, Controls).gameObject;
		InputManager im = s.inputManager;
		im.controlsInputButton = Toggle(s, p, "Input Method", im, "ToggleInputMethodButton", im.GetInputMethod());
		ControlsAdditionalDescription d = Blank.Add<ControlsAdditionalDescription>(MenuPanels.Text(p, "Input Method Description", string.Empty).gameObject);
		d.description = (SpriteText)d.GetComponent(typeof(SpriteText));
		d.inputManager = im;
		im.sensitivitySlider = MenuPanels.Slider(p, "Steering Sensitivity", im, "SetSteeringSensitivitySlider");
		Open(s, p, "Car Setup", SteeringSetupName, s.steeringSetup, "LoadData");
		Open(s, p, "Back", MenuPanels.OptionsMenu, im, "LeaveControlMenu");
	}

	// The sliders that the Controls panel's Car Setup opens; the test drive is the race's part.
	static void SteeringSetupPanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, SteeringSetupName).gameObject;
		SteeringSetup st = s.steeringSetup;
		st.steeringForceSlider = MenuPanels.Slider(p, "Steering Force", st, "SetSteeringForceSlider");
		st.steeringForceSliderValue = MenuPanels.Text(p, "Steering Force Value", string.Empty);
		st.centerForceSlider = MenuPanels.Slider(p, "Center Force", st, "SetCenterForceSlider");
		st.centerForceSliderValue = MenuPanels.Text(p, "Center Force Value", string.Empty);
		st.steeringSlider = MenuPanels.Slider(p, "Max Steering", st, "SetSteeringSlider");
		st.steeringSliderValue = MenuPanels.Text(p, "Max Steering Value", string.Empty);
		st.steeringHighSpeedSlider = MenuPanels.Slider(p, "High Speed Steering", st, "SetSteeringHighSpeedSlider");
		st.steeringHighSpeedSliderValue = MenuPanels.Text(p, "High Speed Steering Value", string.Empty);
		st.brakeForceSlider = MenuPanels.Slider(p, "Brake Force", st, "SetBrakeForceSlider");
		st.brakeForceSliderValue = MenuPanels.Text(p, "Brake Force Value", string.Empty);
		MenuPanels.Button(s, p, "Reset", st, "ResetToDefault");
		MenuPanels.Button(s, p, "Test Drive", st, "TestDrive");
		Open(s, p, "Back", Controls, st, "SaveData");
	}

	// Email sits on the panel: its OnEnable and OnDisable follow the panel's bring in and dismiss.
	static void EmailPanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, EmailName).gameObject;
		Email e = Blank.Add<Email>(p);
		MenuPanels.Text(p, "Email Info", "Enter your e-mail address to unlock the Lord GT cars.");
		e.textField = Blank.Make<UITextField>("Email", p);
		e.sendButton = MenuPanels.Button(s, p, "Send", e, "SubmitEmail").gameObject;
		e.unlockedTextString = MenuPanels.Text(p, "Email Status", string.Empty);
		e.unlockedText = e.unlockedTextString.gameObject;
		Open(s, p, "Back", MenuPanels.OptionsMenu, null, null);
	}

	static void HelpPanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, "Help Menu").gameObject;
		MenuPanels.Text(p, "Help Steering", "Tilt the device like a steering wheel to steer.");
		MenuPanels.Text(p, "Help Pedals", "Touch the right pedal to speed up and the left pedal to brake or reverse.");
		MenuPanels.Text(p, "Help Weapons", "Drive through pickups for missiles, mines and turbos; fire them with the buttons on the left.");
		MenuPanels.Text(p, "Help Cash", "Crashes, airtime, explosions and best laps pay Race Dollars.");
		s.helpMenu.helpMenuButton = MenuPanels.ChangePanel(s, p, "Back", MenuPanels.MainMenu);
	}

	// The credits text scrolls inside the panel, so the screen shows it while the credits run.
	static void CreditsPanel(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, "Credits Demo").gameObject;
		s.creditsScroller.transform.parent = p.transform;
		MenuPanels.Button(s, p, "Back", s.gameManager, "EndCreditsDemo");
	}

	static void FreeCoinsPanels(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, "Twitter").gameObject;
		MenuPanels.Text(p, "Twitter Info", "Tweet this message, or get free coins with an offer:");
		s.twitterMenu.tweetMsg = MenuPanels.Text(p, "Tweet Message", string.Empty);
		MenuPanels.Button(s, p, "Tweet", s.twitterMenu, "twitterPost");
		MenuPanels.Button(s, p, "Free Coin Offers", s.tapJoyOfferManager, "ShowOfferwall");
		Blank.Add<CoinsUpdater>(p).coinsText = MenuPanels.Text(p, "Coins", string.Empty);
		Open(s, p, "Back", MenuPanels.MainMenu, null, null);

		p = MenuPanels.Panel(s, "TapJoy Menu").gameObject;
		MenuPanels.Text(p, "TapJoy Info", "Get free coins: try an offer!");
		Open(s, p, "Free Coins", "Twitter", s.tapJoyOfferManager, "FlurryFreeCoinsButton");
		Open(s, p, "No Thanks", "Single Player Menu", s.tapJoyOfferManager, "FlurryNoThanksButton");
	}

	static UIPanel PausePanel(GameScene s, string name, string helpMethod)
	{
		UIPanel panel = MenuPanels.Panel(s, name);
		MenuPanels.Button(s, panel.gameObject, "Help", s.helpMenu, helpMethod);
		return panel;
	}

	// ---- building blocks ----

	// A button that brings in a panel, calling the handler (if any) once the panel is in.
	static UIBtnChangePanel Open(GameScene s, GameObject panel, string label, string toPanel, MonoBehaviour target, string method)
	{
		UIBtnChangePanel b = MenuPanels.ChangePanel(s, panel, label, toPanel);
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	// A button whose label the game sets to the option's value (Common.SetButtonText writes its
	// spriteText); the player finds it by its name.
	static UIButton Toggle(GameScene s, GameObject panel, string name, MonoBehaviour target, string method, string value)
	{
		UIButton b = MenuPanels.Button(s, panel, name, target, method);
		b.spriteText = Blank.Add<SpriteText>(b.gameObject);
		b.Text = Common.COLOR_NORMAL + value;
		return b;
	}
}
