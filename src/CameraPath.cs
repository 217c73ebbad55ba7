/*
 * Moves the camera from a start marker toward an end marker. Start places the camera at
 * camStartPos and hides both markers' renderers.
 */
using UnityEngine;

[System.Serializable]
public class CameraPath : MonoBehaviour {

    public  Transform           camStartPos;
    public  Transform           camEndPos;
    
    public  float               camSpeed;

    public CameraPath() {
        camSpeed = 1.0f;
    }

	public  void  Start () {

        transform.position  = camStartPos.transform.position;
        transform.rotation  = camStartPos.transform.rotation;

        camStartPos.renderer.enabled = false;
        camEndPos.renderer.enabled = false;
	}
	
	public  void  Update () {
	
        // Each frame covers a deltaTime × camSpeed share of the remaining gap, so the motion eases
        // out. At 60 fps with speed 1, the camera moves about 1/60 of the remaining distance per
        // frame and approaches the end without ever landing on it exactly.
        transform.position  = Vector3.Lerp( transform.position, camEndPos.position, Time.deltaTime * camSpeed );
        transform.rotation  = Quaternion.Slerp( transform.rotation, camEndPos.rotation, Time.deltaTime * camSpeed );
	}
}
