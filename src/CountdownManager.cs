/*
 * Shows a countdown image that fades out. SetCountdown swaps in one of the materials by index, and
 * Update lowers its alpha each frame until it reaches 0, then optionally hides the object.
 */
using UnityEngine;
using System;

[Serializable]
public class CountdownManager : MonoBehaviour
{
	public Material[] materials;
	public bool trigger;
	public Renderer myRenderer;
	public GameObject countdownGO;
	bool fading;
	bool autoTurnOff;
	float fadeSpeed;
	[NonSerialized]
	static CountdownManager instance;
	
	
	public virtual void Start() {
		ToggleCountdown(false);
	}
	
	
	public virtual void ToggleCountdown(bool value) {
		countdownGO.active = value;
	}
	
	/// <summary>
	/// value indexes materials directly. fadeRate is the alpha lost per second, so a rate of 0.6
	/// starting from an alpha of 1 fades out in about 1.7 seconds.
	/// </summary>
	public virtual void SetCountdown(int value, float fadeRate, bool autoDisable) {
		if (!countdownGO.active)
			countdownGO.active = true;
		
		myRenderer.material = materials[value];
		fading = true;
		autoTurnOff = autoDisable;
		fadeSpeed = fadeRate;
	}
	
	public virtual void Update() {
		if (fading) {
			Color color = myRenderer.material.color;
			color.a -= Time.deltaTime * fadeSpeed;
			myRenderer.material.color = color;
			// Clamps to exactly 0, so a large frame time cannot leave a negative alpha.
			if (myRenderer.material.color.a <= 0) {
				color = myRenderer.material.color;
				color.a = 0;
				myRenderer.material.color = color;
				fading = false;
				if (autoTurnOff)
					ToggleCountdown(false);
			}
		}
		
		// Setting trigger shows material 3 once at rate 0.6 without auto-hiding; the flag is
		// cleared first, so each set fires only once.
		if (trigger) {
			trigger = false;
			SetCountdown(3, .6f, false);
		}
	}
	
	public static CountdownManager GetInstance() {
        if (null == instance) {
            instance = (CountdownManager) FindObjectOfType(typeof(CountdownManager));
            if (null == instance)
                Debug.Log("Could not locate a CountdownManager object. You have to have exactly one instance in the scene.");
        }
        return instance;
    }	

	public virtual void OnApplicationQuit() {
		instance = null;
	}
}
