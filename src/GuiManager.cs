/*
 * Drives the single-player menus. It fills the circuit and sprint cup screens from the track
 * database and handles race-button taps, which either start a race, buy the track with in-game
 * cash or report the shortfall. It also moves between cups and difficulty levels. Each change of
 * cup, difficulty or unlock state ends by calling SetupCircuitScreenData or SetupSprintScreenData,
 * which rebuild the whole screen from the database and PlayerPrefs, and purchases are followed by
 * PersistenceManager.SaveData. Fades receive this GameObject plus a method name as a string, and
 * ad prompts are throttled through PlayerPrefs flags that Start resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.SocialPlatforms;
using TwitterAPI;
using JsonFx.Json;

using Object = UnityEngine.Object;

using UnityEngine;

[System.Serializable]
public class GuiManager : MonoBehaviour
{
	/// <summary>
	/// References this class calls into. None are assigned here, so each must be set on the
	/// component before the methods that use it run.
	/// </summary>
	public GameManager				gameManager;
	public UIManager				uiManager;
	public UIPanelManager			uiPanelManager;
	public MenuBackgroundPlane		menuBackgroundPlane;
	public SplineInterpolator		splineInterpolator;
	public SplineController			splineController;
	public SmoothFollow2			smoothFollow2;
	public CircuitMenuManager		circuitMenuManager;
	public SprintMenuManager		sprintMenuManager;
	public TrackManager				trackManager;
	
	/// <summary>
	/// In-game cash charged by UnlockFreedrive. The default is 250000, and a value set on the
	/// component replaces it.
	/// </summary>
	public	int						freedriveUnlockPrice = 250000;
	/// <summary>
	/// Editor-only cheat flag read by Update. Setting it grants cash once, and Update clears it
	/// again.
	/// </summary>
	public bool						DEBUG_ADD_CASH;
	
	
	// -------------------------------------------------------------- //
	// variables related to the Buy Track screen
	// -------------------------------------------------------------- //
	private BuyTrackMode			optionsBuyTrack;
	
	/// <summary>
	/// List filled by FillOptionsBuyTrackList and read by BuyTrackList through its SelectedItem.
	/// </summary>
	public UIScrollList				trackList;
	/// <summary>
	/// Prefab for each buyable entry. It must handle a SetDifficulty message, which
	/// FillOptionsBuyTrackList sends to every entry.
	/// </summary>
	public GameObject				optionsBuyTrackListItem;
	/// <summary>
	/// Prefab for the single placeholder entry shown when nothing qualifies. Its data is null, so
	/// BuyTrackList ignores a tap on it.
	/// </summary>
	public GameObject				optionsNoTrackToBuyListItem;
	public AudioSource				hoverSound;
	public AudioSource				clickSound;
	public SpriteText				cashBalance;
	
	/// <summary>
	/// Separator that joins cup, track and difficulty in each list item's data. BuyTrackList splits
	/// on SEP[0], so only the first character counts.
	/// </summary>
	string							SEP = "_";
	// -------------------------------------------------------------- //
	
	static public string PREFS_TAPJOY_INTERCEPTION_SCREEN_AVAILABLE = "PREFS_TAPJOY_INTERCEPTION_SCREEN_AVAILABLE";
	/// <summary>
	/// Set to 1 once the TapJoy Menu panel has been shown, which stops MainMenu2RaceMenu from
	/// showing it again. Start puts it back to 0.
	/// </summary>
	static public string PREFS_TAPJOY_INTERCEPTION_SCREEN_TODAY = "PREFS_TAPJOY_INTERCEPTION_SCREEN_TODAY";
	/// <summary>
	/// 0 means the featured-app promo has not been shown yet, and 1 means it has, which moves
	/// race-button taps on to the interstitial branch.
	/// </summary>
	string PREFS_TAPJOY_APP_OF_THE_DAY = "PREFS_TAPJOY_APP_OF_THE_DAY";

	
	// track buy button
	public bool	carSetupMode;
	/// <summary>
	/// These and the sprint pair below are shown only while the selected cup is a paid cup that has
	/// not been bought. Otherwise they are hidden.
	/// </summary>
	public GameObject circuitTracksBuyButton;
	public GameObject circuitTracksBuyButton2;
	public GameObject sprintTracksBuyButton;
	public GameObject sprintTracksBuyButton2;
	public GameObject initialLoadingText;
	
	/// <summary>
	/// Shows the loading text for exactly one frame, then hides it and asks GameManager to
	/// authenticate the player. Both promo flags are then cleared and saved, so the once-only
	/// prompts become available again on every start of this component.
	/// </summary>
	IEnumerator Start()
	{
		initialLoadingText.SetActiveRecursively( true );
		yield return null;
		initialLoadingText.SetActiveRecursively( false );
		
		gameManager.DelayedAuthenticatePlayer();
		
		PlayerPrefs.SetInt( PREFS_TAPJOY_APP_OF_THE_DAY, 0 );
		PlayerPrefs.SetInt( PREFS_TAPJOY_INTERCEPTION_SCREEN_TODAY, 0 );
		PlayerPrefs.Save();
	}
	
	public GUITexture leftJoystick;
	public GUITexture rightJoystick;
	
	public void Update()
	{
		// Needs both conditions, so the cheat does nothing in builds on any other platform.
		if ( Application.platform == RuntimePlatform.OSXEditor && DEBUG_ADD_CASH )
		{
			// Cleared before the cash is changed, so one toggle adds 2,500,000 exactly once rather
			// than every frame.
			DEBUG_ADD_CASH = false;
			long money = gameManager.GetPlayerCash();
			money += 2500000;
			gameManager.SetPlayerCash( money );
		}
	}

	public void SprintPreviousDifficulty()
	{
		// Hands the Execute method to StartCoroutine by its string name, so renaming either method
		// breaks the link without a compile error. The next-difficulty and cup-navigation pairs
		// below work the same way.
		StartCoroutine( "SprintPreviousDifficultyExecute" );
	}

	public void SprintPreviousDifficultyExecute()
	{
		// Changes the difficulty first, so the rebuilt screen reads the new setting.
		gameManager.DecreaseDifficultySprint();
		SetupSprintScreenData();
	}
	
	public void SprintNextDifficulty()
	{
		StartCoroutine( "SprintNextDifficultyExecute" );
	}

	public void SprintNextDifficultyExecute()
	{
		gameManager.IncreaseDifficultySprint();
		SetupSprintScreenData();
	}

	/// <summary>
	/// Rebuilds the sprint cup screen for the current sprint cup and sprint difficulty. The
	/// difficulty and cup arrows and the cup title are set first. Cups 1 to 3 are then checked
	/// against their purchase flag, and an unbought cup stops with the lock shown. Otherwise each
	/// track row gets its name, best times, a Race or price button and an icon.
	/// </summary>
	public void SetupSprintScreenData()
	{
		// temp hack to make it behave exactly as circuits
		for ( int i = 0; i < trackManager.GetTrackDatabase().sprintTracks.Length; i++ )
		{
			// Every cup-level unlock flag of every sprint cup is set true before it is read below.
			// The cup-level check therefore passes for any difficulty index inside that array.
			for ( int j = 0; j < trackManager.GetTrackDatabase().sprintTracks[i].unlocked.Length; j++ )
			{
				// Written into the shared database object, so the circuit screen and the buy-track
				// list see the same values.
				trackManager.GetTrackDatabase().sprintTracks[i].unlocked[j] = true;
			}
		}
		// temp hack to make it behave exactly as circuits
		trackManager.GetTrackDatabase().sprintTracks[0].cupTracks[0].unlocked[0] = true;
		
		// currentRace and showRight are local values. showRight is always true here, so the right
		// difficulty arrow is always requested.
		int currentCup = gameManager.GetCurrentSprintCup();
		int numCups = TrackManager.GetInstance().GetTrackDatabase().sprintTracks.Length;
		int currentRace = gameManager.GetCurrentSprintRace();
		Difficulty difficulty = gameManager.GetDifficultySettingSprint();
		bool showRight = true;
		
		sprintMenuManager.SetupDifficultyArrows( difficulty, showRight );
		sprintMenuManager.SetDifficultyText( Common.COLOR_NORMAL + Common.GetDifficultyString( difficulty ) );
		
		sprintMenuManager.SetRaceCupText( Common.COLOR_NORMAL + "Sprint Cup: " + TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentCup].name );
		
		sprintMenuManager.SetupArrows( currentCup, numCups );
		sprintMenuManager.SetWinRankingText( "Get more Race Dollars in the Store." );
		
		
		// Get bought tracks
		if ( currentCup > 0 && currentCup < 4 )
		{
			int bought = 0;
			int level = currentCup;
			
			if ( level == 1 )
			{
				bought = PlayerPrefs.GetInt( StoreManager.IAP_SPRINT_BRONZE, 0 );
				sprintMenuManager.SetWinRankingText( "Tap to buy the Bronze Tracks." );
			}
			else if ( level == 2 )
			{
				bought = PlayerPrefs.GetInt( StoreManager.IAP_SPRINT_SILVER, 0 );
				sprintMenuManager.SetWinRankingText( "Tap to buy the Silver Tracks." );
			}
			else if ( level == 3 )
			{
				bought = PlayerPrefs.GetInt( StoreManager.IAP_SPRINT_GOLD, 0 );
				sprintMenuManager.SetWinRankingText( "Tap to buy the Gold Tracks." );
			}
			
			// The early return leaves the lock icon and the two buy buttons on screen, with the
			// cash line blanked and every track row hidden. The buy-button hide step below is
			// therefore skipped.
			if ( bought == 0 )
			{
				sprintMenuManager.ToggleLockIcon( true );
				sprintMenuManager.SetPlayerCash( string.Empty );
				sprintMenuManager.ToggleAllTrackListItems( false );
				
				sprintTracksBuyButton.SetActiveRecursively( true );
				sprintTracksBuyButton2.SetActiveRecursively( true );
				return;
			}
		}
		
		// Reached for free cups and for bought paid cups, so the buy buttons from an earlier
		// unbought cup do not stay visible.
		sprintTracksBuyButton.SetActiveRecursively( false );
		sprintTracksBuyButton2.SetActiveRecursively( false );
		// /Get bought tracks

		
		int nextCup = currentCup + 1;
		// Clamps to the last cup. With 4 cups and currentCup 3, nextCup is 4, which is at least
		// numCups, so it becomes 3.
		if ( nextCup >= numCups )
			nextCup = currentCup;

		if ( trackManager.GetTrackDatabase().sprintTracks[currentCup].unlocked[(int)difficulty] )
		{
			sprintMenuManager.ToggleAllTrackListItems( true );
			sprintMenuManager.ToggleLockIcon( false );
			sprintMenuManager.SetPlayerCash( "Your Race Dollars: " + Common.COLOR_ACTIVE + gameManager.GetPlayerCashString() );
			
			for ( int race = 0; race < TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentCup].cupTracks.Length; race ++ )
			{
				// The displayed number assumes four tracks per cup: (cup*4)+(race+1). For cup 2,
				// race 1 this gives 2*4+2 = 10.
				sprintMenuManager.TrackItemSetName( race, TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentCup].cupTracks[race].name, (currentCup*4)+(race+1) );
				sprintMenuManager.TrackItemSetBestTimes( race, TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentCup].cupTracks[race], difficulty );
								
				// Each track is unlocked separately for each difficulty. An unlocked track gets a
				// Race button, with a green hook if it was won at this difficulty and an open lock
				// if not. A locked track shows its unlock price for the difficulty and a closed
				// lock.
				if ( TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentCup].cupTracks[race].unlocked[(int)difficulty] )
				{
					sprintMenuManager.TrackItemSetCashButton( race, Common.COLOR_NORMAL+"Race" );
										
					if ( trackManager.GetTrackDatabase().sprintTracks[currentCup].cupTracks[race].won[(int)difficulty] )
					{
						sprintMenuManager.TrackItemToggleIcon( race, Icons.GREEN_HOOK );
					}
					else
					{
						sprintMenuManager.TrackItemToggleIcon( race, Icons.UNLOCK );
					}
				}
				else
				{
					string price = Common.FormatPrice( TrackManager.GetInstance().GetTrackDatabase().sprintTracks[currentCup].cupTracks[race].unlockPrice[(int)difficulty] );
					sprintMenuManager.TrackItemSetCashButton( race, Common.COLOR_NORMAL + price );
					sprintMenuManager.TrackItemToggleIcon( race, Icons.LOCK );
				}
			}
			
			bool showWin = false;
			if ( currentCup < numCups )
			{
				nextCup = currentCup + 1;
				
				// Starts true and is cleared by any track not won at this difficulty, so it stays
				// true only if every track in the cup was won.
				bool won = true;
				for ( int race = 0; race < trackManager.GetTrackDatabase().sprintTracks[currentCup].cupTracks.Length; race ++ )
					if ( !trackManager.GetTrackDatabase().sprintTracks[currentCup].cupTracks[race].won[(int)difficulty] )
						won = false;		
				
				// The win-ranking element is hidden only when the whole cup is won and a next cup
				// exists that is still locked at this difficulty.
				if ( won && nextCup < numCups && !trackManager.GetTrackDatabase().sprintTracks[nextCup].unlocked[(int)difficulty] )
				{
					showWin = true;
					sprintMenuManager.ToggleWinRanking( false );
				}
			}
		}
		else
		{
			// Cup-level lock for this difficulty: all track rows are hidden and the cash line
			// shows the unlock hint instead.
			sprintMenuManager.ToggleLockIcon( true );
			sprintMenuManager.SetPlayerCash( "Win previous Cup to unlock!" );
			sprintMenuManager.ToggleAllTrackListItems( false );
		}
	}
	
	public void CircuitPreviousDifficulty()
	{
		StartCoroutine( "CircuitPreviousDifficultyExecute" );
	}

	public void CircuitPreviousDifficultyExecute()
	{
		gameManager.DecreaseDifficulty();
		SetupCircuitScreenData();
	}
	
	public void CircuitNextDifficulty()
	{
		StartCoroutine( "CircuitNextDifficultyExecute" );
	}

	public void CircuitNextDifficultyExecute()
	{
		gameManager.IncreaseDifficulty();
		SetupCircuitScreenData();
	}
	
	/// <summary>
	/// Same flow as SetupSprintScreenData, but for cupRaces, the circuit cup index and the circuit
	/// difficulty. Best times and the unlock price are looked up with
	/// gameManager.difficultySetting, while the locks, wins and rows use the value from
	/// GetDifficulty.
	/// </summary>
	public void SetupCircuitScreenData()
	{
		// temp hack for testing
		for ( int i = 0; i < trackManager.GetTrackDatabase().cupRaces.Length; i++ )
		{
			// Every circuit cup is marked unlocked at every difficulty before the cup-level check
			// below reads those flags.
			for ( int j = 0; j < trackManager.GetTrackDatabase().cupRaces[i].unlocked.Length; j++ )
			{
				trackManager.GetTrackDatabase().cupRaces[i].unlocked[j] = true;
			}
		}
		// Keeps the first track of the first cup raceable at difficulty index 0.
		trackManager.GetTrackDatabase().cupRaces[0].cupTracks[0].unlocked[0] = true;
		
		int currentCup = gameManager.GetCurrentCup();
		int numCups = trackManager.GetTrackDatabase().cupRaces.Length;
		int currentRace = gameManager.GetCurrentRace();
		Difficulty difficulty = gameManager.GetDifficulty();
		bool showRight = true;
		
		circuitMenuManager.SetupDifficultyArrows( difficulty, showRight );
		circuitMenuManager.SetDifficultyText( Common.COLOR_NORMAL + Common.GetDifficultyString( difficulty ) );
		
		circuitMenuManager.SetRaceCupText( Common.COLOR_NORMAL + "Circuit Cup: " + TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].name );
		
		circuitMenuManager.SetupArrows( currentCup, numCups );
		circuitMenuManager.SetWinRankingText( "Get more Race Dollars in the Store." );
		
		
		// check if tracks were bought
		if ( currentCup > 0 && currentCup < 4 )
		{
			int bought = 0;
			int level = currentCup;
			
			if ( level == 1 )
			{
				bought = PlayerPrefs.GetInt( StoreManager.IAP_CIRCUIT_BRONZE, 0 );
				circuitMenuManager.SetWinRankingText( "Tap to buy the Bronze Tracks." );
			}
			else if ( level == 2 )
			{
				bought = PlayerPrefs.GetInt( StoreManager.IAP_CIRCUIT_SILVER, 0 );
				circuitMenuManager.SetWinRankingText( "Tap to buy the Silver Tracks." );
			}
			else if ( level == 3 )
			{
				bought = PlayerPrefs.GetInt( StoreManager.IAP_CIRCUIT_GOLD, 0 );
				circuitMenuManager.SetWinRankingText( "Tap to buy the Gold Tracks." );
			}
			
			if ( bought == 0 )
			{
				circuitMenuManager.ToggleLockIcon( true );
				circuitMenuManager.SetPlayerCash( string.Empty );
				circuitMenuManager.ToggleAllTrackListItems( false );
				
				circuitTracksBuyButton.SetActiveRecursively( true );
				circuitTracksBuyButton2.SetActiveRecursively( true );
				return;
			}
		}
		
		circuitTracksBuyButton.SetActiveRecursively( false );
		circuitTracksBuyButton2.SetActiveRecursively( false );

		
		// Clamped to the last cup in the same way as the sprint screen, so the index into cupRaces
		// stays in range.
		int nextCup = currentCup + 1;
		if ( nextCup >= numCups )
			nextCup = currentCup;
		
		if ( trackManager.GetTrackDatabase().cupRaces[nextCup].unlocked[(int)difficulty] )
		{
		}
		
		if ( trackManager.GetTrackDatabase().cupRaces[currentCup].unlocked[(int)difficulty] )
		{
			circuitMenuManager.ToggleLockIcon( false );
			circuitMenuManager.SetPlayerCash( "Your Race Dollars: " + Common.COLOR_ACTIVE + gameManager.GetPlayerCashString() );
			circuitMenuManager.ToggleAllTrackListItems( true );
			
			for ( int race = 0; race < trackManager.GetTrackDatabase().cupRaces[currentCup].cupTracks.Length; race ++ )
			{
				circuitMenuManager.TrackItemSetName( race, TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[race].name, (currentCup*4)+(race+1) );
				circuitMenuManager.TrackItemSetBestTimes( race, TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[race], gameManager.difficultySetting );
				
				if ( trackManager.GetTrackDatabase().cupRaces[currentCup].cupTracks[race].unlocked[(int)difficulty] )
				{
					circuitMenuManager.TrackItemSetCashButton( race, Common.COLOR_NORMAL+"Race" );
					
					if ( trackManager.GetTrackDatabase().cupRaces[currentCup].cupTracks[race].won[(int)difficulty] )
						circuitMenuManager.TrackItemToggleIcon( race, Icons.GREEN_HOOK );
					else
						circuitMenuManager.TrackItemToggleIcon( race, Icons.UNLOCK );
				}
				else
				{
					string price = Common.FormatPrice( TrackManager.GetInstance().GetTrackDatabase().cupRaces[currentCup].cupTracks[race].unlockPrice[(int)gameManager.difficultySetting] );
					circuitMenuManager.TrackItemSetCashButton( race, Common.COLOR_NORMAL + price );
					circuitMenuManager.TrackItemToggleIcon( race, Icons.LOCK );
				}
			}
			
			bool showWin = false;
			if ( currentCup < numCups )
			{
				nextCup = currentCup + 1;
				
				bool won = true;
				for ( int race = 0; race < trackManager.GetTrackDatabase().cupRaces[currentCup].cupTracks.Length; race ++ )
					if ( !trackManager.GetTrackDatabase().cupRaces[currentCup].cupTracks[race].won[(int)difficulty] )
						won = false;		
				
				if ( won && nextCup < numCups && !trackManager.GetTrackDatabase().cupRaces[nextCup].unlocked[(int)difficulty] )
				{
					showWin = true;
					circuitMenuManager.ToggleWinRanking( false );
				}
			}
		}
		else
		{
			// Unlike the sprint branch, this also clears the win-ranking text, which was set
			// earlier in this method.
			circuitMenuManager.ToggleLockIcon( true );
			circuitMenuManager.SetWinRankingText( string.Empty );
			circuitMenuManager.SetPlayerCash( "Win previous Cup to unlock!" );
			circuitMenuManager.ToggleAllTrackListItems( false );
		}
	}
	
	/// <summary>
	/// The four button handlers map to zero-based race indices 0 to 3 in the current cup.
	/// </summary>
	public void CircuitRaceButton1Clicked()
	{
		CircuitRaceButtonClicked( 0 );
	}

	public void CircuitRaceButton2Clicked()
	{
		CircuitRaceButtonClicked( 1 );
	}
	
	public void CircuitRaceButton3Clicked()
	{
		CircuitRaceButtonClicked( 2 );
	}
	
	public void CircuitRaceButton4Clicked()
	{
		CircuitRaceButtonClicked( 3 );
	}
	
	/// <summary>
	/// Reached by name from the fade started in CircuitRaceButtonClicked. It opens car selection in
	/// circuit mode, with the circuit menu as the place to go back to.
	/// </summary>
	public void Fade2CarSelectionCircuit()
	{
		uiPanelManager.BringIn( "Car Selection" );
		CarSelectionManager.GetInstance().SetJumpBackMenu( "Circuit Race Menu" );
		CarSelectionManager.GetInstance().ShowMenu( RaceStartType.CIRCUIT );
	}
	
	/// <summary>
	/// Runs the promo roll first, then acts on the track's state in three ways. An unlocked track
	/// starts the fade to car selection. A locked but affordable track is bought with in-game cash,
	/// shown again and saved. Otherwise a buzzer plays and the shortfall is shown.
	/// </summary>
	public void CircuitRaceButtonClicked( int race )
	{
		int lastTimePromoShown = PlayerPrefs.GetInt( PREFS_TAPJOY_APP_OF_THE_DAY, 0 );
		// While the flag is 0, a Random.value above 0.80 (about a 20% chance) shows the featured
		// app and sets the flag to 1. After that, each tap has about a 60% chance of showing an
		// interstitial.
		if ( lastTimePromoShown == 0 )
		{
			if ( UnityEngine.Random.value > 0.80f )
			{
				TapjoyAndroid.showFeaturedApp();
				PlayerPrefs.SetInt( PREFS_TAPJOY_APP_OF_THE_DAY, 1 );
			}
		}
		else
		{
			if ( UnityEngine.Random.value > 0.40f )
				ChartBoostAndroid.showInterstitial( null );
		}
		
		int curCup = gameManager.GetCurrentCup();
		
		bool unlocked = trackManager.GetTrackDatabase().cupRaces[curCup].cupTracks[race].unlocked[(int)gameManager.GetDifficulty()];
		
		// FLURRY
		FlurryHelper.LogStringParameter( "Select Race Track", "Circuit", "Cup " + curCup + " Track " + race + " in " + gameManager.GetDifficulty() );		
		
		// SetCurrentRace is called before the fade, so car selection and the race that follows use
		// this track.
		if ( unlocked )
		{
			gameManager.SetCurrentRace( race );
			
			// The fade is given this GameObject and the string "Fade2CarSelectionCircuit", so that
			// method must keep its name.
			menuBackgroundPlane.StartCoroutine_Auto( menuBackgroundPlane.FadeToDark( 0f, 1f, 1f, false, gameObject, "Fade2CarSelectionCircuit" ) );
			
			uiPanelManager.Dismiss();
		}
		else if ( gameManager.GetPlayerCash() >= trackManager.GetTrackDatabase().cupRaces[curCup].cupTracks[race].unlockPrice[(int)gameManager.difficultySetting] )
		{
			// BUY		
			gameManager.SubtractFromPlayerCash( trackManager.GetTrackDatabase().cupRaces[curCup].cupTracks[race].unlockPrice[(int)gameManager.difficultySetting] );
			// The unlock is flagged before the screen is rebuilt, so the row switches to a Race
			// button. SaveData then runs after both the cash and the unlock have changed.
			trackManager.GetTrackDatabase().cupRaces[curCup].cupTracks[race].unlocked[(int)gameManager.difficultySetting] = true;
			
			SetupCircuitScreenData();
			PersistenceManager.GetInstance().SaveData();
		}
		else
		{
			SoundManager.GetInstance().PlaySound( (int)Sounds.Buzzer );
			// Shortfall shown to the player: a price of 300000 with 120000 cash gives 180000. The
			// result is cast to int before it is formatted.
			int diff = (int)( trackManager.GetTrackDatabase().cupRaces[curCup].cupTracks[race].unlockPrice[(int)gameManager.difficultySetting] - gameManager.GetPlayerCash() );
			string text = "Not enough Race Cash! You need " + Common.FormatPrice( diff ) + " more.";
			circuitMenuManager.SetWinRankingText( text );
		}
	}
	
	
	/// <summary>
	/// Marks free drive as unlocked, saves, and then takes freedriveUnlockPrice from the player's
	/// cash.
	/// </summary>
	public void UnlockFreedrive()
	{
		PersistenceManager.GetInstance().freedriveUnlocked = true;
		PersistenceManager.GetInstance().SaveData();
		gameManager.SubtractFromPlayerCash( freedriveUnlockPrice );
	}
	
	public void Fade2CarSelectionFreeDrive()
	{
		uiPanelManager.BringIn( "Car Selection" );
		CarSelectionManager.GetInstance().SetJumpBackMenu( "Single Player Menu" );
		CarSelectionManager.GetInstance().ShowMenu( RaceStartType.FREE_DRIVING );
	}
	
	public void FreedriveButtonClicked()
	{
		// Fades with the string target "Fade2CarSelectionFreeDrive", then dismisses the current
		// panel.
		menuBackgroundPlane.StartCoroutine_Auto( menuBackgroundPlane.FadeToDark( 0f, 1f, 1f, false, gameObject, "Fade2CarSelectionFreeDrive" ) );
		
		uiPanelManager.Dismiss();
		
		// FLURRY
		FlurryHelper.LogStringParameter( "Select Race Track", "Coin Racing", "Coin Racing" );		
	}
	
	/// <summary>
	/// Unlocks input and starts GameManager's free-drive coroutine. After one second it begins a
	/// 0.3 second fade of the menu background to transparent.
	/// </summary>
	public IEnumerator StartFreedrive()
	{
		uiManager.UnlockInput();
		
		gameManager.StartCoroutine_Auto( gameManager.StartFreedrive() );
		
		yield return new WaitForSeconds( 1f );
		
		menuBackgroundPlane.StartCoroutine_Auto( menuBackgroundPlane.FadeToTransparent( 0f, 0f, 0.3f, false ) );
	}
	
	public void TestStartCircuitRace()
	{
		// Fades to dark over 0.3 seconds with "StartCircuitRace" as the named target.
		menuBackgroundPlane.StartCoroutine_Auto( menuBackgroundPlane.FadeToDark( 0f, 1f, 0.3f, false, gameObject, "StartCircuitRace" ) );
	}
	
	public IEnumerator StartCircuitRace()
	{
		uiManager.UnlockInput();
		
		gameManager.StartCircuitRace();
		
		yield return new WaitForSeconds( 1f );
		
		menuBackgroundPlane.StartCoroutine_Auto( menuBackgroundPlane.FadeToTransparent( 0f, 0f, 0.3f, false ) );
		
	}
	
	public void NextCircuitCup()
	{
		StartCoroutine( "NextCircuitCupExecute" );
	}

	public void NextCircuitCupExecute()
	{
		int cup = gameManager.GetCurrentCup();
		int lastCup = TrackManager.GetInstance().GetTrackDatabase().cupRaces.Length;
		
		// Moves forward only while cup < lastCup-1. With 4 cups the last index is 3, so from cup 3
		// nothing changes. The cup is still stored as the last one selected.
		if ( cup < lastCup-1 )
		{
			cup ++;
			gameManager.SetCurrentCup( cup );
			
			SetupCircuitScreenData();
		}

		PersistenceManager.GetInstance().SetLastCupSelected( cup );
	}
	
	public void PreviousCircuitCup()
	{
		StartCoroutine( "PreviousCircuitCupExecute" );
	}

	public void PreviousCircuitCupExecute()
	{
		int cup = gameManager.GetCurrentCup();
		
		// Stops at cup 0. The value is saved either way, so PersistenceManager always gets the cup
		// actually in use.
		if ( cup > 0 )
		{
			cup --;
			gameManager.SetCurrentCup( cup );
			
			SetupCircuitScreenData();
		}

		PersistenceManager.GetInstance().SetLastCupSelected( cup );
	}
	
	
	public void SprintRaceButton1Clicked()
	{
		SprintRaceButtonClicked( 0 );
	}

	public void SprintRaceButton2Clicked()
	{
		SprintRaceButtonClicked( 1 );
	}
	
	public void SprintRaceButton3Clicked()
	{
		SprintRaceButtonClicked( 2 );
	}
	
	public void SprintRaceButton4Clicked()
	{
		SprintRaceButtonClicked( 3 );
	}
	
	public void Fade2CarSelectionSprint()
	{
		uiPanelManager.BringIn( "Car Selection" );
		CarSelectionManager.GetInstance().SetJumpBackMenu( "Sprint Race Menu" );
		CarSelectionManager.GetInstance().ShowMenu( RaceStartType.SPRINT );
	}

	/// <summary>
	/// Sprint counterpart of CircuitRaceButtonClicked. It uses sprintTracks, the sprint cup index
	/// and difficultySettingSprint for every lookup, with the same promo roll and the same three
	/// outcomes.
	/// </summary>
	public void SprintRaceButtonClicked( int race )
	{
		int lastTimePromoShown = PlayerPrefs.GetInt( PREFS_TAPJOY_APP_OF_THE_DAY, 0 );
		if ( lastTimePromoShown == 0 )
		{
			if ( UnityEngine.Random.value > 0.80f )
			{
				TapjoyAndroid.showFeaturedApp();
				PlayerPrefs.SetInt( PREFS_TAPJOY_APP_OF_THE_DAY, 1 );
			}
		}
		else
		{
			if ( UnityEngine.Random.value > 0.40f )
				ChartBoostAndroid.showInterstitial( null );
		}
		
		int curCup = gameManager.GetCurrentSprintCup();
		
		bool unlocked = TrackManager.GetInstance().GetTrackDatabase().sprintTracks[curCup].cupTracks[race].unlocked[(int)gameManager.difficultySettingSprint];
		
		// FLURRY
		FlurryHelper.LogStringParameter( "Select Race Track", "Sprint", "Cup " + curCup + " Track " + race + " in " + gameManager.difficultySettingSprint );		

		if ( unlocked )
		{
			gameManager.SetCurrentSprintRace( race );
			
			// The fade is given this GameObject and the string "Fade2CarSelectionSprint", so that
			// method must keep its name.
			menuBackgroundPlane.StartCoroutine_Auto( menuBackgroundPlane.FadeToDark( 0f, 1f, 1f, false, gameObject, "Fade2CarSelectionSprint" ) );
			
			uiPanelManager.Dismiss();
		}
		else if ( gameManager.GetPlayerCash() >= TrackManager.GetInstance().GetTrackDatabase().sprintTracks[curCup].cupTracks[race].unlockPrice[(int)gameManager.difficultySettingSprint] )
		{
			// BUY		
			gameManager.SubtractFromPlayerCash( TrackManager.GetInstance().GetTrackDatabase().sprintTracks[curCup].cupTracks[race].unlockPrice[(int)gameManager.difficultySettingSprint] );
			// Flagged before SetupSprintScreenData runs so the row shows Race, and saved
			// afterwards.
			TrackManager.GetInstance().GetTrackDatabase().sprintTracks[curCup].cupTracks[race].unlocked[(int)gameManager.difficultySettingSprint] = true;
			
			SetupSprintScreenData();
			PersistenceManager.GetInstance().SaveData();
		}
		else
		{
			SoundManager.GetInstance().PlaySound( (int)Sounds.Buzzer );
			int diff = (int)( TrackManager.GetInstance().GetTrackDatabase().sprintTracks[curCup].cupTracks[race].unlockPrice[(int)gameManager.difficultySettingSprint] - gameManager.GetPlayerCash() );
			string text = "Not enough Race Cash! You need " + Common.FormatPrice( diff ) + " more.";
			sprintMenuManager.SetWinRankingText( text );
		}
	}
	
	/// <summary>
	/// Same sequence as StartCircuitRace, using GameManager's sprint start.
	/// </summary>
	public IEnumerator StartSprintRace()
	{
		uiManager.UnlockInput();
		
		gameManager.StartSprintRace();
		
		yield return new WaitForSeconds( 1f );
		
		menuBackgroundPlane.StartCoroutine_Auto( menuBackgroundPlane.FadeToTransparent( 0f, 0f, 0.3f, false ) );
		
	}
	
	public void NextSprintCup()
	{
		StartCoroutine( "NextSprintCupExecute" );
	}

	public void NextSprintCupExecute()
	{
		int cup = gameManager.GetCurrentSprintCup();
		int lastCup = TrackManager.GetInstance().GetTrackDatabase().sprintTracks.Length;
		
		// Same clamp as the circuit version, over the sprint cup array.
		if ( cup < lastCup-1 )
		{
			cup ++;
			gameManager.SetCurrentSprintCup( cup );
			
			SetupSprintScreenData();
		}

		PersistenceManager.GetInstance().SetLastSprintCupSelected( cup );
	}
	
	public void PreviousSprintCup()
	{
		StartCoroutine( "PreviousSprintCupExecute" );
	}

	public void PreviousSprintCupExecute()
	{
		int cup = gameManager.GetCurrentSprintCup();
		
		if ( cup > 0 )
		{
			cup --;
			gameManager.SetCurrentSprintCup( cup );
			
			SetupSprintScreenData();
		}

		PersistenceManager.GetInstance().SetLastSprintCupSelected( cup );
	}
	
	/// <summary>
	/// Sets the mode after opening the panel but before filling it, because FillOptionsBuyTrackList
	/// picks its database from optionsBuyTrack.
	/// </summary>
	public void BuyCircuitTrack()
	{
		uiPanelManager.BringIn( "Options Buy Track" );
		optionsBuyTrack = BuyTrackMode.CIRCUIT;
		
		FillOptionsBuyTrackList();
	}
	
	public void BuySprintTrack()
	{
		uiPanelManager.BringIn( "Options Buy Track" );
		optionsBuyTrack = BuyTrackMode.SPRINT;
		
		FillOptionsBuyTrackList();
	}
	
	/// <summary>
	/// Reads the selected item's data, for example "1_2_0", and splits it on '_' into cup 1, track
	/// 2 and difficulty index 0. If the player has at least 500000 cash, that track is marked
	/// unlocked and won at that difficulty and the data is saved. Null data, which only the
	/// placeholder item carries, does nothing.
	/// </summary>
	public void BuyTrackList()
	{
		if ( null != trackList.SelectedItem.Data )
		{
			string data = trackList.SelectedItem.Data as string;
			
			string[] submit = data.Split( SEP[0] );
			
			int cupNum  = Common.ParseInt( submit[0] );
			int trackNum  = Common.ParseInt( submit[1] );
			int difficulty  = Common.ParseInt( submit[2] );
			
			print ( "BuyTrackList: " + trackList.SelectedItem.Data + " cup: " + cupNum + " track: " + trackNum + " difficulty: " + difficulty );
			
			if ( gameManager.GetPlayerCash() >= 500000 )
			{
				gameManager.SubtractFromPlayerCash( 500000 );
				// optionsBuyTrack decides whether the indices are applied to cupRaces or to
				// sprintTracks.
				switch( optionsBuyTrack )
				{
					case BuyTrackMode.CIRCUIT:
						trackManager.GetTrackDatabase().cupRaces[cupNum].cupTracks[trackNum].unlocked[difficulty] = true;
						trackManager.GetTrackDatabase().cupRaces[cupNum].cupTracks[trackNum].won[difficulty] = true;
						break;
					case BuyTrackMode.SPRINT:
						trackManager.GetTrackDatabase().sprintTracks[cupNum].cupTracks[trackNum].unlocked[difficulty] = true;
						trackManager.GetTrackDatabase().sprintTracks[cupNum].cupTracks[trackNum].won[difficulty] = true;
						break;
				}
				
				PersistenceManager.GetInstance().SaveData();
			}
			
			// Refilled whether or not the purchase happened, so the cash line updates. A bought
			// entry drops out because its won flag now fails the filter.
			FillOptionsBuyTrackList();
		}
	}
	
	/// <summary>
	/// Lists one entry for each track and difficulty that has been driven more than twice, is not
	/// won at that difficulty, and is unlocked both on its own and at cup level for that
	/// difficulty. A track can therefore appear once for each difficulty.
	/// </summary>
	public void FillOptionsBuyTrackList()
	{
		cashBalance.Text = "Your cash balance: " + Common.COLOR_OVER + gameManager.GetPlayerCashString();
		
		// The list is cleared first so that repeated calls from BuyTrackList do not stack entries.
		trackList.ClearList( true );
		
		switch( optionsBuyTrack )
		{
			case BuyTrackMode.CIRCUIT:
				for ( int cupNum = 0; cupNum < trackManager.GetTrackDatabase().cupRaces.Length; cupNum ++ )
				{
					for ( int trackNum = 0; trackNum < trackManager.GetTrackDatabase().cupRaces[cupNum].cupTracks.Length; trackNum ++ )
					{
						// we need to check if this track was played - we need at least 3 drives
						for ( int diff = 0; diff < Common.DIFFICULTY_SIZE; diff ++ )
						{
							if ( trackManager.GetTrackDatabase().cupRaces[cupNum].cupTracks[trackNum].driveCountSP > 2
								&& !trackManager.GetTrackDatabase().cupRaces[cupNum].cupTracks[trackNum].won[diff]
								&& trackManager.GetTrackDatabase().cupRaces[cupNum].cupTracks[trackNum].unlocked[diff]
								&& trackManager.GetTrackDatabase().cupRaces[cupNum].unlocked[diff] )
							{
								// Entry label uses the same numbering as the cup screens: cup 0,
								// track 3 gives 0*4+4 = 4.
								UIListItem item = (UIListItem)trackList.CreateItem( optionsBuyTrackListItem, ( ( cupNum * 4 ) + ( trackNum + 1 ) ) + ". " + trackManager.GetTrackDatabase().cupRaces[cupNum].cupTracks[trackNum].name );
								// Encoded as cup, track and difficulty joined by SEP, which is the
								// exact format BuyTrackList splits.
								item.data = "" + cupNum + SEP + trackNum + SEP + diff;
								item.soundOnOver = hoverSound;
								item.soundOnClick = clickSound;

								item.SendMessage( "SetDifficulty", "" + Common.GetDifficultyString( (Difficulty)diff ) );
							}
						}
					}
				}
				break;
			case BuyTrackMode.SPRINT:
				for ( int cupNum = 0; cupNum < trackManager.GetTrackDatabase().sprintTracks.Length; cupNum ++ )
				{
					for ( int trackNum = 0; trackNum < trackManager.GetTrackDatabase().sprintTracks[cupNum].cupTracks.Length; trackNum ++ )
					{
						// we need to check if this track was played - we need at least 3 drives
						for ( int diff = 0; diff < Common.DIFFICULTY_SIZE; diff ++ )
						{
							if ( trackManager.GetTrackDatabase().sprintTracks[cupNum].cupTracks[trackNum].driveCountSP > 2
								&& !trackManager.GetTrackDatabase().sprintTracks[cupNum].cupTracks[trackNum].won[diff]
								&& trackManager.GetTrackDatabase().sprintTracks[cupNum].cupTracks[trackNum].unlocked[diff]
								&& trackManager.GetTrackDatabase().sprintTracks[cupNum].unlocked[diff] )
							{
								UIListItem item = (UIListItem)trackList.CreateItem( optionsBuyTrackListItem, ( ( cupNum * 4 ) + ( trackNum + 1 ) ) + ". " + trackManager.GetTrackDatabase().sprintTracks[cupNum].cupTracks[trackNum].name );
								item.data = "" + cupNum + SEP + trackNum + SEP + diff;
								item.soundOnOver = hoverSound;
								item.soundOnClick = clickSound;
								
								item.SendMessage( "SetDifficulty", "" + Common.GetDifficultyString( (Difficulty)diff ) );
							}
						}
					}
				}
				break;
		}
		
		
		// Adds the placeholder only when no entry qualified, so the panel is never blank.
		if ( trackList.Count == 0 )
		{
			UIListItem item = (UIListItem)trackList.CreateItem( optionsNoTrackToBuyListItem, "No Tracks yet to buy." );
			item.data = null;
			item.soundOnOver = hoverSound;
			item.soundOnClick = clickSound;
		}
	}
	
	public void ShowStoreFromMainMenu()
	{
		// Passes the name of the menu the store was opened from. The race menus below also pass
		// StoreManager.IOS_RCMR_ALL_TRACKS, and this one passes an empty string.
		StoreManager.GetInstance().ShowStore( "Main Menu", string.Empty );
	}

	public void ShowStoreFromRaceMenu()
	{
		StoreManager.GetInstance().ShowStore( "Single Player Menu", string.Empty );
	}
	
	public void ShowPimpShopFromSinglePlayerMenu()
	{
		// Fades with the string target "_ShowPimpShopFromSinglePlayerMenu", which opens the shop
		// panel once it is called.
		menuBackgroundPlane.StartCoroutine_Auto( menuBackgroundPlane.FadeToDark( 0f, 1f, 1f, false, gameObject, "_ShowPimpShopFromSinglePlayerMenu" ) );
	}

	public void _ShowPimpShopFromSinglePlayerMenu()
	{
		uiPanelManager.BringIn( "Car Pimp Shop" );
		CarSelectionManager.GetInstance().ShowMenu();
		CarPimpShopManager.GetInstance().SetupCar();
	}
	
	public void ShowStoreFromCircuitMenu()
	{
		StoreManager.GetInstance().ShowStore( "Circuit Race Menu", StoreManager.IOS_RCMR_ALL_TRACKS );
	}
	
	public void ShowStoreFromSprintMenu()
	{
		StoreManager.GetInstance().ShowStore( "Sprint Race Menu", StoreManager.IOS_RCMR_ALL_TRACKS );
	}
	
	public void DeleteAllPrefsTest()
	{
		// Wipes every PlayerPrefs key, including purchase flags and promo flags. The car lock
		// configuration is then re-read so the car locks match the cleared prefs.
		PlayerPrefs.DeleteAll();
		CarSelectionManager.GetInstance().ReadCarLockConfig();
	}

	public void GetFreeCoins()
	{
		uiPanelManager.BringIn( "Twitter" );
		// Opens the Twitter panel and starts SetupTwitterMenu, which only waits two frames.
		StartCoroutine( "SetupTwitterMenu" );
	}
	
	public IEnumerator SetupTwitterMenu()
	{
		yield return null;
		
		yield return null;
	}
	
	public void TwitterLogin()
	{
	}
	
	public void TwitterTestPost()
	{
	}
	
	public void TwitterIsLoggedIn()
	{
	}
	
	public void TwitterLogout()
	{
	}
	
	public void MainMenu2RaceMenu()
	{
		// The interception screen is offered only when the availability flag is 1 and it has not
		// been shown since the last Start. Even then, a Random.value above 0.75 (about a 25%
		// chance) is needed. Every other path goes straight to the Single Player Menu.
		int pubReady = PlayerPrefs.GetInt( PREFS_TAPJOY_INTERCEPTION_SCREEN_AVAILABLE, 0 );
		int showToday = PlayerPrefs.GetInt( PREFS_TAPJOY_INTERCEPTION_SCREEN_TODAY, 0 );
		if ( pubReady == 1 && showToday == 0 )
		{
			if ( UnityEngine.Random.value > 0.75f )
			{
				uiPanelManager.BringIn( "TapJoy Menu" );
				// The flag is saved at once, so the screen stays suppressed until Start clears the
				// flag again.
				PlayerPrefs.SetInt( PREFS_TAPJOY_INTERCEPTION_SCREEN_TODAY, 1 );
				PlayerPrefs.Save();
			}
			else
			{
				uiPanelManager.BringIn( "Single Player Menu" );
			}
		}
		else
		{
			uiPanelManager.BringIn( "Single Player Menu" );
		}
	}

}
