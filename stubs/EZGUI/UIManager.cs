// Stands in for EZ GUI's UIManager: the one input manager of the menus. Here it only holds the
// input lock (a locked UI ignores taps) and the focused control.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager s_Instance;

	bool inputLocked;

	public MonoBehaviour FocusObject { get; set; }

	public static UIManager instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = (UIManager)FindObjectOfType(typeof(UIManager));
			if (s_Instance == null)
				s_Instance = (UIManager)new GameObject("UIManager").AddComponent(typeof(UIManager));
			return s_Instance;
		}
	}

	// True while some UIManager in the scene has its input locked.
	internal static bool InputLocked
	{
		get
		{
			UIManager manager = s_Instance != null ? s_Instance : (UIManager)FindObjectOfType(typeof(UIManager));
			return manager != null && manager.inputLocked;
		}
	}

	void Awake()
	{
		s_Instance = this;
	}

	public void LockInput()
	{
		inputLocked = true;
	}

	public void UnlockInput()
	{
		inputLocked = false;
	}
}
