/*
 * Backs one store entry. Awake records the home positions of the hook sprite and buy button and
 * wires shared hover and click sounds, found by tag, into the EZ GUI buttons. Setters fill in the
 * labels and the product identifier, and the click handlers pass that identifier to StoreManager.
 * The hook and buy button are hidden by moving them far along x and restored from the saved
 * positions. The preview button is also activated or deactivated.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseItem : MonoBehaviour
{
	public SpriteText title;
	public SpriteText description;
	public SpriteText currencyAndPrice;
	public UIButton buyButton;
	public GameObject buyButtonGO;
	public UIButton previewButton;
	public GameObject previewButtonGO;
	public SimpleSprite hook;
	public GameObject hookGO;

	public Vector3 hookPos;
	public Vector3 buyPos;
		
	public string myIAPProductID;
	public bool isBought;
	public string highlightItem;
	public AudioSource soundOver;
	public AudioSource soundClick;

	
	public SimpleSprite background;
	public int coinCost = -1;
		
	public virtual void Awake()
	{
		background = (SimpleSprite)GetComponent(typeof(SimpleSprite));

		// The hook is optional here, but buyButtonGO and buyButton are used without a check.
		if(null != hookGO)
			hookPos = hookGO.transform.localPosition;
		buyPos = buyButtonGO.transform.localPosition;
		
		// Both tagged objects must exist in the scene and carry an audio source, or the next lines
		// throw.
		GameObject overGO = GameObject.FindGameObjectWithTag ("Sound Button Over");
		GameObject clickGO = GameObject.FindGameObjectWithTag ("Sound Button Click");
		soundOver = overGO.audio;
		soundClick = clickGO.audio;
		
		buyButton.soundOnOver = soundOver;
		buyButton.soundOnClick = soundClick;	
		
		if(null!=previewButton)
		{	
			previewButton.soundOnOver = soundOver;
			previewButton.soundOnClick = soundClick;		
		}
	}
	
	public virtual void SetupTapJoy()
	{
		print("SetupTapJoy");
		// Buy clicks are now routed to the TapJoyOfferManager instance, which replaces the
		// button's previous target script.
		buyButton.scriptWithMethodToInvoke = TapJoyOfferManager.GetInstance();
	}
	
	public virtual void ShowPreviewButton(bool val)
	{
		// When the preview button is shown, the price moves left to x 4.3 to make room for the
		// button at 7.5. When it is hidden, the price sits at x 10 and the button is parked at x
		// 500.
		previewButtonGO.SetActiveRecursively(val);
		if(val)
		{
			currencyAndPrice.gameObject.transform.localPosition = new Vector3(4.3f, currencyAndPrice.gameObject.transform.localPosition.y, currencyAndPrice.gameObject.transform.localPosition.z);
			previewButtonGO.transform.localPosition = new Vector3(7.5f, previewButtonGO.transform.localPosition.y, previewButtonGO.transform.localPosition.z);
		}
		else
		{
			currencyAndPrice.gameObject.transform.localPosition = new Vector3(10.0f, currencyAndPrice.gameObject.transform.localPosition.y, currencyAndPrice.gameObject.transform.localPosition.z);
			previewButtonGO.transform.localPosition = new Vector3(500, previewButtonGO.transform.localPosition.y, previewButtonGO.transform.localPosition.z);
		}
	}
	
    public virtual void SetHighlight(string item)
	{
	}
	
	public virtual void SetMyIAPProductID(string value)
	{
		myIAPProductID = value;
	}
		
	public virtual void SetTitle(string value)
	{	
		// Title and description are optional labels, but the price label below is used without a
		// check.
		if(null == title)
			return;
		
		title.Text = value;
		title.UpdateMesh();
	}

	public virtual void SetDescription(string value)
	{
		if(null == description)
			return;
		
		description.Text = value;
		description.UpdateMesh();
	}
	
	public virtual void SetCurrencyAndPrice(string value)
	{
		currencyAndPrice.Text = value;
		currencyAndPrice.UpdateMesh();
	}
			
	public virtual void PreviewButtonClicked()
	{
		StoreManager.GetInstance().PreviewProduct(myIAPProductID);
	}

	public virtual void BuyButtonClicked()
	{
		// Once isBought is true, buy clicks do nothing. Nothing in this class sets the flag.
		if(!isBought)
			StoreManager.GetInstance().BuyProduct(myIAPProductID, true);
	}

	public virtual void SetButtonText(string value)
	{
		// State labels 0, 1 and 2 get the normal, over and active colour prefixes. The current
		// label is also set directly so the visible text changes right away.
		buyButton.SetStateLabel(0, Common.COLOR_NORMAL + value);
		buyButton.SetStateLabel(1, Common.COLOR_OVER + value);
		buyButton.SetStateLabel(2, Common.COLOR_ACTIVE + value);
		buyButton.spriteText.Text = Common.COLOR_NORMAL + value;
		buyButton.spriteText.UpdateMesh();
	}
	
	/// <summary>
	/// True shows the hook at its saved position and moves the buy button out to x 2500, and false
	/// swaps them back. hookGO must be assigned for either branch.
	/// </summary>
	public virtual void ToggleHook(bool x)
	{
		if(x)
		{
			hookGO.transform.localPosition = hookPos;
			buyButtonGO.transform.localPosition = new Vector3(2500,buyButtonGO.transform.localPosition.y,buyButtonGO.transform.localPosition.z);
		}
		else
		{
			hookGO.transform.localPosition = new Vector3(2500,hookGO.transform.localPosition.y,hookGO.transform.localPosition.z);
			buyButtonGO.transform.localPosition = buyPos;
		}
	}
}
