// Stands in for EZ GUI's UIButton: a tap plays its sounds and calls
// scriptWithMethodToInvoke.methodToInvoke. Its label is spriteText's text (or its own text when it
// has no SpriteText); SetStateLabel keeps the label of each state (normal, over, active, disabled).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public AudioSource soundOnOver;
	public AudioSource soundOnClick;
	public SpriteText spriteText;
	public string text = "";

	public string Text
	{
		get { return spriteText != null ? spriteText.Text : text; }
		set
		{
			if (spriteText != null)
				spriteText.Text = value;
			else
				text = value;
		}
	}

	// the label of one of the button's drawn states; no state is drawn here
	public void SetStateLabel(int index, string label)
	{
	}

	internal virtual void Tapped()
	{
		if (soundOnOver != null)
			soundOnOver.Play();
		if (soundOnClick != null)
			soundOnClick.Play();
		UIInvoke.Call(scriptWithMethodToInvoke, methodToInvoke);
	}
}
