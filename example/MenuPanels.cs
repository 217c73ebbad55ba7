/*
 * The EZ GUI menu panels of the Game scene, children of the UIPanelManager, each named as the game
 * brings it in, with their buttons pointing at the handler methods (UIButton.scriptWithMethodToInvoke
 * and methodToInvoke) or, where a button only changes the panel, a UIBtnChangePanel.
 * The Main Menu is built here, with the building blocks (Panel, Button, ChangePanel, Slider, Text)
 * that the other panel files use; Build calls those files for the rest.
 */
using UnityEngine;

public static class MenuPanels
{
	public const string MainMenu = "Main Menu";
	public const string OptionsMenu = "Options Menu";

	public static void Build(GameScene s)
	{
		s.introManager.mainMenuPanel = BuildMainMenu(s);
		OptionsPanels.Build(s);
		SetupPanels.Build(s);
		RacePanels.Build(s);
		RaceMenuPanels.Build(s);
		StorePanels.Build(s);
	}

	static UIPanel BuildMainMenu(GameScene s)
	{
		UIPanel panel = Panel(s, MainMenu);
		GameObject p = panel.gameObject;
		Button(s, p, "Single Player", s.guiManager, "MainMenu2RaceMenu");
		ChangePanel(s, p, "Options", OptionsMenu);
		Button(s, p, "Store", s.guiManager, "ShowStoreFromMainMenu");
		Button(s, p, "Free Coins", s.guiManager, "GetFreeCoins");
		Button(s, p, "Credits", s.gameManager, "FadeOutMusicForCredits");
		Button(s, p, "Help", s.helpMenu, "ComesFromMainMenu");
		Button(s, p, "More Games", s.gameManager, "MoreGames");
		Button(s, p, "Quit", s.gameManager, "QuitApplication");
		Blank.Add<CoinsUpdater>(p).coinsText = Text(p, "Coins", string.Empty);
		Blank.Add<DidYouKnow>(p).text = Text(p, "Did You Know", string.Empty);
		return panel;
	}

	// ---- building blocks for the panels ----

	public static UIPanel Panel(GameScene s, string name)
	{
		return Blank.Make<UIPanel>(name, s.panelManager.gameObject);
	}

	public static UIButton Button(GameScene s, GameObject panel, string label, MonoBehaviour target, string method)
	{
		UIButton b = Labelled<UIButton>(s, panel, label);
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	public static UIBtnChangePanel ChangePanel(GameScene s, GameObject panel, string label, string toPanel)
	{
		UIBtnChangePanel b = Labelled<UIBtnChangePanel>(s, panel, label);
		b.panelManager = s.panelManager;
		b.panel = toPanel;
		return b;
	}

	// a button of the panel with its label, look and sounds
	static T Labelled<T>(GameScene s, GameObject panel, string label) where T : UIButton
	{
		T b = Blank.Make<T>(label, panel);
		Blank.Renderer(b.gameObject, Color.gray);
		b.Text = label;
		b.soundOnOver = s.buttonOver;
		b.soundOnClick = s.buttonClick;
		return b;
	}

	public static UISlider Slider(GameObject panel, string name, MonoBehaviour target, string method)
	{
		UISlider slider = Blank.Make<UISlider>(name, panel);
		slider.scriptWithMethodToInvoke = target;
		slider.methodToInvoke = method;
		return slider;
	}

	public static SpriteText Text(GameObject panel, string name, string text)
	{
		return Blank.Text(name, panel, text);
	}
}
