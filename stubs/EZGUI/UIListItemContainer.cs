// Stands in for EZ GUI's UIListItemContainer: a UIScrollList item that holds other controls
// (buttons, texts); a tap on it selects it in its list.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public object data;
	public string text = "";

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	public string Text
	{
		get { return text; }
		set { text = value; }
	}
}
