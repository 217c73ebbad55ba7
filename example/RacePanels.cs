/*
 * The race's panels of the Game scene: the pause panels (the Help button is OptionsPanels'; here
 * Resume, Restart and Abort, or for free drive Resume and Leave) and the result panels Game Over
 * Menu Circuit and Game Over Menu Sprint with the lines their managers fill (headline, place, crash,
 * best lap, best race time, airtime, explosion and total cash, unlock line) and their Restart and
 * Menu buttons.
 */
using UnityEngine;

public static class RacePanels
{
	public static void Build(GameScene s)
	{
		GameManager g = s.gameManager;
		GameObject pause = OptionsPanels.GamePause.gameObject;
		MenuPanels.Button(s, pause, "Resume", g, "UnpauseGame");
		MenuPanels.Button(s, pause, "Restart", g, "PrepareRestartRace");
		MenuPanels.Button(s, pause, "Abort", g, "AbortRace");
		GameObject freedrive = OptionsPanels.GamePauseFreedrive.gameObject;
		MenuPanels.Button(s, freedrive, "Resume", g, "UnpauseGame");
		MenuPanels.Button(s, freedrive, "Leave", g, "AbortFreedriving");

		GameOverMenuManager c = s.gameOverMenuManager;
		GameObject circuit = MenuPanels.Panel(s, "Game Over Menu Circuit").gameObject;
		c.headline = MenuPanels.Text(circuit, "Headline", string.Empty);
		c.placeCash = Line(circuit, "Place");
		c.crashCash = Line(circuit, "Crash");
		c.bestLapCash = Line(circuit, "Best Lap");
		c.bestRaceCash = Line(circuit, "Best Race");
		c.airtimeCash = Line(circuit, "Airtime");
		c.explosionCash = Line(circuit, "Explosion");
		c.totalCash = Line(circuit, "Total");
		c.unlockLine = MenuPanels.Text(circuit, "Unlock Line", string.Empty);
		c.moveObjects = Moving(c.placeCash, c.crashCash, c.bestLapCash, c.bestRaceCash, c.airtimeCash, c.explosionCash, c.totalCash);
		Buttons(s, circuit);

		GameOverMenuManagerSprint sp = s.gameOverMenuManagerSprint;
		GameObject sprint = MenuPanels.Panel(s, "Game Over Menu Sprint").gameObject;
		sp.headline = MenuPanels.Text(sprint, "Headline", string.Empty);
		sp.placeCash = Line(sprint, "Place");
		sp.crashCash = Line(sprint, "Crash");
		sp.bestRaceCash = Line(sprint, "Best Race");
		sp.airtimeCash = Line(sprint, "Airtime");
		sp.explosionCash = Line(sprint, "Explosion");
		sp.totalCash = Line(sprint, "Total");
		sp.unlockLine = MenuPanels.Text(sprint, "Unlock Line", string.Empty);
		sp.moveObjects = Moving(sp.placeCash, sp.crashCash, sp.bestRaceCash, sp.airtimeCash, sp.explosionCash, sp.totalCash);
		Buttons(s, sprint);
	}

	// a result line: its text and its cash
	static SpriteText[] Line(GameObject panel, string name)
	{
		GameObject line = Blank.Object(name, panel, new Vector3(-100, 0, 0));
		return new SpriteText[] { MenuPanels.Text(line, name + " Text", string.Empty), MenuPanels.Text(line, name + " Cash", string.Empty) };
	}

	// the lines slide in text and cash in pairs
	static GameObject[] Moving(params SpriteText[][] lines)
	{
		GameObject[] list = new GameObject[lines.Length * 2];
		for (int i = 0; i < lines.Length; i++)
		{
			list[2 * i] = lines[i][0].gameObject;
			list[2 * i + 1] = lines[i][1].gameObject;
		}
		return list;
	}

	static void Buttons(GameScene s, GameObject panel)
	{
		MenuPanels.Button(s, panel, "Restart", s.gameManager, "RaceOverMenuRestartButtonClicked");
		MenuPanels.Button(s, panel, "Menu", s.gameManager, "PrepareCleanupRace");
	}
}
