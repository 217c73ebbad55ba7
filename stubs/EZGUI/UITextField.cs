// Stands in for EZ GUI's UITextField: a field the player types text into.
using UnityEngine;

public class UITextField : MonoBehaviour
{
	public string text = "";

	public string Text
	{
		get { return text; }
		set { text = value; }
	}
}
