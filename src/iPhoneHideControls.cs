/*
 * On a device whose model name contains "iPhone", keeps the assigned on-screen controls object and
 * all its children deactivated.
 */
using UnityEngine;

[System.Serializable]
public class iPhoneHideControls : MonoBehaviour {

    public  GameObject          controlsGO;
    private bool                isiPhone;

    public iPhoneHideControls() {
    }

	public  void  Start () {
        if(SystemInfo.deviceModel.Contains("iPhone")) 
            isiPhone = true;
	}
	
	/// <summary>
	/// Runs every frame, so controls that something else reactivates are switched off again. Does
	/// nothing while controlsGO is unassigned.
	/// </summary>
	public void  Update () {

        if( isiPhone )
            if( controlsGO != null ) 
                controlsGO.SetActiveRecursively(false);
	}
}
