/*
 * Copies the input manager's current input method description into a label on every frame.
 */
using UnityEngine;

public class ControlsAdditionalDescription : MonoBehaviour {

	public SpriteText description;
	
	public InputManager inputManager;

	void Update () {
		description.Text = inputManager.GetInputMethodDescription();
	}
}
