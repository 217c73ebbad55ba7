/*
 * Shows on-screen text that fades out after a hold time and stacks new lines under the old ones
 * while a message is still visible. Each call sets alpha back to 1 and pushes the fade-out
 * deadline forward. Update lowers alpha once the deadline has passed, and when alpha reaches zero
 * it marks the message inactive, so the next call starts a fresh text.
 */
using UnityEngine;

[System.Serializable]
public class MessageAppendFader : MonoBehaviour
{
	public SpriteText spriteText;
	public Color myColor;
	public float fadeSpeed = 0.8f;
	public bool trigger;
	public float fadeOutTime;
	bool fading;
	public bool messageActive;
	int value;
	
	public bool testMessage;
	
	public virtual void Start()
	{
		spriteText = (SpriteText)GetComponent(typeof(SpriteText));
		myColor.a = 0;
		spriteText.SetColor(myColor);	
		fadeOutTime = 0;
		messageActive = false;
	}
	
	public virtual void Update()
	{
		if(testMessage)
		{
			testMessage = false;
			// This is an inspector toggle that sends one sample message and then resets itself.
			SetAppendText("Test " + Random.Range(0,1001), 1.5f);	
		}
		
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
			{
				fading = false;
				messageActive = false;
			}
		}
	}
	
	public virtual void SetAppendText(string value, float displayTime)
	{
		fadeOutTime = Time.time + displayTime;
		myColor.a = 1;
		// Text that is still held or still fading counts as active and gets the new line appended.
		// Only after the fade reaches zero is the text replaced.
		if(!messageActive)
			spriteText.Text = value;
		else			
			spriteText.Text = spriteText.Text + "\n" + value;
		
		messageActive = true;
		spriteText.UpdateMesh();
		spriteText.SetColor(myColor);
	}

}
