/*
 * Previews a car before it is bought. ShowMenu stores the prefab, and shortly afterwards SpawnCar
 * instantiates it at the spawn point with its default colors, antenna color and first wheel set.
 * Slider and wheel callbacks only change the spawned car and save or charge nothing. Leaving fades
 * to dark and returns to the store panel, first starting a purchase of the car's IAP id when the
 * car was locked.
 */
using System;
using UnityEngine;

[Serializable]
public class CarPreviewManager : MonoBehaviour
{
	#region Singleton

	/// <summary>
	/// Cached scene instance for GetInstance, cleared on quit.
	/// </summary>
	[NonSerialized]
	private static CarPreviewManager instance;

	#endregion

	#region GameObjects and other Components to reference

	[Header("GameObject and other Components")]
	public CarSelectionManager carSelectionManager;

	public UIPanelManager uiPanelManager;

	public FadePlane fadePlane;
	public MenuBackgroundPlane menuBackgroundPlane;
	public GuiManager guiManager;

	public Camera carSelectionCamera;
	public GameObject carSpawnPoint;

	private GameObject currentCar;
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

	[Header("Wheels")]
	public int currentWheels;

	#endregion

	/// <summary>
	/// car2Spawn is stored before Invoke runs SpawnCar 0.02 s later, and the wheel index restarts
	/// at 0 for each preview.
	/// </summary>
	public virtual void ShowMenu(GameObject car)
	{
		car2Spawn = car;
		currentWheels = 0;
		Invoke("SpawnCar", 0.02f);
		menuBackgroundPlane.SetDirectAlpha(0);
		fadePlane.SetDirectAlpha(1f);
		fadePlane.StartCoroutine_Auto(fadePlane.FadeToTransparent(0, 0, 1.2f, false));
		carSelectionCamera.enabled = true;
	}

	/// <summary>
	/// Prefab chosen by ShowMenu; SpawnCar reads it when Invoke fires, so it must be set first.
	/// </summary>
	public GameObject car2Spawn;

	public virtual void SpawnCar()
	{
		// Removing the previous preview car and resetting antenna state first keeps a single
		// preview car when ShowMenu is called again.
		UnityEngine.Object.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		currentCar = (GameObject)UnityEngine.Object.Instantiate(car2Spawn, carSpawnPoint.transform.position, carSpawnPoint.transform.rotation);
		car = (Car)currentCar.GetComponent(typeof(Car));
		car.StartCoroutine_Auto(car.LockRigidbody());
		car.StartCoroutine_Auto(car.StartRotate());
		SetCarNameText(car.storeCarDisplayName);
		carColor = car.storeDefaultColor;
		carSpecularColor = car.storeDefaultSpecColor;
		car.SetMaterial(car.storeDefaultColor, car.storeDefaultSpecColor);
		car.SetMaterial(car.storeDefaultColor, car.storeDefaultSpecColor);
		car.SetAntennaMaterialSafe(car.storeAntennaDefaultColor);
		car.SetWheels(currentWheels);
		sliderR.Value = carColor.r;
		sliderG.Value = carColor.g;
		sliderB.Value = carColor.b;
		sliderSpecularR.Value = carSpecularColor.r;
		sliderSpecularG.Value = carSpecularColor.g;
		sliderSpecularB.Value = carSpecularColor.b;
		// Lock state and IAP id are captured here because the car object is destroyed before
		// _JumpBackAndBuy uses them.
		carIsLocked = car.storeIsLocked;
		carIapID = car.storeIdIAP;
	}

	public bool carIsLocked = false;
	public string carIapID;

	/// <summary>
	/// Locked cars take the fade that ends in a purchase, while unlocked ones simply return to the
	/// store.
	/// </summary>
	public virtual void JumpBackAndBuy()
	{
		if (carIsLocked)
		{
			StartCoroutine("FadeCameraOutAndBuy");
		}
		else
		{
			JumpBack();
		}
	}

	public virtual void FadeCameraOutAndBuy()
	{
		uiPanelManager.Dismiss();
		fadePlane.StartCoroutine_Auto(fadePlane.FadeToDark(0, 1f, 1.9f, false, this.gameObject, "_JumpBackAndBuy"));
	}

	/// <summary>
	/// Runs by name after the fade and starts buying the captured carIapID once the store panel is
	/// shown.
	/// </summary>
	public virtual void _JumpBackAndBuy()
	{
		carSelectionCamera.enabled = false;
		UnityEngine.Object.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		menuBackgroundPlane.SetDirectAlpha(1f);
		menuBackgroundPlane.StartCoroutine_Auto(menuBackgroundPlane.FadeToTransparent(0.1f, Common.DEFAULT_MENU_ALPHA, 0.6f, false));
		uiPanelManager.BringIn("Store");
		StoreManager.GetInstance().BuyProductJumpBack(carIapID);
	}

	public virtual void JumpBack()
	{
		StartCoroutine("FadeCameraOut");
	}

	public virtual void FadeCameraOut()
	{
		uiPanelManager.Dismiss();
		fadePlane.StartCoroutine_Auto(fadePlane.FadeToDark(0, 1f, 1.9f, false, this.gameObject, "_JumpBack"));
	}

	public virtual void _JumpBack()
	{
		carSelectionCamera.enabled = false;
		UnityEngine.Object.Destroy(currentCar);
		AntennaManager.GetInstance().ResetState();
		menuBackgroundPlane.SetDirectAlpha(1f);
		menuBackgroundPlane.StartCoroutine_Auto(menuBackgroundPlane.FadeToTransparent(0.1f, Common.DEFAULT_MENU_ALPHA, 0.6f, false));
		uiPanelManager.BringIn("Store");
	}

	/// <summary>
	/// Wheel cycling with wrap-around as in the shop, but without any bill; with 4 sets, going back
	/// from 0 gives 3.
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
	}

	public virtual void NextWheelSet()
	{
		int length = WheelsManager.GetInstance().GetWheelsArrayLength();
		currentWheels++;
		if (currentWheels >= length)
		{
			currentWheels = 0;
		}
		car.SetWheels(currentWheels);
	}

	#region CAR INFORMATION AND COLOR SETTINGS

	public virtual void SetCarNameText(string text)
	{
		carNameText.Text = text;
		carNameText.UpdateMesh();
	}

	/// <summary>
	/// These setters preview one channel on the spawned car; nothing is written back to the prefab.
	/// </summary>
	public virtual void SetR()
	{
		if (car)
		{
			carColor.r = sliderR.Value;
			car.SetMaterial(carColor, carSpecularColor);
		}
	}

	public virtual void SetG()
	{
		if (car)
		{
			carColor.g = sliderG.Value;
			car.SetMaterial(carColor, carSpecularColor);
		}
	}

	public virtual void SetB()
	{
		if (car)
		{
			carColor.b = sliderB.Value;
			car.SetMaterial(carColor, carSpecularColor);
		}
	}

	public virtual void SetSpecularR()
	{
		if (car)
		{
			carSpecularColor.r = sliderSpecularR.Value;
			car.SetMaterial(carColor, carSpecularColor);
		}
	}

	public virtual void SetSpecularG()
	{
		if (car)
		{
			carSpecularColor.g = sliderSpecularG.Value;
			car.SetMaterial(carColor, carSpecularColor);
		}
	}

	public virtual void SetSpecularB()
	{
		if (car)
		{
			carSpecularColor.b = sliderSpecularB.Value;
			car.SetMaterial(carColor, carSpecularColor);
		}
	}

	#endregion

	#region Singleton

	/// <summary>
	/// Lazy lookup, cached after the first success; if no instance is in the scene it logs and
	/// returns null.
	/// </summary>
	public static CarPreviewManager GetInstance()
	{
		if (null == instance)
		{
			instance = (CarPreviewManager)UnityEngine.Object.FindObjectOfType(typeof(CarPreviewManager));
			if (null == instance)
			{
				Debug.Log("Could not locate a CarPreviewManager object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	#endregion
}
