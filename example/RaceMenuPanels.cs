/*
 * The race menu panels of the Game scene: Single Player Menu, Circuit Race Menu, Sprint Race Menu,
 * Car Selection and Options Buy Track, each named as the game brings it in, with the buttons
 * pointing at their handlers and the menu managers' texts, icons, buttons and lists wired. A button
 * that opens a cup menu also calls the handler that fills it (EZ GUI calls it after the panel is
 * in). Each track row of a cup menu is a list item named "Track N", which tells its buttons apart.
 */
using UnityEngine;

public static class RaceMenuPanels
{
	public const string SinglePlayerMenu = "Single Player Menu";
	public const string CircuitRaceMenu = "Circuit Race Menu";
	public const string SprintRaceMenu = "Sprint Race Menu";
	public const string CarSelection = "Car Selection";
	public const string OptionsBuyTrack = "Options Buy Track";

	// the parts a cup menu manager holds, the same for circuits and sprints
	class CupMenu
	{
		public SpriteText cup, difficulty, winRanking, cash;
		public GameObject[] cupArrows, difficultyArrows;
		public GameObject lockedIcon, buyButton, buyButton2;
		public TrackListItem[] tracks = new TrackListItem[4];
	}

	public static void Build(GameScene s)
	{
		BuildSinglePlayerMenu(s);
		BuildCupMenus(s);
		BuildCarSelection(s);
		BuildOptionsBuyTrack(s);
	}

	static void BuildSinglePlayerMenu(GameScene s)
	{
		GameObject p = MenuPanels.Panel(s, SinglePlayerMenu).gameObject;
		Filled(MenuPanels.ChangePanel(s, p, "Circuit", CircuitRaceMenu), s.guiManager, "SetupCircuitScreenData");
		Filled(MenuPanels.ChangePanel(s, p, "Sprint", SprintRaceMenu), s.guiManager, "SetupSprintScreenData");
		MenuPanels.Button(s, p, "Coin Racing", s.guiManager, "FreedriveButtonClicked");
		MenuPanels.Button(s, p, "Pimp Shop", s.guiManager, "ShowPimpShopFromSinglePlayerMenu");
		MenuPanels.Button(s, p, "Store", s.guiManager, "ShowStoreFromRaceMenu");
		MenuPanels.ChangePanel(s, p, "Back", MenuPanels.MainMenu);
	}

	static void Filled(UIButton opener, MonoBehaviour target, string method)
	{
		opener.scriptWithMethodToInvoke = target;
		opener.methodToInvoke = method;
	}

	static void BuildCupMenus(GameScene s)
	{
		CupMenu c = BuildCupMenu(s, CircuitRaceMenu, "Circuit");
		CircuitMenuManager cm = s.circuitMenuManager;
		cm.circuitMenu_CurrentCup = c.cup;
		cm.circuitMenu_Difficulty = c.difficulty;
		cm.circuitMenu_WinRanking = c.winRanking;
		cm.circuitMenu_PlayerCash = c.cash;
		cm.circuitMenu_CupArrows = c.cupArrows;
		cm.circuitMenu_DifficultyArrows = c.difficultyArrows;
		cm.circuitMenu_LockedIcon = c.lockedIcon;
		cm.circuitMenu_TrackListItem = c.tracks;
		s.guiManager.circuitTracksBuyButton = c.buyButton;
		s.guiManager.circuitTracksBuyButton2 = c.buyButton2;

		c = BuildCupMenu(s, SprintRaceMenu, "Sprint");
		SprintMenuManager sm = s.sprintMenuManager;
		sm.sprintMenu_CurrentCup = c.cup;
		sm.sprintMenu_Difficulty = c.difficulty;
		sm.sprintMenu_WinRanking = c.winRanking;
		sm.sprintMenu_PlayerCash = c.cash;
		sm.sprintMenu_CupArrows = c.cupArrows;
		sm.sprintMenu_DifficultyArrows = c.difficultyArrows;
		sm.sprintMenu_LockedIcon = c.lockedIcon;
		sm.sprintMenu_TrackListItem = c.tracks;
		s.guiManager.sprintTracksBuyButton = c.buyButton;
		s.guiManager.sprintTracksBuyButton2 = c.buyButton2;
	}

	// kind is "Circuit" or "Sprint", as the handlers of GuiManager and StoreManager are named.
	static CupMenu BuildCupMenu(GameScene s, string name, string kind)
	{
		GameObject p = MenuPanels.Panel(s, name).gameObject;
		GuiManager g = s.guiManager;
		CupMenu m = new CupMenu();
		m.cup = MenuPanels.Text(p, "Cup", string.Empty);
		m.cupArrows = Arrows(s, p, "Cup", "Previous" + kind + "Cup", "Next" + kind + "Cup");
		m.difficulty = MenuPanels.Text(p, "Difficulty", string.Empty);
		m.difficultyArrows = Arrows(s, p, "Difficulty", kind + "PreviousDifficulty", kind + "NextDifficulty");
		m.lockedIcon = MenuPanels.Text(p, "Cup Locked Icon", "Cup locked").gameObject;
		m.buyButton = MenuPanels.Button(s, p, "Buy Tracks", s.storeManager, "Buy" + kind + "TracksMenu").gameObject;
		m.buyButton2 = Blank.Object("Buy Tracks Icon", p);
		Blank.Renderer(m.buyButton2, Color.yellow);
		for (int i = 0; i < m.tracks.Length; i++)
			m.tracks[i] = TrackRow(s, p, i + 1, kind + "RaceButton" + (i + 1) + "Clicked");
		m.winRanking = MenuPanels.Text(p, "Win Ranking", string.Empty);
		m.cash = MenuPanels.Text(p, "Player Cash", string.Empty);
		MenuPanels.Button(s, p, "Store", g, "ShowStoreFrom" + kind + "Menu");
		MenuPanels.ChangePanel(s, p, "Back", SinglePlayerMenu);
		return m;
	}

	// left button and arrow, right button and arrow, as the menu managers toggle them
	static GameObject[] Arrows(GameScene s, GameObject panel, string what, string previous, string next)
	{
		GameObject[] arrows = new GameObject[4];
		arrows[0] = MenuPanels.Button(s, panel, "Previous " + what, s.guiManager, previous).gameObject;
		arrows[1] = Blank.Object("Previous " + what + " Arrow", panel);
		arrows[2] = MenuPanels.Button(s, panel, "Next " + what, s.guiManager, next).gameObject;
		arrows[3] = Blank.Object("Next " + what + " Arrow", panel);
		Blank.Renderer(arrows[1], Color.white);
		Blank.Renderer(arrows[3], Color.white);
		return arrows;
	}

	static TrackListItem TrackRow(GameScene s, GameObject panel, int number, string method)
	{
		GameObject row = Blank.Object("Track " + number, panel, new Vector3(0, -2 * number, 0));
		Blank.Add<UIListItemContainer>(row).text = row.name;
		TrackListItem t = Blank.Add<TrackListItem>(row);
		t.trackNumber = MenuPanels.Text(row, "Number", string.Empty);
		t.trackName = MenuPanels.Text(row, "Name", string.Empty);
		t.bestRace = MenuPanels.Text(row, "Best Race", string.Empty);
		t.bestLap = MenuPanels.Text(row, "Best Lap", string.Empty);
		t.cashButton = LabelledButton(s, row, "Race", s.guiManager, method);
		// in the order of the Icons enum: GREEN_HOOK, LOCK, RED_LOCK, UNLOCK
		string[] icons = { "Won", "Locked", "Locked", "Unlocked" };
		t.icons = new GameObject[icons.Length];
		for (int i = 0; i < icons.Length; i++)
			t.icons[i] = MenuPanels.Text(row, ((Icons)i) + " Icon", icons[i]).gameObject;
		return t;
	}

	// A button whose label the game sets through its spriteText.
	public static UIButton LabelledButton(GameScene s, GameObject parent, string label, MonoBehaviour target, string method)
	{
		UIButton b = MenuPanels.Button(s, parent, label, target, method);
		b.spriteText = Blank.Add<SpriteText>(b.gameObject);
		b.Text = label;
		return b;
	}

	static void BuildCarSelection(GameScene s)
	{
		CarSelectionManager cs = s.carSelectionManager;
		GameObject p = MenuPanels.Panel(s, CarSelection).gameObject;
		cs.carNameText = MenuPanels.Text(p, "Car Name", string.Empty);
		cs.lockedIcon = MenuPanels.Text(p, "Car Locked Icon", "Locked").gameObject;
		cs.carSelectionLeftButton = MenuPanels.Button(s, p, "Previous Car", cs, "LeftSelectButton").gameObject;
		cs.carSelectionRightButton = MenuPanels.Button(s, p, "Next Car", cs, "RightSelectButton").gameObject;
		cs.carLockedStoreButton = MenuPanels.Button(s, p, "Buy in Store", cs, "ShowStoreWithHighlighting").gameObject;
		MenuPanels.Button(s, p, "Select", cs, "SelectCar");
		MenuPanels.Button(s, p, "Pimp Shop", cs, "Fade2PimpShop");
		MenuPanels.Button(s, p, "Store", cs, "ShowStore");
		MenuPanels.Button(s, p, "Back", cs, "JumpBack");
	}

	// Opened from the Options Menu: the tracks driven three times and not won, per difficulty.
	static void BuildOptionsBuyTrack(GameScene s)
	{
		GuiManager g = s.guiManager;
		GameObject p = MenuPanels.Panel(s, OptionsBuyTrack).gameObject;
		MenuPanels.Text(p, "Info", "Tracks you drove three times without winning: tap one to buy it for $500,000.");
		g.cashBalance = MenuPanels.Text(p, "Cash Balance", string.Empty);
		g.trackList = Blank.Make<UIScrollList>("Track List", p);
		g.trackList.scriptWithMethodToInvoke = g;
		g.trackList.methodToInvoke = "BuyTrackList";
		g.optionsBuyTrackListItem = Blank.Prefab(Blank.Object("Buy Track Item", null));
		Blank.Add<UIListItem>(g.optionsBuyTrackListItem);
		Blank.Add<BuyListItem>(g.optionsBuyTrackListItem).difficultyText = MenuPanels.Text(g.optionsBuyTrackListItem, "Difficulty", string.Empty);
		g.optionsNoTrackToBuyListItem = Blank.Prefab(Blank.Object("No Track Item", null));
		Blank.Add<UIListItem>(g.optionsNoTrackToBuyListItem);
		MenuPanels.ChangePanel(s, p, "Back", MenuPanels.OptionsMenu);

		Transform options = s.panelManager.transform.FindChild(MenuPanels.OptionsMenu);
		if (options != null)
		{
			MenuPanels.Button(s, options.gameObject, "Buy Circuit Track", g, "BuyCircuitTrack");
			MenuPanels.Button(s, options.gameObject, "Buy Sprint Track", g, "BuySprintTrack");
		}
	}
}
