/*
 * Scrolls a credits text upward and wraps it back to the start height. Reset fills both the text
 * and its shadow, and End blanks them.
 */
using UnityEngine;

public class CreditsScroller : MonoBehaviour {
	
	public float scrollYStartPos = -15.0f;
	public float scrollYStartEnd = 25.0f;
	public float scrollSpeed = 1.2f;
	
	private Transform myTransform;
	
	public SpriteText scrollText;
	
	public SpriteText scrollTextShadow;
	
	public string scrollTextData;

	void Awake () {
		myTransform = transform;
	}
	
	void LateUpdate() {
		
			// The move is in world space while the wrap test reads local y; speed is in units per
			// second.
			myTransform.position = myTransform.position + new Vector3(0, Time.deltaTime * scrollSpeed, 0);
			
			if( myTransform.localPosition.y > scrollYStartEnd ) {	
				myTransform.localPosition = new Vector3(myTransform.localPosition.x, scrollYStartPos, myTransform.localPosition.z);
			}
	}
	
	public void Reset() {
		// Adding (-y + start) lands local y exactly on scrollYStartPos: from y 12 the offset is
		// -27, giving -15, and x and z stay as they are.
		myTransform.localPosition = myTransform.localPosition + new Vector3(0, (-myTransform.localPosition.y) + scrollYStartPos , 0);
		scrollText.Text = scrollTextData;
		scrollTextShadow.Text = scrollTextData;
	}
	
	public void End() {
		scrollText.Text = string.Empty;
		scrollTextShadow.Text = string.Empty;
	}
	
}
