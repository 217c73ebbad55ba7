/*
 * Each frame, copies the target's world position to this object. When faceForward is set, it also
 * copies the target's forward direction.
 */
using UnityEngine;
 
[System.Serializable]
public class FollowTransform : MonoBehaviour {
 
    public  Transform       targetTransform;
    public  bool            faceForward;

    private Transform       thisTransform;

    public FollowTransform() {
    }

    public  void  Start () {
        // Caches the transform once so Update does not fetch it every frame.
        thisTransform = transform;
    }
 
	public  void  Update () {
	    thisTransform.position = targetTransform.position;
		if( faceForward ) thisTransform.forward = targetTransform.forward;
	}
}
