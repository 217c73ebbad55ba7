/*
 * Builds a fixed set of ready-made share messages when the scene starts and hands out a random one
 * on request. Each message joins a lead phrase, the link string and the hashtag string in that
 * order. That is why every phrase ends with a space or colon, which keeps it apart from the link.
 * One message also inserts the device model reported by Unity. Other code reaches the single
 * instance through GetInstance, which finds it on first use and caches it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TwitterMenu : MonoBehaviour
{
    /// <summary>
    /// GetInstance fills this cache. If the lookup finds nothing, the cache stays null and the next
    /// call searches again. OnApplicationQuit clears it, so the reference does not outlive the run.
    /// </summary>
    [NonSerialized]
    private static TwitterMenu instance;
    public GameObject twitterShowWhenLoggedOut = null;
	public GameObject twitterShowWhenLoggedIn = null;
	public string randomTweet = string.Empty;
	public SpriteText tweetMsg = null;
	private bool allowedToTweet = false;
	/// <summary>
	/// Start fills this from SystemInfo.deviceModel before it builds the messages that use it.
	/// </summary>
	public string deviceModel = string.Empty;
	public SpriteText coinAmount = null;
	public SpriteText coinBonus = null;

	private string rcmrLink = "http://game.example/get";
	private string rcmrHashTag = " #rcminiracers #ipad #iphone #appstore";
	/// <summary>
	/// Null until Start runs, after which it holds 17 messages.
	/// </summary>
	public string[] msg = null;
	private string sublineText = string.Empty;
	public bool isPosting = false;
	private int twitterCoins = 25;

	[System.NonSerialized]
	public static string PREFS_COINS = "PREFS_COINS";

	public virtual void Start()
	{
		this.deviceModel = SystemInfo.deviceModel;
	// The runtime addition here is plain string concatenation. Only the second entry puts the
	// device model between its phrase and a period, ahead of the link.
	this.msg = new string[]{((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("plays RC Mini Racers on iOS. ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("likes RC Mini Racers on the ", this.deviceModel), ". "), this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Did you try RC Mini Racers? ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("rocks the tracks in RC Mini Racers! ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("I'm an expert R/C cars racer! ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Ooooh... R/C Cars! ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("See you on the race track in my backyard: ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Missiles, mines and turbos. Right here: ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Play RC Mini Racers: ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Rock'n'Roll and Racing! ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("I like RC Mini Racers. ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Backyard racing. ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Rooftop racing! ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Ready to rock? ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("R/C cars! ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Beat my time! ", this.rcmrLink), this.rcmrHashTag)), ((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Epic jumps and racing action! ", this.rcmrLink), this.rcmrHashTag))};
	}

	public virtual void Update()
	{
	}

	public virtual void LoadTwitterPage()
	{
	}

	public virtual void twitterPost()
	{
	}

	public virtual void TwitterRandomMsg()
	{
	}

	public virtual void _TwitterRandomMsg()
	{
	}

	public virtual string GetRandomTweetMsg()
	{
		// Random.Range with ints excludes its upper bound, so every index from 0 to 16 is equally
		// likely. Called before Start, msg is still null and this throws.
		return this.msg[UnityEngine.Random.Range(0, this.msg.Length)];
	}

	public static TwitterMenu GetInstance()
	{
		if (null == instance)
		{
			// FindObjectOfType returns one match. If the scene holds several, nothing here
			// controls which one is found.
			instance = ((TwitterMenu)(UnityEngine.Object.FindObjectOfType(typeof(TwitterMenu))));
			if (null == instance)
			{
				UnityEngine.Debug.Log("Could not locate a TwitterMenu object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	public virtual void Main()
	{
	}

}
