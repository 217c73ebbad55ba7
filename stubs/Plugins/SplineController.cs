// Stands in for the standard camera path script SplineController: Setup takes the child nodes of
// SplineRoot (in name order) and has the SplineInterpolator on the same object move this object
// through them, round and round, once every Duration seconds.
using System.Collections.Generic;
using UnityEngine;

public class SplineController : MonoBehaviour
{
	public GameObject SplineRoot;
	public float Duration = 10f;

	public void Setup()
	{
		List<Transform> nodes = new List<Transform>();
		foreach (Transform node in SplineRoot.transform)
			nodes.Add(node);
		nodes.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		SplineInterpolator interpolator = (SplineInterpolator)GetComponent(typeof(SplineInterpolator));
		interpolator.Begin(nodes, Duration);
	}
}
