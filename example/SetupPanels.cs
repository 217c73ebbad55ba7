/*
 * The test drive side of the Steering Setup panel (OptionsPanels builds its sliders, Reset, Test
 * Drive and Back): during the test drive (GuiManager.carSetupMode) GameManager brings the same panel
 * in over the free drive, where it offers "End Test Drive" (SteeringSetup.EndInGameSteeringSetup
 * saves and leaves the drive) in place of Test Drive and Back. Also the car tuning OnGUI panel
 * (CarPimpGui), which sits with the touch controls and so shows in every race.
 */
using UnityEngine;

public static class SetupPanels
{
	public static void Build(GameScene s)
	{
		GameObject p = s.panelManager.transform.FindChild(OptionsPanels.SteeringSetupName).gameObject;
		TestDriveButtons t = Blank.Add<TestDriveButtons>(p);
		t.guiManager = s.guiManager;
		t.menuOnly = new GameObject[] { p.transform.FindChild("Test Drive").gameObject, p.transform.FindChild("Back").gameObject };
		t.endButton = MenuPanels.Button(s, p, "End Test Drive", s.steeringSetup, "EndInGameSteeringSetup").gameObject;

		Blank.Add<CarPimpGui>(Blank.Object("Car Tuning", s.inputManager.accelerometerSteering));
	}
}

// Shows the buttons that fit where the panel is brought in, as it comes in.
public class TestDriveButtons : MonoBehaviour
{
	public GuiManager guiManager;
	public GameObject[] menuOnly;
	public GameObject endButton;

	void OnEnable()
	{
		foreach (GameObject go in menuOnly)
			go.SetActive(!guiManager.carSetupMode);
		endButton.SetActive(guiManager.carSetupMode);
	}
}
