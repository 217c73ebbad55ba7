// Stands in for the standard script SplineInterpolator: while enabled it moves its object along a
// closed path through the nodes it was given, Catmull-Rom through the positions and spherical
// between the rotations, a node every duration / count seconds of game time.
using System.Collections.Generic;
using UnityEngine;

public class SplineInterpolator : MonoBehaviour
{
	List<Vector3> positions = new List<Vector3>();
	List<Quaternion> rotations = new List<Quaternion>();
	float segmentTime;
	float time;

	internal void Begin(List<Transform> nodes, float duration)
	{
		positions.Clear();
		rotations.Clear();
		foreach (Transform node in nodes)
		{
			positions.Add(node.position);
			rotations.Add(node.rotation);
		}
		segmentTime = nodes.Count > 0 ? duration / nodes.Count : 0f;
		time = 0f;
		Place();
	}

	void Update()
	{
		time += Time.deltaTime;
		Place();
	}

	void Place()
	{
		int count = positions.Count;
		if (count == 0)
			return;
		if (count == 1 || segmentTime <= 0f)
		{
			transform.position = positions[0];
			transform.rotation = rotations[0];
			return;
		}
		float along = time / segmentTime;
		int i = (int)Mathf.Floor(along);
		float t = along - i;
		i %= count;
		Vector3 p0 = positions[(i + count - 1) % count];
		Vector3 p1 = positions[i];
		Vector3 p2 = positions[(i + 1) % count];
		Vector3 p3 = positions[(i + 2) % count];
		float t2 = t * t;
		float t3 = t2 * t;
		transform.position = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
		transform.rotation = Quaternion.Slerp(rotations[i], rotations[(i + 1) % count], t);
	}
}
