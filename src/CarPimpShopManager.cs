/*
 * Runs the car customization shop. Slider and button callbacks change the displayed car's body,
 * specular and antenna colors and cycle its wheel sets, and each change marks its category in a
 * dirty flag. UpdateBill turns those flags into a coin total, and SaveCustomConfig shows the bill.
 * Pay deducts the coins, writes the chosen values onto the car prefab found through
 * CarSelectionManager, and persists coins and car config. When coins fall short, PayStore records
 * the pending categories and fades to the store, and on return SetupCar reapplies them so the same
 * bill reappears; JumpBack discards unpaid edits by restoring stored values.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class CarPimpShopManager : MonoBehaviour
{
	#region Singleton

	/// <summary>
	/// Cached scene instance, filled lazily by GetInstance and cleared in OnApplicationQuit.
	/// </summary>
	[NonSerialized]
	private static CarPimpShopManager instance;

	#endregion

	#region GameObjects and other Components to reference

	/// <summary>
	/// Called when the player chooses to buy coins instead of paying. Each dirty flag is copied
	/// into its reapply flag so SetupCar can rebuild the same bill after the store visit. All three
	/// reapply flags are cleared first, so a category that is not pending now is not carried over
	/// from an earlier visit.
	/// </summary>
	public virtual void PayStore()
	{
		reapplyCustomColor = reapplyCustomAntenna = reapplyCustomWheels = false;
		if (dirtyFlagColors)
		{
			reapplyCustomColor = true;
		}
		if (dirtyFlagAntenna)
		{
			reapplyCustomAntenna = true;
			// The edited antenna color is kept here because SetupCar reads this copy in its
			// reapply path rather than the car's stored color.
			antennaColorSaved = antennaColor;
		}
		if (dirtyFlagTires)
		{
			reapplyCustomWheels = true;
		}
		StartCoroutine("Fade2Store");
	}

	[Header("GameObject and other Components")]
	public CarSelectionManager carSelectionManager;

	public StoreManager storeManager;
	public UIPanelManager uiPanelManager;

	public FadePlane fadePlane;
	public MenuBackgroundPlane menuBackgroundPlane;
	public GuiManager guiManager;

	public Camera carSelectionCamera;
	public GameObject carSpawnPoint;

	private GameObject currentCar;
	/// <summary>
	/// The car being edited, taken from CarSelectionManager in SetupCar; the color setters and
	/// reset methods do nothing while it is null.
	/// </summary>
	public Car car;

	#endregion

	#region UI GameObjects

	[Header("UI GameObjects")]
	public SpriteText carNameText;

	[Header("Color Sliders")]
	public UISlider sliderR;

	public UISlider sliderG;
	public UISlider sliderB;

	[Header("Specular Color Sliders")]
	public UISlider sliderSpecularR;

	public UISlider sliderSpecularG;
	public UISlider sliderSpecularB;

	[Header("Custom Color")]
	public Color carColor;

	public Color carSpecularColor;

	public Color antennaColor;
	/// <summary>
	/// Antenna color that was paid for or carried over a store trip; PayStore and
	/// SaveCurrentAntennaColor2Car update it, and LateSetAntennaMaterial reapplies it.
	/// </summary>
	public Color antennaColorSaved;

	[Header("Antenna Color Sliders")]
	public UISlider antennaSliderR;

	public UISlider antennaSliderG;
	public UISlider antennaSliderB;

	/// <summary>
	/// Panel that _JumpBack brings in; the value "Car Selection" takes a separate path that reopens
	/// the car selection menu.
	/// </summary>
	[Header("Menu to jump back to")]
	public string jumpBackMenu = "Main Menu";

	[Header("Root Submenu GameObjects")]
	public GameObject payStoreButton;

	public GameObject payButton;
	public GameObject payCancelButton;
	public GameObject saveButton;

	public GameObject backButton;
	public GameObject rootWheels;
	public GameObject rootColorSliders;
	public GameObject rootAntennaSliders;

	/// <summary>
	/// One flag per billable category, set when a slider or wheel button changes something.
	/// UpdateBill prices them, the submenu buttons use them to decide whether to show the save
	/// button, and Pay, SetupCar and the reset/default methods clear them.
	/// </summary>
	[Header("Info Flags, What Has been Pimped?")]
	public bool dirtyFlagColors;

	public bool dirtyFlagAntenna;
	public bool dirtyFlagTires;

	[Header("Your Bill")]
	public GameObject rootYourBill;

	public SpriteText yourBillLeftText;
	public SpriteText yourBillRightText;

	[Header("Your Coins")]
	public SpriteText yourCoinsText;

	public MeshRenderer yourCoinsTextRenderer;
	/// <summary>
	/// Guards CoinsTextBlink so repeated failed payments do not start overlapping blink loops.
	/// </summary>
	public bool yourCoinsTextBlinking = false;

	/// <summary>
	/// Rebuilt from the dirty flags on every UpdateBill call; Pay compares it with the store's coin
	/// count.
	/// </summary>
	[Header("Current Bill")]
	public int currentBill = 0;

	/// <summary>
	/// Set by PayStore, then consumed and cleared one at a time in SetupCar when the shop is shown
	/// again.
	/// </summary>
	[Header("Reapply Custom Config")]
	public bool reapplyCustomColor;

	public bool reapplyCustomAntenna;
	public bool reapplyCustomWheels;

	[Header("Wheels")]
	public int currentWheels;

	#endregion

	#region STORE FADEOUT

	/// <summary>
	/// Hides the current panel and fades to dark. The fade is given this GameObject and the string
	/// "_Jump2Store", so that method's name must stay in step with it.
	/// </summary>
	public virtual void Fade2Store()
	{
		uiPanelManager.Dismiss();
		fadePlane.StartCoroutine_Auto(fadePlane.FadeToDark(0, 1f, 1.9f, false, this.gameObject, "_Jump2Store"));
	}

	/// <summary>
	/// Runs after the fade: turns off the car camera and destroys the spawned car. It then snaps
	/// the menu background opaque, fades it toward Common.DEFAULT_MENU_ALPHA and opens the store
	/// panel.
	/// </summary>
	public virtual void _Jump2Store()
	{
		carSelectionCamera.enabled = false;
		UnityEngine.Object.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		menuBackgroundPlane.SetDirectAlpha(1f);
		menuBackgroundPlane.StartCoroutine_Auto(menuBackgroundPlane.FadeToTransparent(0.1f, Common.DEFAULT_MENU_ALPHA, 0.6f, false));
		uiPanelManager.BringIn("Store");
		StoreManager.GetInstance().ShowStore("Car Pimp Shop", string.Empty);
	}

	#endregion

	#region PAYMENT PROCESS

	/// <summary>
	/// Coins Text blink subroutine, while you dont have enough coins
	/// </summary>
	public virtual System.Collections.IEnumerator CoinsTextBlink()
	{
		// Three off/on cycles of 0.17 s each make the coin text flicker for about one second; a
		// call made while a blink is running returns at once.
		if (yourCoinsTextBlinking)
		{
			yield break;
		}
		yourCoinsTextBlinking = true;
		int i = 0;
		while (i < 3)
		{
			yourCoinsTextRenderer.enabled = false;
			yield return new WaitForSeconds(0.17f);
			yourCoinsTextRenderer.enabled = true;
			yield return new WaitForSeconds(0.17f);
			i++;
		}

		// just in case, ensure that it is visible in the end
		yourCoinsTextRenderer.enabled = true;
		yourCoinsTextBlinking = false;
	}

	/// <summary>
	/// Main Payment subroutine
	/// </summary>
	public virtual void Pay()
	{
		// Nothing is charged when the bill exceeds the coins: a buzzer plays and the coin text
		// blinks instead. An equal amount is enough, so a bill of 95 with 95 coins pays and leaves
		// 0.
		if (currentBill > StoreManager.GetInstance().coins)
		{
			SoundManager.GetInstance().PlaySound((int)Sounds.Buzzer);
			StartCoroutine_Auto(CoinsTextBlink());
		}
		else
		{
			// The edited colors are copied onto the displayed car on every successful payment, but
			// the prefab is updated only for categories whose flag is set.
			car.storeUserSelectedColor = carColor;
			car.storeUserSelectedSpecColor = carSpecularColor;

			if (dirtyFlagColors)
			{
				SaveCurrentColor2Car();
                FlurryHelper.LogStringParameter("Pimp Shop", "Payment", "Color");
			}

			if (dirtyFlagAntenna)
			{
				SaveCurrentAntennaColor2Car();
                FlurryHelper.LogStringParameter("Pimp Shop", "Payment", "Antenna");
            }

			if (dirtyFlagTires)
			{
				SaveCurrentWheels2Car();
                FlurryHelper.LogStringParameter("Pimp Shop", "Wheels", string.Empty + currentWheels);
                FlurryHelper.LogStringParameter("Pimp Shop", "Payment", "Wheels");
            }

			SoundManager.GetInstance().PlaySound((int)Sounds.Cash_Register);

			StoreManager.GetInstance().coins -= currentBill;

			FlurryHelper.LogStringParameter("Pimp Shop", "Bill", currentBill + " Coins");


			// Bill and flags are cleared before saving, so a repeated Pay finds nothing left to
			// charge. The menu then returns to the root state with only the back button.
			currentBill = 0;
			dirtyFlagColors = dirtyFlagAntenna = dirtyFlagTires = false;

			storeManager.SaveCoinsConfig();
			carSelectionManager.SaveCarLockConfig();

			DisableAllSubmenues();
			backButton.SetActiveRecursively(true);
			saveButton.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Each SaveCurrent*2Car method writes onto the Car component of the prefab matched by the
	/// current car's storeIdIAP, not onto the spawned car. The choice therefore outlives the
	/// displayed instance, which is destroyed on leaving.
	/// </summary>
	public virtual void SaveCurrentWheels2Car()
	{
		GameObject carFromList = carSelectionManager.GetCarPrefab(car.storeIdIAP);
		Car carScript = (Car)carFromList.GetComponent(typeof(Car));
		carScript.storeWheelsSelected = currentWheels;
	}

	public virtual void SaveCurrentColor2Car()
	{
		GameObject carFromList = carSelectionManager.GetCarPrefab(car.storeIdIAP);
		Car carScript = (Car)carFromList.GetComponent(typeof(Car));
		carScript.storeUserSelectedColor = carColor;
		carScript.storeUserSelectedSpecColor = carSpecularColor;
	}

	public virtual void SaveCurrentAntennaColor2Car()
	{
		GameObject carFromList = carSelectionManager.GetCarPrefab(car.storeIdIAP);
		Car carScript = (Car)carFromList.GetComponent(typeof(Car));
		carScript.storeAntennaSelectedColor = antennaColor;
		// The saved copy and the displayed car are updated as well as the prefab, so
		// ResetAntennaColor and a later SetupCar start from this color.
		antennaColorSaved = antennaColor;
		car.storeAntennaSelectedColor = antennaColor;
	}

	/// <summary>
	/// Leaves the bill without paying. The previewed changes and their flags stay, so the save
	/// button comes back and the bill can be opened again.
	/// </summary>
	public virtual void PayCancel()
	{
		DisableAllSubmenues();
		backButton.SetActiveRecursively(true);
		if (dirtyFlagColors || dirtyFlagAntenna || dirtyFlagTires)
		{
			saveButton.SetActiveRecursively(true);
		}
        FlurryHelper.LogStringParameter("Pimp Shop", "Payment Process", "Cancel");
    }

	#endregion

	#region SUBMENU SECTIONS

	/// <summary>
	/// Each Change*Button method shows its own submenu and hides the others and the pay controls.
	/// The save button appears only if that submenu's category is already dirty.
	/// </summary>
	public virtual void ChangeWheelsButton()
	{
		payButton.SetActiveRecursively(false);
		payCancelButton.SetActiveRecursively(false);
		rootColorSliders.SetActiveRecursively(false);
		rootYourBill.SetActiveRecursively(false);
		rootWheels.SetActiveRecursively(true);
		rootAntennaSliders.SetActiveRecursively(false);

		backButton.SetActiveRecursively(true);
		if (dirtyFlagTires)
		{
			saveButton.SetActiveRecursively(true);
		}
	}

	public virtual void ChangeAntennaButton()
	{
		// Slider defaults are seeded from the color currently being edited before the sliders are
		// shown.
		antennaSliderR.defaultValue = antennaColor.r;
		antennaSliderG.defaultValue = antennaColor.g;
		antennaSliderB.defaultValue = antennaColor.b;
		payButton.SetActiveRecursively(false);
		payCancelButton.SetActiveRecursively(false);
		rootColorSliders.SetActiveRecursively(false);
		rootYourBill.SetActiveRecursively(false);
		rootWheels.SetActiveRecursively(false);
		rootAntennaSliders.SetActiveRecursively(true);

		backButton.SetActiveRecursively(true);
		if (dirtyFlagAntenna)
		{
			saveButton.SetActiveRecursively(true);
		}
	}

	public virtual void ChangeColorsButton()
	{
		sliderR.defaultValue = carColor.r;
		sliderG.defaultValue = carColor.g;
		sliderB.defaultValue = carColor.b;
		sliderSpecularR.defaultValue = carSpecularColor.r;
		sliderSpecularG.defaultValue = carSpecularColor.g;
		sliderSpecularB.defaultValue = carSpecularColor.b;
		payButton.SetActiveRecursively(false);
		payCancelButton.SetActiveRecursively(false);
		rootWheels.SetActiveRecursively(false);
		rootColorSliders.SetActiveRecursively(true);
		rootYourBill.SetActiveRecursively(false);
		rootAntennaSliders.SetActiveRecursively(false);

		backButton.SetActiveRecursively(true);
		if (dirtyFlagColors)
		{
			saveButton.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Hides every submenu, the save button and the buy-coins button; callers then re-enable what
	/// the next state needs, usually the back button.
	/// </summary>
	public virtual void DisableAllSubmenues()
	{
		payButton.SetActiveRecursively(false);
		payCancelButton.SetActiveRecursively(false);
		rootWheels.SetActiveRecursively(false);
		saveButton.SetActiveRecursively(false);
		rootColorSliders.SetActiveRecursively(false);
		rootYourBill.SetActiveRecursively(false);
		rootAntennaSliders.SetActiveRecursively(false);
		payStoreButton.SetActiveRecursively(false);
	}

	#endregion

	#region BILLING SYSTEM

	/// <summary>
	/// Rebuilds both bill columns and the total from scratch, so it is safe to call after any
	/// change. Prices are 60 for colors, 35 for antenna and 55 for wheels; with colors and wheels
	/// dirty the total is 60 + 55 = 115. The save button shows only while something is dirty.
	/// </summary>
	public virtual void UpdateBill()
	{
		saveButton.SetActiveRecursively(false);
		yourBillLeftText.Text = "Your Bill:" + Common.NL;
		yourBillRightText.Text = string.Empty + Common.NL;
		currentBill = 0;
		if (!dirtyFlagColors && !dirtyFlagAntenna && !dirtyFlagTires)
		{
			rootYourBill.SetActiveRecursively(false);
		}
		else
		{
			saveButton.SetActiveRecursively(true);
		}
		if (dirtyFlagColors)
		{
			yourBillLeftText.Text += "Car Color:" + Common.NL;
			yourBillRightText.Text += "60 Coins" + Common.NL;
			currentBill += 60;
		}
		if (dirtyFlagAntenna)
		{
			yourBillLeftText.Text += "Antenna Color:" + Common.NL;
			yourBillRightText.Text += "35 Coins" + Common.NL;
			currentBill += 35;
		}
		if (dirtyFlagTires)
		{
			yourBillLeftText.Text += "Wheels:" + Common.NL;
			yourBillRightText.Text += "55 Coins" + Common.NL;
			currentBill += 55;
		}
		yourBillRightText.Text += "Total: " + currentBill + " Coins";
		string extraInfo = string.Empty;
		// Only a note is added to the coin text here; the actual block on paying is in Pay.
		if (StoreManager.GetInstance().coins < currentBill)
		{
			extraInfo = " (Not enough Coins, get more in the Store!)";
		}
		yourCoinsText.Text = "Your Coins: " + StoreManager.GetInstance().coins + extraInfo;
	}

	/// <summary>
	/// Switches to the bill view and hides the back button, so the player must pay or cancel. The
	/// buy-coins button appears only when coins fall short, for example 100 coins against a bill of
	/// 150.
	/// </summary>
	public virtual void SaveCustomConfig()
	{
		DisableAllSubmenues();
		rootYourBill.SetActiveRecursively(true);

		backButton.SetActiveRecursively(false);
		payButton.SetActiveRecursively(true);
		payCancelButton.SetActiveRecursively(true);
		if (StoreManager.GetInstance().coins < currentBill)
		{
			payStoreButton.SetActiveRecursively(true);
		}
		else
		{
			payStoreButton.SetActiveRecursively(false);
		}
	}

	#endregion

	#region SETUP CAR INFORMATION

	/// <summary>
	/// Prepares the shop for the car currently chosen in CarSelectionManager, clearing flags and
	/// bill first. Each reapply flag left by PayStore then marks its category dirty again and
	/// rebuilds the bill; with colors and antenna pending, the total goes from 60 to 95. Categories
	/// without a reapply flag load the car's stored values instead.
	/// </summary>
	public virtual void SetupCar()
	{
		dirtyFlagColors = dirtyFlagAntenna = dirtyFlagTires = false;

		currentBill = 0;
		DisableAllSubmenues();
		backButton.SetActiveRecursively(true);
		car = CarSelectionManager.GetInstance().GetCurrentCar();

		// In this branch carColor and carSpecularColor keep the values edited before the store
		// visit, and the SetMaterial call below applies them.
		if (reapplyCustomColor)
		{
			reapplyCustomColor = false;
			backButton.SetActiveRecursively(false);
			dirtyFlagColors = true;
			UpdateBill();
			SaveCustomConfig();
		}
		else
		{
			carColor = car.storeUserSelectedColor;
			carSpecularColor = car.storeUserSelectedSpecColor;
		}

		if (reapplyCustomAntenna)
		{
			reapplyCustomAntenna = false;
			backButton.SetActiveRecursively(false);
			dirtyFlagAntenna = true;
			antennaColor = antennaColorSaved;
			UpdateBill();
			SaveCustomConfig();
			// The antenna material is applied by LateSetAntennaMaterial after a short wait rather
			// than here.
			StartCoroutine("LateSetAntennaMaterial");
		}
		else
		{
			antennaColor = antennaColorSaved = car.storeAntennaSelectedColor;
		}

		if (reapplyCustomWheels)
		{
			reapplyCustomWheels = false;
			backButton.SetActiveRecursively(false);
			dirtyFlagTires = true;
			// currentWheels still holds the wheel set chosen before the store visit.
			car.SetWheels(currentWheels);
			UpdateBill();
			SaveCustomConfig();
		}
		else
		{
			currentWheels = car.storeWheelsSelected;
		}

		car.SetMaterial(carColor, carSpecularColor);
		SetupSliders();
	}

	/// <summary>
	/// Waits 0.05 s and applies antennaColorSaved to the antenna, then resyncs all sliders so the
	/// antenna sliders match it.
	/// </summary>
	public virtual System.Collections.IEnumerator LateSetAntennaMaterial()
	{
		yield return new WaitForSeconds(0.05f);
		car.SetAntennaMaterialSafe(antennaColorSaved);
		antennaColor = antennaColorSaved;
		SetupSliders();
	}

	/// <summary>
	/// Pushes the edited colors into all nine sliders; the setters read slider values back, so this
	/// keeps sliders and colors in step.
	/// </summary>
	public virtual void SetupSliders()
	{
		sliderR.Value = carColor.r;
		sliderG.Value = carColor.g;
		sliderB.Value = carColor.b;
		sliderSpecularR.Value = carSpecularColor.r;
		sliderSpecularG.Value = carSpecularColor.g;
		sliderSpecularB.Value = carSpecularColor.b;
		antennaSliderR.Value = antennaColor.r;
		antennaSliderG.Value = antennaColor.g;
		antennaSliderB.Value = antennaColor.b;
	}

	#endregion

	#region JUMP BACK

	/// <summary>
	/// Returns to car selection and drops unpaid edits. Body colors come from the displayed car's
	/// stored selection, while antenna material and wheels come from the prefab, which Pay and the
	/// default methods keep current.
	/// </summary>
	public virtual void JumpBack()
	{
		uiPanelManager.BringIn("Car Selection");
		carSelectionManager.SetupButtons();

		GameObject carFromList = carSelectionManager.GetCarPrefab(car.storeIdIAP);
		Car carScript = (Car)carFromList.GetComponent(typeof(Car));

		carColor = car.storeUserSelectedColor;
		carSpecularColor = car.storeUserSelectedSpecColor;
		car.SetMaterial(carColor, carSpecularColor);

		antennaColor = car.storeAntennaSelectedColor;
		car.SetAntennaMaterial(carScript.storeAntennaSelectedColor);

		car.SetWheels(carScript.storeWheelsSelected);
	}

	/// <summary>
	/// Same fade pattern as Fade2Store, ending in _JumpBack by name.
	/// </summary>
	public virtual void FadeCameraOut()
	{
		uiPanelManager.Dismiss();
		fadePlane.StartCoroutine_Auto(fadePlane.FadeToDark(0, 1f, 1.9f, false, this.gameObject, "_JumpBack"));
	}

	/// <summary>
	/// "Car Selection" reopens that menu under a fade from dark to clear. Any other menu name gets
	/// the exit that turns off the car camera and fades the menu background in.
	/// </summary>
	public virtual void _JumpBack()
	{
		UnityEngine.Object.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		if (jumpBackMenu.Equals("Car Selection"))
		{
			uiPanelManager.BringIn(jumpBackMenu);
			CarSelectionManager.GetInstance().ShowMenu();
			fadePlane.SetDirectAlpha(1f);
			fadePlane.StartCoroutine_Auto(fadePlane.FadeToTransparent(0, 0, 1.2f, false));
		}
		else
		{
			carSelectionCamera.enabled = false;
			menuBackgroundPlane.SetDirectAlpha(1f);
			menuBackgroundPlane.StartCoroutine_Auto(menuBackgroundPlane.FadeToTransparent(0.1f, Common.DEFAULT_MENU_ALPHA, 0.6f, false));
			uiPanelManager.BringIn(jumpBackMenu);
		}
	}

	#endregion

	#region CAR INFORMATION AND COLOR SETTINGS

	public virtual void SetCarNameText(string text)
	{
		carNameText.Text = text;
		carNameText.UpdateMesh();
	}

	/// <summary>
	/// Reloads the displayed car's stored colors; clearing the flag before UpdateBill removes the
	/// color line from the bill.
	/// </summary>
	public virtual void ResetColor()
	{
		if (car)
		{
			carColor = car.storeUserSelectedColor;
			carSpecularColor = car.storeUserSelectedSpecColor;
			car.SetMaterial(carColor, carSpecularColor);
			SetupSliders();
			dirtyFlagColors = false;
			UpdateBill();
		}
	}

	/// <summary>
	/// Restores the factory colors without charging coins. They are written to the displayed car,
	/// to the prefab through SaveCurrentColor2Car, and then persisted.
	/// </summary>
	public virtual void DefaultColor()
	{
		if (car)
		{
			carColor = car.storeUserSelectedColor = car.storeDefaultColor;
			carSpecularColor = car.storeUserSelectedSpecColor = car.storeDefaultSpecColor;
			car.SetMaterial(carColor, carSpecularColor);
			SetupSliders();
			dirtyFlagColors = false;
			UpdateBill();
			SaveCurrentColor2Car();
			carSelectionManager.SaveCarLockConfig();
		}
	}

	public virtual void ResetAntennaColor()
	{
		if (car)
		{
			antennaColor = car.storeAntennaSelectedColor;
			car.SetAntennaMaterial(antennaColor);
			SetupSliders();
			dirtyFlagAntenna = false;
			UpdateBill();
		}
	}

	/// <summary>
	/// Works like DefaultColor for the antenna; SaveCurrentAntennaColor2Car also updates
	/// antennaColorSaved and the displayed car.
	/// </summary>
	public virtual void DefaultAntennaColor()
	{
		if (car)
		{
			antennaColor = car.storeAntennaDefaultColor;
			car.SetAntennaMaterial(antennaColor);
			SetupSliders();
			dirtyFlagAntenna = false;
			UpdateBill();
			SaveCurrentAntennaColor2Car();
			carSelectionManager.SaveCarLockConfig();
		}
	}

	/// <summary>
	/// Each setter copies one slider channel into the edited color and previews it on the car. The
	/// flag is set only when the value actually differs. Once set, it stays set until a payment or
	/// reset, even if the slider returns to the old value.
	/// </summary>
	public virtual void SetR()
	{
		if (car)
		{
			float oldValue = carColor.r;
			carColor.r = sliderR.Value;
			car.SetMaterial(carColor, carSpecularColor);
			if (oldValue != carColor.r)
			{
				dirtyFlagColors = true;
			}
			UpdateBill();
		}
	}

	public virtual void SetG()
	{
		if (car)
		{
			float oldValue = carColor.g;
			carColor.g = sliderG.Value;
			car.SetMaterial(carColor, carSpecularColor);
			if (oldValue != carColor.g)
			{
				dirtyFlagColors = true;
			}
			UpdateBill();
		}
	}

	public virtual void SetB()
	{
		if (car)
		{
			float oldValue = carColor.b;
			carColor.b = sliderB.Value;
			car.SetMaterial(carColor, carSpecularColor);
			if (oldValue != carColor.b)
			{
				dirtyFlagColors = true;
			}
			UpdateBill();
		}
	}

	public virtual void SetSpecularR()
	{
		if (car)
		{
			float oldValue = carSpecularColor.r;
			carSpecularColor.r = sliderSpecularR.Value;
			car.SetMaterial(carColor, carSpecularColor);
			if (oldValue != carSpecularColor.r)
			{
				dirtyFlagColors = true;
			}
			UpdateBill();
		}
	}

	public virtual void SetSpecularG()
	{
		if (car)
		{
			float oldValue = carSpecularColor.g;
			carSpecularColor.g = sliderSpecularG.Value;
			car.SetMaterial(carColor, carSpecularColor);
			if (oldValue != carSpecularColor.g)
			{
				dirtyFlagColors = true;
			}
			UpdateBill();
		}
	}

	public virtual void SetSpecularB()
	{
		if (car)
		{
			float oldValue = carSpecularColor.b;
			carSpecularColor.b = sliderSpecularB.Value;
			car.SetMaterial(carColor, carSpecularColor);
			if (oldValue != carSpecularColor.b)
			{
				dirtyFlagColors = true;
			}
			UpdateBill();
		}
	}

	/// <summary>
	/// The antenna setters follow the same pattern but mark dirtyFlagAntenna.
	/// </summary>
	public virtual void SetAntennaR()
	{
		if (car)
		{
			float oldValue = antennaColor.r;
			antennaColor.r = antennaSliderR.Value;
			car.SetAntennaMaterial(antennaColor);
			if (oldValue != antennaColor.r)
			{
				dirtyFlagAntenna = true;
			}
			UpdateBill();
		}
	}

	public virtual void SetAntennaG()
	{
		if (car)
		{
			float oldValue = antennaColor.g;
			antennaColor.g = antennaSliderG.Value;
			car.SetAntennaMaterial(antennaColor);
			if (oldValue != antennaColor.g)
			{
				dirtyFlagAntenna = true;
			}
			UpdateBill();
		}
	}

	public virtual void SetAntennaB()
	{
		if (car)
		{
			float oldValue = antennaColor.b;
			antennaColor.b = antennaSliderB.Value;
			car.SetAntennaMaterial(antennaColor);
			if (oldValue != antennaColor.b)
			{
				dirtyFlagAntenna = true;
			}
			UpdateBill();
		}
	}

	#endregion

	#region WHEELS

	/// <summary>
	/// Steps back through wheel sets with wrap-around: with 4 sets, going back from 0 gives 3. Any
	/// step marks wheels dirty, even when the player cycles back to the stored set.
	/// </summary>
	public virtual void PreviousWheelSet()
	{
		int length = WheelsManager.GetInstance().GetWheelsArrayLength();
		currentWheels--;
		if (currentWheels < 0)
		{
			currentWheels = length - 1;
		}
		car.SetWheels(currentWheels);
		dirtyFlagTires = true;
		UpdateBill();
	}

	/// <summary>
	/// Stepping past the last set wraps to 0; with 4 sets, forward from 3 gives 0.
	/// </summary>
	public virtual void NextWheelSet()
	{
		int length = WheelsManager.GetInstance().GetWheelsArrayLength();
		currentWheels++;
		if (currentWheels >= length)
		{
			currentWheels = 0;
		}
		car.SetWheels(currentWheels);
		dirtyFlagTires = true;
		UpdateBill();
	}

	#endregion

	#region Singleton

	/// <summary>
	/// Looks up the scene instance once and caches it. If none exists, it logs and returns null,
	/// and the lookup is tried again on the next call.
	/// </summary>
	public static CarPimpShopManager GetInstance()
	{
		if (null == instance)
		{
			instance = (CarPimpShopManager)UnityEngine.Object.FindObjectOfType(typeof(CarPimpShopManager));
			if (null == instance)
			{
				Debug.Log("Could not locate a CarPimpShopManager object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}

	/// <summary>
	/// Clears the cached reference when the application quits.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	#endregion
}
