/*
 * Exposes setters for the free driving menu's status, cash and not-enough-cash texts, and show or
 * hide calls for its lock icon and unlock button, reached through a lazily cached scene instance.
 */
using UnityEngine;
using System;

[Serializable]
public class FreedriveMenuManager : MonoBehaviour
{
	public SpriteText StatusText;
	public SpriteText CurrentCashText;
	public SpriteText NotEnoughCashText;
	public GameObject LockedIcon;
	public GameObject UnlockButton;
	[NonSerialized]
	static FreedriveMenuManager instance;

	public virtual void ToggleLockIcon(bool value) {
		LockedIcon.active = value;
	}
	
	public virtual void ToggleUnlockButton(bool value) {
		// The unlock button and the not-enough-cash text are toggled together with their children;
		// the lock icon toggle sets only its own object.
		UnlockButton.SetActiveRecursively(value);
	}
	
	public virtual void ToggleNotEnoughCashText(bool value) {
		NotEnoughCashText.gameObject.SetActiveRecursively(value);
	}
	
	public virtual void SetCurrentCashText(string value) {
		CurrentCashText.Text = value;
		CurrentCashText.UpdateMesh();
	}
	
	public virtual void SetStatusText(string value) {
		StatusText.Text = value;
		StatusText.UpdateMesh();
	}
	
	public virtual void SetNotEnoughCashText(string value) {
		NotEnoughCashText.Text = value;
		NotEnoughCashText.UpdateMesh();
	}

	/// <summary>
	/// Returns null with a log message when the scene has no instance, and retries the lookup on
	/// later calls.
	/// </summary>
	public static FreedriveMenuManager GetInstance() {
        if (null == instance) {
            instance = (FreedriveMenuManager) FindObjectOfType(typeof(FreedriveMenuManager));
            if (null == instance)
                Debug.Log("Could not locate a FreedriveMenuManager object. You have to have exactly one instance in the scene.");
        }
        return instance;
    }	

	public virtual void OnApplicationQuit() {
		instance = null;
	}
}
