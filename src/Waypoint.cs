/*
 * Describes one waypoint of a track: links to the next waypoint and checkpoint, a speed limit, a
 * drive-through span, and flags for start, finish, checkpoint and spawning. In the editor it draws
 * two lanes of spheres to the next waypoint, plus markers for the drive-through span. GetData
 * turns the settings into one '#'-separated string of key:value tokens. SetData stores such a
 * string, and ProcessData must then be called to apply it. ProcessData keeps the link names only
 * in private fields and leaves the link references unchanged.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class Waypoint : MonoBehaviour
{
	public bool startWaypoint = false;
	public bool finishWaypoint = false;
	public Waypoint nextWaypoint = null;
	public Waypoint nextCheckpoint = null;
	public float speedLimit = 0.0f;
	public bool isCheckpoint = false;
	public Material[] materials = null;
	public float distanceToNext = 0.0f;
	public int waypointNumber = -1;
	/// <summary>
	/// The half-width of the span on each side of driveThroughCenter, in units of the object's X
	/// scale.
	/// </summary>
	public float driveThroughWidth = 0.45f;
	public float driveThroughCenter = 0.0f;
	private string exportData = string.Empty;
	private string tmpNextWaypoint = string.Empty;
	private string tmpNextCheckpoint = string.Empty;
	public Vector3 lathOffset;
	public bool isAllowedAsSpawnpoint = true;

	public virtual void OnDrawGizmos()
	{
		// Unity's object truth test also treats a destroyed target as missing. Without a next
		// waypoint nothing is drawn, not even the checkpoint line.
		if (!this.nextWaypoint)
			return;
		float offset = -0.5f;
		int index = 0;
		while (index < 2)
		{
			Gizmos.color = Color.cyan;
			var from = this.transform.TransformPoint(new Vector3(offset, -0.5f, 0.0f));
			Gizmos.DrawSphere(from, 0.3f);
			var to = this.nextWaypoint.transform.TransformPoint(new Vector3(offset, -0.5f, 0.0f));

			Gizmos.DrawSphere(to, 0.3f);
			float distance = Vector3.Distance(from, to);
			// Spheres are placed roughly every 9 units. At a distance of 30 there are 3, spaced
			// 7.5 apart, and under 9 there are none.
			int segments = (int)(distance / 9.0f);
			Vector3 direction = Vector3.Normalize(to - from);
			Gizmos.color = Color.yellow;
			for (int i = 0; i < segments; ++i)
			{
				Gizmos.DrawSphere(from + direction * ((i + 1) * (distance / (segments + 1))), 0.3f);
			}
			offset = offset + 1;
			++index;
		}
		Gizmos.color = Color.cyan;
		// TransformDirection ignores scale, so offsets are multiplied by localScale.x by hand.
		// With X scale 10, center 0 and width 0.45, the edge markers sit 4.5 units to either side
		// along the local X axis.
		Gizmos.DrawCube(this.transform.position + this.transform.TransformDirection(new Vector3(this.transform.localScale.x * this.driveThroughCenter, 0.0f, 0.0f)), new Vector3(0.04f, this.transform.localScale.y, 0.04f));
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(this.transform.position + this.transform.TransformDirection(new Vector3(this.driveThroughCenter * this.transform.localScale.x - this.driveThroughWidth * this.transform.localScale.x, 0.0f, 0.0f)), new Vector3(0.04f, this.transform.localScale.y, 0.04f));
		Gizmos.DrawCube(this.transform.position + this.transform.TransformDirection(new Vector3(this.driveThroughCenter * this.transform.localScale.x + this.driveThroughWidth * this.transform.localScale.x, 0.0f, 0.0f)), new Vector3(0.04f, this.transform.localScale.y, 0.04f));
		Gizmos.color = Color.green;

		Gizmos.DrawLine(transform.position - new Vector3(0, 0.5f, 0), this.nextWaypoint.transform.position - new Vector3(0, 0.5f, 0));
		Gizmos.DrawSphere(transform.position - new Vector3(0, 0.5f, 0), 0.3f);
		if (null != this.nextCheckpoint)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position + new Vector3(0, 0.5f, 0), this.nextCheckpoint.transform.position + new Vector3(0, 0.5f, 0));
			Gizmos.DrawSphere(transform.position + new Vector3(0, 0.5f, 0), 0.3f);
		}
	}

	public virtual string GetData()
	{
		this.CreateData();
		return this.exportData;
	}

	public virtual void SetData(string data)
	{
		// Clearing the link names stops old ones from surviving when the new data lacks those
		// tokens.
		this.tmpNextWaypoint = string.Empty;
		this.tmpNextCheckpoint = string.Empty;
		this.exportData = data;
	}

	public virtual void ProcessData()
	{
		// Spawning defaults to allowed. Only a SpawningAllowed value starting with "false", in any
		// letter case, turns it off.
		this.isAllowedAsSpawnpoint = true;
		// Names must not contain '#', since every '#' starts a new token.
		string[] tokens = this.exportData.Split("#"[0]);
		foreach (string token in tokens)
		{
			if (token.StartsWith("name:"))
			{
				// Each Substring start equals its key's length, for example 5 for "name:".
				// Renaming a key means changing both numbers.
				this.name = token.Substring(5, token.Length - 5);
			}
			else if (token.StartsWith("startWaypoint:"))
			{
				this.startWaypoint = false;
				string value = token.Substring(14, token.Length - 14);
				if ("True" == value)
				{
					this.startWaypoint = true;
				}
			}
			else if (token.StartsWith("finishWaypoint:"))
			{
				string value = token.Substring(15, token.Length - 15);
				this.finishWaypoint = false;
				if ("True" == value)
				{
					// A true finish flag clears startWaypoint, so a waypoint marked as both ends
					// up finish only. This depends on the finishWaypoint token coming after
					// startWaypoint, which is the order CreateData writes them in.
					this.startWaypoint = false;
					this.finishWaypoint = true;
				}
			}
			else if (token.StartsWith("nextWaypoint:"))
			{
				this.tmpNextWaypoint = token.Substring(13, token.Length - 13);
			}
			else if (token.StartsWith("nextCheckpoint:"))
			{
				this.tmpNextCheckpoint = token.Substring(15, token.Length - 15);
			}
			else if (token.StartsWith("speedLimit:"))
			{
				string value = token.Substring(11, token.Length - 11);
				// Commas become dots before an invariant parse, which matches the dots CreateData
				// writes. So "12,5" and "12.5" both read as 12.5.
				this.speedLimit = float.Parse(value.Replace(",", "."), CultureInfo.InvariantCulture);
			}
			else if (token.StartsWith("isCheckpoint:"))
			{
				this.isCheckpoint = false;
				string value = token.Substring(13, token.Length - 13);
				if ("True" == value)
				{
					this.isCheckpoint = true;
					// A false value leaves the current material in place.
					this.renderer.material = materials[1];
				}
			}
			else if (token.StartsWith("distanceToNext:"))
			{
				string value = token.Substring(15, token.Length - 15);
				this.distanceToNext = float.Parse(value.Replace(",", "."), CultureInfo.InvariantCulture);
			}
			else if (token.StartsWith("waypointNumber:"))
			{
				string value = token.Substring(15, token.Length - 15);
				this.waypointNumber = int.Parse(value);
			}
			else if (token.StartsWith("driveThroughWidth:"))
			{
				string value = token.Substring(18, token.Length - 18);
				this.driveThroughWidth = float.Parse(value.Replace(",", "."), CultureInfo.InvariantCulture);
			}
			else if (token.StartsWith("driveThroughCenter:"))
			{
				string value = token.Substring(19, token.Length - 19);
				this.driveThroughCenter = float.Parse(value.Replace(",", "."), CultureInfo.InvariantCulture);
			}
			else if (token.StartsWith("SpawningAllowed:"))
			{
				string value = token.Substring(16, token.Length - 16);
				if (value.ToLower().StartsWith("false"))
					this.isAllowedAsSpawnpoint = false;

			}
		}
	}

	public virtual void CreateData()
	{
		string divider = "#";
		// Produces text such as name:WP1#startWaypoint:True#...#SpawningAllowed:True. Bools print
		// as True or False, which ProcessData compares exactly.
		this.exportData = "name:" + this.name + divider;
		this.exportData = this.exportData + "startWaypoint:" + this.startWaypoint + divider;
		this.exportData = this.exportData + "finishWaypoint:" + this.finishWaypoint + divider;

		this.exportData = this.exportData + "nextWaypoint:";
		if (this.nextWaypoint)
			this.exportData = this.exportData + this.nextWaypoint.name;
		this.exportData = this.exportData + divider;
		this.exportData = this.exportData + "nextCheckpoint:";
		if (this.nextCheckpoint)
			this.exportData = this.exportData + this.nextCheckpoint.name;
		this.exportData = this.exportData + divider;
		// Numbers print in the current culture's format. Replacing commas with dots keeps them
		// readable by ProcessData's invariant parse. The last token has no trailing divider.
		this.exportData = this.exportData + ("speedLimit:" + this.speedLimit + divider).Replace(",", ".");
		this.exportData = this.exportData + "isCheckpoint:" + this.isCheckpoint + divider;
		this.exportData = this.exportData + ("distanceToNext:" + this.distanceToNext + divider).Replace(",", ".");
		this.exportData = this.exportData + "waypointNumber:" + this.waypointNumber + divider;
		this.exportData = this.exportData + ("driveThroughWidth:" + this.driveThroughWidth + divider).Replace(",", ".");
		this.exportData = this.exportData + ("driveThroughCenter:" + this.driveThroughCenter + divider).Replace(",", ".");
		this.exportData = this.exportData + ("SpawningAllowed:" + this.isAllowedAsSpawnpoint);
	}

	public virtual void Main()
	{
	}

}
