/*
 * Holds the controls screen's references to input, persistence, setup objects and info renderers,
 * and gives other code the single scene instance.
 */
using UnityEngine;

public class ControlsMenu : MonoBehaviour {
	
	private static ControlsMenu instance;

	public InputManager inputManager;
	
	public PersistenceManager persistenceManager;
	
	public GameObject keyboardSetup;
	public GameObject joystickSetup;
	
	public MeshRenderer keyboardInfo;
	public MeshRenderer joystickInfo;

	/// <summary>
	/// The first call searches the scene and caches the result; if none is found it logs and
	/// returns null, and the search runs again next call.
	/// </summary>
	public static ControlsMenu GetInstance() {
		if(instance == null) {
			instance = GameObject.FindObjectOfType(typeof(ControlsMenu)) as ControlsMenu;
			if(instance == null) Debug.Log("Could not locate a ControlsMenu object. You have to have exactly one instance in the scene.");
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
