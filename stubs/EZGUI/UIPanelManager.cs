// Stands in for EZ GUI's UIPanelManager: shows one of the UIPanels below it (at any depth) at a
// time. BringIn dismisses the panel shown and brings in the named one; Dismiss hides the one shown.
// At its Start every panel below it except the one already brought in is dismissed.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	UIPanel current;

	void Start()
	{
		foreach (UIPanel panel in Panels(transform))
			if (panel != current)
				panel.Show(false);
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanel panel in Panels(transform))
		{
			if (panel.gameObject.name == panelName)
			{
				BringIn(panel);
				return;
			}
		}
		Debug.LogWarning("UIPanelManager: no panel named " + panelName);
	}

	public void BringIn(UIPanel panel)
	{
		if (current != null && current != panel)
			current.Show(false);
		current = panel;
		panel.Show(true);
	}

	public void Dismiss()
	{
		if (current != null)
			current.Show(false);
		current = null;
	}

	static IEnumerable<UIPanel> Panels(Transform parent)
	{
		foreach (Transform child in parent)
		{
			UIPanel panel = (UIPanel)child.GetComponent(typeof(UIPanel));
			if (panel != null)
				yield return panel;
			foreach (UIPanel inner in Panels(child))
				yield return inner;
		}
	}
}
