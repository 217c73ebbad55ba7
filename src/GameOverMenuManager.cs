/*
 * Runs the end-of-race results panel: it fills label and amount text pairs for each earnings
 * category and slides the result lines in from the left. Start records each line's layout position
 * and parks it 160 units to the left. TweenInLines then moves the lines back two at a time, with a
 * sound for each pair. HurryUpTweenInLines cuts that sequence short through the shared
 * movingAllowed flag. GetInstance finds the single scene instance and caches it in a static field
 * until the application quits.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameOverMenuManager : MonoBehaviour
{
	[System.NonSerialized]
	private static GameOverMenuManager instance; 
	
	public SpriteText headline;
	public SpriteText[] placeCash;
	public SpriteText[] crashCash;
	public SpriteText[] bestLapCash;
	public SpriteText[] bestRaceCash;
	public SpriteText[] airtimeCash;
	public SpriteText[] explosionCash;
	public SpriteText[] totalCash;
	public SpriteText unlockLine;
	public GameObject[] moveObjects;
	/// <summary>
	/// Layout positions recorded in Start, index-aligned with moveObjects; null until Start has
	/// run.
	/// </summary>
	private Vector3[] savedPositions;
	/// <summary>
	/// Checked by the TweenInLines coroutine before each pair; HurryUpTweenInLines clears it to
	/// stop that loop.
	/// </summary>
	public bool movingAllowed = true;
	
	// Use this for initialization
	public virtual void Start ()
	{	
		savedPositions = new Vector3[moveObjects.Length];
		for (int i = 0; i < savedPositions.Length; i++)
		{
			savedPositions[i] = moveObjects[i].transform.localPosition;
			
			Vector3 newPosition = moveObjects[i].transform.localPosition;
			// For example, a line at x = 200 is parked at x = 40 until it is tweened in.
			newPosition.x = moveObjects[i].transform.localPosition.x - 160.0f;
			moveObjects[i].transform.localPosition = newPosition;
		}	
	}
	
	public virtual void HurryUpTweenInLines ()
	{	
		// TweenInLines only sees this at the top of its pair loop, so it stops before the next
		// pair; pairs already started are not touched here.
		movingAllowed = false;
		
		for (int i = 0; i < savedPositions.Length; i++)
		{
			moveObjects[i].renderer.enabled = false;
		}	
	}
	
	/// <summary>
	/// moveObjects is read in pairs (i, i + 1), so it needs an even length. With 6 lines there are
	/// 3 pairs, started at 1.5 s, 2.4 s and 3.3 s, and the whip plays 0.5 s after the last whoosh.
	/// </summary>
	public virtual IEnumerator TweenInLines ()
	{
		// Resets the flag, so a HurryUpTweenInLines call made before this coroutine starts has no
		// effect on it.
		movingAllowed = true;
		
		for (int i = 0; i < savedPositions.Length; i++)
		{
			moveObjects[i].renderer.enabled = true;
		}
			
		// set up for tween in
		for (int i = 0; i < savedPositions.Length; i++)
		{
			moveObjects[i].transform.localPosition = savedPositions[i];
			
			Vector3 newPosition = moveObjects[i].transform.localPosition;
			// This uses a 120-unit offset rather than the 160 from Start, so a line at saved x =
			// 200 starts this tween from x = 80.
			newPosition.x = moveObjects[i].transform.localPosition.x - 120.0f;
			moveObjects[i].transform.localPosition = newPosition;
		}	
		
		yield return new WaitForSeconds(1.5f);
		
		for (int i = 0; i < savedPositions.Length; i += 2)
		{
			if(!movingAllowed)
				yield break;
				
			AnimatePosition.Do(moveObjects[i], EZAnimation.ANIM_MODE.To, savedPositions[i], EZAnimation.quarticInOut, 2.0f, 0.0f, null, null);
			AnimatePosition.Do(moveObjects[i + 1], EZAnimation.ANIM_MODE.To, savedPositions[i + 1], EZAnimation.quarticInOut, 2.0f, 0.0f, null, null);
			yield return new WaitForSeconds(0.9f);
			SoundManager.GetInstance().PlaySound((int)Sounds.Wooosh);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		SoundManager.GetInstance().PlaySound((int)Sounds.Whip);
	}
	
	public virtual void SetHeadline (String value)
	{
		headline.Text = value;
		headline.UpdateMesh();
	}
	
	public virtual void SetUnlockLine (String value)
	{
		unlockLine.Text = value;
		unlockLine.UpdateMesh();
	}
	
	public virtual void SetPlaceTextAndCash (String text, int cash)
	{
		placeCash[0].Text = text;
		// In each pair array, element 0 holds the label and element 1 holds the formatted amount.
		placeCash[1].Text = Common.FormatPrice(cash);
		placeCash[0].UpdateMesh();
		placeCash[1].UpdateMesh();
	}
	
	public virtual void SetCrashCash (int cash)
	{
		crashCash[0].Text = "Crash Cash:";
		crashCash[1].Text = Common.FormatPrice(cash);
		crashCash[0].UpdateMesh();
		crashCash[1].UpdateMesh();
	}
	
	public virtual void SetAirtimeCash (int cash, String time)
	{
		airtimeCash[0].Text = time + " sec. Airtime:";
		airtimeCash[1].Text = Common.FormatPrice(cash);
		airtimeCash[0].UpdateMesh();
		airtimeCash[1].UpdateMesh();
	}
	
	public virtual void SetExplosionCash (int cash)
	{
		explosionCash[0].Text = "Explosion Cash:";
		explosionCash[1].Text = Common.FormatPrice(cash);
		explosionCash[0].UpdateMesh();
		explosionCash[1].UpdateMesh();
	}
	
	public virtual void SetBestLapCash (int amount, int cash)
	{
		// The leading empty string turns the int into text, so amount 3 gives "3x Best Lap Time:".
		bestLapCash[0].Text = "" + amount + "x Best Lap Time:";
		bestLapCash[1].Text = Common.FormatPrice(cash);
		bestLapCash[0].UpdateMesh();
		bestLapCash[1].UpdateMesh();
	}	
	
	public virtual void SetRaceLapCash (String text, int cash)
	{
		bestRaceCash[0].Text = text;
		bestRaceCash[1].Text = Common.FormatPrice(cash);
		bestRaceCash[0].UpdateMesh();
		bestRaceCash[1].UpdateMesh();
	}	
	
	public virtual void SetTotalCashWon (long cash)
	{
		totalCash[0].Text = "Total Cash Won:";
		totalCash[1].Text = Common.FormatPrice(cash);
		totalCash[0].UpdateMesh();
		totalCash[1].UpdateMesh();
	}
	
	public static GameOverMenuManager GetInstance() 
	{
		if(null == instance)
	    {
	        // Only searched for while nothing is cached; if no instance is found, this logs a
	        // message and returns null.
	        instance = (GameOverMenuManager) UnityEngine.Object.FindObjectOfType(typeof(GameOverMenuManager));
	        if (null == instance)
	            Debug.Log("Could not locate a GameOverMenuManager object. You have to have exactly one instance in the scene.");
	    }
	
	    return instance;
	}
	
	public virtual void OnApplicationQuit() 
	{
		// Clears the static cache so a later run does not return an object from this session.
		instance = null;
	}
}
