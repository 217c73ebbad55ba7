/*
 * The prefabs of the Game scene (kept out of the scene, instantiated by the game) and the race
 * objects that sit in the scene. First version: the car prefabs the menus need, one for each car
 * IAP id of the store plus the free pickup truck, each with a Car holding its store data (display
 * name, IAP id, lock, default colours and wheel set) and a Rigidbody; and the ranking numbers.
 */
using UnityEngine;

public static class RacePrefabs
{
	// IAP id and display name of each car, in the order of the car selection.
	public static readonly string[,] Cars = {
		{ "PickupTruck", "Pickup Truck" },
		{ StoreManager.IAP_CAR_VAN7, "Van 7" },
		{ StoreManager.IAP_CAR_WOLF, "Wolf" },
		{ StoreManager.IAP_CAR_SPEEDA, "Speeda" },
		{ StoreManager.IAP_CAR_RENTWOOD, "Rentwood" },
		{ StoreManager.IAP_CAR_GRANADA, "Granada" },
		{ StoreManager.IAP_CAR_OLGA, "Olga" },
		{ StoreManager.IAP_CAR_LEETLE, "Leetle" },
		{ StoreManager.IAP_CAR_BIGFOOT, "Bigfoot" },
		{ StoreManager.IAP_CAR_BOLD, "Bold" },
		{ StoreManager.IAP_CAR_RELAXX, "RelaxX" },
		{ StoreManager.IAP_CAR_SPEEDCAT, "Speedcat" },
		{ StoreManager.IAP_CAR_COBRA, "Cobra" },
		{ StoreManager.IAP_CAR_SUV_RAMPAGE, "SUV Rampage" },
		{ StoreManager.IAP_CAR_BI_TURBO, "Bi Turbo" },
		{ StoreManager.IAP_CAR_RENGA_XL, "Renga XL" },
		{ StoreManager.IAP_CAR_SPIDER, "Spider" },
		{ StoreManager.IAP_CAR_AMBULANCE, "Ambulance" },
		{ StoreManager.IAP_CAR_RC_CAR, "RC Car" },
		{ StoreManager.IAP_CAR_SPORT_X, "Sport X" },
		{ StoreManager.IAP_CAR_DE_LOREAN, "DeLorean" },
		{ StoreManager.IAP_CAR_KUEBELWAGEN, "Kuebelwagen" },
		{ StoreManager.IAP_CAR_SPEEDSTA_TURBO, "Speedsta Turbo" },
		{ StoreManager.IAP_CAR_MARELLO_TB, "Marello TB" },
		{ StoreManager.IAP_CAR_FLUKE_GT, "Fluke GT" } };

	public static void Build(GameScene s)
	{
		s.carSelectionManager.carPrefabs = CarPrefabs(s);
		s.gameManager.carPrefab = s.carSelectionManager.carPrefabs[0];
		s.gameManager.rankingNumbers = RankingNumbers();
	}

	static GameObject[] CarPrefabs(GameScene s)
	{
		GameObject[] prefabs = new GameObject[Cars.GetLength(0)];
		Color[] colors = s.gameManager.carColors;
		for (int i = 0; i < prefabs.Length; i++)
		{
			GameObject go = Blank.Prefab(Blank.Object("Car " + Cars[i, 1], null));
			go.tag = "Car";
			go.layer = 8;
			Blank.Renderer(go, colors[i % colors.Length]);
			Blank.Add<Rigidbody>(go).mass = 1;
			Car car = Blank.Add<Car>(go);
			car.bodyRenderers = new Renderer[] { go.renderer };
			car.antennaRenderers = new Renderer[] { Blank.Renderer(Blank.Object("Antenna", go, new Vector3(0.4f, 1, -0.8f)), Color.red) };
			car.storeIdIAP = Cars[i, 0];
			car.storeCarDisplayName = Cars[i, 1];
			car.storeIsLocked = i != 0;
			car.storeDefaultColor = car.storeUserSelectedColor = colors[i % colors.Length];
			car.storeDefaultSpecColor = car.storeUserSelectedSpecColor = s.gameManager.carSpecularColors[i % colors.Length];
			car.storeAntennaDefaultColor = car.storeAntennaSelectedColor = Color.red;
			car.storeWheelsDefault = car.storeWheelsSelected = i % 4;
			prefabs[i] = go;
		}
		return prefabs;
	}

	// The 1-2-3 numbers GameManager shows over the leading cars.
	static GameObject[] RankingNumbers()
	{
		GameObject[] numbers = new GameObject[3];
		for (int i = 0; i < numbers.Length; i++)
		{
			numbers[i] = Blank.Object("Ranking Number " + (i + 1), null, new Vector3(0, -500, 0));
			Blank.Renderer(numbers[i], Color.white);
			Blank.Add<LookAtCamera>(numbers[i]);
		}
		return numbers;
	}
}
