/*
 * Shows a lap time as six single-character sprites and shows or hides them together with the
 * current-lap label. GetInstance finds the single scene instance and caches it in a static field.
 */
using UnityEngine;

[System.Serializable]
public class LapTimeManager : MonoBehaviour {
	
	[System.NonSerialized]
	private static LapTimeManager instance;
	public GameObject currentLapText;
	public SpriteText[] digits;
	private int checkCounter;
	private string tempText = string.Empty;
	private int i;
	private int secondsLength;
	public Transform digitsTransform;
	public float leftXPos;
	public float leftXPosStep1 = -0.6f;
	public float leftXPosStep2 = -1.2f;

	public virtual void  SetTimeText ( string value  ){
		// Needs value to have at least six characters and digits to have at least six entries.
		// Character i goes to sprite i, so "012345" puts '0' in the first slot.
		for (i = 0; i < 6; i++)
			digits[i].Text = value[i].ToString();

		Vector3 temp = digitsTransform.localPosition;
		// The digit group's horizontal offset is reset to 0 on every update.
		temp.x = 0;
		digitsTransform.localPosition = temp;
	}


	public virtual void  ToggleDisplay ( bool value  ){
		for (i = 0; i < digits.Length; i++)
			digits[i].gameObject.SetActiveRecursively(value);
			
		currentLapText.gameObject.SetActiveRecursively(value);
	}

	public static LapTimeManager GetInstance ()
	{
		if (null == instance) {
			instance = (LapTimeManager) FindObjectOfType(typeof(LapTimeManager));
			if (null == instance)
				Debug.Log("Could not locate a LapTimeManager object. You have to have exactly one instance in the scene.");
		}
		
		return instance;
	}
	
	public virtual void  OnApplicationQuit (){
		instance = null;
	}
	public virtual void  Main (){}
}
