/*
 * Answers route questions over the scene's waypoints. Each waypoint object carries a Waypoint
 * component that links to its successor. The methods here walk that chain forward, search for the
 * flagged start point, or go backwards by scanning every "Waypoint"-tagged object. Going backwards
 * either matches the successor link or picks the highest waypointNumber below a given one. The
 * single scene instance is found lazily through GetInstance and cached in a static field that is
 * cleared on quit.
 */
using UnityEngine;

[System.Serializable]
public class WaypointManager : MonoBehaviour
{
	static WaypointManager instance;
		

	public virtual GameObject GetNextWaypoint(GameObject current)
	{
		Waypoint currentWaypointScript = (Waypoint)current.GetComponent(typeof(Waypoint));
		
		// At the end of the chain there is no successor, so the current waypoint is returned again
		// and callers stay on the last point instead of getting null.
		if(!currentWaypointScript.nextWaypoint)
			return current;
		return currentWaypointScript.nextWaypoint.gameObject;
	}
	
	public virtual GameObject GetStartWaypoint()
	{	
		Waypoint currentWaypointScript;
		GameObject[] waypoints = null;
		waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		
		// The order of a tag search is not defined, so if several waypoints are flagged as start,
		// whichever is met first wins.
		foreach (GameObject current in waypoints)
			{
				currentWaypointScript = (Waypoint)current.GetComponent(typeof(Waypoint));
				if (currentWaypointScript.startWaypoint) return current;	
			}
		Debug.Log ("No Start waypoint defined!");
		return null;		
	}
	
	public virtual GameObject GetDirectWaypointBeforeWaypoint(Waypoint w)
	{
		//	find waypoint object where waypointNumber is greater than 0 and smaller than w.waypointNumber
		
		print ("W number: " + w.waypointNumber);

				
		// Starting at 0 means only numbers above 0 can qualify. Example: numbers 1, 3 and 5 with w
		// at 5 give 3, while w at 1 finds no candidate.
		int directNumber = 0;
		GameObject directWaypoint = null;
		
		GameObject[] waypoints = null;
		waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
								
			//	find direct waypoint
			Waypoint currentWaypointScript;
			foreach (GameObject current in waypoints)
			{
				currentWaypointScript = (Waypoint)current.GetComponent(typeof(Waypoint));
				if ((currentWaypointScript.waypointNumber > directNumber) && 
					(currentWaypointScript.waypointNumber < w.waypointNumber))
				{
					directWaypoint = current;	
					directNumber = currentWaypointScript.waypointNumber;
				}
			}
			
		Debug.Log ("GetWaypointBeforeWaypoint: found go: " + (directWaypoint ? directWaypoint.name : "none"));
		
		return directWaypoint;
	}
	
	public virtual GameObject GetWaypointBeforeWaypoint(Waypoint w)
	{
		Waypoint currentWaypointScript;
		GameObject[] waypoints = null;
		waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		
		foreach (GameObject current in waypoints)
			{
				currentWaypointScript = (Waypoint)current.GetComponent(typeof(Waypoint));
				// This compares against the Waypoint component itself, and the first object whose
				// successor is w is returned.
				if (currentWaypointScript.nextWaypoint == w)
					return current;
			}
		Debug.Log ("GetWaypointBeforeWaypoint: No previous waypoint found!");
		return null;
	}
	
    //
    // Static functions
    //

    public static WaypointManager GetInstance () {
        // The lookup runs only while the cache is empty, so later calls skip the scene search.
        if ( null == instance ) {
            instance = FindObjectOfType( typeof(WaypointManager) ) as WaypointManager;
            if ( null == instance ) Debug.Log( "Could not locate " +
                "a WaypointManager object. " +
                "You have to have exactly one instance in the scene."
            );
        }
        return instance;
    }

    public virtual void OnApplicationQuit () {
        instance = null;
    }
    public virtual void Main () {
    }
}
