/*
 * Slides this object along its local x axis at 9 units per second, with no limit.
 */
using UnityEngine;

[System.Serializable]
public class SpotlightMover : MonoBehaviour {

    private     float           Speed;

	public SpotlightMover() {
		Speed = 9;
	}
	
	public  void  Update () {
		Vector3 newPosition = transform.localPosition;
		newPosition.x += Time.deltaTime * Speed;
		transform.localPosition = newPosition;
	}
}
