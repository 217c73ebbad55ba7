/*
 * Runs the car selection screen. It keeps each car prefab's lock state, chosen colours and wheels
 * in a JSON string under a PlayerPrefs key, and spawns a copy of the selected prefab at a spawn
 * point. From there it moves on to a race, the store or a previous menu. Start must run first,
 * because it sets the device identifier and the saved index that ReadCarLockConfig and SpawnCar
 * rely on. Settings are written onto the prefabs' Car components, so every later spawn picks them
 * up.
 */
using Boo.Lang;
using JsonFx.Json;
using UnityEngine;
using System;
using System.Text;

[Serializable]
public class CarSelectionManager : MonoBehaviour
{
	/// <summary>
	/// Cached by GetInstance and cleared in OnApplicationQuit.
	/// </summary>
	[NonSerialized]
	static CarSelectionManager instance;
	public UIPanelManager uiPanelManager;
	public CarPimpShopManager carPimpShopManager;
	public MenuBackgroundPlane menuBackgroundPlane;
	public FadePlane fadePlane;
	public GuiManager guiManager;
	public string jumpBackMenu = "Main Menu";
	/// <summary>
	/// Index into carPrefabs, read from and written back to PlayerPrefs; it must stay between 0 and
	/// carPrefabs.Length - 1 for the array lookups below.
	/// </summary>
	public int selectedCar;
	public GameObject[] carPrefabs;
	public GameObject[] carBackups;
	public GameObject carSpawnPoint;
	/// <summary>
	/// The spawned clone, destroyed before each respawn and whenever the screen is left.
	/// </summary>
	private GameObject currentCar;
	public Camera carSelectionCamera;
	public SpriteText carNameText;
	public GameObject carSelectionLeftButton;
	public GameObject carSelectionRightButton;
	public GameObject lockedIcon;
	public GameObject carLockedStoreButton;
	public string uniqueDeviceIdentifier;
	/// <summary>
	/// Car component of the spawned clone, not of the prefab; set by SpawnCar.
	/// </summary>
	public Car car;
	public RaceStartType raceStartType;
	
	public virtual void Start() {
		// The identifier is fetched before ReadCarLockConfig because each stored entry is
		// validated against it.
		uniqueDeviceIdentifier = StoreManager.GetInstance().GetUniqueSystemID();
		carSelectionCamera.enabled = false;
		// Falls back to the first car when no index has been saved.
		selectedCar = PlayerPrefs.GetInt(Common.keyPlayerPrefsLastCarSelected, 0);
		ReadCarLockConfig();
	}
	
	public virtual Car GetCurrentCar() {
		return car;
	}
	
	public virtual void ReadCarLockConfig() {
        string lockConfig = PlayerPrefs.GetString(Common.keyPlayerPrefsCarLockConfig, string.Empty);
		
        // When nothing is stored, defaults are built from the prefabs and saved first, so the
        // decode below always has input.
        if (lockConfig == null || lockConfig.Length == 0)
        {
            lockConfig = CreateCarLockConfig();
            PlayerPrefs.SetString(Common.keyPlayerPrefsCarLockConfig, lockConfig);
        }
		
		// Each decoded entry is validated with the salt and this device's identifier. A valid
		// entry restores lock, colours and wheels onto every prefab whose IAP id matches; an
		// invalid one relocks that car and resets it to its defaults. Prefabs with no matching
		// entry keep their current values.
		CarUnlockConfiguration[] uc = (CarUnlockConfiguration[]) CarLockConfigHelper.Decode(lockConfig);
		
		for (int i = 0; i < uc.Length; i++) {
			uc[i].CheckIsValid(Common.SALT, uniqueDeviceIdentifier);
			
			for (int j = 0; j < carPrefabs.Length; j++) {
				Car c = (Car) carPrefabs[j].GetComponent(typeof(Car));
				
				if (c.storeIdIAP.Equals(uc[i].iap_id)) {
					if (uc[i].GetIsValid()) {
						c.storeIsLocked = !uc[i].unlocked;
						
						if (c.storeIdIAP == "PickupTruck")
							c.storeIsLocked = false;
						
						// Alpha is fixed at 1 for all three colours, since only red, green and
						// blue are stored.
						c.storeUserSelectedColor = new Color((float)uc[i].color_r, (float)uc[i].color_g, (float)uc[i].color_b, 1);
			            c.storeUserSelectedSpecColor = new Color((float)uc[i].spec_color_r, (float)uc[i].spec_color_g, (float)uc[i].spec_color_b, 1);
						c.storeAntennaSelectedColor = new Color((float)uc[i].antenna_color_r, (float)uc[i].antenna_color_g, (float)uc[i].antenna_color_b, 1);
						c.storeWheelsSelected = uc[i].wheelSet;
					} else {
						Debug.LogWarning("Fallback");
						c.storeIsLocked = true;
						
						if (c.storeIdIAP == "PickupTruck")
							c.storeIsLocked = false;
						
						c.storeUserSelectedColor = c.storeDefaultColor;
			            c.storeUserSelectedSpecColor = c.storeDefaultSpecColor;
						c.storeAntennaSelectedColor = c.storeAntennaDefaultColor;
						c.storeWheelsSelected = c.storeWheelsDefault;
					}
				}
				
				// This runs for every prefab on every entry pass, so "PickupTruck" ends unlocked
				// whatever the stored data says, as long as at least one entry was decoded.
				if (c.storeIdIAP.Equals("PickupTruck")) {
					c.storeIsLocked = false;
				}
			}
		}
    }
	
	public virtual void SaveCarLockConfig() {
	    PlayerPrefs.SetString(Common.keyPlayerPrefsCarLockConfig, CurrentCarLockConfig());
	}
	
	/// <summary>
	/// Serialises one entry per prefab, in carPrefabs order, from the current user selections and
	/// lock flags; CreateCarLockConfig builds the same shape from the default colours and wheels.
	/// </summary>
	public virtual string CurrentCarLockConfig() {
		UnityScript.Lang.Array buffer = new UnityScript.Lang.Array();
		
		for (int i = 0; i < carPrefabs.Length; i++) {
			Car c = (Car) carPrefabs[i].GetComponent(typeof(Car));
			
			CarUnlockConfiguration cuc = new CarUnlockConfiguration(Common.SALT, uniqueDeviceIdentifier);
			
			cuc.SetColorR(c.storeUserSelectedColor.r);
            cuc.SetColorG(c.storeUserSelectedColor.g);
            cuc.SetColorB(c.storeUserSelectedColor.b);
			cuc.SetSpecularColorR(c.storeUserSelectedSpecColor.r);
            cuc.SetSpecularColorG(c.storeUserSelectedSpecColor.g);
            cuc.SetSpecularColorB(c.storeUserSelectedSpecColor.b);
            cuc.SetUnlocked(!c.storeIsLocked);
			cuc.SetAntennaColorR(c.storeAntennaSelectedColor.r);
            cuc.SetAntennaColorG(c.storeAntennaSelectedColor.g);
            cuc.SetAntennaColorB(c.storeAntennaSelectedColor.b);
			cuc.SetWheelSetIndex(c.storeWheelsSelected);
			cuc.SetIAPId(c.storeIdIAP);
			
			buffer.Add(cuc);
		}
		
		
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.Write(buffer);
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Uses each prefab's default colours and wheel set, but its current storeIsLocked value, so
	/// the lock flags already set on the prefabs carry into the first saved config.
	/// </summary>
	public virtual string CreateCarLockConfig() {
		UnityScript.Lang.Array buffer = new UnityScript.Lang.Array();
		
		for (int i = 0; i < carPrefabs.Length; i++) {
			Car c = (Car) carPrefabs[i].GetComponent(typeof(Car));
			
			CarUnlockConfiguration cuc = new CarUnlockConfiguration(Common.SALT, uniqueDeviceIdentifier);
			
			cuc.SetColorR(c.storeDefaultColor.r);
            cuc.SetColorG(c.storeDefaultColor.g);
            cuc.SetColorB(c.storeDefaultColor.b);
			cuc.SetSpecularColorR(c.storeDefaultSpecColor.r);
            cuc.SetSpecularColorG(c.storeDefaultSpecColor.g);
            cuc.SetSpecularColorB(c.storeDefaultSpecColor.b);
            cuc.SetUnlocked(!c.storeIsLocked);
			cuc.SetAntennaColorR(c.storeAntennaDefaultColor.r);
            cuc.SetAntennaColorG(c.storeAntennaDefaultColor.g);
            cuc.SetAntennaColorB(c.storeAntennaDefaultColor.b);
			cuc.SetWheelSetIndex(c.storeWheelsDefault);
			cuc.SetIAPId(c.storeIdIAP);
			
			buffer.Add(cuc);
		}
		
		
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.Write(buffer);
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Saves after every matching prefab. An identifier that matches no prefab changes and saves
	/// nothing, and a null identifier throws on Equals.
	/// </summary>
	public virtual void UnlockCar(string iapIdentifier) {
		for (int i = 0; i < carPrefabs.Length; i++) {
			Car c = (Car) carPrefabs[i].GetComponent(typeof(Car));
			
			if (iapIdentifier.Equals(c.storeIdIAP)) {
			    c.storeIsLocked = false;
			    Debug.Log("Unlocking Car: " + iapIdentifier);
		    	SaveCarLockConfig();
			}
		}
	}
	
	/// <summary>
	/// Appends one transaction per unlocked prefab to the caller's array without clearing it, so
	/// two calls on the same array list each car twice.
	/// </summary>
	public virtual void AddUnlockedCars(UnityScript.Lang.Array storeKitTransactions) {
		for (int i = 0; i < carPrefabs.Length; i++) {
			Car c = (Car) carPrefabs[i].GetComponent(typeof(Car));
			
			if (!c.storeIsLocked)
			    storeKitTransactions.Add(new StoreKitTransaction(c.storeIdIAP));
		}
	}
	
	/// <summary>
	/// Returns the first prefab whose IAP id matches, or null when none does.
	/// </summary>
	public virtual GameObject GetCarPrefab(string iapIdentifier) {
		for (int i = 0; i < carPrefabs.Length; i++) {
			Car c = (Car) carPrefabs[i].GetComponent(typeof(Car));
			
			if (iapIdentifier.Equals(c.storeIdIAP)) {
				return carPrefabs[i];
			}
		}
		
		return null;
	}
	
	public virtual GameObject GetSelectedPlayerCar() {
		return carPrefabs[selectedCar];
	}

	/// <summary>
	/// Integer Range excludes its upper bound, so the pick runs from 0 to Length - 1; an empty
	/// array fails on the index.
	/// </summary>
	public virtual GameObject GetRandomCar() {
		return carPrefabs[UnityEngine.Random.Range(0, carPrefabs.Length)];
	}
	
	/// <summary>
	/// The stored race type decides which race StartRace launches later.
	/// </summary>
	public virtual void ShowMenu(RaceStartType raceType) {
		raceStartType = raceType;
		ShowMenu();
	}
	
	/// <summary>
	/// The car is spawned before the fade plane is made opaque and then faded to transparent, so
	/// the car is already in place when the screen appears; the menu background is set fully
	/// transparent.
	/// </summary>
	public virtual void ShowMenu() {
		SpawnCar();
		menuBackgroundPlane.SetDirectAlpha(0);
		fadePlane.SetDirectAlpha(1);
		fadePlane.StartCoroutine(fadePlane.FadeToTransparent(0, 0, 1.2f, false));
		carSelectionCamera.enabled = true;
	}

	/// <summary>
	/// Destroys the previous clone and resets the antenna manager before instantiating, so only one
	/// displayed car exists at a time. The stored appearance is then applied to the clone, the
	/// buttons are refreshed and the index is saved, so the next Start begins on this car.
	/// </summary>
	public virtual void SpawnCar() {
		GameObject.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		currentCar = (GameObject) GameObject.Instantiate(carPrefabs[selectedCar], carSpawnPoint.transform.position, carSpawnPoint.transform.rotation);
		
		car = (Car) currentCar.GetComponent(typeof(Car));
		// Both coroutines run on the clone, not on the prefab.
		car.StartCoroutine(car.LockRigidbody());
		car.StartCoroutine(car.StartRotate());

		SetCarNameText(car.storeCarDisplayName);
		car.SetMaterial(car.storeUserSelectedColor, car.storeUserSelectedSpecColor);
		car.SetAntennaMaterialSafe(car.storeAntennaSelectedColor);
		car.SetWheels(car.storeWheelsSelected);
	
		SetupButtons();
		PlayerPrefs.SetInt(Common.keyPlayerPrefsLastCarSelected, selectedCar);
	}
	
	/// <summary>
	/// The lock icon and store button show only for a locked car. With 5 prefabs, selectedCar 4
	/// hides the right arrow and 0 hides the left; with a single prefab both arrows are hidden.
	/// </summary>
	public virtual void SetupButtons() {
		lockedIcon.SetActiveRecursively(car.storeIsLocked);		
		carLockedStoreButton.SetActiveRecursively(car.storeIsLocked);
		
		if (carPrefabs.Length - 1 == selectedCar)
			carSelectionRightButton.SetActiveRecursively(false);
		else carSelectionRightButton.SetActiveRecursively(true);
		
		if (selectedCar == 0)
			carSelectionLeftButton.SetActiveRecursively(false);
		else carSelectionLeftButton.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// The bounds checks keep selectedCar inside the array; at either end a press does nothing.
	/// </summary>
	public virtual void LeftSelectButton() {
		if (selectedCar > 0) {
			selectedCar--;
			SpawnCar();
		}
	}
	
	public virtual void RightSelectButton() {
		if (selectedCar < carPrefabs.Length - 1) {
			selectedCar++;
			SpawnCar();
		}
	}
	
	/// <summary>
	/// The lock flag is read from the prefab, which ReadCarLockConfig and UnlockCar update. A
	/// locked car plays the buzzer and stays on this screen.
	/// </summary>
	public virtual void SelectCar() {
		Car cSettings = (Car) carPrefabs[selectedCar].GetComponent(typeof(Car));
		if (cSettings.storeIsLocked) {
			SoundManager.GetInstance().PlaySound((int)Sounds.Buzzer);
		} else {
			FlurryHelper.LogCarSelection(cSettings.storeCarDisplayName);
			StartCoroutine("_CarSelect");
		}
	}
	
	public virtual void _CarSelect() {
		uiPanelManager.Dismiss();
		// Passes this game object and the name "StartRace" along with the fade; Fade2Store and
		// FadeCameraOut follow the same pattern with their own follow-up method names.
		fadePlane.StartCoroutine(fadePlane.FadeToDark(0, 1, 1.9f, false, gameObject, "StartRace"));
	}
	
	/// <summary>
	/// Tears the screen down as the store and back paths do, then starts the race coroutine
	/// matching raceStartType; any other value starts nothing.
	/// </summary>
	public virtual void StartRace() {
		carSelectionCamera.enabled = false;
		GameObject.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		menuBackgroundPlane.SetDirectAlpha(1.0f);
		
		switch (raceStartType) {
			case RaceStartType.CIRCUIT:
				FlurryHelper.LogStringParameter("Car Selection Start Race", "Race Type", "Circuit");
				guiManager.StartCoroutine(guiManager.StartCircuitRace());
				break;
			case RaceStartType.SPRINT: 
				FlurryHelper.LogStringParameter("Car Selection Start Race", "Race Type", "Sprint");
				guiManager.StartCoroutine(guiManager.StartSprintRace());
				break;
			case RaceStartType.FREE_DRIVING:
				FlurryHelper.LogStringParameter("Car Selection Start Race", "Race Type", "Freedriving");
				guiManager.StartCoroutine(guiManager.StartFreedrive());
				break;
		}
	}
	
	/// <summary>
	/// Both store entry points start the same fade-to-store sequence.
	/// </summary>
	public virtual void ShowStoreWithHighlighting() {
		StartCoroutine("Fade2Store");	
	}
	
	public virtual void ShowStore() {
		StartCoroutine("Fade2Store");	
	}
	
	/// <summary>
	/// Checks the spawned clone's lock flag. The car stays spawned and the pimp shop panel is
	/// brought in over this screen.
	/// </summary>
	public virtual void Fade2PimpShop() {
		if (car.storeIsLocked) {
			SoundManager.GetInstance().PlaySound((int)Sounds.Buzzer);
		} else {
			uiPanelManager.BringIn("Car Pimp Shop");
			carPimpShopManager.SetupCar();			
		}
	}
	
	/// <summary>
	/// Same teardown as _Jump2Store and _JumpBack: camera off, clone destroyed, antenna state
	/// reset, and the background made opaque and then faded toward the default menu alpha.
	/// </summary>
	public virtual void _Jump2PimpShop() {
		carSelectionCamera.enabled = false;
		GameObject.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		menuBackgroundPlane.SetDirectAlpha(1.0f);
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.1f, Common.DEFAULT_MENU_ALPHA, 0.6f, false));
		uiPanelManager.BringIn("Car Pimp Shop");
	}
	
	public virtual void Fade2Store() {
		uiPanelManager.Dismiss();
		fadePlane.StartCoroutine(fadePlane.FadeToDark(0, 1, 1.9f, false, gameObject, "_Jump2Store"));
	}

	public virtual void _Jump2Store() {
		carSelectionCamera.enabled = false;
		GameObject.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		menuBackgroundPlane.SetDirectAlpha(1.0f);
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.1f, Common.DEFAULT_MENU_ALPHA, 0.6f, false));
		uiPanelManager.BringIn("Store");
		
		// The selected prefab's IAP id is passed to the store along with the name of the menu it
		// was opened from.
		Car cSettings = (Car) carPrefabs[selectedCar].GetComponent(typeof(Car));
		
		StoreManager.GetInstance().ShowStore("Car Selection", cSettings.storeIdIAP);
	}
	
	/// <summary>
	/// Stored for _JumpBack, which brings in the panel with this name.
	/// </summary>
	public virtual void SetJumpBackMenu(string menu) {
		jumpBackMenu = menu;
		
	}
	
	public virtual void JumpBack() {
		StartCoroutine("FadeCameraOut");
	}
	
	public virtual void FadeCameraOut() {
		uiPanelManager.Dismiss();
		fadePlane.StartCoroutine(fadePlane.FadeToDark(0, 1, 1.9f, false, gameObject, "_JumpBack"));
	}
	
	public virtual void _JumpBack() {
		carSelectionCamera.enabled = false;
		GameObject.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		menuBackgroundPlane.SetDirectAlpha(1.0f);
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0.1f, Common.DEFAULT_MENU_ALPHA, 0.6f, false));
		uiPanelManager.BringIn(jumpBackMenu);
		
		// Only these two menu names trigger a data refresh after the panel is shown.
		if (jumpBackMenu.Equals("Circuit Race Menu"))
			guiManager.SetupCircuitScreenData();
		
		if (jumpBackMenu.Equals("Sprint Race Menu"))
			guiManager.SetupSprintScreenData();
	}

	/// <summary>
	/// UpdateMesh rebuilds the text after Text changes; the other menu managers use the same pair
	/// of calls.
	/// </summary>
	public virtual void SetCarNameText(string text) {
		carNameText.Text = text;
		carNameText.UpdateMesh();
	}
	
	/// <summary>
	/// Finds the scene's instance on the first call and caches it. If none exists, it logs and
	/// returns null, and the lookup repeats on the next call.
	/// </summary>
	public static CarSelectionManager GetInstance() {
        if (null == instance) {
            instance = (CarSelectionManager) FindObjectOfType(typeof(CarSelectionManager));
            if (null == instance)
                Debug.Log("Could not locate a CarSelectionManager object. You have to have exactly one instance in the scene.");
        }
        return instance;
    }
	
	public virtual void OnApplicationQuit() {
		instance = null;
	}
}
