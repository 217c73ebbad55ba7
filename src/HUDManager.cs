/*
 * Routes gameplay events to the on-screen HUD: cash and airtime notices go to three faders,
 * general text to a scrolling list, and ammo counts to the ammo display. The side panels are
 * cached at their Start positions and later spread or narrowed by AdjustHudPosition according to
 * screen shape. GetInstance finds the single scene instance lazily and caches it in a static
 * field, which OnApplicationQuit clears.
 */
using UnityEngine;

[System.Serializable]
public class HUDManager : MonoBehaviour {
	
	[System.NonSerialized]
	private static HUDManager instance;
	public MessageFader messageAirtime;
	public MessageFader messageCrashCash;
	public MessageFader messageExplosionCash;
	public MessageScrollSystem messages;
	public GameObject leftHUD;
	private Vector3 leftHUDInitialPosition;
	public GameObject rightHUD;
	private Vector3 rightHUDInitialPosition;
	public AmmoDisplayManager ammoDisplayManager;
	public GameObject playernames3DPrefab;
	public GameObject tapJoyFreeCoins;

 	public virtual GameObject GetNewPlayername3D ()
 	{
		// The copy is created at (0, -1000, 0) with no rotation and handed to the caller to place.
		return Instantiate(playernames3DPrefab, new Vector3(0, -1000, 0), Quaternion.identity) as GameObject;
	}

	// Use this for initialization
	public virtual void  Start (){
		// AdjustHudPosition works from these baselines on every call, so offsets never stack;
		// Start must run before it.
		leftHUDInitialPosition = leftHUD.transform.localPosition;
		rightHUDInitialPosition = rightHUD.transform.localPosition;
	}


	public virtual void  ToggelTapJoyButton ( bool value  ){
		tapJoyFreeCoins.SetActiveRecursively(value);
	}


	public virtual void  SetMissilesInventory ( int value  ){
		ammoDisplayManager.SetMissiles(value);
	}


	public virtual void  SetMinesInventory ( int value  ){
		ammoDisplayManager.SetMines(value);
	}


	public virtual void  AdjustHudPosition (){
		float xOffset = 0;
		float aspectRatio = 0.0f + (float)Screen.height/Screen.width;

		// The offset is zero at a height-to-width ratio of 0.75. For example, 640x1136 gives a
		// ratio of about 0.563, so the offset is (0.75 - 0.563) * 24 ≈ 4.48: the left panel moves
		// 4.48 left and the right panel 4.48 right.
		xOffset = (0.75f - aspectRatio) * 24;

		float xL = leftHUDInitialPosition.x - xOffset;
		Vector3  tempLeftHUDVec = leftHUD.transform.localPosition;
		tempLeftHUDVec.x = xL;
		leftHUD.transform.localPosition = tempLeftHUDVec;
		
		float xR = rightHUDInitialPosition.x + xOffset;
		Vector3  tempRightHUDVec = rightHUD.transform.localPosition;
		tempRightHUDVec.x = xR;
		rightHUD.transform.localPosition = tempRightHUDVec;

		ToggelTapJoyButton(false);
	}


	public virtual void  AddAppendMessage ( string text , float displayTime  ){
		messages.SetAppendText(text, displayTime);
	}


	public virtual void  AddCrashCash ( int value  ){
		messageCrashCash.SetPriceText(value, " Crash Cash", 1.0f);
	}


	public virtual void  AddAirtimeMessage ( int cash , float airtime  ){
		// Airtime is printed with two decimals, so 2.456 becomes " for 2.46 sec. Airtime!".
		messageAirtime.SetPriceText(cash, " for " + airtime.ToString("f2") + "" + " sec. Airtime!", 1.0f);
	}


	public virtual void  SetAirtimeMessage ( string value , float displayLength  ){
		messageAirtime.SetText(value, displayLength);
	}


	public virtual void  SetCrashCashMessage ( string value , float displayLength  ){
		messageCrashCash.SetText(value, displayLength);
	}


	public virtual void  AddExplosionCash ( int value  ){
		messageExplosionCash.SetPriceText(value, " Explosion Cash", 1.0f);
	}


	public virtual void  AddCurrentMusicTrack ( string value  ){
		// Track names appear only while the race is running in game.
		if (GameManager.GetInstance().GetRaceStateInGame()) {
			messages.SetAppendText(value, 1.2f);
		}
	}

	public static HUDManager GetInstance ()
	{
		if (null == instance) {
			// When no HUDManager is in the scene, this logs and returns null, and later calls
			// search again.
			instance = (HUDManager) FindObjectOfType(typeof(HUDManager));
			if (null == instance)
				Debug.Log("Could not locate a HUDManager object. You have to have exactly one instance in the scene.");
		}
		
		return instance;
	}
	
	public virtual void  OnApplicationQuit (){
		instance = null;
	}
	public virtual void  Main (){}
}
