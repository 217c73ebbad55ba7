/*
 * Converts a race track between scene objects and a newline-separated text format stored in a
 * TrackDatabase, then rebuilds the scene structure that is derived from it. The save methods
 * gather every object carrying one of the prop tags through ProcessSubObj into one string per
 * track. The load methods hand such a string to LoadTrackInternal, which instantiates prefabs and
 * moves the one existing spawnpoint. For circuit and sprint tracks it also links the waypoints and
 * builds checkpoint poles. PurgeTrack removes a previous layout, and the remaining methods reset
 * progress data in the database and expose the scene's TrackManager through a cached static
 * lookup.
 */
using UnityEngine;

[System.Serializable]
public class TrackManager : MonoBehaviour
{
	/// <summary>
	/// Cached result of GetInstance; OnApplicationQuit clears it so the next lookup searches the
	/// scene again.
	/// </summary>
	static TrackManager instance;
	
	//FINALS
	static string LINE_SEP = "\n";
	/// <summary>
	/// Only the first character of LINE_SEP and VALUE_SEP is used when splitting. Each saved line
	/// has the form Tag:px*py*pz*rx*ry*rz*rw*sx*sy*sz*extra, where extra is waypoint data, the
	/// spawnpoint's Z and X distances, or empty for plain props.
	/// </summary>
	static string VALUE_SEP = "*";
	
	public TrackDatabase trackDatabase;
	public PersistenceManager persistenceManager;
	/// <summary>
	/// Laid out so that propsTags[i], for i from 2 to 12, loads with propPrefabs[i - 1], and index
	/// 0 is the waypoint prefab; spawnpoints have no entry because the scene's existing spawnpoint
	/// is reused.
	/// </summary>
	public GameObject[] propPrefabs;
	/// <summary>
	/// AutoSetupWaypointPoles reads these by index: 0 and 7 are side poles with and without
	/// collision, 1 is the middle bar, 2, 6 and 3 are the start, finish and ordinary top pieces,
	/// and 4 and 5 are the left and right speed limiters.
	/// </summary>
	public GameObject[] polePrefabs;
	/// <summary>
	/// AutoSetupWaypoints colours waypoints from this array: 2 for the start, 1 for a checkpoint, 4
	/// for a finish checkpoint and 0 for every other waypoint.
	/// </summary>
	public Material[] materials;
	/// <summary>
	/// Order matters: indexes 0 and 1 are handled as waypoint and spawnpoint, the load branches map
	/// the other indexes to prefabs, and saving writes the types in this order.
	/// </summary>
	static string[] propsTags = new string[] { "Waypoint", "Spawnpoint", "Ammo", "Barrier Concrete", "Barrier Metal", "Direction Hint Plane", "Road Barrel", "Road Cone", "Ramp 1", "Ramp 2", "Ramp 3", "Teleporter", "Teleporter Exit" };
	/// <summary>
	/// Appended to every tag when matching a line, so a "Teleporter Exit:" line is never taken for
	/// "Teleporter:".
	/// </summary>
	static string COLON = ":";
	
	
	//Deletes all stuff that was previously made.
	public virtual void PurgeTrack()
	{
		//Delete waypoints and poles
		GameObject[] go = GameObject.FindGameObjectsWithTag("Waypoint");
		// Waypoints are removed immediately even in play mode, so a following AutoSetupWaypoints,
		// which finds waypoints by tag, sees only the newly loaded ones.
		foreach (GameObject created in go)
			DestroyImmediate(created);
		DestroyImmediate(GameObject.Find("_Waypoints"));
		
		go = GameObject.FindGameObjectsWithTag("Checkpoint Pole");
		foreach (GameObject created in go)
			SmartDestroy(created);
		
		//Delete all props except spawnpoints, done for the MPTool too.
		foreach (string tag in propsTags)
		{
			// The spawnpoint is kept because LoadTrackInternal repositions the one already in the
			// scene instead of creating a new one.
			go = GameObject.FindGameObjectsWithTag(tag);
			foreach(GameObject created in go)
				if (created.tag != "Spawnpoint")
					SmartDestroy(created);
		}
		
		//Destroy other props:
		SmartDestroy(GameObject.Find("_Other Track Props"));
		SmartDestroy(GameObject.Find("_None-Combine Track Props"));
	}
	
	
	/// <summary>
	/// Cup and sprint tracks get waypoint linking and checkpoint poles; freedrive, credits and
	/// foxhound tracks load without them.
	/// </summary>
	public virtual void LoadTrack(int cup, int track)
	{	
		LoadTrackInternal(trackDatabase.cupRaces[cup].cupTracks[track].trackData, true);
	}
	
	public virtual void NetworkLoadCircuitTrack(int cup, int track, bool isServer)
	{
		LoadTrackInternal(trackDatabase.cupRaces[cup].cupTracks[track].trackData, true, isServer);
	}
	
	public virtual void LoadSprintTrack(int cup, int track)
	{	
		LoadTrackInternal(trackDatabase.sprintTracks[cup].cupTracks[track].trackData, true);
	}
	
	public virtual void LoadFreedrive()
	{
		LoadTrackInternal(trackDatabase.freedriveTrack, false);
	}
	
	public virtual void LoadCreditsTrack()
	{
		LoadTrackInternal(trackDatabase.creditsTrack, false);
	}
	
	public virtual void LoadFoxhound(bool isServer)
	{
		LoadTrackInternal(trackDatabase.foxhoundTrack, false, isServer);
	}
	
	
	
	/// <summary>
	/// Treats the caller as server, so every prop type is created.
	/// </summary>
	public virtual void LoadTrackInternal(string data, bool setupWaypoints)
	{
		LoadTrackInternal(data, setupWaypoints, true);
	}
								   
	/// <summary>
	/// Ammo, Barrier Metal, Road Barrel and Road Cone lines are instantiated only when isServer is
	/// true; all other props are created regardless.
	/// </summary>
	public virtual void LoadTrackInternal(string data, bool setupWaypoints, bool isServer)
	{
		var trackManager = this;
		
		// New parents for this load; PurgeTrack finds and removes them by these names.
		GameObject waypointsObject = new GameObject("_Waypoints");
		GameObject trackPropObject = new GameObject("_Other Track Props");
		
		// Lines that match no tag, such as the empty piece after the final newline, fall through
		// every branch and are ignored.
		foreach (var line in data.Split(new char[] { LINE_SEP[0] }))
		{
			//Waypoint found:
			if (line.StartsWith(propsTags[0] + COLON))
			{
				// 9 is the length of "Waypoint:", so data becomes everything after the tag.
				data = line.Substring(9,line.Length-9);
				var attributes = data.Split(new char[] { VALUE_SEP[0] });
				
				var newWP = (GameObject)UnityEngine.Object.Instantiate(propPrefabs[0],
																	trackManager.GetVectorFromString(attributes[0], attributes[1], attributes[2]),
																	trackManager.GetQuaternionFromString(attributes[3], attributes[4], attributes[5], attributes[6]));

				newWP.transform.localScale = trackManager.GetVectorFromString(attributes[7], attributes[8], attributes[9]);
				newWP.transform.parent = waypointsObject.transform;
				
				// Waypoints are hidden at load, though AutoSetupWaypoints still assigns their
				// materials.
				newWP.renderer.enabled = false;
				var waypoint = (Waypoint)newWP.GetComponent(typeof(Waypoint));
				
				// Index 10 holds the text the waypoint's GetData produced at save time;
				// ProcessData runs only after that text is set.
				waypoint.SetData(attributes[10]);
				waypoint.ProcessData();
			}

			//Handle all other "normal" items
			else if (line.StartsWith(propsTags[2] + COLON) && isServer) ProcessProp(propsTags[2] + COLON, 1, line, trackPropObject);	// Ammo
			else if (line.StartsWith(propsTags[3] + COLON)) ProcessProp(propsTags[3] + COLON, 2, line, trackPropObject);							// Barrier Concrete
			else if (line.StartsWith(propsTags[4] + COLON) && isServer) ProcessProp(propsTags[4] + COLON, 3, line, trackPropObject);	// Barrier Metal
			else if (line.StartsWith(propsTags[5] + COLON)) ProcessProp(propsTags[5] + COLON, 4, line, trackPropObject);							// Direction Hint Plane
			else if (line.StartsWith(propsTags[6] + COLON) && isServer) ProcessProp(propsTags[6] + COLON, 5, line, trackPropObject);	// Road Barrel
			else if (line.StartsWith(propsTags[7] + COLON) && isServer) ProcessProp(propsTags[7] + COLON, 6, line, trackPropObject);	// Road Cone
			else if (line.StartsWith(propsTags[8] + COLON)) ProcessProp(propsTags[8] + COLON, 7, line, trackPropObject);							// Ramp 1
			else if (line.StartsWith(propsTags[9] + COLON)) ProcessProp(propsTags[9] + COLON, 8, line, trackPropObject);							// Ramp 2
			else if (line.StartsWith(propsTags[10] + COLON)) ProcessProp(propsTags[10] + COLON, 9, line, trackPropObject);							// Ramp 3
			else if (line.StartsWith(propsTags[11] + COLON)) ProcessProp(propsTags[11] + COLON, 10, line, trackPropObject);							// Teleporter
			else if (line.StartsWith(propsTags[12] + COLON)) ProcessProp(propsTags[12] + COLON, 11, line, trackPropObject);							// Teleporter Exit
			
			//Spawnpoint found
			else if (line.StartsWith(propsTags[1] + COLON))
			{
				// 11 is the length of "Spawnpoint:".
				data = line.Substring(11,line.Length-11);
				var attributes = data.Split(new char[] { VALUE_SEP[0] });
				
				// There is no spawnpoint prefab; the object already tagged Spawnpoint is moved,
				// which is why PurgeTrack keeps it.
				var newSP = GameObject.FindWithTag("Spawnpoint");

				newSP.transform.position = trackManager.GetVectorFromString(attributes[0], attributes[1], attributes[2]);
				newSP.transform.rotation = trackManager.GetQuaternionFromString(attributes[3], attributes[4], attributes[5], attributes[6]);
				
				//only set new vals when exist in data
				if (null != attributes[10] && attributes[10].Length > 0)
					Spawnpoint.GetInstance().SetZDistance(Common.ParseFloat(attributes[10]));
				else
					Spawnpoint.GetInstance().SetZDistance(4.4f);
				// Index 11 is the X distance, written after the Z distance at index 10 by
				// ProcessSubObj; X falls back to 2.0 when missing or empty, as Z falls back to
				// 4.4.
				if (attributes.Length > 11 && null != attributes[11] && attributes[11].Length > 0)
					Spawnpoint.GetInstance().SetXDistance(Common.ParseFloat(attributes[11]));
				else
					Spawnpoint.GetInstance().SetXDistance(2.0f);
			}
		}
		
		// AutoSetupWaypoints runs first because it renames the waypoints, and the pole roots take
		// their names from those names.
		if (setupWaypoints)
		{
			AutoSetupWaypoints();
			AutoSetupWaypointPoles();
		}
		// gather teleporter brothers
        GameManager.GetInstance().teleportExits = GameObject.FindGameObjectsWithTag("Teleporter Exit");
	}
	
	/// <summary>
	/// Parses a line the same way as ProcessProp, but Network.Instantiate in group 0 creates the
	/// prop on connected peers as well.
	/// </summary>
	public virtual void NetworkProcessProp (string tag, int prefabIndex, string line, GameObject newParent)
	{
		var trackManager = this;
		var data = line.Substring(tag.Length,line.Length-tag.Length);
		var attributes = data.Split(new char[] { VALUE_SEP[0] });
		
		var newProp = (GameObject)Network.Instantiate(propPrefabs[prefabIndex],
														trackManager.GetVectorFromString(attributes[0], attributes[1], attributes[2]),
														trackManager.GetQuaternionFromString(attributes[3],attributes[4],attributes[5], attributes[6]), 0);

		newProp.transform.localScale = trackManager.GetVectorFromString(attributes[7], attributes[8], attributes[9]);
		newProp.transform.parent = newParent.transform;
	}
	
	public virtual void ProcessProp (string tag, int prefabIndex, string line, GameObject newParent)
	{
		var trackManager = this;
		// The tag passed in already includes the colon, so the substring starts right after it.
		var data = line.Substring(tag.Length,line.Length-tag.Length);
		var attributes = data.Split(new char[] { VALUE_SEP[0] });
		
		var newProp = (GameObject)UnityEngine.Object.Instantiate(propPrefabs[prefabIndex],
													trackManager.GetVectorFromString(attributes[0], attributes[1], attributes[2]),
													trackManager.GetQuaternionFromString(attributes[3],attributes[4],attributes[5], attributes[6]));

		// Scale comes from indices 7 to 9; whatever follows at index 10 is not read for props.
		newProp.transform.localScale = trackManager.GetVectorFromString(attributes[7], attributes[8], attributes[9]);
		newProp.transform.parent = newParent.transform;
	}
	
	/// <summary>
	/// Writes into the same slot LoadTrack reads from. An empty result only logs an error and
	/// leaves the stored data unchanged. Checkpoint poles carry no prop tag, so they are not saved
	/// and are rebuilt on load.
	/// </summary>
	public virtual void SaveTrack(int cup, int track)
	{
		string data = string.Empty;

		foreach (string type in propsTags)
			data += ProcessSubObj(type);
		
		if (data.Length == 0)
			Debug.LogError("Trackdata is empty!");
		else
		{
			Debug.Log("Final Trackdata cup["+cup+"]->track["+track+"]: " + data);
			trackDatabase.cupRaces[cup].cupTracks[track].trackData = data;
		}
	}
	
	/// <summary>
	/// Same as SaveTrack, but targets the sprint list that LoadSprintTrack reads.
	/// </summary>
	public virtual void SaveSprintTrack(int cup, int track)
	{
		string data = string.Empty;
		
		foreach (string type in propsTags)
			data += ProcessSubObj(type);
		
		if (data.Length == 0)
			Debug.LogError("Trackdata is empty!");
		else
		{
			Debug.Log("Final Sprint Trackdata cup["+cup+"]->track["+track+"]: " + data);
			trackDatabase.sprintTracks[cup].cupTracks[track].trackData = data;
		}
	}
	
	/// <summary>
	/// The freedrive, credits and foxhound savers follow the same pattern, each into its single
	/// database field.
	/// </summary>
	public virtual void SaveFreedrive()
	{
		string data = string.Empty;
		
		foreach (string type in propsTags)
			data += ProcessSubObj(type);
		
		if (data.Length == 0)
			Debug.LogError("Trackdata is empty!");
		else
		{
			Debug.Log("Final Trackdata Freedrive: " + data);
			trackDatabase.freedriveTrack = data;
		}
	}
	
	public virtual void SaveCreditsTrack()
	{
		string data = string.Empty;
		
		foreach (string type in propsTags)
			data += ProcessSubObj(type);
		
		if (data.Length == 0)
			Debug.LogError("Trackdata is empty!");
		else
		{
			Debug.Log("Final Trackdata Credits Track: " + data);
			trackDatabase.creditsTrack = data;
		}
	}
	
	public virtual void SaveFoxhound()
	{
		string data = string.Empty;
		
		foreach (string type in propsTags)
			data += ProcessSubObj(type);
		
		if (data.Length == 0)
			Debug.LogError("Trackdata is empty!");
		else
		{
			Debug.Log("Final Trackdata Foxhound: " + data);
			trackDatabase.foxhoundTrack = data;
		}
	}
	
	/// <summary>
	/// Returns one line per object carrying the tag, or an empty string when none exist. Rotation
	/// is written as raw quaternion components x, y, z, w, the order GetQuaternionFromString
	/// expects.
	/// </summary>
	public virtual string ProcessSubObj( string type )
	{
		string data = string.Empty;
		GameObject[] gos = GameObject.FindGameObjectsWithTag(type);
			
		//Put the waypoints/spawnpoint in an array of strings and save it to the list
		foreach (GameObject go in gos)
		{
			data += type + COLON;

			data += go.transform.position.x + VALUE_SEP;
			data += go.transform.position.y + VALUE_SEP;
			data += go.transform.position.z + VALUE_SEP;
			data += go.transform.rotation.x + VALUE_SEP;
			data += go.transform.rotation.y + VALUE_SEP;
			data += go.transform.rotation.z + VALUE_SEP;
			data += go.transform.rotation.w + VALUE_SEP;
			data += go.transform.localScale.x + VALUE_SEP;
			data += go.transform.localScale.y + VALUE_SEP;
			data += go.transform.localScale.z + VALUE_SEP;
			// Swaps decimal commas, which some cultures produce when floats are concatenated, for
			// dots. It runs over the whole string built so far.
			data = data.Replace(",", ".");
				
			if (type == "Waypoint")
			{
				var waypoint = (Waypoint)go.GetComponent(typeof(Waypoint));
				data += waypoint.GetData();
			}
			else if (type == "Spawnpoint")
			{
				// Z distance, then X distance, each followed by the separator, so loading finds
				// them at indices 10 and 11.
				data += Spawnpoint.GetInstance().GetZDistance() + VALUE_SEP + Spawnpoint.GetInstance().GetXDistance() + VALUE_SEP;
			}

			data += LINE_SEP;
		}
		
		return data;
	}
	
	public virtual void AutoSetupWaypointPoles()
	{
		var waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		// This stays the zero vector and serves only as the spawn position; every pole is moved
		// right after it is instantiated.
		var positionX90Right = new Vector3();
		
		foreach (GameObject waypoint in waypoints)
		{		
			var waypointObj = (Waypoint)waypoint.GetComponent(typeof(Waypoint));
			
			if (waypointObj.isCheckpoint)
			{
				//setup the main pole parent
				var pole = new GameObject(waypoint.name + " Root");
				pole.transform.position = waypoint.transform.position;
				// The tag lets PurgeTrack find and remove the whole pole group.
				pole.tag = "Checkpoint Pole";

				//right bottom pole
				var offsetY = 0.07f;
				GameObject pole0;
				if (persistenceManager.poleCollision)
					pole0 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[0], positionX90Right, waypoint.transform.rotation);
				else
					pole0 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[7], positionX90Right, waypoint.transform.rotation);

				pole0.name = "Pole Right";
				// TransformPoint includes the waypoint's scale, so the side poles sit at its left
				// and right edges. With a localScale.x of 10 they land 5 units from its centre
				// along its right axis.
				pole0.transform.position = waypoint.transform.TransformPoint(new Vector3( 0.50f, offsetY, 0.00f));
				pole0.transform.rotation = waypoint.transform.rotation;
				pole0.transform.parent = pole.transform;
				
				//left bottom pole
				GameObject pole1;
				if (persistenceManager.poleCollision)
					pole1 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[0], positionX90Right, waypoint.transform.rotation);
				else
					pole1 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[7], positionX90Right, waypoint.transform.rotation);
					
				pole1.name = "Pole Left";
				pole1.transform.position = waypoint.transform.TransformPoint(new Vector3(-0.50f, offsetY, 0.00f));
				pole1.transform.rotation = waypoint.transform.rotation;
				pole1.transform.parent = pole.transform;
				
				//middle pole
				var pole2 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[1], positionX90Right, waypoint.transform.rotation);
				var helperDistance2 = 0.2f;
				// Unlike the side poles, the middle bar is raised in world space by half the
				// waypoint's height plus 0.2, so a height of 4 gives 2.2 units. It is also made 8%
				// wider than the waypoint, so 10 becomes 10.8.
				pole2.transform.position = waypoint.transform.position + new Vector3(0, waypoint.transform.localScale.y / 2 + helperDistance2, 0);
				pole2.transform.rotation = waypoint.transform.rotation;
				var pole2Scale = pole2.transform.localScale;
				pole2Scale.x = waypoint.transform.localScale.x * 1.08f;
				pole2.transform.localScale = pole2Scale;

				pole2.transform.parent = pole.transform;
				
				//top pole
				GameObject pole3;
				
				// Start takes precedence when a waypoint is flagged as both start and finish.
				if (waypointObj.startWaypoint)
					pole3 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[2], positionX90Right, waypoint.transform.rotation);
				else if (waypointObj.finishWaypoint)
					pole3 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[6], positionX90Right, waypoint.transform.rotation);
				else
					pole3 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[3], positionX90Right, waypoint.transform.rotation);

				pole3.transform.position = pole2.transform.position;
				pole3.transform.rotation = waypoint.transform.rotation;
				pole3.transform.parent = pole.transform;
				
				//Speedlimiter (far left)
				var offsetY2 = 0.28f;
				var pole4 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[4], positionX90Right, waypoint.transform.rotation);
				// Speed limiters are offset in the side pole's own local space, outward and up
				// from it.
				pole4.transform.position = pole1.transform.TransformPoint(new Vector3(-0.15f, offsetY2, 0.00f));
				pole4.transform.rotation = waypoint.transform.rotation;
				pole4.transform.parent = pole.transform;	

				//Speedlimiter (far right)
				var pole5 = (GameObject)UnityEngine.Object.Instantiate(polePrefabs[5], positionX90Right, waypoint.transform.rotation);
				pole5.transform.position = pole0.transform.TransformPoint(new Vector3(0.15f, offsetY2, 0.00f));
				pole5.transform.rotation = waypoint.transform.rotation;
				pole5.transform.parent = pole.transform;
				
				// Added only after all six pieces are children of the root.
				pole.AddComponent(typeof(CombineChildren));
			}
		}
	}
	
	/// <summary>
	/// Rebuilds two chains, each walking upward by waypointNumber from the start waypoint:
	/// nextWaypoint through all waypoints and nextCheckpoint through checkpoints only.
	/// </summary>
	public virtual void AutoSetupWaypoints() {
		Waypoint start = null;
		int number = 0;
		
		var waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		
		//Clear out the old waypoints
		foreach (GameObject waypoint in waypoints)
		{
			var waypointObj = (Waypoint)waypoint.GetComponent(typeof(Waypoint));
			waypointObj.nextCheckpoint = null;
			waypointObj.nextWaypoint = null;
		}

		//Find the start an store it in current
		foreach (GameObject waypoint in waypoints)
		{
			var current = (Waypoint)waypoint.GetComponent(typeof(Waypoint));
			
			// If more than one waypoint is flagged as start, the last one found is used.
			if (current.startWaypoint)
			{
				start = current;
				number = current.waypointNumber;
			}
		}
		
		//Get next waypoints
		var currentWaypoint = start;
		currentWaypoint.name = "Waypoint 0 - Start";
		
		//Set colors
		currentWaypoint.gameObject.renderer.material = materials[2];
		
		//Create the rest of the waypoints and set attributes
		int otherGuard = 0;
		// Example: numbers 0 (start), 3 and 7 give 0 -> 3 -> 7, and waypoints numbered below the
		// start's number are never reached. Each step rescans all waypoints.
		var next = GetNextWaypoint(number);
		// otherGuard caps each chain at 100 links after the start.
		while (null != next && otherGuard < 100)
		{
			number = next.waypointNumber;
			// The name reflects the position in the chain, not waypointNumber; setting a
			// component's name renames its GameObject.
			next.name = "Waypoint " + (otherGuard+1);
			currentWaypoint.nextWaypoint = next;
			
			//Set colors
			if ( next.isCheckpoint && !next.finishWaypoint )
				next.gameObject.renderer.material = materials[1];
			else if ( next.isCheckpoint && next.finishWaypoint )
				next.gameObject.renderer.material = materials[4];
			else
				next.gameObject.renderer.material = materials[0];

			otherGuard++;
			
			//Move to next
			currentWaypoint = next;
			next = GetNextWaypoint(number);
		}
		// Closes the loop back to start unless the last waypoint is a finish, whose nextWaypoint
		// then stays null.
		if (!currentWaypoint.finishWaypoint)
			currentWaypoint.nextWaypoint = start;

		//Get next checkpoints
		currentWaypoint = start;
		number = start.waypointNumber;
		otherGuard = 0;
		
		// The start heads the checkpoint chain whether or not it is itself a checkpoint.
		var nextCheckpoint = GetNextCheckpoint(number);
		while (null != nextCheckpoint && otherGuard < 100)
		{
			number = nextCheckpoint.waypointNumber;
			currentWaypoint.nextCheckpoint = nextCheckpoint;
			otherGuard++;
			
			//Move to next
			currentWaypoint = nextCheckpoint;
			nextCheckpoint = GetNextCheckpoint(number);
		}
		// Unlike the waypoint chain, the last checkpoint always links back to start, finish or
		// not.
		currentWaypoint.nextCheckpoint = start;
	}

	public virtual Waypoint GetNextCheckpoint(int number)
	{
		// Keeps the checkpoint with the smallest waypointNumber strictly above number, or returns
		// null. Numbers at or above 99999 are never returned, and on equal numbers the first one
		// found is kept.
		var nextNumber = 99999;		// a large number to fing the smallest number > the passed number
		Waypoint nextOne = null;
		var found = false;
		var waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
			
 		//Find next checkpoint
		foreach (GameObject waypoint in waypoints)
		{
			var current = (Waypoint)waypoint.GetComponent(typeof(Waypoint));
			if (current.isCheckpoint && current.waypointNumber < nextNumber && current.waypointNumber > number)
			{
				nextNumber = current.waypointNumber;
				nextOne = current;
				found = true;
			}
		}
		
		return (found) ? nextOne : null;
	}

	/// <summary>
	/// Same search as GetNextCheckpoint without the checkpoint filter.
	/// </summary>
	public virtual Waypoint GetNextWaypoint(int number)
	{
		var nextNumber = 99999;
		Waypoint nextOne = null;
		var found = false;
		var waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		
		//Find next Waypoint
		foreach (GameObject waypoint in waypoints)
		{
			var current = (Waypoint)waypoint.GetComponent(typeof(Waypoint));
			if (current.waypointNumber < nextNumber && current.waypointNumber > number)
			{
				nextNumber = current.waypointNumber;
				nextOne = current;
				found = true;
			}
		}
		
		return (found) ? nextOne : null;
	}
	
	public virtual TrackDatabase GetTrackDatabase()
	{
		return trackDatabase;
	}
	
	/// <summary>
	/// Application.isEditor is also true in play mode inside the editor, so objects are removed at
	/// once there. In a built player, Destroy defers removal until the end of the frame.
	/// </summary>
	public virtual void SmartDestroy(GameObject p)
	{
		if (Application.isEditor)
			DestroyImmediate(p);
		else
			Destroy(p);
	}
	
	/// <summary>
	/// Shifts every object carrying a prop tag, including the spawnpoint and waypoints; checkpoint
	/// poles are tagged differently and stay where they are.
	/// </summary>
	public virtual void MoveTrackItemsByOffset(Vector3 offset)
	{
		//Process all objects that need to be moved
		foreach (string tag in propsTags)
		{
			GameObject[] gos = GameObject.FindGameObjectsWithTag(tag);
			foreach (GameObject go in gos)
				go.transform.position = go.transform.position + offset;
		}
	}
	
	/// <summary>
	/// Components are used exactly as stored, without normalizing.
	/// </summary>
	private Quaternion GetQuaternionFromString( string x, string y, string z, string w )	{
		return new Quaternion( Common.ParseFloat(x), Common.ParseFloat(y), Common.ParseFloat(z), Common.ParseFloat(w) );
	}
	
	private Vector3 GetVectorFromString(string x, string y, string z)
	{
		return new Vector3( Common.ParseFloat(x), Common.ParseFloat(y), Common.ParseFloat(z) );
	}
	
	/// <summary>
	/// Expects every bestLapTime and bestRaceTime array to hold at least DIFFICULTY_SIZE entries;
	/// unlock and win flags are left as they are.
	/// </summary>
	public virtual void ZeroOutBesttimes()
	{
		var i = 0;
		for ( ; i < GetTrackDatabase().cupRaces.Length; i++) 
		{
			var j = 0;
			for ( ; j < GetTrackDatabase().cupRaces[i].cupTracks.Length; j++) 
			{
				var k = 0;
				for ( ; k < Common.DIFFICULTY_SIZE; k++) 
				{
					GetTrackDatabase().cupRaces[i].cupTracks[j].bestLapTime[k] = 0;
					GetTrackDatabase().cupRaces[i].cupTracks[j].bestRaceTime[k] = 0;
				}
			}
		}
		
		for ( i = 0; i < GetTrackDatabase().sprintTracks.Length; i++) 
		{
			var j = 0;
			for ( ; j < GetTrackDatabase().sprintTracks[i].cupTracks.Length; j++) 
			{
				var k = 0;
				for ( ; k < Common.DIFFICULTY_SIZE; k++) 
				{
					GetTrackDatabase().sprintTracks[i].cupTracks[j].bestLapTime[k] = 0;
					GetTrackDatabase().sprintTracks[i].cupTracks[j].bestRaceTime[k] = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears unlock and win flags and best times for every track and difficulty. It then unlocks
	/// the first cup and its first track at difficulty 0 in both lists, which requires at least one
	/// entry in each.
	/// </summary>
	public virtual void ResetArchivements()
	{
		// clear besttimes
		var i = 0;
		for ( ; i < GetTrackDatabase().cupRaces.Length; i++)
		{
			var j = 0;
			for ( ; j < Common.DIFFICULTY_SIZE; j++)
				GetTrackDatabase().cupRaces[i].unlocked[j] = false;
			
			var k = 0;
			for ( ; k < GetTrackDatabase().cupRaces[i].cupTracks.Length; k++)
			{
				j = 0;
				for ( ; j < Common.DIFFICULTY_SIZE; j++)
				{
					GetTrackDatabase().cupRaces[i].cupTracks[k].won[j] = false;
					GetTrackDatabase().cupRaces[i].cupTracks[k].unlocked[j] = false;
					GetTrackDatabase().cupRaces[i].cupTracks[k].bestLapTime[j] = 0;
					GetTrackDatabase().cupRaces[i].cupTracks[k].bestRaceTime[j] = 0;
				}
			}
		}
		
		for ( i = 0; i < GetTrackDatabase().sprintTracks.Length; i++)
		{
			var j = 0;
			for ( ; j < Common.DIFFICULTY_SIZE; j++)
				GetTrackDatabase().sprintTracks[i].unlocked[j] = false;
			
			var k = 0;
			for ( ; k < GetTrackDatabase().sprintTracks[i].cupTracks.Length; k++)
			{
				j = 0;
				for ( ; j < Common.DIFFICULTY_SIZE; j++)
				{
					GetTrackDatabase().sprintTracks[i].cupTracks[k].won[j] = false;
					GetTrackDatabase().sprintTracks[i].cupTracks[k].unlocked[j] = false;
					GetTrackDatabase().sprintTracks[i].cupTracks[k].bestLapTime[j] = 0;
					GetTrackDatabase().sprintTracks[i].cupTracks[k].bestRaceTime[j] = 0;
				}
			}
		}
		
		// unlock starters, else the user cant play again
		GetTrackDatabase().cupRaces[0].unlocked[0] = true;
		GetTrackDatabase().cupRaces[0].cupTracks[0].unlocked[0] = true;
		
		GetTrackDatabase().sprintTracks[0].unlocked[0] = true;
		GetTrackDatabase().sprintTracks[0].cupTracks[0].unlocked[0] = true;
		
		PersistenceManager.GetInstance().ResetArchivements();
	}

	/// <summary>
	/// Finds the TrackManager on first use and caches it. If none exists, it logs, returns null,
	/// and searches again on the next call.
	/// </summary>
	public static TrackManager GetInstance()
	{
		if (null == instance)
		{
			instance = (TrackManager) UnityEngine.Object.FindObjectOfType(typeof(TrackManager));
			if (null == instance)
				Debug.Log("Could not locate a TrackManager object. You have to have exactly one instance in the scene.");
		}
		return instance;
	}
	
	public virtual void OnApplicationQuit() {
		instance = null;
	}
}
