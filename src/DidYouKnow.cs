/*
 * Puts a fixed hint on a label once two seconds have passed since Start.
 */
using UnityEngine;

public class DidYouKnow : MonoBehaviour {
	
	public SpriteText text;

	public float startTime;
	
	void Start () {
		startTime = Time.time + 2;
	}
	
	void Update () {
		if( Time.time > startTime ) {
			text.Text = "Did you know you can change\nthe car amount in Options->Game?";
		}
	}
}
