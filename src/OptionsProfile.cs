/*
 * Shows the player's lifetime statistics as text labels on a profile page. LoadData reads each
 * counter from the assigned PersistenceManager and writes a formatted line into its SpriteText
 * through Common.SetSpriteText. Counts use grouped digits, the two time totals are split into
 * clock components, and the two cash totals go through Common.FormatPrice. GetInstance gives other
 * code a lazily found, cached reference to the single instance in the scene.
 */
using UnityEngine;

[System.Serializable]
public class OptionsProfile : MonoBehaviour {

	/// <summary>
	/// Cached result of GetInstance; it stays null until the first successful lookup.
	/// </summary>
	private static OptionsProfile           instance;

    public  PersistenceManager              persistenceManager;

    public  SpriteText                      racesDriven;
    public  SpriteText                      racesWon;
    public  SpriteText                      missilesFired;
    public  SpriteText                      MinesDropped;
    public  SpriteText                      explosions;
    public  SpriteText                      airtime;
    public  SpriteText                      racetime;
    public  SpriteText                      crashCash;
    public  SpriteText                      explosionCash;

    /// <summary>
    /// Must be called again after the stored stats change, because the labels are only filled here.
    /// </summary>
    public  void  LoadData() {

        // The "#,0" format adds group separators and shows no decimals, so 12345 becomes "12,345"
        // under a culture that groups with commas.
        Common.SetSpriteText(racesDriven,   "Races driven: "+persistenceManager.stats_racesDriven.ToString("#,0"));
        Common.SetSpriteText(racesWon,      "Races won: "+persistenceManager.stats_racesWon.ToString("#,0"));
        Common.SetSpriteText(missilesFired, "Missiles fired: "+persistenceManager.stats_missilesFired.ToString("#,0"));
        Common.SetSpriteText(MinesDropped,  "Mines dropped: "+persistenceManager.stats_minesDropped.ToString("#,0"));
        Common.SetSpriteText(explosions,    "Explosions: "+persistenceManager.stats_explosions.ToString("#,0"));

        System.TimeSpan t = System.TimeSpan.FromSeconds( persistenceManager.stats_airtime );
        Common.SetSpriteText(airtime,       "Airtime: "+string.Format("{0:D2}h:{1:D2}m:{2:D2}s", 
                             t.Hours, 
                             t.Minutes, 
                             t.Seconds, 
                             t.Milliseconds));

        // Race time also shows the Days component, so 90061 seconds is displayed as
        // 1d:01h:01m:01s.
        t = System.TimeSpan.FromSeconds( persistenceManager.stats_totalRaceTimeSeconds );
        
        Common.SetSpriteText(racetime,      "Race Time: "+string.Format("{0:D1}d:{1:D2}h:{2:D2}m:{3:D2}s", 
                             t.Days, 
                             t.Hours, 
                             t.Minutes, 
                             t.Seconds, 
                             t.Milliseconds));

        Common.SetSpriteText(crashCash,       "Crash Cash: "+Common.FormatPrice(persistenceManager.stats_crashCash));
        Common.SetSpriteText(explosionCash,   "Explosion Cash: "+Common.FormatPrice(persistenceManager.stats_explosionCash));
    }

    /// <summary>
    /// Searches the scene only while nothing is cached, then returns the cached object. When none
    /// exists it logs a message and returns null, so callers must be able to handle null.
    /// </summary>
    public static OptionsProfile GetInstance() {

        if( instance == null ) {
            instance = (OptionsProfile)FindObjectOfType( typeof(OptionsProfile) );
            if( instance == null )  Debug.Log( "Could not locate a OptionsProfile object. You have to have exactly one instance in the scene." );
        }
        return instance;
    }

	/// <summary>
	/// Clears the static cache so a new play session does not keep a reference to a destroyed
	/// object.
	/// </summary>
	void OnApplicationQuit() {
        instance = null;
    }
}
