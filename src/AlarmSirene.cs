/*
 * Spins this object about its local up axis at 290 degrees per second, independent of frame rate.
 */
using UnityEngine;

[System.Serializable]
public class AlarmSirene : MonoBehaviour {

    private bool    rotateSirene;

    public AlarmSirene() {
        rotateSirene = true;
    }
	
	public void Update () {
        if( rotateSirene )
		    transform.Rotate( Vector3.up * Time.deltaTime * 290 );
	}
}
