/*
 * Applies the same hold-then-fade pattern to a single text with three ways to set it: replace,
 * append, or a price mode that adds amounts together. The fading flag is changed only in Update,
 * and it is true only while alpha is actually falling after the deadline. The append and price
 * modes combine only with a message that is in that falling phase. A call that arrives during the
 * hold time, before any fade has begun, starts over.
 */
using UnityEngine;

[System.Serializable]
public class MessageFader : MonoBehaviour
{
	public SpriteText spriteText;
	public Color myColor;
	public float fadeSpeed = 0.8f;
	public bool trigger;
	public float fadeOutTime;
	bool fading;
	int totalPrice;
	
	public virtual void Start()
	{
		spriteText = (SpriteText)GetComponent(typeof(SpriteText));
		myColor.a = 0;
		spriteText.SetColor(myColor);	
		fadeOutTime = 0;
	}
	
	public virtual void Update()
	{
		//  Fade Out
		if(Time.time > fadeOutTime)
		{
			if(myColor.a > 0)
			{	
				myColor.a -= Time.deltaTime*fadeSpeed;
				spriteText.SetColor(myColor);		
				fading = true;
			}
			else
				fading = false;
		}
		else
			fading = false;
	}
	
	/// <summary>
	/// Example: a price of 100 arrives, its fade begins, and then 50 arrives while alpha is still
	/// falling, so 150 is formatted by Common.FormatPrice and followed by text.
	/// </summary>
	public virtual void SetPriceText(int price, string text, float displayTime)
	{
		fadeOutTime = Time.time + displayTime;
		myColor.a = 1;
		if(!fading)
			totalPrice = price;
		else
			totalPrice += price;
		
		spriteText.Text = Common.FormatPrice(totalPrice) + text;
		spriteText.UpdateMesh();
		spriteText.SetColor(myColor);
	}
	
	public virtual void SetText(string value, float displayTime)
	{
		fadeOutTime = Time.time + displayTime;
		myColor.a = 1;
		spriteText.Text = value;
		spriteText.UpdateMesh();
		spriteText.SetColor(myColor);
	}

	public virtual void SetAppendText(string value, float displayTime)
	{
		fadeOutTime = Time.time + displayTime;
		myColor.a = 1;
		// A message that has fully faded or was never shown is replaced, while one that is
		// mid-fade gets the new line added below it.
		if(!fading)
			spriteText.Text = value;
		else			
			spriteText.Text = spriteText.Text + "\n" + value;
		
		spriteText.UpdateMesh();
		spriteText.SetColor(myColor);
	}	
}
