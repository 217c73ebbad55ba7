using UnityEngine;

[System.Serializable]
public class MessageScrollSystem : MonoBehaviour
{
	//singlton
	static MessageScrollSystem instance;
	
	public SpriteText[] messageLines;
	public int messageLinesCount;
	public float[] fadeOutTimes;
	public Color[] color;
	
	//configurable
	public float fadeSpeed = 0.8f;
	public bool testMessage;
	
	public virtual void Start()
	{
		messageLinesCount = messageLines.Length;
		fadeOutTimes = new float[messageLinesCount];
		color = new Color[messageLinesCount];
		
		for(int i = 0; i < messageLinesCount; i++)
		{	
			messageLines[i].SetColor(new Color(1,1,1,0));
			fadeOutTimes[i] = 0;
			color[i] = new Color(1,1,1,0);
		}
	}

	public virtual void Update()
	{
		if(testMessage)
		{
			testMessage = false;
			SetAppendText("Test " + Random.Range(0,1001), 1.5f);	
		}
		
		//  Fade Out
		for(int i = 0; i < messageLinesCount; i++)
		{
			// This loop puts no lower bound on alpha, so expired lines keep decreasing every
			// frame.
			if(Time.time > fadeOutTimes[i])
			{
				color[i].a -= Time.deltaTime*fadeSpeed;
				messageLines[i].SetColor(color[i]);
			}
		}
	}
	
	
	public virtual void SetAppendText(string value, float displayTime)
	{
		// Walking from the last line to the first copies each line from the one above before that
		// one is overwritten. The oldest message in the last slot is dropped. With three lines: 2
		// takes 1, 1 takes 0, and then 0 gets the new text.
		for(int i = messageLinesCount-1; i > 0; i--)
		{
			messageLines[i].Text = messageLines[i-1].Text;
			color[i] = color[i-1];
			messageLines[i].SetColor(color[i-1]);
			fadeOutTimes[i] = fadeOutTimes[i-1];
		}
		
		messageLines[0].Text = value;	
		messageLines[0].SetColor(new Color(1,1,1,1));
		// The new line starts fully opaque and stays that way until displayTime has passed.
		fadeOutTimes[0] = Time.time + displayTime;
		color[0].a = 1;
	}
	
    //
    // Static functions
    //

    public static MessageScrollSystem GetInstance () {
        if ( null == instance ) {
            instance = FindObjectOfType( typeof(MessageScrollSystem) ) as MessageScrollSystem;
            if ( null == instance ) Debug.Log( "Could not locate " +
                "a MessageScrollSystem object. " +
                "You have to have exactly one instance in the scene."
            );
        }
        return instance;
    }

    public virtual void OnApplicationQuit () {
        instance = null;
    }
    public virtual void Main () {
    }
}
