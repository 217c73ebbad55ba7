/*
 * Labels and shows or hides the two on-screen joysticks. Each side has a background renderer and
 * four direction labels in the order top, bottom, left, right. Each label is paired with a mesh
 * renderer at the same index, so all four arrays need at least four entries. ToggleJoysticks
 * switches backgrounds and labels separately, after an optional wait. Start and DisableJoysticks
 * run it to hide everything. A lazy static lookup gives other code the single instance.
 */
using UnityEngine;
using System.Collections;

public class JoystickInfo 
	: MonoBehaviour
{
	private static JoystickInfo instance;
	
	public InputManager inputManager;
	
	public SpriteText[] joystickLeftText;
	public SpriteText[] joystickRightText;
	
	public MeshRenderer[] joystickLeftRenderer;
	public MeshRenderer[] joystickRightRenderer;
	
	public MeshRenderer joystickLeft;
	public MeshRenderer joystickRight;
	
	void Start () {
		StartCoroutine (ToggleJoysticks(false, false, false));	
	}

	public virtual void SetLeftJoystick(string top, string bottom, string left, string right) {
		joystickLeftText[0].Text = top;
		joystickLeftText[1].Text = bottom;
		joystickLeftText[2].Text = left;
		joystickLeftText[3].Text = right;
	}

	public virtual void SetRightJoystick(string top, string bottom, string left, string right) {
		joystickRightText[0].Text = top;
		joystickRightText[1].Text = bottom;
		joystickRightText[2].Text = left;
		joystickRightText[3].Text = right;
	}

	public virtual IEnumerator ToggleJoysticks(bool toggleButtons, bool toggleLabels, bool delay ) {
		// inputManager is read only when delay is true, and then the wait is its
		// controlsFadeInDelay in seconds.
		if( delay )	yield return new WaitForSeconds(inputManager.controlsFadeInDelay);

		//required, because this method is called on level load, when these objects are not present
		if( !joystickLeftText[0] )	yield break;

		//left
		joystickLeft.enabled 	= toggleButtons; //background is always part of the button visibility
		
		// Labels and their renderers follow toggleLabels independently of the backgrounds, so
		// buttons can show without their labels.
		joystickLeftText[0].enabled = toggleLabels;
		joystickLeftText[1].enabled = toggleLabels;
		joystickLeftText[2].enabled = toggleLabels;
		joystickLeftText[3].enabled = toggleLabels;
		
		joystickLeftRenderer[0].enabled = toggleLabels;
		joystickLeftRenderer[1].enabled = toggleLabels;
		joystickLeftRenderer[2].enabled = toggleLabels;
		joystickLeftRenderer[3].enabled = toggleLabels;	
		
		//right
		joystickRight.enabled = toggleButtons;
		
		joystickRightText[0].enabled = toggleLabels;
		joystickRightText[1].enabled = toggleLabels;
		joystickRightText[2].enabled = toggleLabels;
		joystickRightText[3].enabled = toggleLabels;
		
		joystickRightRenderer[0].enabled = toggleLabels;
		joystickRightRenderer[1].enabled = toggleLabels;
		joystickRightRenderer[2].enabled = toggleLabels;
		joystickRightRenderer[3].enabled = toggleLabels;	
	}
	
	/// <summary>
	/// With no delay the coroutine never yields, so everything is hidden before StartCoroutine
	/// returns.
	/// </summary>
	public virtual void DisableJoysticks() {
		StartCoroutine(ToggleJoysticks (false, false, false));
	}
	
	/// <summary>
	/// The first call searches the scene and caches the result; if none is found it logs and
	/// returns null.
	/// </summary>
	public static JoystickInfo GetInstance() {
		if(instance == null) {
			instance = GameObject.FindObjectOfType(typeof(JoystickInfo)) as JoystickInfo;
			if(instance == null) Debug.Log("Could not locate a JoystickInfo object. You have to have exactly one instance in the scene.");
		}
		return instance;
	}
	
	/// <summary>
	/// Clearing the static cache makes the next session look the object up again.
	/// </summary>
	void OnApplicationQuit() {
		instance = null;
	}
	
}
