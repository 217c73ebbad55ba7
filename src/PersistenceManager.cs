/*
 * Keeps the game's settings, statistics and per-track progress in one PlayerPrefs string under the
 * key GAMEDATA, as newline-separated "Key:value" lines. SaveData builds that string from this
 * component's fields, the input manager's steering and brake forces, the game manager's
 * difficulties and the track database, then asks the store manager to save its coin config.
 * LoadData splits the string back into lines, writes each recognised value into the fields and the
 * track database, and pushes audio, graphics and FPS settings to their managers as it goes.
 * ClearData writes a default text, reloads it and saves a full copy, while Start loads one frame
 * after creating the per-install hash key.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Scene component reached through GetInstance; the manager fields must be assigned in the scene,
/// since LoadData and SaveData use them without null checks.
/// </summary>
[Serializable]
public class PersistenceManager : MonoBehaviour {
	/// <summary>
	/// Cached by GetInstance after the first scene lookup and cleared in OnApplicationQuit.
	/// </summary>
	private static PersistenceManager instance;
		public GameManager gameManager;
		public InputManager inputManager;
		public TrackManager trackManager;
		
		public OptionsAudio optionsAudio;
		public SoundManager soundManager;
		public MusicManager musicManager;
		
		public OptionsGraphics optionsGraphics;
	
		/// <summary>
		/// Field values act as the starting settings until LoadData replaces them with saved ones.
		/// </summary>
		public float soundVolume = 1f;
		public float musicVolume = 0.8f;
		public String audioSpeakerSetting = "Stereo";
		
		/// <summary>
		/// Graphics options are kept as text such as "On", "Off" or "Forward", and are written back
		/// exactly as held here.
		/// </summary>
		public System.String bloom = "On";
		public System.String glow = "On";
		public System.String ssao = "Off";
		public System.String quality = "Fantastic";
		public System.String renderingMode = "Forward";
		public System.String detailLevel = "Medium";
		
		public System.String fpsDisplay = "Off";
		public GameObject fpsGO;
		
		public bool  explosionsHitOwnCar = false;
		public bool  freedriveUnlocked = false;
		public bool  poleCollision = false;
		
		/// <summary>
		/// Each last-selected value pairs with a flag that, once true, stops LoadData from pushing
		/// that value to the game manager again in this session.
		/// </summary>
		public int lastCupSelected = 0;
		public bool  lastCupSelectedFistLoad = false;
		
		public int lastCupSprintSelected = 0;
		public bool  lastCupSprintSelectedFistLoad = false;
		
		public int lastDifficultySelected = 0;
		public bool  lastDifficultyFistLoad = false;
		
		public int lastDifficultySprintSelected = 0;
		public bool  lastDifficultySprintFistLoad = false;

		public System.Single steeringSensitivity = 1.14f;
		/// <summary>
		/// Only the first character of each separator is used when splitting, so these strings must
		/// stay one character long.
		/// </summary>
		static System.String LINE_SEP = "\n";
		static System.String VALUE_SEP = "*";
		static System.String KEY_VALUE_SEP = ":";
		public Int32 controlMethod;
	
		public System.Single steeringMax=34f;
		public System.Single steeringHighSpeed=19f;
	
		/// <summary>
		/// Long counters, written with their plain number text and read back with Common.ParseLong.
		/// </summary>
		public Int64 stats_racesDriven = 0;
	
		public Int64 stats_networkRacesDriven = 0;
			public Int64 stats_racesWon = 0;
			public Int64 stats_missilesFired = 0;
			public Int64 stats_minesDropped= 0;
			public Int64 stats_explosions= 0;
			public Int64 stats_airtime = 0;
		public Int64 stats_crashCash = 0;
		public Int64 stats_explosionCash = 0;
	
		public Int64 stats_totalRaceTimeSeconds = 0;
	
   
   
	/// <summary>
	/// Filled in Start from PlayerPrefs key HASH_KEY.
	/// </summary>
	public System.String myHashKey = String.Empty;
	
	/// <summary>
	/// Writes the current in-memory state over the stored data.
	/// </summary>
	public virtual void WipeAll(){
			SaveData();
	}

    /// <summary>
    /// The hash key is made only once per install: GetString returns the stored key when one
    /// exists, and the MD5 of the date and two random numbers is used only as the fallback, then
    /// stored. LoadData waits one frame after the yield, so the other components have had their own
    /// first frame before data is applied to them.
    /// </summary>
    public virtual IEnumerator  Start (){
			myHashKey = PlayerPrefs.GetString("HASH_KEY",String.Empty+Md5.Md5Sum(String.Empty + Common.Date_GetDateTimeCombined() +UnityEngine.Random.Range(0, 9999999) + UnityEngine.Random.Range(0.0f, 9999999.0f)));
			PlayerPrefs.SetString("HASH_KEY", myHashKey);
			// Only the cup flag is reset here; the other first-load flags keep their initial
			// values.
			lastCupSelectedFistLoad = false;
	        yield return null;
	        LoadData();
	}

    /// <summary>
    /// Changes only the game manager's current cup and difficulty; nothing is saved here.
    /// </summary>
    public virtual void ResetArchivements(){
			gameManager.SetCurrentCup(0);
			gameManager.difficultySetting = Difficulty.EASY;
	}

    /// <summary>
    /// Order matters: the defaults go into PlayerPrefs first so LoadData reads them, then SaveData
    /// writes the full text, adding the track lines and every key the default text leaves out.
    /// </summary>
    public virtual void ClearData() {
        String defSetup = GetDefaultSetup();
        PlayerPrefs.SetString("GAMEDATA", defSetup);

        // Resets the track database before LoadData and SaveData read and write it.
        trackManager.ResetArchivements();
        LoadData();
        SaveData();
        SoundManager.GetInstance().PlaySound((int)Sounds.Reset_Data);
    }

    //from PlayerPref
    public virtual void LoadData (){
    	// Best times are zeroed through the TrackManager singleton first, so tracks with no saved
    	// line keep zero.
    	TrackManager.GetInstance().ZeroOutBesttimes();
    	
			String dataTxt = PlayerPrefs.GetString("GAMEDATA", String.Empty);
		
			// nothing saved or cleared!
		if(dataTxt.Length == 0) { ClearData(); }

		String tmpVal = String.Empty;
		String[] tmpArray = null;

		// These two flags are cleared before the loop so that a missing key reads as false;
		// freedriveUnlocked is not cleared and keeps its last value when its key is missing.
		poleCollision = false;
		explosionsHitOwnCar = false;

		// Each key is tested with its colon, which keeps similar keys apart:
		// "ExplosionsHitOwnCar:x" does not start with "Explosions:", and "SprintCupData:" does not
		// start with "CupData:". A later duplicate line overwrites an earlier one.
		foreach (String s in dataTxt.Split(LINE_SEP[0])) {
				if(s.StartsWith("CupData:")) {
	                // The value is everything after the first colon, so a value may itself contain
	                // colons.
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					tmpArray = tmpVal.Split(VALUE_SEP[0]);
						// Fields are cup index, difficulty index and unlocked flag;
						// "CupData:1*2*True" unlocks cup 1 at difficulty 2. bool.Parse accepts the
						// "True"/"False" text that SaveData writes.
						trackManager.GetTrackDatabase().cupRaces[Common.ParseInt(tmpArray[0])].unlocked[Common.ParseInt(tmpArray[1])] = Boolean.Parse(tmpArray[2]);
				} else if(s.StartsWith("TrackData:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					tmpArray = tmpVal.Split(VALUE_SEP[0]);
						// Ten fields: cup, track, difficulty, unlocked, won, best lap, best race,
						// then the three per-track counters, e.g.
						// "0*3*1*True*False*61.2*187.5*4*3*2".
						int cupIdx = Common.ParseInt(tmpArray[0]);
						int trackIdx = Common.ParseInt(tmpArray[1]);
						int diff = Common.ParseInt(tmpArray[2]);
						Boolean unlocked = bool.Parse(tmpArray[3]);
						Boolean won = bool.Parse(tmpArray[4]);
						float bestLapTime = Common.ParseFloat(tmpArray[5]);
						// Any time above 99999 is reset to 0, as is an unset time, so a value such
						// as 1E+07 does not become a best time.
						if(bestLapTime > 99999f) {
							print("Fixing Circuit bestLapTime: " + bestLapTime);
							bestLapTime = 0;
						}
						float bestRaceTime = Common.ParseFloat(tmpArray[6]);
						if(bestRaceTime > 99999f) {
							print("Fixing Circuit bestRaceTime: " + bestRaceTime);
							bestRaceTime = 0;
						}

						trackManager.GetTrackDatabase().cupRaces[cupIdx].cupTracks[trackIdx].unlocked[diff] = unlocked;
						trackManager.GetTrackDatabase().cupRaces[cupIdx].cupTracks[trackIdx].won[diff] = won;
						trackManager.GetTrackDatabase().cupRaces[cupIdx].cupTracks[trackIdx].bestLapTime[diff] = bestLapTime;
						trackManager.GetTrackDatabase().cupRaces[cupIdx].cupTracks[trackIdx].bestRaceTime[diff] = bestRaceTime;
						// The three counters belong to the track, not to a difficulty, so each
						// difficulty's line writes the same values again.
						trackManager.GetTrackDatabase().cupRaces[cupIdx].cupTracks[trackIdx].startCountSP = Common.ParseInt(tmpArray[7]);
						trackManager.GetTrackDatabase().cupRaces[cupIdx].cupTracks[trackIdx].driveCountSP = Common.ParseInt(tmpArray[8]);
						trackManager.GetTrackDatabase().cupRaces[cupIdx].cupTracks[trackIdx].driveCountCircuit = Common.ParseInt(tmpArray[9]);
				} else if(s.StartsWith("SprintCupData:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					tmpArray = tmpVal.Split(VALUE_SEP[0]);
						trackManager.GetTrackDatabase().sprintTracks[Common.ParseInt(tmpArray[0])].unlocked[Common.ParseInt(tmpArray[1])] = Boolean.Parse(tmpArray[2]);
				} else if(s.StartsWith("SprintTrackData:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					tmpArray = tmpVal.Split(VALUE_SEP[0]);
						// Same layout as TrackData minus the lap time: cup, track, difficulty,
						// unlocked, won, best race time, then the three counters.
						int cupIdx = Common.ParseInt(tmpArray[0]);
						int trackIdx = Common.ParseInt(tmpArray[1]);
						int diff = Common.ParseInt(tmpArray[2]);
						Boolean unlocked = bool.Parse(tmpArray[3]);
						Boolean won = bool.Parse(tmpArray[4]);
						float bestRaceTime = Common.ParseFloat(tmpArray[5]);
						if(bestRaceTime > 99999f) {
							print("Fixing Sprint bestRaceTime: " + bestRaceTime);
							bestRaceTime = 0;
						}
						trackManager.GetTrackDatabase().sprintTracks[cupIdx].cupTracks[trackIdx].unlocked[diff] = unlocked;
						trackManager.GetTrackDatabase().sprintTracks[cupIdx].cupTracks[trackIdx].won[diff] = won;
						trackManager.GetTrackDatabase().sprintTracks[cupIdx].cupTracks[trackIdx].bestRaceTime[diff] = bestRaceTime;
						trackManager.GetTrackDatabase().sprintTracks[cupIdx].cupTracks[trackIdx].startCountSP = Common.ParseInt(tmpArray[6]);
						trackManager.GetTrackDatabase().sprintTracks[cupIdx].cupTracks[trackIdx].driveCountSP = Common.ParseInt(tmpArray[7]);
						trackManager.GetTrackDatabase().sprintTracks[cupIdx].cupTracks[trackIdx].driveCountCircuit = Common.ParseInt(tmpArray[8]);
				} else if(s.StartsWith("MusicVolume:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					// The field is set before the manager call, since SetVolume takes no value.
					musicVolume = Common.ParseFloat(tmpVal);
					musicManager.SetVolume();
				} else if(s.StartsWith("SoundVolume:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					soundVolume = Common.ParseFloat(tmpVal);
					soundManager.SetVolume();
				} else if(s.StartsWith("AudioSpeakerSetting:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					audioSpeakerSetting = tmpVal;
					soundManager.SetAudioSpeakerMode();
				} else if(s.StartsWith("Bloom:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					// The graphics options receive the text first; the field then keeps it for the
					// next save.
					optionsGraphics.SetBloom(tmpVal);
					bloom = tmpVal;
				} else if(s.StartsWith("Glow:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					optionsGraphics.SetGlow(tmpVal);
					glow = tmpVal;
				} else if(s.StartsWith("SSAO:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					optionsGraphics.SetSSAO(tmpVal);
					ssao = tmpVal;
				} else if(s.StartsWith("Quality:")) {
	                // The quality value is read but not assigned here, so the quality field keeps
	                // its current value.
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
				} else if(s.StartsWith("DetailLevel:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					detailLevel = tmpVal;
				} else if(s.StartsWith("RenderingMode:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					renderingMode = tmpVal;
					optionsGraphics.SetRenderModeFromPrefs(renderingMode);
				} else if(s.StartsWith("RacesDriven:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_racesDriven = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("NetworkRacesDriven:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_networkRacesDriven = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("RacesWon:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_racesWon = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("MissilesFired:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_missilesFired = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("MinesDropped:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_minesDropped = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("Explosions:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_explosions = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("CrashCash:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_crashCash = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("ExplosionCash:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_explosionCash = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("Airtime:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_airtime = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("TotalRaceTimeSeconds:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					stats_totalRaceTimeSeconds = Common.ParseLong(tmpVal);
				} else if(s.StartsWith("FPS Display:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					fpsDisplay = tmpVal;
					// The FPS object is shown only when the value starts with "On"; SaveData later
					// writes the object's active state, not this field.
					fpsGO.SetActive(fpsDisplay.StartsWith("On") ? true : false);
				} else if(s.StartsWith("LastCupSelected:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					lastCupSelected = Common.ParseInt(tmpVal);
					// Only the first load in a session moves the game manager to the saved cup;
					// later loads, such as the one inside ClearData, update just the field.
					if(!lastCupSelectedFistLoad) {
						gameManager.SetCurrentCup(lastCupSelected);
						lastCupSelectedFistLoad = true;
					}
				} else if(s.StartsWith("LastDifficultySelected:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					lastDifficultySelected = Common.ParseInt(tmpVal);
					if(!lastDifficultyFistLoad) {
						// The stored integer is cast straight back to Difficulty, matching the
						// cast SaveData uses when writing it.
						gameManager.SetDifficulty((Difficulty)lastDifficultySelected);
						lastDifficultyFistLoad = true;
					}
				} else if(s.StartsWith("LastDifficultySprintSelected:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					lastDifficultySprintSelected = Common.ParseInt(tmpVal);
					if(!lastDifficultySprintFistLoad) {
						gameManager.SetDifficultySprint((Difficulty)lastDifficultySprintSelected);
						lastDifficultySprintFistLoad = true;
					}
				} else if(s.StartsWith("LastCupSprintSelected:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					lastCupSprintSelected = Common.ParseInt(tmpVal);
					if(!lastCupSprintSelectedFistLoad) {
						gameManager.SetCurrentSprintCup(lastCupSprintSelected);
						lastCupSprintSelectedFistLoad = true;
					}
				} else if(s.StartsWith("FreedriveUnlocked:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					// Case is ignored and only the start is checked, so both "True" from SaveData
					// and "true" from the default text enable it; any other text disables it.
					freedriveUnlocked = false;
					if(null != tmpVal && tmpVal.ToLower().StartsWith("true")) { freedriveUnlocked = true; }
				} else if(s.StartsWith("PoleCollision:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					if(null != tmpVal && tmpVal.ToLower().StartsWith("true")) { poleCollision = true; } else { poleCollision = false; }
				} else if(s.StartsWith("ExplosionsHitOwnCar:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					if(null != tmpVal && tmpVal.ToLower().StartsWith("true")) { explosionsHitOwnCar = true; } else { explosionsHitOwnCar = false; }
				} else if(s.StartsWith("steeringMax:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
				steeringMax = Common.ParseFloat(tmpVal);
				} else if(s.StartsWith("steeringHighSpeed:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					steeringHighSpeed = Common.ParseFloat(tmpVal);
				} else if(s.StartsWith("SteeringSensitivity:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					steeringSensitivity = Common.ParseFloat(tmpVal);
				} else if(s.StartsWith("ControlMethod:")) {
	                // The control method value is read but not assigned here, so controlMethod
	                // keeps its current value.
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
				} else if(s.StartsWith("SteeringForce:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					// Steering and brake forces are stored on the input manager, not on this
					// component.
					inputManager.steeringForce = Common.ParseFloat(tmpVal);
				} else if(s.StartsWith("SteeringCenterForce:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					inputManager.steeringCenterForce = Common.ParseFloat(tmpVal);
				} else if(s.StartsWith("BrakeForce:")) {
	                tmpVal = s.Substring((s.IndexOf(KEY_VALUE_SEP) + 1), (s.Length - (s.IndexOf(KEY_VALUE_SEP) + 1)));
					inputManager.brakeForce = Common.ParseFloat(tmpVal);
				}
			}
    }

    /// <summary>
    /// Rebuilds the whole text from scratch on every call, so each save is complete and replaces
    /// the previous GAMEDATA string.
    /// </summary>
    public virtual void SaveData (){
		String combinedStr = String.Empty;

	            combinedStr += "LastCupSelected:" + lastCupSelected + LINE_SEP;
	            combinedStr += "LastCupSprintSelected:" + lastCupSprintSelected + LINE_SEP;
	            // Difficulties are taken from the game manager's current settings rather than from
	            // this component's last-selected fields.
	            Int32 diff = (Int32)gameManager.difficultySetting;
	            combinedStr += "LastDifficultySelected:" + diff + LINE_SEP;
	            Int32 diffSprint = (Int32)gameManager.difficultySettingSprint;
	            combinedStr += "LastDifficultySprintSelected:" + diffSprint + LINE_SEP;
            combinedStr += "FreedriveUnlocked:" + freedriveUnlocked + LINE_SEP;
            combinedStr += "PoleCollision:" + poleCollision + LINE_SEP;
            combinedStr += "steeringMax:" + steeringMax + LINE_SEP;
            combinedStr += "steeringHighSpeed:" + steeringHighSpeed + LINE_SEP;
            combinedStr += "SteeringForce:" + inputManager.steeringForce + LINE_SEP;
            combinedStr += "SteeringCenterForce:" + inputManager.steeringCenterForce + LINE_SEP;
            combinedStr += "BrakeForce:" + inputManager.brakeForce + LINE_SEP;
	            combinedStr += "ExplosionsHitOwnCar:" + explosionsHitOwnCar + LINE_SEP;
	            combinedStr += "SteeringSensitivity:" + steeringSensitivity + LINE_SEP;
	            combinedStr += "ControlMethod:" + controlMethod + LINE_SEP;
				combinedStr += "Bloom:" + bloom + LINE_SEP; 
				combinedStr += "Glow:" + glow + LINE_SEP; 
				combinedStr += "SSAO:" + ssao + LINE_SEP; 
				combinedStr += "Quality:" + quality + LINE_SEP; 
				combinedStr += "RenderingMode:" + renderingMode + LINE_SEP; 
				combinedStr += "DetailLevel:" + detailLevel + LINE_SEP; 
				// Written from the FPS object's active state, giving "On" or "Off".
				combinedStr += "FPS Display:" + (!fpsGO.activeSelf ? "Off" : "On") + LINE_SEP; 
				combinedStr += "RacesDriven:" + stats_racesDriven + LINE_SEP; 
				combinedStr += "NetworkRacesDriven:" + stats_networkRacesDriven + LINE_SEP; 
	            combinedStr += "RacesWon:" + stats_racesWon + LINE_SEP; 
	            combinedStr += "MissilesFired:" + stats_missilesFired + LINE_SEP; 
	            combinedStr += "MinesDropped:" + stats_minesDropped + LINE_SEP; 
	            combinedStr += "Explosions:" + stats_explosions + LINE_SEP; 
	            combinedStr += "Airtime:" + stats_airtime + LINE_SEP; 
				combinedStr += "CrashCash:" + stats_crashCash + LINE_SEP; 
				combinedStr += "ExplosionCash:" + stats_explosionCash + LINE_SEP; 
				combinedStr += "TotalRaceTimeSeconds:" + stats_totalRaceTimeSeconds + LINE_SEP; 
				combinedStr += "MusicVolume:" + musicVolume + LINE_SEP; 
				combinedStr += "SoundVolume:" + soundVolume + LINE_SEP; 
				combinedStr += "AudioSpeakerSetting:" + audioSpeakerSetting + LINE_SEP; 

	            // Per cup: DIFFICULTY_SIZE CupData lines, then one TrackData line per track and
	            // difficulty; with 2 cups of 3 tracks and DIFFICULTY_SIZE 3 that is 2 × (3 + 9) =
	            // 24 lines.
	            for(int i = 0; i < trackManager.GetTrackDatabase().cupRaces.Length; i ++) {
					for(int d = 0; d < Common.DIFFICULTY_SIZE; d ++) {
						combinedStr += "CupData:" + i + VALUE_SEP + d + VALUE_SEP + trackManager.GetTrackDatabase().cupRaces[i].unlocked[d] + LINE_SEP;
					}
		            for(int j = 0; j < trackManager.GetTrackDatabase().cupRaces[i].cupTracks.Length; j ++) {
						for(int d = 0; d < Common.DIFFICULTY_SIZE; d ++) {
			               	Boolean u = trackManager.GetTrackDatabase().cupRaces[i].cupTracks[j].unlocked[d];
			               	Boolean w = trackManager.GetTrackDatabase().cupRaces[i].cupTracks[j].won[d];
			                float bestLapTime = trackManager.GetTrackDatabase().cupRaces[i].cupTracks[j].bestLapTime[d];
			                float bestRaceTime = trackManager.GetTrackDatabase().cupRaces[i].cupTracks[j].bestRaceTime[d];
			               	int startCountSP = trackManager.GetTrackDatabase().cupRaces[i].cupTracks[j].startCountSP;
			               	int driveCountSP = trackManager.GetTrackDatabase().cupRaces[i].cupTracks[j].driveCountSP;
			               	int driveCountCircuit = trackManager.GetTrackDatabase().cupRaces[i].cupTracks[j].driveCountCircuit;
	
			                // Field order here must match the array indices LoadData reads, from
			                // cup index at 0 through driveCountCircuit at 9.
			                combinedStr += "TrackData:" + i + VALUE_SEP + j + VALUE_SEP + d + VALUE_SEP + u + VALUE_SEP + w + VALUE_SEP + bestLapTime + VALUE_SEP + bestRaceTime + VALUE_SEP + startCountSP + VALUE_SEP + driveCountSP + VALUE_SEP + driveCountCircuit + LINE_SEP;
						}
		            }
	            }
	            // Sprint tracks follow the same layout with one field fewer, since no lap time is
	            // stored.
	            for(int i = 0; i < trackManager.GetTrackDatabase().sprintTracks.Length; i ++) {
					for(int d = 0; d < Common.DIFFICULTY_SIZE; d ++) {
						combinedStr += "SprintCupData:" + i + VALUE_SEP + d + VALUE_SEP + trackManager.GetTrackDatabase().sprintTracks[i].unlocked[d] + LINE_SEP;
					}
		            for(int j = 0; j < trackManager.GetTrackDatabase().sprintTracks[i].cupTracks.Length; j ++) {
						for(int d = 0; d < Common.DIFFICULTY_SIZE; d ++) {
			               	Boolean u = trackManager.GetTrackDatabase().sprintTracks[i].cupTracks[j].unlocked[d];
			               	Boolean w = trackManager.GetTrackDatabase().sprintTracks[i].cupTracks[j].won[d];
			                float bestRaceTime = trackManager.GetTrackDatabase().sprintTracks[i].cupTracks[j].bestRaceTime[d];
			               	int startCountSP = trackManager.GetTrackDatabase().sprintTracks[i].cupTracks[j].startCountSP;
			               	int driveCountSP = trackManager.GetTrackDatabase().sprintTracks[i].cupTracks[j].driveCountSP;
			               	int driveCountCircuit = trackManager.GetTrackDatabase().sprintTracks[i].cupTracks[j].driveCountCircuit;
	
			                combinedStr += "SprintTrackData:" + i + VALUE_SEP + j + VALUE_SEP + d + VALUE_SEP + u + VALUE_SEP + w + VALUE_SEP + bestRaceTime + VALUE_SEP + startCountSP + VALUE_SEP + driveCountSP + VALUE_SEP + driveCountCircuit + LINE_SEP;
						}
		            }
	            }
		
	            // This replaces the stored text; the coin config is then saved separately by the
	            // store manager.
	            PlayerPrefs.SetString("GAMEDATA", combinedStr);

		StoreManager.GetInstance().SaveCoinsConfig();
    }

   

 	/// <summary>
 	/// Minimal text for a fresh or cleared save; keys missing here keep their field values until
 	/// SaveData writes them. The trailing blank lines split into empty entries that LoadData skips.
 	/// </summary>
 	public virtual String GetDefaultSetup(){
			return "PlayerCash:0\n" +
				"MusicVolume:0.75\n" +
				"SoundVolume:1\n" +
				"Bloom:On\n" +
				"Glow:On\n" +
				"SSAO:Off\n" +
				"RenderingMode:Forward\n" +
				"DetailLevel:" + Common.DETAIL_MEDIUM +  "\n" +
				"LastCupSelected:0\n" +
				"LastCupSprintSelected:0\n" +
				"FreedriveUnlocked:true\n" + 
				"PoleCollision:false\n" + 
				"steeringMax:31.0\n" + 
				"steeringHighSpeed:18.25\n" + 
				"Quality:Fantastic\n\n";
    }

    /// <summary>
    /// Each selection change rewrites the whole save at once.
    /// </summary>
    public virtual void SetLastCupSelected (  int value ){
			lastCupSelected = value;
			SaveData();
    }
    public virtual void SetLastSprintCupSelected (  int value  ){
			lastCupSprintSelected = value;
			SaveData();
    }

	/// <summary>
	/// Finds the component in the scene on first use and caches it; if none exists, it logs and
	/// returns null, and the search runs again on the next call.
	/// </summary>
	public static PersistenceManager GetInstance ()
	{
		if (null == instance) {
			instance = (PersistenceManager)UnityEngine.Object.FindObjectOfType (typeof(PersistenceManager));
			if (null == instance) {
				Debug.Log ("Could not locate a PersistenceManager object. You have to have exactly " + "one instance in the scene.");
			}
		}
		return instance;

	}

	public virtual void  OnApplicationQuit ()
	{
		// Clearing the cache stops a later GetInstance call from returning a component from a
		// closed session.
		instance = null;
	}

	public virtual void  Main ()
	{
	}
}
