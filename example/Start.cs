/*
 * The start's scenes, registered with the engine stand-in under the names the game loads them by:
 * the intro (first), the warning that SceneController loads, the Game scene that Warning loads and
 * the level geometry that GameManager loads additively.
 */
using UnityHost;

public static class Start
{
	public const string IntroScene = "Intro";
	public const string WarningScene = "Warning";
	public const string GameSceneName = "Game";
	public const string LevelScene = "Town - iPad 3";

	public static void Boot()
	{
		Engine.RegisterScene(IntroScene, IntroScenes.BuildIntro);
		Engine.RegisterScene(WarningScene, IntroScenes.BuildWarning);
		Engine.RegisterScene(GameSceneName, () => GameScene.Build());
		Engine.RegisterScene(LevelScene, LevelGeometry.Build);
	}

	// Boots and loads the first scene.
	public static void Run()
	{
		Boot();
		Engine.LoadScene(IntroScene);
	}
}
