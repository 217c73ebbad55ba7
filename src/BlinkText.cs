/*
 * Blinks a mesh renderer, 0.4 s on and 0.2 s off, for at most 1000 toggles counted across
 * sessions. The count is loaded from PlayerPrefs under the key in PREFS_TAPJOY when the object is
 * enabled, and saved when it is disabled.
 */
using System;
using UnityEngine;

[Serializable]
public class BlinkText : MonoBehaviour
{
	public float nextTime;

	public MeshRenderer myRenderer;

	public float timeOn;

	public float timeOff;

	public int showCount;

	public string PREFS_TAPJOY;

	public BlinkText()
	{
		timeOn = 0.4f;
		timeOff = 0.2f;
		PREFS_TAPJOY = "SHOW_COUNT_TAPJOY_COINS";
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// Every toggle counts, so 1000 toggles make 500 blinks; after that the renderer keeps its
		// last state.
		if (showCount < 1000 && !(Time.time <= nextTime))
		{
			if (myRenderer.enabled)
			{
				myRenderer.enabled = false;
				nextTime = Time.time + timeOff;
			}
			else
			{
				myRenderer.enabled = true;
				nextTime = Time.time + timeOn;
			}
			showCount++;
		}
	}

	public virtual void OnEnable()
	{
		myRenderer.enabled = false;
		showCount = PlayerPrefs.GetInt(PREFS_TAPJOY, 0);
	}

	public virtual void OnDisable()
	{
		PlayerPrefs.SetInt(PREFS_TAPJOY, showCount);
		PlayerPrefs.Save();
	}
}
