/*
 * Shows the current lap as "current/total" text. SetTotalLaps must be called before SetLap so the
 * clamp and the total are correct.
 */
using UnityEngine;

[System.Serializable]
public class LapsDisplayManager : MonoBehaviour {
	
	[System.NonSerialized]
	private static LapsDisplayManager instance;
	public SpriteText lapsText;
	public SpriteText lapsDigits;
	private int totalLaps;

	public virtual void  SetLap ( int value  ){
		//clamp value
		if (value > totalLaps)
			value = totalLaps;
		// The lap is kept within 1..totalLaps: with 3 laps, 5 shows "3/3" and 0 shows "1/3". While
		// totalLaps is still 0, any value ends up as "1/0".
		if (value < 1)
			 value = 1;
			
		lapsDigits.Text = value.ToString() + "/" + totalLaps;
		lapsDigits.UpdateMesh();
	}


	public virtual void  SetTotalLaps ( int value  ){
		totalLaps = value;
	}


	public virtual void  ToggleDisplay ( bool value  ){
		lapsDigits.gameObject.active = value;			
		lapsText.gameObject.active = value;			
	}

	public static LapsDisplayManager GetInstance ()
	{
		if (null == instance) {
			instance = (LapsDisplayManager) FindObjectOfType(typeof(LapsDisplayManager));
			if (null == instance)
				Debug.Log("Could not locate a LapsDisplayManager object. You have to have exactly one instance in the scene.");
		}
		
		return instance;
	}
	
	public virtual void  OnApplicationQuit (){
		instance = null;
	}
	public virtual void  Main (){}
}
