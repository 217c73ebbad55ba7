// Stands in for EZ GUI's UIBtnChangePanel: a button whose tap brings in the panel named by `panel`
// through its panel manager (panelManager, else the scene's UIPanelManager), then calls its method
// as a UIButton does, so that a handler finds its panel brought in.
using UnityEngine;

public class UIBtnChangePanel : UIButton
{
	public UIPanelManager panelManager;
	public string panel = "";

	internal override void Tapped()
	{
		UIPanelManager manager = panelManager != null ? panelManager : (UIPanelManager)FindObjectOfType(typeof(UIPanelManager));
		manager.BringIn(panel);
		base.Tapped();
	}
}
