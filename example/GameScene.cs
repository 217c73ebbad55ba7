/*
 * The Game scene, built in code the way the scene file holds it: the cameras (the main camera
 * flying the intro spline paths behind the menu, the intro/GUI camera, the showroom camera), every
 * manager of the game on an always-active object with its public fields wired, the sounds and the
 * music, the track database, the HUD (Hud.cs), the menu panels (MenuPanels.cs) and the prefabs
 * (RacePrefabs.cs). The built scene stays reachable through GameScene.Current so the panel and
 * prefab builders, and tests, can wire and find its parts.
 */
using UnityEngine;

/// <summary>
/// Builds the game scene in a fixed order: cameras and intro flight paths, the GUI root and its
/// button sounds, one object per manager, the sound and music sources, the track data, the HUD, the
/// cross references between managers, then the menu panels and race prefabs. Current is set before
/// any building, so the later builders can reach the scene through it. Wire runs after Hud.Build
/// because it copies HUD managers that Hud.Build creates onto other managers. Hud.Build in turn
/// uses the cameras, cameraShake, inputManager and gameManager made in the steps before it. The
/// public fields keep each built component for those builders and for tests.
/// </summary>
public class GameScene
{
	/// <summary>
	/// The most recently built scene; each Build replaces it.
	/// </summary>
	public static GameScene Current;

	// cameras, planes and sounds
	public GameObject mainCameraObject;
	public Camera mainCamera;
	public Camera introCamera;
	public Camera carSelectionCamera;
	public SmoothFollow2 smoothFollow2;
	public SplineController splineController;
	public SplineInterpolator splineInterpolator;
	public CameraManager cameraManager;
	public GameObject[] introPaths;
	public MenuBackgroundPlane menuBackgroundPlane;
	public FadePlane fadePlane;
	public GameObject carSpawnPoint;
	public AudioSource music;
	public AudioSource buttonOver;
	public AudioSource buttonClick;
	public GameObject fpsDisplay;

	// EZ GUI
	public GameObject gui;
	public UIManager uiManager;
	public UIPanelManager panelManager;

	// managers
	public GameManager gameManager;
	public GuiManager guiManager;
	public PersistenceManager persistenceManager;
	public StoreManager storeManager;
	public CarSelectionManager carSelectionManager;
	public CarPimpShopManager carPimpShopManager;
	public CarPreviewManager carPreviewManager;
	public SoundManager soundManager;
	public MusicManager musicManager;
	public TrackManager trackManager;
	public TrackDatabase trackDatabase;
	public InputManager inputManager;
	public IntroManager introManager;
	public OptionsAudio optionsAudio;
	public OptionsGraphics optionsGraphics;
	public OptionsController optionsController;
	public OptionsProfile optionsProfile;
	public ControlsMenu controlsMenu;
	public HelpMenu helpMenu;
	public SteeringSetup steeringSetup;
	public TapJoyOfferManager tapJoyOfferManager;
	public TwitterMenu twitterMenu;
	public CircuitMenuManager circuitMenuManager;
	public SprintMenuManager sprintMenuManager;
	public GameOverMenuManager gameOverMenuManager;
	public GameOverMenuManagerSprint gameOverMenuManagerSprint;
	public WheelsManager wheelsManager;
	public ExplosionManager explosionManager;
	public CameraShake cameraShake;
	public CreditsScroller creditsScroller;

	// the HUD (Hud.cs)
	public HUDManager hudManager;
	public RankingDisplayManager rankingDisplayManager;
	public LapsDisplayManager lapsDisplayManager;
	public LapTimeManager lapTimeManager;
	public RaceCashDisplayManager raceCashDisplayManager;
	public AmmoDisplayManager ammoDisplayManager;
	public CountdownManager countdownManager;
	public MessageScrollSystem messageScrollSystem;
	public Turbo turbo;
	public JoystickInfo joystickInfo;

	public static GameScene Build()
	{
		GameScene s = new GameScene();
		Current = s;
		s.Cameras();
		s.Gui();
		s.Managers();
		s.Sounds();
		// Fills the TrackDatabase that Managers added to the TrackManager object, so this has to
		// follow Managers.
		Tracks.Build(s.trackDatabase);
		Hud.Build(s);
		s.Wire();
		MenuPanels.Build(s);
		RacePrefabs.Build(s);
		return s;
	}

	/// <summary>
	/// A new parentless object named after the type, holding one T; Manager&lt;GameManager&gt;()
	/// makes an object named "GameManager".
	/// </summary>
	static T Manager<T>() where T : Component
	{
		return Blank.Make<T>(typeof(T).Name, null);
	}

	void Cameras()
	{
		// The MainCamera tag is what Unity's Camera.main looks up. This object also gets the
		// camera shake, the colour correction, the blur, the vignette and the direction arrow
		// later on.
		mainCameraObject = Blank.Object("Main Camera", null, new Vector3(0, 8, -20));
		mainCameraObject.tag = "MainCamera";
		mainCamera = Blank.Add<Camera>(mainCameraObject);
		Blank.Add<AudioListener>(mainCameraObject);
		smoothFollow2 = Blank.Add<SmoothFollow2>(mainCameraObject);
		splineInterpolator = Blank.Add<SplineInterpolator>(mainCameraObject);
		splineController = Blank.Add<SplineController>(mainCameraObject);
		splineController.Duration = 40;
		cameraManager = Blank.Add<CameraManager>(mainCameraObject);

		// three intro flights over the town, each a spline root with its nodes as children
		introPaths = new GameObject[3];
		GameObject paths = Blank.Object("Intro Paths", null);
		for (int p = 0; p < introPaths.Length; p++)
		{
			introPaths[p] = Blank.Object("Intro Path " + (p + 1), paths);
			for (int n = 0; n < 6; n++)
			{
				float angle = (p * 120 + n * 60) * Mathf.Deg2Rad;
				float radius = 30 + 10 * p;
				GameObject node = Blank.Object("Node " + n, introPaths[p], new Vector3(Mathf.Cos(angle) * radius, 6 + 2 * p + (n % 2), Mathf.Sin(angle) * radius));
				// A yaw of 270 minus the node's angle turns the node's forward axis toward the
				// ring's centre line, pitched 15 degrees down. Node n=0 of path 0 sits at (30, 6,
				// 0) and faces the -x direction.
				node.transform.rotation = Quaternion.Euler(15, 270 - p * 120 - n * 60, 0);
			}
		}

		GameObject plane = Blank.Object("Menu Background Plane", null, new Vector3(0, 0, 30));
		Blank.Renderer(plane, Color.black);
		menuBackgroundPlane = Blank.Add<MenuBackgroundPlane>(plane);

		GameObject introCam = Blank.Object("Intro Camera", null, new Vector3(0, 0, -10));
		introCamera = Blank.Add<Camera>(introCam);

		// The showroom sits 200 units below the town, with the car spawn point at its origin and
		// the selection camera 1.2 up and 4 back from it.
		GameObject showroom = Blank.Object("Showroom", null, new Vector3(0, -200, 0));
		carSpawnPoint = Blank.Object("Car Spawn Point", showroom, Vector3.zero);
		GameObject carCam = Blank.Object("Car Selection Camera", showroom, new Vector3(0, 1.2f, -4));
		carSelectionCamera = Blank.Add<Camera>(carCam);
		// The fade plane is a child of the selection camera, 1 unit in front of it, so it moves
		// with that camera.
		GameObject fade = Blank.Object("Fade Plane", carCam, new Vector3(0, 0, 1));
		Blank.Renderer(fade, Color.black);
		fadePlane = Blank.Add<FadePlane>(fade);

		// Starts inactive; Wire hands the same object to PersistenceManager and OptionsGraphics as
		// fpsGO.
		fpsDisplay = Blank.Asleep(Blank.Text("FPS Display", null, "FPS").gameObject);
	}

	void Gui()
	{
		gui = Blank.Object("GUI", null);
		uiManager = Blank.Add<UIManager>(gui);
		panelManager = Blank.Make<UIPanelManager>("Panel Manager", gui);
		// Each button sound carries a tag equal to its object name, and Wire also gives both
		// sources to the GuiManager as hoverSound and clickSound.
		buttonOver = Blank.Audio(Blank.Object("Sound Button Over", gui), Blank.Clip("Button Over", 0.2f));
		buttonOver.gameObject.tag = "Sound Button Over";
		buttonClick = Blank.Audio(Blank.Object("Sound Button Click", gui), Blank.Clip("Button Click", 0.2f));
		buttonClick.gameObject.tag = "Sound Button Click";
	}

	void Managers()
	{
		gameManager = Manager<GameManager>();
		guiManager = Manager<GuiManager>();
		persistenceManager = Manager<PersistenceManager>();
		storeManager = Manager<StoreManager>();
		carSelectionManager = Manager<CarSelectionManager>();
		carPimpShopManager = Manager<CarPimpShopManager>();
		carPreviewManager = Manager<CarPreviewManager>();
		soundManager = Manager<SoundManager>();
		musicManager = Manager<MusicManager>();
		trackManager = Manager<TrackManager>();
		// Shares the TrackManager's object instead of getting its own.
		trackDatabase = Blank.Add<TrackDatabase>(trackManager.gameObject);
		inputManager = Manager<InputManager>();
		introManager = Manager<IntroManager>();
		optionsAudio = Manager<OptionsAudio>();
		optionsGraphics = Manager<OptionsGraphics>();
		optionsController = Manager<OptionsController>();
		optionsProfile = Manager<OptionsProfile>();
		controlsMenu = Manager<ControlsMenu>();
		helpMenu = Manager<HelpMenu>();
		steeringSetup = Manager<SteeringSetup>();
		tapJoyOfferManager = Manager<TapJoyOfferManager>();
		twitterMenu = Manager<TwitterMenu>();
		circuitMenuManager = Manager<CircuitMenuManager>();
		sprintMenuManager = Manager<SprintMenuManager>();
		// FreedriveMenuManager, WaypointManager and AntennaManager are created but not kept in a
		// field.
		Manager<FreedriveMenuManager>();
		gameOverMenuManager = Manager<GameOverMenuManager>();
		gameOverMenuManagerSprint = Manager<GameOverMenuManagerSprint>();
		Manager<WaypointManager>();
		wheelsManager = Manager<WheelsManager>();
		explosionManager = Manager<ExplosionManager>();
		Manager<AntennaManager>();
		// CameraShake goes on the main camera, not on an object of its own.
		cameraShake = Blank.Add<CameraShake>(mainCameraObject);

		GameObject spawn = Blank.Object("Spawnpoint", null);
		spawn.tag = "Spawnpoint";
		Blank.Add<Spawnpoint>(spawn);

		GameObject arrow = Blank.Object("Checkpoint Arrow", null);
		Blank.Renderer(arrow, Color.green);
		Blank.Add<CheckpointArrow>(arrow);
		// The blink plane starts 300 units below the origin. Neither checkpoint object is kept in
		// a field.
		GameObject blink = Blank.Object("Checkpoint Blink Plane", null, new Vector3(0, -300, 0));
		Blank.Renderer(blink, Color.yellow);
		Blank.Add<CheckpointBlinkPlane>(blink);

		creditsScroller = Manager<CreditsScroller>();
		// The credits texts are empty children of the scroller, and scrollTextData holds the only
		// credits content.
		creditsScroller.scrollText = Blank.Text("Credits Text", creditsScroller.gameObject, string.Empty);
		creditsScroller.scrollTextShadow = Blank.Text("Credits Text Shadow", creditsScroller.gameObject, string.Empty);
		creditsScroller.scrollTextData = "Credits\n\nThanks for playing!";
	}

	// One AudioSource per entry of the Sounds enum on the SoundManager (it collects them in Awake),
	// the world bounds explosion sound prefab, and the music channel with its songs.
	void Sounds()
	{
		// Each Sounds enum name becomes a one-second clip with underscores turned into spaces, so
		// a name such as A_B gives a clip named "A B". The sources are added in enum order.
		foreach (string name in System.Enum.GetNames(typeof(Sounds)))
			Blank.Audio(soundManager.gameObject, Blank.Clip(name.Replace('_', ' '), 1));
		GameObject boom = Blank.Prefab(Blank.Object("World Bounds Explosion Sound", null));
		// playOnAwake is set only on this prefab, so each instance plays as soon as it is created.
		// It is the only entry of soundPrefabs.
		Blank.Audio(boom, Blank.Clip("World Bounds Explosion", 1.5f)).playOnAwake = true;
		soundManager.soundPrefabs = new GameObject[] { boom };

		// The music source starts with no clip. Wire also hands this same source to GameManager as
		// musicPlaybackSrc and to OptionsAudio as musicAudioSource.
		music = Blank.Audio(musicManager.gameObject, null);
		musicManager.musicClips = new AudioClip[] {
			Blank.Clip("Song 1", 150), Blank.Clip("Song 2", 170), Blank.Clip("Song 3", 160),
			Blank.Clip("Credits Song", 120), Blank.Clip("Intro Song", 30) };
		musicManager.playbackChannel = music;
	}

	// The manager-to-manager fields and the scene objects they use.
	void Wire()
	{
		GameManager g = gameManager;
		g.inputManager = inputManager;
		g.splineController = splineController;
		g.splineInterpolator = splineInterpolator;
		g.smoothFollow2 = smoothFollow2;
		g.introPathArray = introPaths;
		g.cameraManager = cameraManager;
		g.gameOverMenuManager = gameOverMenuManager;
		g.gameOverMenuManagerSprint = gameOverMenuManagerSprint;
		g.persistenceManager = persistenceManager;
		g.guiManager = guiManager;
		g.uiManager = uiManager;
		g.uiPanelManager = panelManager;
		g.menuBackgroundPlane = menuBackgroundPlane;
		g.rankingDisplayManager = rankingDisplayManager;
		g.lapsDisplayManager = lapsDisplayManager;
		g.lapTimeManager = lapTimeManager;
		g.raceCashDisplayManager = raceCashDisplayManager;
		g.ammoDisplayManager = ammoDisplayManager;
		g.creditsScroller = creditsScroller;
		g.musicPlaybackSrc = music;
		// Three laps, which matches the "0/3" placeholder of the HUD lap digits.
		g.lapsToDrive = 3;
		g.carColors = new Color[] {
			new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.6f, 0.2f), new Color(0.9f, 0.8f, 0.1f),
			new Color(0.9f, 0.5f, 0.1f), new Color(0.5f, 0.1f, 0.6f), new Color(0.9f, 0.9f, 0.9f), new Color(0.15f, 0.15f, 0.15f),
			new Color(0.1f, 0.7f, 0.8f), new Color(0.9f, 0.4f, 0.6f) };
		// The specular colours line up with carColors index by index, each halfway to white: (0.8,
		// 0.1, 0.1) becomes (0.9, 0.55, 0.55).
		g.carSpecularColors = new Color[g.carColors.Length];
		for (int i = 0; i < g.carColors.Length; i++)
			g.carSpecularColors[i] = Color.Lerp(g.carColors[i], Color.white, 0.5f);

		GuiManager gm = guiManager;
		gm.gameManager = gameManager;
		gm.uiManager = uiManager;
		gm.uiPanelManager = panelManager;
		gm.menuBackgroundPlane = menuBackgroundPlane;
		gm.splineInterpolator = splineInterpolator;
		gm.splineController = splineController;
		gm.smoothFollow2 = smoothFollow2;
		gm.circuitMenuManager = circuitMenuManager;
		gm.sprintMenuManager = sprintMenuManager;
		gm.trackManager = trackManager;
		gm.hoverSound = buttonOver;
		gm.clickSound = buttonClick;
		gm.initialLoadingText = Blank.Text("Initial Loading Text", gui, "Loading...").gameObject;

		PersistenceManager pm = persistenceManager;
		pm.gameManager = gameManager;
		pm.inputManager = inputManager;
		pm.trackManager = trackManager;
		pm.optionsAudio = optionsAudio;
		pm.soundManager = soundManager;
		pm.musicManager = musicManager;
		pm.optionsGraphics = optionsGraphics;
		pm.fpsGO = fpsDisplay;

		StoreManager st = storeManager;
		st.menuBackgroundPlane = menuBackgroundPlane;
		st.uiPanelManager = panelManager;
		st.guiManager = guiManager;
		st.gameManager = gameManager;
		// Created here on the store manager's object and reachable only through this field.
		st.storeKitManager = Blank.Add<StoreKitManager>(storeManager.gameObject);
		st.circuitMenuManager = circuitMenuManager;
		st.sprintMenuManager = sprintMenuManager;

		CarSelectionManager cs = carSelectionManager;
		cs.uiPanelManager = panelManager;
		cs.carPimpShopManager = carPimpShopManager;
		cs.menuBackgroundPlane = menuBackgroundPlane;
		cs.fadePlane = fadePlane;
		cs.guiManager = guiManager;
		cs.carSpawnPoint = carSpawnPoint;
		cs.carSelectionCamera = carSelectionCamera;

		CarPimpShopManager ps = carPimpShopManager;
		ps.carSelectionManager = carSelectionManager;
		ps.storeManager = storeManager;
		ps.uiPanelManager = panelManager;
		ps.fadePlane = fadePlane;
		ps.menuBackgroundPlane = menuBackgroundPlane;
		ps.guiManager = guiManager;
		ps.carSelectionCamera = carSelectionCamera;
		ps.carSpawnPoint = carSpawnPoint;

		CarPreviewManager pv = carPreviewManager;
		pv.carSelectionManager = carSelectionManager;
		pv.uiPanelManager = panelManager;
		pv.fadePlane = fadePlane;
		pv.menuBackgroundPlane = menuBackgroundPlane;
		pv.guiManager = guiManager;
		pv.carSelectionCamera = carSelectionCamera;
		pv.carSpawnPoint = carSpawnPoint;

		soundManager.persistenceManager = persistenceManager;
		musicManager.persistenceManager = persistenceManager;
		musicManager.inputManager = inputManager;
		trackManager.trackDatabase = trackDatabase;
		trackManager.persistenceManager = persistenceManager;
		inputManager.persistenceManager = persistenceManager;
		inputManager.smoothFollow = smoothFollow2;

		IntroManager im = introManager;
		im.gameManager = gameManager;
		im.musicManager = musicManager;
		im.cameraManager = cameraManager;
		im.menuBackgroundPlane = menuBackgroundPlane;
		im.uiPanelManager = panelManager;
		im.introCamera = introCamera;
		// The intro panel object is put to sleep before its children are added, so the whole intro
		// stays hidden until IntroManager switches it on.
		GameObject intro = Blank.Asleep(Blank.Object("Intro", gui));
		im.introPanel = Blank.Add<UIPanel>(intro);
		im.centerGameObjectHRRText = Blank.Object("Intro Text Center", intro, new Vector3(-6, 0, 0));
		im.spriteText = Blank.Text("Intro Text", intro, string.Empty);
		im.blackBarTop = Blank.Object("Black Bar Top", intro, new Vector3(0, 6, 0));
		Blank.Renderer(im.blackBarTop, Color.black);
		im.blackBarBottom = Blank.Object("Black Bar Bottom", intro, new Vector3(0, -6, 0));
		Blank.Renderer(im.blackBarBottom, Color.black);
		im.introClickSound = Blank.Object("Intro Click Sound", intro);
		Blank.Audio(im.introClickSound, Blank.Clip("Intro Click", 0.3f));

		// Cameras added the listener without keeping it, so it is fetched back from the main
		// camera.
		optionsAudio.audioListener = (AudioListener)mainCameraObject.GetComponent(typeof(AudioListener));
		optionsAudio.musicAudioSource = music;
		optionsGraphics.persistenceManager = persistenceManager;
		optionsGraphics.fpsGO = fpsDisplay;
		optionsGraphics.mainCamera = mainCamera;
		optionsGraphics.cameras = new Camera[] { mainCamera, carSelectionCamera, introCamera };
		// Five width and height pairs; index 1 is 1024x768. A 1280x800 screen selects index 2.
		optionsGraphics.resolutions = Resolutions(new int[] { 800, 600, 1024, 768, 1280, 800, 1366, 768, 1920, 1080 });
		// the entry of the size the screen opened at (1024x768 where it is none of them)
		int opened = System.Array.FindIndex(optionsGraphics.resolutions, r => r.width == Screen.width && r.height == Screen.height);
		optionsGraphics.resolutionIndex = opened < 0 ? 1 : opened;
		optionsController.persistenceManager = persistenceManager;
		optionsController.gameManager = gameManager;
		optionsProfile.persistenceManager = persistenceManager;
		controlsMenu.inputManager = inputManager;
		controlsMenu.persistenceManager = persistenceManager;
		helpMenu.uiPanelManager = panelManager;
		steeringSetup.inputManager = inputManager;
		steeringSetup.persistenceManager = persistenceManager;
		steeringSetup.guiManager = guiManager;
		steeringSetup.gameManager = gameManager;
		explosionManager.persistenceManager = persistenceManager;
		// These two references can only be set here, because HUDManager and JoystickInfo are
		// created by Hud.Build.
		hudManager.ammoDisplayManager = ammoDisplayManager;
		joystickInfo.inputManager = inputManager;
	}

	/// <summary>
	/// Reads the numbers as width and height pairs, so {800, 600, 1024, 768} gives 800x600 and
	/// 1024x768; integer division drops an odd last number. Resolution is a struct, so the code
	/// writes straight into the array elements.
	/// </summary>
	static Resolution[] Resolutions(int[] sizes)
	{
		Resolution[] list = new Resolution[sizes.Length / 2];
		for (int i = 0; i < list.Length; i++)
		{
			list[i].width = sizes[2 * i];
			list[i].height = sizes[2 * i + 1];
		}
		return list;
	}
}
