// Stands in for EZ GUI's UIPanel: a menu panel, the GameObject holding its controls. Bringing it
// in activates its GameObject recursively, dismissing it deactivates it (transitions end at once).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// EZ GUI names its transitions "Bring In Forward", "Dismiss Back" and so on.
	public void StartTransition(string transition)
	{
		if (transition.StartsWith("Bring In"))
			Show(true);
		else if (transition.StartsWith("Dismiss"))
			Show(false);
	}

	internal void Show(bool show)
	{
		gameObject.SetActiveRecursively(show);
	}
}
