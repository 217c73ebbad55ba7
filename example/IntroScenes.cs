/*
 * The two small scenes before the game: the intro (SceneController with the demo car, the menu
 * background plane, the loading text and the main camera playing the intro song; any key skips it)
 * and the warning (the Warning component: a tap or 20 seconds load the Game scene).
 */
using UnityEngine;

public static class IntroScenes
{
	public static void BuildIntro()
	{
		GameObject cam = Blank.Object("Main Camera", null, new Vector3(0, 1.5f, -6));
		cam.tag = "MainCamera";
		Blank.Add<Camera>(cam);
		Blank.Add<AudioListener>(cam);
		Blank.Audio(cam, Blank.Clip("Intro Song", 12));

		GameObject car = Blank.Object("Demo Car", null, Vector3.zero);
		Blank.Renderer(car, Color.red);

		GameObject plane = Blank.Object("Menu Background Plane", null, new Vector3(0, 0, 20));
		Blank.Renderer(plane, Color.black);
		MenuBackgroundPlane background = Blank.Add<MenuBackgroundPlane>(plane);

		SpriteText loading = Blank.Text("Loading Text", null, "Loading...");

		SceneController controller = Blank.Make<SceneController>("Scene Controller", null);
		controller.car = Blank.Add<Car>(car);
		controller.menuBackgroundPlane = background;
		controller.loadingText = loading.gameObject;
		controller.gameLevel = Start.WarningScene;
	}

	public static void BuildWarning()
	{
		GameObject cam = Blank.Object("Main Camera", null, new Vector3(0, 0, -10));
		cam.tag = "MainCamera";
		Blank.Add<Camera>(cam);
		Blank.Add<AudioListener>(cam);
		Blank.Text("Warning Text", null, "Warning: play safely, keep an eye on your surroundings.");
		Blank.Make<Warning>("Warning", null);
	}
}
