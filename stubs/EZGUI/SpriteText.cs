// Stands in for EZ GUI's SpriteText: a text shown in the menus or the HUD. It holds the text (with
// EZ GUI's colour tags such as "[#ffffff]") and its colour; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	// Rebuilds the text's mesh in EZ GUI; there is no mesh here.
	public void UpdateMesh()
	{
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}
