/*
 * Keeps the car count in PlayerPrefs and mirrors it into the game manager, and flips two flags on
 * the persistence manager. Every change is saved before its button or label text is refreshed.
 * Start only pushes the stored count into the game manager. SetupOptionsGame redraws all three
 * displays from the stored values.
 */
using System;
using UnityEngine;

[Serializable]
public class OptionsController : MonoBehaviour
{
	[NonSerialized]
	static OptionsController instance;

	public UIButton poleCollisionsButton;
	public PersistenceManager persistenceManager;
    public UIButton ownExplosionHitsButton;
	

	public GameManager gameManager;

	[NonSerialized]
	static string PREF="CARS_COUNT";
	public SpriteText carCountSprite;
  	
  	public virtual void Start()
  	{
		// Start does not set the label; that happens in SetupOptionsGame or after a change.
		int currentCars=PlayerPrefs.GetInt(PREF,5);		
		SetCarCount(currentCars);
	
		Debug.Log("Car count: "+currentCars);
  	}

	public virtual void SetCarCountText()
	{
		// Reads the saved value rather than a field, so the label shows whatever was last stored.
		int currentCars=PlayerPrefs.GetInt(PREF,5);
		carCountSprite.Text=currentCars+" Cars";		
	}

	public virtual void LessCars()
	{
		int currentCars=PlayerPrefs.GetInt(PREF,5);
		currentCars-=1;
		// For example, a stored 3 becomes 2 here and is clamped back to 3, and 3 is saved again.
		if(currentCars<3)
			currentCars=3;		
		PlayerPrefs.SetInt(PREF,currentCars);
		PlayerPrefs.Save();
		SetCarCountText();	
		SetCarCount(currentCars);
	}

	public virtual void MoreCars()
	{
		int currentCars=PlayerPrefs.GetInt(PREF,5);
		currentCars+=1;
		// For example, a stored 10 becomes 11 here and is clamped back to 10.
		if(currentCars>10)
			currentCars=10;				
		PlayerPrefs.SetInt(PREF,currentCars);
		PlayerPrefs.Save();			
		SetCarCountText();
		SetCarCount(currentCars);
	}	
	

    public virtual void SetCarCount(int val)
    {
    	gameManager.totalCars=val;
    	// The player's position is one below the total, so 5 cars gives position 4.
    	gameManager.playerCarPosition=gameManager.totalCars-1;
    }

    public virtual void TogglePoleCollisions()
	{
		persistenceManager.poleCollision = !persistenceManager.poleCollision;
		// Saving before the text update keeps the stored flag and the shown text in step.
		persistenceManager.SaveData();
		Common.SetButtonText(poleCollisionsButton, persistenceManager.poleCollision ? "On" : "Off");
	}

	public virtual void SetPoleCollisionButton()
	{
		Common.SetButtonText(poleCollisionsButton, persistenceManager.poleCollision ? "On" : "Off");
	}

    public virtual void ToggleOwnExplosionHits()
    {
        persistenceManager.explosionsHitOwnCar = !persistenceManager.explosionsHitOwnCar;
        persistenceManager.SaveData();
        Common.SetButtonText(ownExplosionHitsButton, persistenceManager.explosionsHitOwnCar ? "On" : "Off");
    }

    public virtual void SetOwnExplosionHitsButton()
    {
        Common.SetButtonText(ownExplosionHitsButton, persistenceManager.explosionsHitOwnCar ? "On" : "Off");
    }

	public virtual void SetupOptionsGame()
	{
		SetPoleCollisionButton();
        SetOwnExplosionHitsButton();
		SetCarCountText();
	}

	//Static *******************************************************************************
    public static OptionsController GetInstance()
    {
        if(null==instance)
        {
            // Lazy lookup: the scene is only searched on the first call, or after quit clears the
            // cache.
            instance=(OptionsController)FindObjectOfType(typeof(OptionsController));
            if(null==instance)
                Debug.Log("Could not locate a OptionsController object. You have to have exactly one instance in the scene.");
        }
        return instance;
    }

    public virtual void OnApplicationQuit()
    {
        instance=null;
    }
}
