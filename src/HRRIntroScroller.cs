/*
 * Scrolls a banner leftward from x 290 and wraps it back to 290 once it passes x -230. Whenever it
 * becomes visible, it restarts at the right edge.
 */
using UnityEngine;

public class HRRIntroScroller 
	: MonoBehaviour
{

	private Transform myTransform;
	private float scrollFactor = 23;

	public SpriteText scrollText;

	private float rightX = 290;
	
	private float leftX = -230;

	void Awake () {
		myTransform = transform;
	}

	void OnBecameVisible() {
		print("OnBecameVisible");
		myTransform.localPosition = new Vector3(rightX, myTransform.localPosition.y, myTransform.localPosition.z);
	}
	
	void OnBecameInvisible() {
		print("OnBecameInvisible");
	}
	
	void Update() {
		
		// At 23 units per second, one pass over the 520 units from 290 to -230 takes about 22.6
		// seconds.
		myTransform.localPosition = myTransform.localPosition - new Vector3(Time.deltaTime * scrollFactor, 0, 0);
		
		if( myTransform.localPosition.x < leftX ) {	
			myTransform.localPosition = new Vector3(rightX, myTransform.localPosition.y , myTransform.localPosition.z);
		} 
	}
}
