/*
 * Runs a whole game session from one scene object: it starts circuit, sprint and free-drive
 * sessions, spawns the cars, runs the countdown, keeps rankings and HUD displays current each
 * frame, settles cash, statistics and unlocks when a race ends, and tears everything down again. A
 * start method sets raceMode, loads the track and starts two coroutines in the same frame.
 * SetupRace spawns cars one per frame, while InitStartupSequence counts down to EnableCarsForRace.
 * Update reads raceMode and raceState to sort activeCars by lap progress and to drive the HUD.
 * Restart and abort paths run a Prepare method, then a fade to dark that is handed the name of the
 * coroutine doing the real teardown, then a fade back. Other scripts reach the single instance
 * through GetInstance.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class GameManager : MonoBehaviour {
	
	private string HRR_VERSION = "1.3";
	
	// singleton
	[System.NonSerialized]
	private static GameManager instance;	
	
	/// <summary>
	/// Source of menuFunction for the pause toggle, and of the on-screen controls that are shown
	/// and hidden around races.
	/// </summary>
	public InputManager inputManager;
	
	/// <summary>
	/// Copied onto the player car's DEBUG_FIRE in SetupRace; free drive sets the car's flag to true
	/// regardless of this value.
	/// </summary>
	public bool DEBUG_FIRE = false;
	/// <summary>
	/// When true, SetupRace leaves cars without the handbrake and rigidbody lock, and
	/// InitStartupSequence replaces the six-second countdown with a half-second wait.
	/// </summary>
	public bool DEBUG_START = false;
	public bool DEBUG_NO_INTRO = false;
		
	/// <summary>
	/// The spline pair moves the camera along an intro path in menus, and smoothFollow2 follows the
	/// car in races. SetupRandomCameraPath and DisableCameraPath switch between the two, so only
	/// one side is enabled at a time.
	/// </summary>
	public SplineController splineController;
	public SplineInterpolator splineInterpolator;
	public SmoothFollow2 smoothFollow2;
	/// <summary>
	/// Candidate spline roots. SetupRandomCameraPath picks one at random, so this array must not be
	/// empty.
	/// </summary>
	public GameObject[] introPathArray;
	
	/// <summary>
	/// Holds the car the camera follows and the direction arrow; each session start seats a car on
	/// it and every teardown unsets it.
	/// </summary>
	public CameraManager cameraManager;
	
	/// <summary>
	/// Circuit and sprint finishes fill separate game-over panels through these two fields.
	/// </summary>
	public GameOverMenuManager gameOverMenuManager;
	public GameOverMenuManagerSprint gameOverMenuManagerSprint;
	
	public PersistenceManager persistenceManager;
	public GuiManager guiManager;
	public UIManager uiManager;
	
	public UIPanelManager uiPanelManager;

	public MenuBackgroundPlane menuBackgroundPlane;
	
	/// <summary>
	/// The kind of session that is running. It picks the HUD setup, the difficulty field, the
	/// finish handler, the restart path and the menu that CleanupRace returns to.
	/// </summary>
	public RaceMode raceMode;

	/// <summary>
	/// Lifecycle: InitStartupSequence sets COUNTDOWN and then STARTED, PauseGame and UnpauseGame
	/// swap STARTED and PAUSED, and finish, abort and restart set FINISHED.
	/// </summary>
	public RaceState raceState = RaceState.STOPPED;
	
	/// <summary>
	/// Car components of the current session. Update re-sorts this list in place so that index 0 is
	/// the leader, and the cleanup code walks it. It is cleared at the start of each session, not
	/// when the cars are destroyed.
	/// </summary>
	private UnityScript.Lang.Array activeCars = new UnityScript.Lang.Array();
	/// <summary>
	/// Only the circuit HUD uses this as the total lap count; sprint always shows one lap.
	/// </summary>
	public int lapsToDrive = 1;
	/// <summary>
	/// Number of cars SetupRace spawns. The ranking labels above the cars appear only when this is
	/// greater than three.
	/// </summary>
	public int totalCars = 10;			// how many cars are on track
	/// <summary>
	/// Grid slot index that receives the player's car. A value of totalCars or more spawns no
	/// player car in SetupRace, and the camera then follows each spawned car in turn, ending on the
	/// last one.
	/// </summary>
	public int playerCarPosition = 0;
	public float cashAirtime = 600;
	public GameObject carPrefab;
	private Car playerCarScript;
	/// <summary>
	/// Private and never reassigned in this class, so every AI car receives 0.
	/// </summary>
	private float aiSpeedModifier = 0.0f;
	
	/// <summary>
	/// The two colour arrays are indexed in parallel: SetupRace picks one shuffled index per AI car
	/// and reads it from both. So carSpecularColors needs at least as many entries as carColors,
	/// and carColors needs at least totalCars entries, because the shuffled index array is read at
	/// each car's grid index.
	/// </summary>
	public Color[] carColors;
	public Color[] carSpecularColors;
	
	/// <summary>
	/// Circuit and sprint keep separate difficulties. Each one indexes the per-difficulty arrays
	/// (won, unlocked, minWinRank, best times) by its integer value.
	/// </summary>
	public Difficulty difficultySetting = Difficulty.EASY;
	public Difficulty difficultySettingSprint = Difficulty.EASY;
		
	/// <summary>
	/// Circuit cup and race indices into the track database. All circuit record getters and the
	/// finish code read them, and a first-time win that completes a cup moves currentCup on.
	/// </summary>
	private int currentCup;
	private int currentRace;
	
	/// <summary>
	/// Sprint counterparts of currentCup and currentRace, used by the sprint loader, the sprint
	/// record methods and the sprint finish code.
	/// </summary>
	private int currentSprintCup;
	private int currentSprintRace;
	
	/// <summary>
	/// The player's money, held as a long; AddPlayerCash and SubtractFromPlayerCash take int
	/// amounts and save at once.
	/// </summary>
	private long playerCash = 0;
	/// <summary>
	/// Seconds InitStartupSequence waits before the first countdown beep. The three beeps add three
	/// more seconds, so a race starts six seconds after it is set up.
	/// </summary>
	private float startupCountdownTime = 3.0f;
	private float startupFadeInTime = 2.0f;
	
	/// <summary>
	/// Next Time.time at which Update re-sorts the rankings. Each refresh pushes it
	/// refreshCounterInterval ahead, so sorting runs about ten times a second instead of every
	/// frame.
	/// </summary>
	private float refreshCounterTime = 0.0f;
	private float refreshCounterInterval = 0.1f;
	
	/// <summary>
	/// Scratch fields reused by Update's ranking sort and label placement.
	/// </summary>
	private GameObject goI;
	private int carsLength;
	private Car carI;
	private Car carJ;
	private Car cs1;
	private Car cs2;
	
	/// <summary>
	/// HUD displays that are switched together for each mode; Awake and every teardown hide all
	/// five.
	/// </summary>
	public RankingDisplayManager rankingDisplayManager;
	public LapsDisplayManager lapsDisplayManager;
	public LapTimeManager lapTimeManager;
	public RaceCashDisplayManager raceCashDisplayManager;
	public AmmoDisplayManager ammoDisplayManager;
	
	/// <summary>
	/// Floating rank labels. Update places the first three over the top three cars, and parking
	/// them far below the track hides them. At least three entries are needed when more than three
	/// cars race.
	/// </summary>
	public GameObject[] rankingNumbers;
	
	/// <summary>
	/// Spawn spots for free-drive coins. GetRandomTeleportExit picks one of them and needs at least
	/// one entry.
	/// </summary>
	public GameObject[] teleportExits;
		
	public bool creditsDemoActive = false;
	/// <summary>
	/// Time at which the next credits demo car is due; LoadCreditsDemo sets it to the current time.
	/// </summary>
	public float creditsDemoSpawnNextCar = 0.0f;
	private UnityScript.Lang.Array demoCars = new UnityScript.Lang.Array();
	
	public CreditsScroller creditsScroller;
	
	/// <summary>
	/// Music source whose volume FadeOutMusicForCredits lowers and LoadCreditsDemo restores from
	/// the saved music setting.
	/// </summary>
	public AudioSource musicPlaybackSrc;
	
	public GameObject dustEmitterPrefab;
	
	public GameObject coinSpawnPrefab;
	/// <summary>
	/// Time.time after which Update may spawn the next free-drive coin; it only matters while no
	/// coin exists.
	/// </summary>
	public float coinNextSpawnTime = 0.0f;
	
	/// <summary>
	/// The single free-drive coin in the scene. Update spawns a new one only while this reads as
	/// null, which for a destroyed object happens once the Destroy has taken effect.
	/// </summary>
	public GameObject currentCoin;
	
	public GameObject shadowProjectorPrefab;
	
	/// <summary>
	/// Warm-up text object, shown while SetupRace spawns cars and hidden once the grid is complete.
	/// </summary>
	public GameObject warmingUpRenderer;
	
	// debug start callback
	public virtual void DebugQuickStart() {
		// Shortcut that takes the same path as the first circuit race button.
		guiManager.CircuitRaceButton1Clicked();
	}	
	
	// debug fly-by callback
	public virtual void DebugCircuit() {
		guiManager.Fade2CarSelectionCircuit();
	}		
	
	/// <summary>
	/// Runs before Start on this object. It opens the analytics session, logs device properties as
	/// string parameters, and hides all race HUD displays and the warm-up text so the menu starts
	/// without race elements.
	/// </summary>
	public virtual void Awake() {
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		FlurryHelper.LogStringParameter("Device Data", "Device Model", string.Empty + SystemInfo.deviceModel);
		FlurryHelper.LogStringParameter("Device Data", "Device Generation", string.Empty + SystemInfo.deviceName);
		FlurryHelper.LogStringParameter("Device Data", "Device Type", string.Empty + SystemInfo.deviceType);
		FlurryHelper.LogStringParameter("Device Data", "Device OS", string.Empty + SystemInfo.operatingSystem);
		FlurryHelper.LogStringParameter("Device Data", "Processor Type", string.Empty + SystemInfo.processorType);
		FlurryHelper.LogStringParameter("Device Data", "Processor Count", string.Empty + SystemInfo.processorCount);
		FlurryHelper.LogStringParameter("Device Data", "System Memory Size", string.Empty + SystemInfo.systemMemorySize);
		
		rankingDisplayManager.ToggleDisplay(false);
		lapsDisplayManager.ToggleDisplay(false);
		lapTimeManager.ToggleDisplay(false);
		raceCashDisplayManager.ToggleDisplay(false);
		ammoDisplayManager.ToggleDisplay(false);
		
		ToggleWarmUpText(false);
		
		//Add cross promotion
		ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
			
		// Asks the cross-promotion library to cache an interstitial and its more-apps page ahead
		// of use; MoreGames later shows that page.
		ChartBoostAndroid.cacheInterstitial(null);
		ChartBoostAndroid.cacheMoreApps();
	}
	
	public virtual void HeyZapButton() {
		HeyzapLib.checkin();
	}
	
	// Use this for initialization
	public virtual void Start () {
		HeyzapLib.load();
		
		// Parks every ranking label far below the scene until a race places it, then starts
		// loading the level geometry.
		creditsDemoActive = false;
        for(var rN2 = 0; rN2 < rankingNumbers.Length; rN2++){
		  rankingNumbers[rN2].transform.position = new Vector3(0,-500,0);
		}
		LoadLevelGeometry();
	}
	
	public virtual void LoadLevelGeometry() {
		print("Start loading scene...");
		
		// Additive loading adds the town geometry without unloading the current scene, so this
		// manager and the menus survive.
		Application.LoadLevelAdditive("Town - iPad 3");
		
		// Invoke calls the method by name after five seconds of scaled time.
		Invoke("ShowReviewDialog", 5.0f);
		
		HUDManager.GetInstance().ToggelTapJoyButton(false);
	}
		
	public virtual void ShowReviewDialog () {
	}
	
	public virtual void LoadHighscoresButton () {
		// Invoke delays SetupGameCenter by one second of scaled time.
		Invoke("SetupGameCenter", 1.0f);
	}
	
	public virtual void ShowLeaderboards () {
	}

	public virtual void ShowAchievements () {
	}

	public virtual void ResetAchievements () {
	}
	
	public virtual void DelayedAuthenticatePlayer () {
	}
	
	public virtual void DelayedAuthenticatePlayer2 () {
	}
	
	public virtual void AuthenticatePlayer ()
	{
	}
	
	public virtual void SetupGameCenter () {
	}
	
	/// <summary>
	/// Counts PAUSED as in-race, unlike GetRaceStateInGame, which covers only COUNTDOWN and
	/// STARTED.
	/// </summary>
	public virtual bool IsInRaceRaceState () {
		return ((raceState == RaceState.COUNTDOWN) || (raceState == RaceState.STARTED) || (raceState == RaceState.PAUSED));
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The screenshot button works in every mode and state.
		if (Input.GetButtonDown("Screenshot")) {
			Screenshot.TakeScreenshot();
		}
		
		// Only the three driving modes get HUD updates, pausing and rankings; within them,
		// raceState decides which of the steps below run.
		if ((raceMode == RaceMode.CUP) || (raceMode == RaceMode.SPRINT) || (raceMode == RaceMode.FREEDRIVE)) {	
		
			if (playerCarScript != null) {
				// During the countdown the cash display is held at zero and the lap time shows a
				// blank placeholder.
				if (raceState == RaceState.COUNTDOWN) {
					raceCashDisplayManager.SetCash(0);
					lapTimeManager.SetTimeText("-:--  ");
				}

				// update lap timer
				if ((playerCarScript.lap != -1) && (raceState == RaceState.STARTED)) {
					lapTimeManager.SetTimeText(Common.GetTimeFormatted(Time.time - playerCarScript.lapTime).PadRight(6));
				}
				
				// refresh cash display
				if ((raceState == RaceState.STARTED) || (raceState == RaceState.FINISHED) || (raceState == RaceState.PAUSED)) {
					raceCashDisplayManager.SetCash( (int) playerCarScript.GetTotalCash());
				} else {
					raceCashDisplayManager.SetCash(0);
				}
				
				// pause menu
				if (inputManager.menuFunction && !guiManager.carSetupMode) {
					switch (raceState) {
					case RaceState.PAUSED: { UnpauseGame(); break; }
					case RaceState.STARTED: { PauseGame(); break; }
					}
				}
				
				
			}
			
			// Rankings are recomputed only during COUNTDOWN and STARTED, so they freeze while
			// paused and after the finish.
			if ((raceState == RaceState.COUNTDOWN) || (raceState == RaceState.STARTED)) {
				// refresh rankings
				if ((Time.time > refreshCounterTime) && (activeCars != null)) {
					
					// Exchange sort on lap progress, in descending order: each later car with more
					// lapPointsCompare swaps into slot i. A finished car sitting in slot i is
					// never swapped out of it by later cars. Example with points 5, 9, 7: i=0
					// swaps 5 and 9, giving 9, 5, 7; i=1 swaps 5 and 7, giving 9, 7, 5, so the
					// rankings become 1, 2, 3.
					carsLength = activeCars.length;
					for(var i = 0; i < carsLength; i++){
						for(var j = i + 1; j < carsLength; j++){
							// carI is read again at every inner step because a swap changes what
							// slot i holds.
							carI = (Car)activeCars[i];
							carJ = (Car)activeCars[j];
							
							if((carI.raceFinished == false) && (carI.lapPointsCompare < carJ.lapPointsCompare)){
								cs1 = (Car)activeCars[i];
								cs2 = (Car)activeCars[j];
				
								activeCars[i] = cs2;
								activeCars[j] = cs1;
							}	
						}
					}
					// A car's ranking is its slot number plus one, written back onto each car.
					for(var i = 0; i < carsLength; i++){
						var tmpCarScript = (Car)activeCars[i];
						tmpCarScript.ranking = i + 1;
					}
										
					// Free drive has no race position; its ranking display shows coin text
					// instead.
					if ((playerCarScript != null) && (raceMode != RaceMode.FREEDRIVE)) {
						rankingDisplayManager.SetRanking(playerCarScript.ranking);
					}
					
					refreshCounterTime = Time.time + refreshCounterInterval;
				}
				
				// Labels follow the top three cars. A label over a car with manual input is parked
				// out of view instead.
				if (totalCars > 3) {
					if (activeCars.length > 2) {
						// show rakings above cars
						var rankingLimit = 3;
						for(var i = 0; i < rankingLimit; i++){
							if (activeCars[i] != null) {
								var tmpCScript = (Car)activeCars[i];
								goI = rankingNumbers[i];
								if (tmpCScript.GetManualInput()) {
									goI.transform.position = new Vector3(0,-300,0);
								} else {
									// The label hovers 1.5 units above the car in world space.
									goI.transform.position = new Vector3(0,1.5f,0) + tmpCScript.transform.position;
								}
							}
						}
					}
				}
			}
			
		}
		
		// Coin spawning needs the STARTED state and no coin in play; StartFreedrive and
		// BumpNextCoinTime move the due time.
		if ((raceMode == RaceMode.FREEDRIVE) && (raceState == RaceState.STARTED)) {
			if ((Time.time > coinNextSpawnTime) && (null == currentCoin)) {
				// spawn a coin
				var aPos = GetRandomTeleportExit();
				// The coin spawns 0.2 units above a random exit and takes the exit's rotation.
				currentCoin = (GameObject)Instantiate(coinSpawnPrefab,aPos.transform.position+new Vector3(0,0.2f,0),aPos.transform.rotation);
				
				HUDManager.GetInstance().AddAppendMessage("New Coin spawned. Try to find it!", 3.0f);
				
				SoundManager.GetInstance().PlaySound((int)Sounds.Sirene);
				
				// Re-seats the camera on the player car with its direction arrow, then points the
				// arrow at the new coin.
				CameraManager.GetInstance().UnsetCar ();
				cameraManager.SetCar (playerCarScript.gameObject, playerCarScript, true);
				cameraManager.directionArrowTarget = currentCoin.transform;
				
				FlurryAndroid.logEvent("Coin spawned", false);
			}
		}
	}
	
	/// <summary>
	/// Stops game time and all audio for the pause menu. With timeScale at zero, Time.time stands
	/// still and coroutines waiting on WaitForSeconds do not advance until UnpauseGame.
	/// </summary>
	public virtual void PauseGame () {
		ShowMouseCursor(true);
	
		raceState = RaceState.PAUSED;
		
		menuBackgroundPlane.SetAlpha(Common.DEFAULT_MENU_ALPHA);
		
		switch (raceMode) {
		// Circuit and sprint share one pause panel; free drive has its own.
		case RaceMode.CUP: { uiPanelManager.BringIn("Game Pause"); break; }
		case RaceMode.SPRINT: { uiPanelManager.BringIn("Game Pause"); break; }
		case RaceMode.FREEDRIVE: { uiPanelManager.BringIn("Game Pause Freedrive"); break; }
		}
			
		Time.timeScale = 0;
		AudioListener.pause = true;
	}
	
	/// <summary>
	/// Reverses PauseGame and always sets STARTED, whatever state it was called from.
	/// </summary>
	public virtual void UnpauseGame () {
		ShowMouseCursor(false);
	
		raceState = RaceState.STARTED;
		
		uiPanelManager.Dismiss();
		
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.1f, 0, 0.34f, true) );
		
		Time.timeScale = 1;
		AudioListener.pause = false;
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, and from then on Update's null check sees the
	/// coin as gone.
	/// </summary>
	public virtual void ClearCoin () {
		if (currentCoin) {
			Destroy(currentCoin);
		}
	}
	
	public virtual void BumpNextCoinTime() {
		// Next coin is due 5 to 12 seconds from now; Random.Range with floats includes both ends.
		coinNextSpawnTime = Time.time + UnityEngine.Random.Range(5.0f,12.0f);
	}
		
	/// <summary>
	/// Sets up free drive with only the player's car. It loads the free-drive track, spawns the
	/// selected car at the Spawnpoint-tagged object with AI off and weapons on, runs a one-second
	/// startup, and may open steering setup. Coins are held back for ten seconds, then become due 5
	/// to 10 seconds later, unless setup mode is on or the mode has changed.
	/// </summary>
	public virtual IEnumerator StartFreedrive () {
		ToggleWarmUpText(true);
	
		raceMode = RaceMode.FREEDRIVE;
		
		cameraManager.SetDirectionArrowAlpha(0);
		AntennaManager.GetInstance().ResetState();
		
		DisableCameraPath();
		
		ShowMouseCursor(false);

		rankingDisplayManager.ToggleDisplay(true);
		rankingDisplayManager.SetRankingText("0 Coins");
		lapsDisplayManager.ToggleDisplay(false);
		lapTimeManager.ToggleDisplay(false);
		raceCashDisplayManager.ToggleDisplay(true);
		ammoDisplayManager.ToggleDisplay(false);
		HUDManager.GetInstance().AdjustHudPosition ();
		HUDManager.GetInstance().ToggelTapJoyButton(true);
		cameraManager.ToggleMotionBlur(false);
		
		TrackManager.GetInstance().LoadFreedrive();
				
		activeCars.Clear();
		
		var spawnPoint = GameObject.FindWithTag("Spawnpoint");
		var colorMix = GetRandomCarColorMix();
		GameObject go;
		Car carScript;
			go = CarSelectionManager.GetInstance().GetSelectedPlayerCar();
			var car = (GameObject)Instantiate(go, spawnPoint.transform.position, spawnPoint.transform.rotation);
			car.transform.position = spawnPoint.transform.position;
			carScript = car.GetComponent<Car>();
			activeCars.Add(carScript);
			
			carScript.Handbrake(true);
			carScript.ranking = 1;
			
			car.name = "Car Player";
			
			playerCarScript = carScript;

			// humanCar makes EnableCarsForRace skip enabling AI weapons for this car.
			carScript.manualInput = true;
			carScript.humanCar = true;
			carScript.DEBUG_FIRE = true;
			carScript.playerName = "Player";
			
			carScript.SetCustomSteering();
			
			carScript.SetMaterial(carScript.storeUserSelectedColor, carScript.storeUserSelectedSpecColor);
            carScript.SetAntennaMaterialSafe(carScript.storeAntennaSelectedColor);
			carScript.SetWheels(carScript.storeWheelsSelected);
			
			carScript.airtimeAllowed = true;
			
			// The prefab carries an AI component; disabling it leaves the driving to player input
			// alone.
			car.GetComponent<AI>().enabled = false;
				
			cameraManager.SetCar(car, carScript, false);
			
			carScript.StartCoroutine(carScript.SetupShadows());
			
			lapsDisplayManager.SetLap(0);
		
		// false selects the short one-second start with no countdown beeps.
		StartCoroutine(InitStartupSequence(false));

		CheckpointBlinkPlane.GetInstance().UnsetCar();
		CheckpointArrow.GetInstance().GoAway();
		
		// Started by name; it only acts when guiManager.carSetupMode is on.
		StartCoroutine("ShowCarSetupControls");
		
		inputManager.SetInputMethod((InputMethod) persistenceManager.controlMethod);
		inputManager.ShowInputControls();
		
		// Pushes the first coin far into the future so that none spawns before the delayed check
		// below.
		coinNextSpawnTime = Time.time + 999999.0f;
		
		ToggleWarmUpText(false);

		// Ten seconds of scaled time, so a pause stretches this wait.
		yield return new WaitForSeconds(10);
		if (raceMode == RaceMode.FREEDRIVE
		&& !guiManager.carSetupMode) {
			// If setup mode is on, no coin is scheduled here and coinNextSpawnTime stays far in
			// the future.
			coinNextSpawnTime = Time.time + UnityEngine.Random.Range(5.0f, 10.0f);
		}
	}
	
	/// <summary>
	/// Waits two seconds into free drive, then shows the cursor and the steering setup panel with
	/// its stored data; without setup mode it ends at once.
	/// </summary>
	public virtual IEnumerator ShowCarSetupControls () {
		if (guiManager.carSetupMode) {
			yield return new WaitForSeconds(2);
			ShowMouseCursor(true);
			uiPanelManager.BringIn("Steering Setup");
			SteeringSetup.GetInstance().LoadData();
		}
	}
	
	/// <summary>
	/// Same sequence as StartCircuitRace, but with the sprint cup, race and difficulty. Both
	/// coroutines start in this frame; the countdown's three-second lead gives SetupRace time to
	/// spawn one car per frame before EnableCarsForRace searches for the cars.
	/// </summary>
	public virtual void StartSprintRace () {
		raceMode = RaceMode.SPRINT;
		
		AntennaManager.GetInstance().ResetState();

		// DisableCameraPath turns motion blur on, so the ToggleMotionBlur(false) below must come
		// after it.
		DisableCameraPath();
		
		ShowMouseCursor(false);

		rankingDisplayManager.ToggleDisplay(true);
		lapsDisplayManager.ToggleDisplay(true);
		lapTimeManager.ToggleDisplay(true);
		raceCashDisplayManager.ToggleDisplay(true);
		ammoDisplayManager.ToggleDisplay(true);
		HUDManager.GetInstance().AdjustHudPosition ();
		HUDManager.GetInstance().ToggelTapJoyButton(false);
		
		// all sprint tracks have 1 lap only
		lapsDisplayManager.SetTotalLaps(1);
		cameraManager.ToggleMotionBlur(false);
		
		TrackManager.GetInstance().LoadSprintTrack(currentSprintCup, currentSprintRace);
		
		StartCoroutine(SetupRace());
		StartCoroutine(InitStartupSequence(true));
		
		// Counts one more start of this sprint track.
		TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].cupTracks[currentSprintRace].startCountSP = 
			TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].cupTracks[currentSprintRace].startCountSP+1;
		
		inputManager.SetInputMethod((InputMethod) persistenceManager.controlMethod);
		inputManager.ShowInputControls();
	}
	
	/// <summary>
	/// Starts a circuit race for currentCup and currentRace, with the lap count from lapsToDrive
	/// and AI cars set to difficultySetting.
	/// </summary>
	public virtual void StartCircuitRace () {
		raceMode = RaceMode.CUP;
		
		AntennaManager.GetInstance().ResetState();
		
		// Must run before the ToggleMotionBlur(false) below, because it turns motion blur on.
		DisableCameraPath();
		
		ShowMouseCursor(false);

		rankingDisplayManager.ToggleDisplay(true);
		lapsDisplayManager.ToggleDisplay(true);
		lapTimeManager.ToggleDisplay(true);
		raceCashDisplayManager.ToggleDisplay(true);
		ammoDisplayManager.ToggleDisplay(true);
		HUDManager.GetInstance().AdjustHudPosition ();
		HUDManager.GetInstance().ToggelTapJoyButton(false);
		
		lapsDisplayManager.SetTotalLaps(lapsToDrive);
		cameraManager.ToggleMotionBlur(false);

		// Loads the track for currentCup and currentRace; currentCup may already have been moved
		// on by SetRaceFinishedCircuitRaces.
		TrackManager.GetInstance().LoadTrack(currentCup, currentRace);
		
		StartCoroutine(SetupRace());
		StartCoroutine(InitStartupSequence(true));
		
		// Counts one more start of this circuit track.
		TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[currentRace].startCountSP = 
			TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[currentRace].startCountSP+1;
		
		inputManager.SetInputMethod((InputMethod) persistenceManager.controlMethod);
		inputManager.ShowInputControls();
	}

	/// <summary>
	/// Builds the grid with GetCarSpawnPositions, then makes 50 random pairwise swaps; when the two
	/// indices coincide, that step leaves the array unchanged. spawnCount must be at least one,
	/// since Random.Range(0, 0) returns 0 and would index an empty array.
	/// </summary>
	public virtual Vector3[] GetCarSpawnPositionsRandomized (GameObject spawnPoint, int spawnCount) {
		var carSpawnArray = GetCarSpawnPositions(spawnPoint, spawnCount);
		var tmpPos = new Vector3();
		var tmpPos2 = new Vector3();
		var randomIndex = 0;
		var randomIndex2 = 0;
		for (var i = 0; i < 50; i++) {
			randomIndex = UnityEngine.Random.Range(0,spawnCount);
			randomIndex2 = UnityEngine.Random.Range(0,spawnCount);
			tmpPos = carSpawnArray[randomIndex];
			tmpPos2 = carSpawnArray[randomIndex2];
			
			carSpawnArray[randomIndex] = tmpPos2;
			carSpawnArray[randomIndex2] = tmpPos;
		}
		return carSpawnArray;
	}
	
	/// <summary>
	/// Two-wide staggered grid in the spawn point's local space, converted to world positions 2
	/// units above it. Even indices sit at -X and odd indices at +X, the z offset alternates +0.5
	/// and -0.5, and after every second car the row moves back by the Z distance.
	/// </summary>
	public virtual Vector3[] GetCarSpawnPositions (GameObject spawnPoint, int spawnCount) {
		var tmpCtr = 0;
		var tmpCtr2 = 0;
		
		var tmpCarDistanceZ = Spawnpoint.GetInstance().GetZDistance();
		var tmpCarDistanceX = Spawnpoint.GetInstance().GetXDistance();
		
		var tmpXAdd = -0.5f;
		
		var retArray = new Vector3[spawnCount];
		var tmpPos = new Vector3(0,0,0);
		var useX = 0.0f;
		for (var i = 0; i < spawnCount; i++) {
			useX = tmpCarDistanceX;
			if (i%2 == 0) {
				useX = useX * -1;
			}
			tmpXAdd = tmpXAdd * -1;
			tmpPos = spawnPoint.transform.TransformPoint(new Vector3(useX,2,tmpCtr + tmpXAdd));
			retArray[i] = tmpPos;
			
			tmpCtr2 = tmpCtr2 + 1;
			if (tmpCtr2 > 1) {
				tmpCtr2 = 0;
				// The row offset is an int, so the cast drops the fraction at each step: with a Z
				// distance of 3.6, rows sit at 0, -3 and -6, placing cars at z 0.5, -0.5, -2.5,
				// -3.5 and so on.
				tmpCtr = (int)(tmpCtr - tmpCarDistanceZ);
			}
		}
		
		return retArray;
	}

	/// <summary>
	/// Spawns totalCars cars over totalCars frames, yielding after each one, so the grid fills
	/// while InitStartupSequence waits out its lead-in. Each car takes its grid slot from
	/// GetCarSpawnPositions in index order and its starting ranking from that slot. The player car
	/// gets its stored colours, wheels and steering; AI cars get a difficulty, a shuffled colour
	/// and random wheels. After the loop the HUD shows the player car's missile and mine counts.
	/// </summary>
	public virtual IEnumerator SetupRace () {
	
		activeCars.Clear();

		ToggleWarmUpText(true);
		
		var spawnPoint = GameObject.FindWithTag("Spawnpoint");
		var spawnPos = GetCarSpawnPositions(spawnPoint, totalCars);
		// One shuffled colour index per grid slot, read at the car's own index, so AI cars in one
		// race never share a colour index.
		var colorMix = GetRandomCarColorMixIndex();
		GameObject goP;
		Car carScript;
		AI carAI;
		var colorIndex = 0;
		for (var i = 0; i < totalCars; i++) {
			goP = null;
			if (i == playerCarPosition) {
				goP = CarSelectionManager.GetInstance().GetSelectedPlayerCar();
			} else {
				goP = CarSelectionManager.GetInstance().GetRandomCar();
			}
			
			var car = (GameObject)Instantiate(goP, spawnPos[i], spawnPoint.transform.rotation);
			car.transform.position = spawnPos[i];
			carScript = car.GetComponent<Car>();
			activeCars.Add(carScript);
			
			// Cars start held by the handbrake and a rigidbody lock until EnableCarsForRace
			// releases them.
			if (DEBUG_START == false) {
				carScript.Handbrake(true);
				carScript.StartCoroutine(carScript.LockRigidbody());
			}
			carScript.ranking = i+1;
			
			if (i == playerCarPosition) {
				car.name = "Car Player";
				playerCarScript = carScript;

				carScript.manualInput = true;
				carScript.humanCar = true;
			
				playerCarScript.playerName = "Player";
				
				carScript.SetMaterial(carScript.storeUserSelectedColor, carScript.storeUserSelectedSpecColor);
				carScript.SetAntennaMaterialSafe(carScript.storeAntennaSelectedColor);
				carScript.SetWheels(carScript.storeWheelsSelected);
				
				carScript.StartCoroutine(carScript.SetupShadows());
				
				carScript.SetupStartWaypoint();
				carScript.SetCustomSteering();
				carScript.SetResetTime();

				cameraManager.SetCar(car, carScript, true);
				
				carScript.DEBUG_FIRE = DEBUG_FIRE;
				lapsDisplayManager.SetLap(0);
			} else {
				car.name = "Car AI Player " + i;
			
				carAI = car.GetComponent<AI>();
				
				switch(raceMode) {
					case RaceMode.CUP: { 
						// The first two races of the first cup on EASY use superEasyMode. Later
						// races in that cup clear the flag, and on other cups or difficulties it
						// is left as the prefab has it.
						if ((currentCup == 0) && (difficultySetting == Difficulty.EASY)) {
							if ((currentRace == 0) || (currentRace == 1)) {
								carAI.superEasyMode = true;
							} else {
								carAI.superEasyMode = false;
							}
						}
						carAI.SetDifficulty(difficultySetting); 
						break; 
					}
					case RaceMode.SPRINT: { carAI.SetDifficulty(difficultySettingSprint); break; }
				}
					
				carScript.SetAICar();
				
				colorIndex = colorMix[i];
				// Cars marked storeNoCustomColor keep their own material; their colour index is
				// still consumed.
				if (!carScript.storeNoCustomColor) {
					carScript.SetMaterial(carColors[colorIndex], carSpecularColors[colorIndex]);
				}
				carScript.SetRandomWheels();

				carScript.aiSpeedModifier = aiSpeedModifier;
			}
			
			if (playerCarPosition >= totalCars) {
				cameraManager.SetCarToFollow(car);
			}
			
			yield return null;
		}
		
		HUDManager.GetInstance().SetMissilesInventory(playerCarScript.missilesLoaded);
		HUDManager.GetInstance().SetMinesInventory(playerCarScript.minesLoaded);
		
		ToggleWarmUpText(false);
	}
	
	/// <summary>
	/// Releases every object tagged Car, found by tag rather than through activeCars, so all cars
	/// must have spawned by now. Each car gets its start waypoint, loses the handbrake and starts
	/// its race coroutine, and AI cars get their weapons. Player input is then enabled, the first
	/// ranking refresh is set 0.1 s ahead, and the rank labels fade in.
	/// </summary>
	public virtual void EnableCarsForRace () {
		var tmpCars = GameObject.FindGameObjectsWithTag("Car");
		Car tmpCarScript;
		foreach (GameObject go in tmpCars) {
			tmpCarScript = go.GetComponent<Car>();
			tmpCarScript.SetupStartWaypoint();
			
			tmpCarScript.Handbrake(false);
			
			tmpCarScript.StartCoroutine(tmpCarScript.StartRace());
			
			if (tmpCarScript.humanCar == false) {
				tmpCarScript.GetAIComponent().EnableWeapons();
			}
		}
		
		playerCarScript.inputEnabled = true;
		
		refreshCounterTime = Time.time + refreshCounterInterval;
		
		for (var i = 0; i < rankingNumbers.Length; i++) {
			var numberFader = rankingNumbers[i].GetComponent<LookAtCamera>();
			numberFader.StartCoroutine(numberFader.FadeIn(10));
		}
	}

	/// <summary>
	/// Holds COUNTDOWN while it waits, then resets input, sets STARTED and releases the cars. With
	/// the full sequence there is a 3 s lead-in, then beeps for 3, 2 and 1 one second apart, then
	/// Go: six seconds in all. DEBUG_START cuts this to 0.5 s, and free drive's false argument to 1
	/// s. All waits use scaled time.
	/// </summary>
	public virtual IEnumerator InitStartupSequence (bool showSequence) {
		raceState = RaceState.COUNTDOWN;
		if (showSequence) {
			if (DEBUG_START == false) {
				yield return new WaitForSeconds(startupCountdownTime);
				SoundManager.GetInstance().PlaySound((int)Sounds.Count_3);
				CountdownManager.GetInstance().SetCountdown(3, 0.6f, false);
				yield return new WaitForSeconds(1);
				SoundManager.GetInstance().PlaySound((int)Sounds.Count_2);
				CountdownManager.GetInstance().SetCountdown(2, 0.6f, false);
				yield return new WaitForSeconds(1);
				SoundManager.GetInstance().PlaySound((int)Sounds.Count_1);
				CountdownManager.GetInstance().SetCountdown(1, 0.6f, false);
				yield return new WaitForSeconds(1);
				SoundManager.GetInstance().PlaySound((int)Sounds.Count_Go);
				CountdownManager.GetInstance().SetCountdown(0, 0.75f, true);
			} else {
				yield return new WaitForSeconds(0.5f);
			}
		} else {
			yield return new WaitForSeconds(1);
		}
		
		// Clears input held during the countdown so it does not reach the cars the moment they are
		// released.
		inputManager.ResetInput();
		raceState = RaceState.STARTED;
		
		EnableCarsForRace();
	}
	
	/// <summary>
	/// Only circuit and sprint have a finish handler. In free drive this just hides the controls
	/// and the TapJoy button and leaves raceState unchanged.
	/// </summary>
	public virtual void SetRaceFinished () {
		inputManager.HideInputControls();

		switch (raceMode) {
		case RaceMode.CUP: { StartCoroutine(SetRaceFinishedCircuitRaces()); break; }
		case RaceMode.SPRINT: { StartCoroutine(SetRaceFinishedSprintTracks()); break; }
		}
		
		HUDManager.GetInstance().ToggelTapJoyButton(false);
	}
	
	/// <summary>
	/// Settles a finished circuit race. It shows the game-over panel, darkens the background,
	/// counts the drive and adds the player's stats. It then builds the cash total, applies track
	/// and cup unlocks, fills the game-over lines, pays the cash and saves. The lines tween in one
	/// frame later.
	/// </summary>
	public virtual IEnumerator SetRaceFinishedCircuitRaces () {
		raceState = RaceState.FINISHED;
		
		uiPanelManager.BringIn("Game Over Menu Circuit");
		ShowMouseCursor(true);
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToDark(0, Common.DEFAULT_END_GAME_ALPHA, 0.3f, false, null, "") );
		cameraManager.StartCoroutine(cameraManager.DirectionArrowFadeMaterial(FadeDirection.FADE_OUT));
		for(var rN2 = 0; rN2 < rankingNumbers.Length; rN2++) {
		  var numberFader2 = rankingNumbers[rN2].GetComponent<LookAtCamera>();
		  	numberFader2.TurnOff();
		}
		
		// update tracks status/unlock
		TrackManager.GetInstance().GetTrackDatabase().cupRaces[
			currentCup].cupTracks[currentRace].driveCountSP = 
			TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[currentRace].driveCountSP + 1;
		
		playerCarScript.raceFinished = true;
		
		persistenceManager.stats_racesDriven = persistenceManager.stats_racesDriven + 1;
		persistenceManager.stats_missilesFired = persistenceManager.stats_missilesFired + playerCarScript.missilesFired;
		persistenceManager.stats_minesDropped = persistenceManager.stats_minesDropped + playerCarScript.minesDropped;
		persistenceManager.stats_airtime = persistenceManager.stats_airtime + playerCarScript.GetAirtimeValue();
		persistenceManager.stats_crashCash = persistenceManager.stats_crashCash + playerCarScript.GetCrashCash();
		persistenceManager.stats_explosionCash = persistenceManager.stats_explosionCash + playerCarScript.GetExplosionCash();
		
		persistenceManager.stats_totalRaceTimeSeconds = (long)(persistenceManager.stats_totalRaceTimeSeconds + System.Math.Round(playerCarScript.GetRaceTime()));
		
		long cashGained = 0;
		// the race record of the track and difficulty just driven, before the unlock below moves on
		var curRaceTime = playerCarScript.GetRaceTime();
		var setNoNewRaceRecord = false;
		// A stored best race time of 0 means there is no record yet, so the first finish always
		// sets one and earns the 10000 bonus.
		if ((GameManager.GetInstance().GetCurrentRaceRecordTimeCircuit() == 0) ||
			(curRaceTime < GameManager.GetInstance().GetCurrentRaceRecordTimeCircuit())) {
			GameManager.GetInstance().StoreNewRaceRecordCircuit(curRaceTime);
			cashGained = cashGained + 10000;
			
			gameOverMenuManager.SetRaceLapCash("Best Race Time: " + Common.GetTimeStringFormatted(curRaceTime), 10000);
			setNoNewRaceRecord = true;
		} else {
			gameOverMenuManager.SetRaceLapCash("Best Race Time: ", 0);
			setNoNewRaceRecord = true;
		}
		
		// cash per place
		if (playerCarScript.ranking <= TrackManager.GetInstance().GetTrackDatabase().cupRaces[
			currentCup].minWinRank[(int) difficultySetting]) {
			SoundManager.GetInstance().PlaySound((int)Sounds.Race_Won_1);
			
			var placeKey = (TrackManager.GetInstance().GetTrackDatabase().cupRaces[
				currentCup].minWinRank[(int) difficultySetting]+1-playerCarScript.ranking);
			var cashPerPlaceWinnedAck = placeKey*10000;
			var cashPerPlaceWinnedStr = "";
			// Ranks 1 to 3 get a medal word; any other paying rank gets an empty prefix, producing
			// text such as " Cash for Place 4:".
			switch (playerCarScript.ranking) {
				case 1: { cashPerPlaceWinnedStr = "Gold"; break; }
				case 2: { cashPerPlaceWinnedStr = "Silver"; break; }
				case 3: { cashPerPlaceWinnedStr = "Bronze"; break; }
			}
			cashPerPlaceWinnedStr = cashPerPlaceWinnedStr + " Cash for Place " + playerCarScript.ranking + ":";
			gameOverMenuManager.SetPlaceTextAndCash(cashPerPlaceWinnedStr, cashPerPlaceWinnedAck);
			cashGained = cashGained + cashPerPlaceWinnedAck;
			
			// player won first place
			if (playerCarScript.ranking == 1) {
				persistenceManager.stats_racesWon = persistenceManager.stats_racesWon + 1;
			}
			
			// unlock next track
			var wasWon = TrackManager.GetInstance().GetTrackDatabase().cupRaces[
				currentCup].cupTracks[currentRace].won[(int) difficultySetting];
			TrackManager.GetInstance().GetTrackDatabase().cupRaces[
				currentCup].cupTracks[currentRace].won[(int) difficultySetting] = true;
			
			var allTracksWon = true;
			for (var i = 0; i < TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks.Length; i++) {
				if (!TrackManager.GetInstance().GetTrackDatabase().cupRaces[
					currentCup].cupTracks[i].won[(int) difficultySetting]) {
					allTracksWon = false;
					break;
				}
			}
			
			// Index of the next cup, clamped to the last cup when there is none after it.
			int nextCup = 0;
			var cupCount = TrackManager.GetInstance().GetTrackDatabase().cupRaces.Length;
			nextCup = currentCup + 1;
			if (nextCup >= (cupCount)) {
				nextCup = currentCup;
			}
	
			if (!wasWon) {						
				if (allTracksWon) {
					// Completing the last cup raises difficultySetting by one step (ULTRA stays as
					// it is) and unlocks the current cup at the new level, so the next circuit
					// race starts on the harder setting.
					if (currentCup == cupCount -1) {
						
						var allCupsAndAllTracksLine = "[#ff6600]You have beaten this track and won\nall tracks in " + 
							Common.GetDifficultyString(difficultySetting) + "!";
						
						if (Difficulty.ULTRA != difficultySetting) {
							allCupsAndAllTracksLine = "[#ff6600]You have beaten this track and won all\ntracks in " + 
								Common.GetDifficultyString(difficultySetting) + "! Now try in " + 
								Common.GetDifficultyString(difficultySetting+1) + ".";
							
							switch (difficultySetting) {
								case Difficulty.EASY: {
									difficultySetting = Difficulty.MEDIUM;
									break;
								}
								case Difficulty.MEDIUM: {
									difficultySetting = Difficulty.HARD;
									break;
								}
								case Difficulty.HARD: {
									difficultySetting = Difficulty.ULTRA;
									break;
								}							
							}
							
							TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].unlocked[(int) difficultySetting] = true;
						} else {
							allCupsAndAllTracksLine = "[#ff6600]You have beaten this track and won all\ncups in all difficulty modes. Awesome!";
						}
						
						gameOverMenuManager.SetUnlockLine(allCupsAndAllTracksLine);
					} else {
						
						gameOverMenuManager.SetUnlockLine("[#ff6600]You have beaten this track!");
						
						// Any other completed cup unlocks the next cup at this difficulty and
						// makes it current, so later reads of currentCup, including a restart, use
						// the new cup.
						TrackManager.GetInstance().GetTrackDatabase().cupRaces[nextCup].unlocked[(int) difficultySetting] = true;
						currentCup = nextCup;
					}
				} else {
					// First win of this track, but other tracks in the cup are still unwon.
					gameOverMenuManager.SetUnlockLine("[#ff6600]You have beaten this track!");
				}
			} else {
				gameOverMenuManager.SetUnlockLine("");
			}
		} else {
			gameOverMenuManager.SetUnlockLine("");
			gameOverMenuManager.SetPlaceTextAndCash("No Cash for Place " + playerCarScript.ranking + ":", 0);
			SoundManager.GetInstance().PlaySound((int)Sounds.Buzzer);
		}
		
		var raceOverString = "Race Over - Place " + playerCarScript.ranking;
		if (1 == playerCarScript.ranking) {
			raceOverString = "Race Over - You Won!";
		}

		// The total adds crash, airtime, explosion and best-lap cash to the record and place cash;
		// only the circuit finish pays for best laps.
		cashGained = cashGained + playerCarScript.GetCrashCash();
		cashGained = cashGained + playerCarScript.GetAirtimeCash();
		cashGained = cashGained + playerCarScript.GetExplosionCash();
		
		cashGained = cashGained + playerCarScript.GetBestLapsCash();
		
		if (1 == playerCarScript.ranking) {
			gameOverMenuManager.SetHeadline(Common.COLOR_ACTIVE + raceOverString);
		} else {
			gameOverMenuManager.SetHeadline(Common.COLOR_NORMAL + raceOverString);
		} 
		gameOverMenuManager.SetCrashCash((int) playerCarScript.GetCrashCash());		
		gameOverMenuManager.SetAirtimeCash((int) playerCarScript.GetAirtimeCash(), playerCarScript.GetAirtime()); 
		
		gameOverMenuManager.SetBestLapCash(playerCarScript.GetBestLaps(), playerCarScript.GetBestLapsCash()); 
		
		gameOverMenuManager.SetExplosionCash(playerCarScript.GetExplosionCash()); 
		gameOverMenuManager.SetTotalCashWon(cashGained);
		
		// The total is cast to int for AddPlayerCash, which also saves.
		AddPlayerCash((int) cashGained);
		PersistenceManager.GetInstance().SaveData();

		// One frame passes before the lines tween in, after the panel and all values above are
		// set.
		yield return null;
		GameOverMenuManager.GetInstance().StartCoroutine(GameOverMenuManager.GetInstance().TweenInLines());
	}
	
	/// <summary>
	/// Same settlement as the circuit finish, but with the sprint indices and difficulty, a
	/// separate game-over panel, and no best-lap cash.
	/// </summary>
	public virtual IEnumerator SetRaceFinishedSprintTracks () {
		raceState = RaceState.FINISHED;
		
		uiPanelManager.BringIn("Game Over Menu Sprint");
		ShowMouseCursor(true);
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToDark(0, Common.DEFAULT_END_GAME_ALPHA, 0.3f, false, null, "") );
		cameraManager.StartCoroutine(cameraManager.DirectionArrowFadeMaterial(FadeDirection.FADE_OUT));
		for(var rN2 = 0; rN2 < rankingNumbers.Length; rN2++) {
		  var numberFader2 = rankingNumbers[rN2].GetComponent<LookAtCamera>();
		  	numberFader2.TurnOff();
		}

		// update tracks status/unlock
		TrackManager.GetInstance().GetTrackDatabase().sprintTracks[
			currentSprintCup].cupTracks[currentSprintRace].driveCountSP = 
			TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].cupTracks[currentSprintRace].driveCountSP + 1;
		
		playerCarScript.raceFinished = true;
		
		persistenceManager.stats_racesDriven = persistenceManager.stats_racesDriven + 1;
		persistenceManager.stats_missilesFired = persistenceManager.stats_missilesFired + playerCarScript.missilesFired;
		persistenceManager.stats_minesDropped = persistenceManager.stats_minesDropped + playerCarScript.minesDropped;
		persistenceManager.stats_airtime = persistenceManager.stats_airtime + playerCarScript.GetAirtimeValue();
		persistenceManager.stats_crashCash = persistenceManager.stats_crashCash + playerCarScript.GetCrashCash();
		persistenceManager.stats_explosionCash = persistenceManager.stats_explosionCash + playerCarScript.GetExplosionCash();
		
		persistenceManager.stats_totalRaceTimeSeconds = (long)(persistenceManager.stats_totalRaceTimeSeconds + System.Math.Round(playerCarScript.GetRaceTime()));
		
		long cashGained = 0;
		// the race record of the track and difficulty just driven, before the unlock below moves on
		var curRaceTime = playerCarScript.GetRaceTime();
		var setNoNewRaceRecord = false;
		if ((GameManager.GetInstance().GetCurrentRaceRecordTimeSprint() == 0) ||
			(curRaceTime < GameManager.GetInstance().GetCurrentRaceRecordTimeSprint())) {
			GameManager.GetInstance().StoreNewRaceRecordSprint(curRaceTime);
			cashGained = cashGained + 10000;
			gameOverMenuManagerSprint.SetRaceLapCash("Best Race Time: " + Common.GetTimeStringFormatted(curRaceTime), 10000);
			setNoNewRaceRecord = true;
		} else {
			gameOverMenuManagerSprint.SetRaceLapCash("Best Race Time: ", 0);
			setNoNewRaceRecord = true;
		}		
		
		// cash per place
		if (playerCarScript.ranking <= TrackManager.GetInstance().GetTrackDatabase().sprintTracks[
			currentSprintCup].minWinRank[(int) difficultySettingSprint]) {
			SoundManager.GetInstance().PlaySound((int)Sounds.Race_Won_1);
			
			var placeKey = (TrackManager.GetInstance().GetTrackDatabase().sprintTracks[
				currentSprintCup].minWinRank[(int) difficultySettingSprint]+1-playerCarScript.ranking);
			var cashPerPlaceWinnedAck = placeKey*10000;
			var cashPerPlaceWinnedStr = "";
			switch (playerCarScript.ranking) {
				case 1: { cashPerPlaceWinnedStr = "Gold"; break; }
				case 2: { cashPerPlaceWinnedStr = "Silver"; break; }
				case 3: { cashPerPlaceWinnedStr = "Bronze"; break; }
			}
			cashPerPlaceWinnedStr = cashPerPlaceWinnedStr + " Cash for Place " + playerCarScript.ranking + ":";
			gameOverMenuManagerSprint.SetPlaceTextAndCash(cashPerPlaceWinnedStr, cashPerPlaceWinnedAck);
			cashGained = cashGained + cashPerPlaceWinnedAck;
			
			// player won first place
			if (playerCarScript.ranking == 1) {
				persistenceManager.stats_racesWon = persistenceManager.stats_racesWon + 1;
			}
			
			// unlock next track
			var wasWon = TrackManager.GetInstance().GetTrackDatabase().sprintTracks[
				currentSprintCup].cupTracks[currentSprintRace].won[(int) difficultySettingSprint];
			TrackManager.GetInstance().GetTrackDatabase().sprintTracks[
				currentSprintCup].cupTracks[currentSprintRace].won[(int) difficultySettingSprint] = true;
			
			var allTracksWon = true;
			for (var i = 0; i < TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].cupTracks.Length; i++) {
				if (!TrackManager.GetInstance().GetTrackDatabase().sprintTracks[
					currentSprintCup].cupTracks[i].won[(int) difficultySettingSprint]) {
					allTracksWon = false;
					break;
				}
			}
			
			int nextCup = 0;
			var cupCount = TrackManager.GetInstance().GetTrackDatabase().sprintTracks.Length;
			nextCup = currentSprintCup + 1;
			if (nextCup >= (cupCount)) {
				nextCup = currentCup;
			}
			
			if (!wasWon) {						
				if (allTracksWon) {
					if (currentSprintCup == cupCount -1) {
						
						var allCupsAndAllTracksLine = "[#ff6600]You have beaten this track and won\nall tracks in " + 
							Common.GetDifficultyString(difficultySettingSprint) + "!";
						
						if (Difficulty.ULTRA != difficultySettingSprint) {
							allCupsAndAllTracksLine = "[#ff6600]You have beaten this track and won all\ntracks in " + 
								Common.GetDifficultyString(difficultySettingSprint) + "! Now try in " + 
								Common.GetDifficultyString(difficultySettingSprint+1) + ".";
							
							switch (difficultySettingSprint) {
								case Difficulty.EASY: {
									difficultySettingSprint = Difficulty.MEDIUM;
									break;
								}
								case Difficulty.MEDIUM: {
									difficultySettingSprint = Difficulty.HARD;
									break;
								}
								case Difficulty.HARD: {
									difficultySettingSprint = Difficulty.ULTRA;
									break;
								}							
							}
							
							TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].unlocked[(int) difficultySettingSprint] = true;
						} else {
							allCupsAndAllTracksLine = "[#ff6600]You have beaten this track and won all\ncups in all difficulty modes. Awesome!";
						}
						
						gameOverMenuManagerSprint.SetUnlockLine(allCupsAndAllTracksLine);
					} else {	
						gameOverMenuManagerSprint.SetUnlockLine("[#ff6600]You have beaten this track!");
						
						TrackManager.GetInstance().GetTrackDatabase().sprintTracks[nextCup].unlocked[(int) difficultySettingSprint] = true;
						currentSprintCup = nextCup;
					}
				} else {
					gameOverMenuManagerSprint.SetUnlockLine("[#ff6600]You have beaten this track!");
				}
			} else {
				gameOverMenuManagerSprint.SetUnlockLine("");
			}
		} else {
			gameOverMenuManagerSprint.SetUnlockLine("");
			gameOverMenuManagerSprint.SetPlaceTextAndCash("No Cash for Place " + playerCarScript.ranking + ":", 0);
			SoundManager.GetInstance().PlaySound((int)Sounds.Buzzer);
		}
		
		var raceOverString = "Race Over - Place " + playerCarScript.ranking;
		if (1 == playerCarScript.ranking) {
			raceOverString = "Race Over - You Won!";
		}
		
		cashGained = cashGained + playerCarScript.GetCrashCash();
		cashGained = cashGained + playerCarScript.GetAirtimeCash();
		cashGained = cashGained + playerCarScript.GetExplosionCash();
		
		if (1 == playerCarScript.ranking) {
			gameOverMenuManagerSprint.SetHeadline(Common.COLOR_ACTIVE + raceOverString);
		} else {
			gameOverMenuManagerSprint.SetHeadline(Common.COLOR_NORMAL + raceOverString);
		} 
		gameOverMenuManagerSprint.SetCrashCash((int) playerCarScript.GetCrashCash());		
		gameOverMenuManagerSprint.SetAirtimeCash((int) playerCarScript.GetAirtimeCash(), playerCarScript.GetAirtime()); 
		gameOverMenuManagerSprint.SetExplosionCash(playerCarScript.GetExplosionCash()); 
		gameOverMenuManagerSprint.SetTotalCashWon(cashGained);
		
		AddPlayerCash((int) cashGained);
		PersistenceManager.GetInstance().SaveData();

		yield return null;
		gameOverMenuManagerSprint.StartCoroutine(gameOverMenuManagerSprint.TweenInLines());
	}
	
	public virtual void Test123 () {
		guiManager.SprintRaceButtonClicked(0);
	}
	
	/// <summary>
	/// Restart button on the game-over menu. It finishes the line tween at once, sets up the
	/// controls menu with a delay, then takes the restart path for the current mode; free drive has
	/// no restart path here.
	/// </summary>
	public virtual void RaceOverMenuRestartButtonClicked () {
		// bring back control lines
		if (null != GameOverMenuManager.GetInstance()) {
			GameOverMenuManager.GetInstance().HurryUpTweenInLines();
		}
		InputManager.GetInstance().SetupControlsMenuWithDelay();
		
		// restart
		switch (raceMode) {
		case RaceMode.CUP: { PrepareRestartCircuitRace(); break; }
		case RaceMode.SPRINT: { PrepareRestartSprintRace(); break; }
		}
	}

	/// <summary>
	/// First half of a sprint restart: fades the engine sounds, drops the panel and fades to black,
	/// handing the fade this object and the name RestartSprintRace for the second half.
	/// </summary>
	public virtual void PrepareRestartSprintRace () {
        PrepareRemoveCars();
		
		uiPanelManager.Dismiss();
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToDark(0, 1, 0.3f, false, gameObject, "RestartSprintRace") );
	}
	
	/// <summary>
	/// Runs behind the black screen. It clears the track, cars, missiles, mines, camera target and
	/// HUD, then waits one frame so the Destroy calls take effect before StartSprintRace spawns new
	/// cars and EnableCarsForRace searches by tag. The screen fades back 0.3 s into the new race.
	/// </summary>
	public virtual IEnumerator RestartSprintRace () {
        // dispose track
        TrackManager.GetInstance().PurgeTrack();
		
		// remove cars
		RemoveAllCars();
	
		// remove tracking of camera and car
		cameraManager.UnsetCar ();
		
		// reset senzor arrows
        rankingDisplayManager.ToggleDisplay(false);
        lapsDisplayManager.ToggleDisplay(false);
        lapTimeManager.ToggleDisplay(false);
        raceCashDisplayManager.ToggleDisplay(false);
        ammoDisplayManager.ToggleDisplay(false);
		
		SoundManager.GetInstance().StopSound((int)Sounds.Missile_Lock_On);
		
		yield return null;
		
		StartSprintRace ();
		
		yield return new WaitForSeconds(0.3f);
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.0f, 0.0f, 0.3f, false) );
	}
	
	/// <summary>
	/// Circuit counterpart of PrepareRestartSprintRace, naming RestartCircuitRace as the step to
	/// run once the screen is black.
	/// </summary>
	public virtual void PrepareRestartCircuitRace () {
		PrepareRemoveCars();
	
		uiPanelManager.Dismiss();
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToDark(0, 1, 0.3f, false, gameObject, "RestartCircuitRace") );
	}
	
	/// <summary>
	/// Circuit counterpart of RestartSprintRace; it restarts with currentCup and currentRace as
	/// they are now.
	/// </summary>
	public virtual IEnumerator RestartCircuitRace () {
        // dispose track
        TrackManager.GetInstance().PurgeTrack();
		
		// remove cars
		RemoveAllCars();
	
		// remove tracking of camera and car
		cameraManager.UnsetCar ();
		
		// reset senzor arrows
        rankingDisplayManager.ToggleDisplay(false);
        lapsDisplayManager.ToggleDisplay(false);
        lapTimeManager.ToggleDisplay(false);
        raceCashDisplayManager.ToggleDisplay(false);
        ammoDisplayManager.ToggleDisplay(false);
		
		SoundManager.GetInstance().StopSound((int)Sounds.Missile_Lock_On);
		
		yield return null;
		
		StartCircuitRace();
		
		yield return new WaitForSeconds(0.3f);
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.0f, 0.0f, 0.3f, false) );
	}
	
	/// <summary>
	/// Restart from mid-race. It marks the race FINISHED, undoes any pause, turns off the rank
	/// labels and stops the player car. It counts the race as driven, with its missiles and mines
	/// but no cash, airtime or records, saves, and then joins the normal restart path for the mode.
	/// </summary>
	public virtual void PrepareRestartRace () {
		raceState = RaceState.FINISHED;
		
		Time.timeScale = 1;
		AudioListener.pause = false;
		
		uiPanelManager.Dismiss();
		for(var rN = 0; rN < rankingNumbers.Length; rN++){
		  var numberFader = rankingNumbers[rN].GetComponent<LookAtCamera>();
		  	numberFader.TurnOff();
		}
		
		playerCarScript.raceFinished = true;
		playerCarScript.inputEnabled = false;
		
		persistenceManager.stats_racesDriven = persistenceManager.stats_racesDriven + 1;
		persistenceManager.stats_missilesFired = persistenceManager.stats_missilesFired + playerCarScript.missilesFired;
		persistenceManager.stats_minesDropped = persistenceManager.stats_minesDropped + playerCarScript.minesDropped;
		
		PersistenceManager.GetInstance().SaveData();
		
		inputManager.HideInputControls();
		
		switch (raceMode) {
		case RaceMode.CUP: { PrepareRestartCircuitRace(); break; }
		case RaceMode.SPRINT: { PrepareRestartSprintRace(); break; }
		}
	}
	
	/// <summary>
	/// Leaves free drive. It undoes any pause, clears the coin and labels, stops the player car and
	/// pays any cash collected in this session. Missile and mine counts are added, but free drive
	/// is not counted as a race driven. It then saves and starts the cleanup fade.
	/// </summary>
	public virtual void AbortFreedriving () {
		inputManager.HideInputControls();
	
		raceState = RaceState.FINISHED;
		
		Time.timeScale = 1;
		AudioListener.pause = false;
		
		uiPanelManager.Dismiss();
		ShowMouseCursor(true);
		ClearCoin();
		
		for(var rN = 0; rN < rankingNumbers.Length; rN++){
		  var numberFader = rankingNumbers[rN].GetComponent<LookAtCamera>();
		  	numberFader.TurnOff();
		}
		
		playerCarScript.raceFinished = true;
		playerCarScript.inputEnabled = false;
		
		// always stop the missile lock-on warning
		SoundManager.GetInstance().StopSound((int)Sounds.Missile_Lock_On);
		
		long collectedCash = playerCarScript.GetTotalCash();
		// Nothing is paid and no register sound plays when the total is zero or less.
		if (0 < collectedCash) {
			AddPlayerCash((int) collectedCash);
			SoundManager.GetInstance().PlaySound((int)Sounds.Cash_Register);
		}
		
		persistenceManager.stats_missilesFired = persistenceManager.stats_missilesFired + playerCarScript.missilesFired;
		persistenceManager.stats_minesDropped = persistenceManager.stats_minesDropped + playerCarScript.minesDropped;
		
		PersistenceManager.GetInstance().SaveData();

		PrepareCleanupRace();
		
		HUDManager.GetInstance().ToggelTapJoyButton(false);
	}

	/// <summary>
	/// Quits a circuit or sprint race partway through. It works like AbortFreedriving, but pays no
	/// cash, counts the race as driven and also fades out the direction arrow.
	/// </summary>
	public virtual void AbortRace () {
		inputManager.HideInputControls();
	
		raceState = RaceState.FINISHED;
		
		Time.timeScale = 1;
		AudioListener.pause = false;
		
		uiPanelManager.Dismiss();
		cameraManager.StartCoroutine(cameraManager.DirectionArrowFadeMaterial(FadeDirection.FADE_OUT));
		
		ShowMouseCursor(true);
		
		// always stop the missile lock-on warning
		SoundManager.GetInstance().StopSound((int)Sounds.Missile_Lock_On);
		
		for(var rN = 0; rN < rankingNumbers.Length; rN++){
		  var numberFader = rankingNumbers[rN].GetComponent<LookAtCamera>();
		  	numberFader.TurnOff();
		}
		
		playerCarScript.raceFinished = true;
		playerCarScript.inputEnabled = false;
		
		persistenceManager.stats_racesDriven = persistenceManager.stats_racesDriven + 1;
		persistenceManager.stats_missilesFired = persistenceManager.stats_missilesFired + playerCarScript.missilesFired;
		persistenceManager.stats_minesDropped = persistenceManager.stats_minesDropped + playerCarScript.minesDropped;
		
		PersistenceManager.GetInstance().SaveData();

		PrepareCleanupRace();
		
		HUDManager.GetInstance().ToggelTapJoyButton(false);
	}
			
	/// <summary>
	/// Starts the return to the menu: hurries any game-over tween, fades the engine sounds, drops
	/// the panel and fades to black, with CleanupRace named as the next step.
	/// </summary>
	public virtual void PrepareCleanupRace () {
		if (null != GameOverMenuManager.GetInstance()) {
			GameOverMenuManager.GetInstance().HurryUpTweenInLines();
		}
	
		// remove cars
		PrepareRemoveCars();
		
		uiPanelManager.Dismiss();
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToDark(0, 1, 0.3f, false, gameObject, "CleanupRace") );
	}
			
	/// <summary>
	/// Runs behind the black screen. It parks and turns off the rank labels, purges the track,
	/// stops turbo and the lock-on sound, destroys the cars, weapons and coin, frees the camera and
	/// hides the HUD. It then starts a random intro camera path, and one frame later fades to the
	/// menu and opens the menu that matches raceMode.
	/// </summary>
	public virtual IEnumerator CleanupRace () {
        for(var rN2 = 0; rN2 < rankingNumbers.Length; rN2++){
		  rankingNumbers[rN2].transform.position = new Vector3(0,-500,0);
		  var numberFader = rankingNumbers[rN2].GetComponent<LookAtCamera>();
		  numberFader.TurnOff();
		}
		
		// dispose track
        TrackManager.GetInstance().PurgeTrack();
	
		Turbo.GetInstance().DisableTurbo();
	
		// stop the missile lock-on warning
		SoundManager.GetInstance().StopSound((int)Sounds.Missile_Lock_On);
	
		// remove cars
		RemoveAllCars();
		
		// remove coin if existant
		ClearCoin();
	
		// remove tracking of camera and car
		cameraManager.UnsetCar ();
		
		// reset senzor arrows
        rankingDisplayManager.ToggleDisplay(false);
        lapsDisplayManager.ToggleDisplay(false);
        lapTimeManager.ToggleDisplay(false);
        raceCashDisplayManager.ToggleDisplay(false);
        ammoDisplayManager.ToggleDisplay(false);
		
		SetupRandomCameraPath();
	
		yield return null;

		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.0f, Common.DEFAULT_MENU_ALPHA, 0.3f, false) );
		
		switch (raceMode) {
			case RaceMode.CUP: { 
				uiPanelManager.BringIn("Circuit Race Menu"); 
				guiManager.SetupCircuitScreenData();
				break; 
			}
			case RaceMode.FREEDRIVE: { 
				// Both branches open the same menu. The setup branch also clears carSetupMode, so
				// the next free drive starts without the steering setup panel.
				if (guiManager.carSetupMode) {
					uiPanelManager.BringIn("Single Player Menu");
					guiManager.carSetupMode = false;
				} else {
					uiPanelManager.BringIn("Single Player Menu");
				}
				break; 
			}
			case RaceMode.SPRINT: { 
				uiPanelManager.BringIn("Sprint Race Menu"); 
				guiManager.SetupSprintScreenData();
				break; 
			}
		}
	}
	
	/// <summary>
	/// Fades every active car's engine sound before the screen goes dark and turns motion blur off.
	/// It calls into each activeCars entry, so those cars must still exist at this point.
	/// </summary>
	public virtual void PrepareRemoveCars () {
		Car tmpCarScript = null;
		for (var i = 0; i < activeCars.length; i++) {
			tmpCarScript = activeCars[i] as Car;
			tmpCarScript.StartCoroutine(tmpCarScript.FadeOutEngineSound());
		}
        CameraManager.GetInstance().ToggleMotionBlur(false);
	}
	
	/// <summary>
	/// Destroys cars, missiles and mines by tag. Destroy applies at the end of the frame, so the
	/// restart coroutines wait a frame before spawning again.
	/// </summary>
	public virtual void RemoveAllCars () {
		var cars = GameObject.FindGameObjectsWithTag("Car");
		foreach (GameObject go in cars) {
	    	Destroy(go);
		}
		
		var missiles = GameObject.FindGameObjectsWithTag("Missiles");
		foreach (GameObject go in missiles) {
	    	Destroy(go);
		}
		
		var mines = GameObject.FindGameObjectsWithTag("Mine");
		foreach (GameObject go in mines) {
	    	Destroy(go);
		}
	}
	
	/// <summary>
	/// Once every car without manual input has finished (also the case when there are no cars), the
	/// player car's airtime is blocked and its calculation is held off for one more second.
	/// </summary>
	public virtual void CheckAllAICarsFinished () {
		var allAICarsFinished = true;
		var carCount = activeCars.length;
		Car tmpScript = null;
		for (var i = 0; i < carCount; i++) {
			tmpScript = activeCars[i] as Car;
			if (!tmpScript.GetManualInput()) {
				if (!tmpScript.raceFinished) {
					allAICarsFinished = false;
				}
			}
		}
		
		if (allAICarsFinished) {
			playerCarScript.airtimeBlocked = true;
			playerCarScript.airtimeNoCalculationTime = Time.time + 1;
		}
	}
	
	// returns an arry of random color indices
	public virtual int[] GetRandomCarColorMixIndex () {
		var mixArray = new int[carColors.Length];
		for (var i = 0; i < carColors.Length; i++) {
			mixArray[i] = i;
		}
		
		for (var i = 0; i < carColors.Length; i++) { 
			var tmpPos1 = UnityEngine.Random.Range(0, carColors.Length);
			var tmpPos2 = UnityEngine.Random.Range(0, carColors.Length);
			var tmpCol1 = mixArray[tmpPos1];
			var tmpCol2 = mixArray[tmpPos2];
			
			mixArray[tmpPos1] = tmpCol2;
			mixArray[tmpPos2] = tmpCol1;
		}
		
		return mixArray;
	}
	
	/// <summary>
	/// Same swaps applied to copies of the colours themselves, returning shuffled Color values
	/// instead of indices.
	/// </summary>
	public virtual Color[] GetRandomCarColorMix () {
		var mixArray = new Color[carColors.Length];
		for (var i = 0; i < carColors.Length; i++) {
			mixArray[i] = carColors[i];
		}
		
		for (var i = 0; i < carColors.Length; i++) { 
			var tmpPos1 = UnityEngine.Random.Range(0, carColors.Length);
			var tmpPos2 = UnityEngine.Random.Range(0, carColors.Length);
			var tmpCol1 = mixArray[tmpPos1];
			var tmpCol2 = mixArray[tmpPos2];
			
			mixArray[tmpPos1] = tmpCol2;
			mixArray[tmpPos2] = tmpCol1;
		}
		
		return mixArray;
	}
	
	public virtual void SetDifficulty (Difficulty diff) {
		difficultySetting = diff;
	}
	
	public virtual Difficulty GetDifficultySetting () {
		return difficultySetting;
	}
	
	public virtual void SetDifficultySprint (Difficulty diff) {
		difficultySettingSprint = diff;
	}
	
	public virtual Difficulty GetDifficultySettingSprint () {
		return difficultySettingSprint;
	}
	
	/// <summary>
	/// Steps down one level, staying at EASY, and stores the result as the last selected circuit
	/// difficulty.
	/// </summary>
	public virtual void DecreaseDifficulty () {
		switch (difficultySetting) {
			case Difficulty.ULTRA: { difficultySetting = Difficulty.HARD; break; }
			case Difficulty.HARD: { difficultySetting = Difficulty.MEDIUM; break; }
			case Difficulty.MEDIUM: { difficultySetting = Difficulty.EASY; break; }
		}
		persistenceManager.lastDifficultySelected = (int) difficultySetting;
	}
	
	/// <summary>
	/// Steps up one level, staying at ULTRA, and stores the result as the last selected circuit
	/// difficulty.
	/// </summary>
	public virtual void IncreaseDifficulty () {
		switch (difficultySetting) {
			case Difficulty.EASY: { difficultySetting = Difficulty.MEDIUM; break; }
			case Difficulty.MEDIUM: { difficultySetting = Difficulty.HARD; break; }
			case Difficulty.HARD: { difficultySetting = Difficulty.ULTRA; break; }
		}
		persistenceManager.lastDifficultySelected = (int) difficultySetting;
	}
	
	/// <summary>
	/// Sprint counterpart of DecreaseDifficulty; it stops at EASY and stores
	/// lastDifficultySprintSelected.
	/// </summary>
	public virtual void DecreaseDifficultySprint () {
		switch (difficultySettingSprint) {
			case Difficulty.ULTRA: { difficultySettingSprint = Difficulty.HARD; break; }
			case Difficulty.HARD: { difficultySettingSprint = Difficulty.MEDIUM; break; }
			case Difficulty.MEDIUM: { difficultySettingSprint = Difficulty.EASY; break; }
		}
		persistenceManager.lastDifficultySprintSelected = (int) difficultySettingSprint;
	}
	
	/// <summary>
	/// Sprint counterpart of IncreaseDifficulty; it stops at ULTRA and stores
	/// lastDifficultySprintSelected.
	/// </summary>
	public virtual void IncreaseDifficultySprint () {
		switch (difficultySettingSprint) {
			case Difficulty.EASY: { difficultySettingSprint = Difficulty.MEDIUM; break; }
			case Difficulty.MEDIUM: { difficultySettingSprint = Difficulty.HARD; break; }
			case Difficulty.HARD: { difficultySettingSprint = Difficulty.ULTRA; break; }
		}
		persistenceManager.lastDifficultySprintSelected = (int) difficultySettingSprint;
	}
	
	/// <summary>
	/// Compares the current local year and month with a fixed cutoff and quits the application once
	/// that cutoff is reached or passed.
	/// </summary>
	public virtual void DemoVersionExpire () {
		print("FIXME");
		var time = System.DateTime.Now.ToString("hh:mm:ss");
		var date = System.DateTime.Now.ToString("MM/dd/yyyy");

		int theMonth = System.DateTime.Now.Month;
		int theYear = System.DateTime.Now.Year;
		int theDay = System.DateTime.Now.Day;
		
		if ((theYear > 2011) || ((theYear == 2011) && (theMonth >= 7))) {
			Debug.Log("Demo expired: theYear: " + theYear + " theMonth: " + theMonth);
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Locks UI input, fades the screen to black with QuitApplicationNow named as the last step,
	/// and fades the master volume down in the meantime.
	/// </summary>
	public virtual void QuitApplication () {
		uiManager.LockInput();
		
		uiPanelManager.Dismiss();
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToDark(0, 1, 0.32f, false, gameObject, "QuitApplicationNow") );
		
		StartCoroutine("FadeOutVolume");
	}
	
	/// <summary>
	/// Lowers the master volume by 0.95 per second of scaled time until it reaches zero or below;
	/// from full volume this takes a little over one second.
	/// </summary>
	public virtual IEnumerator FadeOutVolume () {
		while (AudioListener.volume > 0) {
			AudioListener.volume -= Time.deltaTime * 0.95f;
			yield return null;
		}
	}

	public virtual void QuitApplicationNow () {
		Application.Quit();
	}
	
	public virtual string GetPlayerCashString () {
		return Common.FormatPrice(playerCash);
	}
	
	public virtual long GetPlayerCash () {
		return playerCash;
	}
    
	public virtual void SetPlayerCash (long value) {
		playerCash = value;
	}
    
	/// <summary>
	/// Saves right away, so every payout is stored; the amount is an int while the balance is a
	/// long.
	/// </summary>
	public virtual void AddPlayerCash (int value) {
		playerCash = playerCash + value;
		PersistenceManager.GetInstance().SaveData();
	}
    
	/// <summary>
	/// Callers decide whether the player can afford the amount; the balance is lowered by the
	/// amount as given, followed by the register sound and an immediate save.
	/// </summary>
	public virtual void SubtractFromPlayerCash (int value) {
		playerCash = playerCash - value;
		SoundManager.GetInstance().PlaySound((int)Sounds.Cash_Register);
		PersistenceManager.GetInstance().SaveData();
	}
	
	public virtual int GetCurrentSprintCup () {
		return currentSprintCup;
	}
	
	public virtual void SetCurrentSprintCup (int cup) {
		currentSprintCup = cup;
	}
	
	public virtual int GetCurrentSprintRace () {
		return currentSprintRace;
	}
	
	public virtual void SetCurrentSprintRace (int race) {
		currentSprintRace = race;
	}
	
	public virtual int GetCurrentCup () {
		return currentCup;
	}
	
	public virtual void SetCurrentCup (int cup) {
		currentCup =  cup;
	}
	
	public virtual int GetCurrentRace () {
		return currentRace;
	}
	
	public virtual void SetCurrentRace (int race) {
		currentRace = race;
	}
	
	public virtual int GetTotalCarsInRace () {
		return totalCars;
	}
	
	/// <summary>
	/// Record getters index the track database by the current cup and race and the matching
	/// difficulty, so they describe the track being raced only while those indices are unchanged.
	/// </summary>
	public virtual float GetCurrentLapRecordTimeCircuit () {
		return TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[currentRace].bestLapTime[(int) difficultySetting];
	}
	
	/// <summary>
	/// The finish code treats a value of 0 as no record set.
	/// </summary>
	public virtual float GetCurrentRaceRecordTimeCircuit () {
		return TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[currentRace].bestRaceTime[(int) difficultySetting];
	}
	
	public virtual float GetCurrentLapRecordTimeSprint () {
		return TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].cupTracks[currentSprintRace].bestLapTime[(int) difficultySettingSprint];
	}
	
	public virtual float GetCurrentRaceRecordTimeSprint () {
		return TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].cupTracks[currentSprintRace].bestRaceTime[(int) difficultySettingSprint];
	}
	
	/// <summary>
	/// Each store method writes the record into the track database and saves immediately.
	/// </summary>
	public virtual void StoreNewLapRecordCircuit (float time) {
		TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[currentRace].bestLapTime[(int) difficultySetting] = time;
		PersistenceManager.GetInstance().SaveData();
	}
	
	public virtual void StoreNewRaceRecordCircuit (float time) {
		TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[currentRace].bestRaceTime[(int) difficultySetting] = time;
		PersistenceManager.GetInstance().SaveData();
	}
	
	public virtual void StoreNewLapRecordSprint (float time) {
		TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].cupTracks[currentSprintRace].bestLapTime[(int) difficultySettingSprint] = time;
		PersistenceManager.GetInstance().SaveData();
	}
	
	public virtual void StoreNewRaceRecordSprint (float time) {
		TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentSprintCup].cupTracks[currentSprintRace].bestRaceTime[(int) difficultySettingSprint] = time;
		PersistenceManager.GetInstance().SaveData();
	}
	
	/// <summary>
	/// Menu camera: hands control from the follow script to a randomly chosen intro spline and
	/// turns motion blur on.
	/// </summary>
	public virtual void SetupRandomCameraPath () {
		smoothFollow2.enabled = false;
		splineController.enabled = splineInterpolator.enabled = true;
		splineController.SplineRoot = introPathArray[UnityEngine.Random.Range(0,introPathArray.Length)];
		splineController.Setup();
		cameraManager.ToggleMotionBlur(true);
	}
	
	/// <summary>
	/// Race camera: the reverse of SetupRandomCameraPath. Motion blur is turned on here, so the
	/// session starts turn it off afterwards.
	/// </summary>
	public virtual void DisableCameraPath () {
		splineController.enabled = splineInterpolator.enabled = false;
		smoothFollow2.enabled = true;
		cameraManager.ToggleMotionBlur(true);
	}
	
	public virtual RaceState GetRaceState () {
		return raceState;
	}
	
	public virtual bool GetRaceStateInGame () {
		return ((raceState == RaceState.COUNTDOWN) || (raceState == RaceState.STARTED));
	}
	
	/// <summary>
	/// Leaves the cursor unchanged when running in the editor.
	/// </summary>
	public virtual void ShowMouseCursor (bool value) {
		if (Application.isEditor) { return; }
		Screen.showCursor = value;
	}
	
	/// <summary>
	/// Needs at least one exit, since Random.Range(0, 0) returns 0.
	/// </summary>
	public virtual GameObject GetRandomTeleportExit () {
		return teleportExits[UnityEngine.Random.Range(0, teleportExits.Length)];
	}
	
	public virtual void PrepareCreditsDemo () {
	}
	
	/// <summary>
	/// Lowers the music source by 1.1 per second of scaled time, then switches to the credits demo,
	/// which restores the volume from the saved music setting.
	/// </summary>
	public virtual IEnumerator FadeOutMusicForCredits () {
		while (musicPlaybackSrc.volume > 0) {
			musicPlaybackSrc.volume = musicPlaybackSrc.volume - Time.deltaTime*1.1f;
			yield return null;
		}
		
		LoadCreditsDemo();
	}
	
	public virtual Difficulty GetDifficulty () {
		return difficultySetting;
	}
	
	/// <summary>
	/// Swaps the menu for the credits. It plays the credits music, purges the race track, loads the
	/// credits track, resets the scroller, places the camera at a fixed pose and marks the demo as
	/// active, with its first car due at once.
	/// </summary>
	public virtual void LoadCreditsDemo () {
		uiPanelManager.BringIn("Credits Demo");

		musicPlaybackSrc.volume = persistenceManager.musicVolume;
		MusicManager.GetInstance().PlayCredits();

		DisableCameraPath();
	    // dispose track
        TrackManager.GetInstance().PurgeTrack();
		
		ShowMouseCursor(false);
		cameraManager.ToggleMotionBlur(false);
		
		TrackManager.GetInstance().LoadCreditsTrack();				
		demoCars.Clear();

		menuBackgroundPlane.SetFront();
		
		creditsScroller.Reset();
		
		creditsDemoActive = true;
		creditsDemoSpawnNextCar = Time.time + 0;

		cameraManager.SetPos( new Vector3(12.93066f, 6.80837f, -12.00363f), new Vector3(0,90,0) );
		
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.0f, 0.0f, 0.3f, false) );
	}
	
	/// <summary>
	/// Ends the credits. It destroys cars, missiles and mines, purges the track, moves the
	/// background plane to the back, restarts the intro camera path, and opens the main menu 0.4 s
	/// after the fade back begins.
	/// </summary>
	public virtual IEnumerator EndCreditsDemo () {
		uiPanelManager.Dismiss();
		
		var cars = GameObject.FindGameObjectsWithTag("Car");
		foreach (GameObject go in cars) {
	    	Destroy(go);
		}
		// remove missiles
		var missiles = GameObject.FindGameObjectsWithTag("Missiles");
		foreach (GameObject go in missiles) {
	    	Destroy(go);
		} 
		// remove mines
		var mines = GameObject.FindGameObjectsWithTag("Mine");
		foreach (GameObject go in mines) {
	    	Destroy(go);
		}
		
		TrackManager.GetInstance().PurgeTrack();
		
		menuBackgroundPlane.SetBack();
		
		creditsScroller.End();
		SetupRandomCameraPath();
		ShowMouseCursor(true);
		
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.0f, Common.DEFAULT_MENU_ALPHA, 0.3f, false) );
		yield return new WaitForSeconds(0.4f);
		uiPanelManager.BringIn("Main Menu");
	}
	
	/// <summary>
	/// SetActiveRecursively switches the warm-up object and all of its children.
	/// </summary>
	public virtual void ToggleWarmUpText (bool value) {
		warmingUpRenderer.SetActiveRecursively(value);
	}
	
	/// <summary>
	/// Sets the flag that CallRalnorelWWW requires before it opens its page, then shows the
	/// more-apps screen.
	/// </summary>
	public virtual void MoreGames () {
		ownWWWAllowed = true;
		ChartBoostAndroid.showMoreApps();
	}
	
	/// <summary>
	/// Ends the analytics session before quitting.
	/// </summary>
	public virtual void QuitGame () {
		FlurryAndroid.onEndSession();
		Application.Quit();
	}
	
	private bool ownWWWAllowed = false;
	/// <summary>
	/// Does nothing until MoreGames has run once in this session; after that it opens a fixed web
	/// page.
	/// </summary>
	public virtual void CallRalnorelWWW () {
		if (!ownWWWAllowed) { return; }
	
		print("################## CallRalnorelWWW");
		Application.OpenURL("http://apps.example/more-games");
	}
	
	/// <summary>
	/// Lazy lookup: the first call searches the loaded scenes for a GameManager and caches it. If
	/// none exists it logs a message and returns null, and later calls search again.
	/// </summary>
	public static GameManager GetInstance () {
		if (null == instance) {
			instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			if (null == instance) {
				Debug.Log("Could not locate a GameManager object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}
	
	/// <summary>
	/// Clears the cached instance when the application quits, so a later GetInstance has to search
	/// again.
	/// </summary>
	public virtual void OnApplicationQuit () {
		// release referenc
		instance = null;
	}
}
