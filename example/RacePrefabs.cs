/*
 * The prefabs of the Game scene (kept out of the scene, instantiated by the game) and the race
 * objects that sit in the scene: the car prefabs, one for each car IAP id of the store plus the free
 * pickup truck (Car with its store data, AI, Rigidbody, engine sound, a body collider two levels
 * down, four Wheels with their Graphic children), the floor of the showroom, the track props,
 * checkpoint poles and waypoint materials of the TrackManager, the explosions, the shadow projector
 * and the ranking numbers.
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
		{ StoreManager.IAP_CAR_RC_CAR, "RC Buggy" },
		{ StoreManager.IAP_CAR_SPORT_X, "Sport X" },
		{ StoreManager.IAP_CAR_DE_LOREAN, "DeJordean" },
		{ StoreManager.IAP_CAR_KUEBELWAGEN, "Kübelwagen" },
		{ StoreManager.IAP_CAR_SPEEDSTA_TURBO, "Speedsta Turbo" },
		{ StoreManager.IAP_CAR_MARELLO_TB, "Marello TB" },
		{ StoreManager.IAP_CAR_FLUKE_GT, "Fluke GT" } };

	// The track props in TrackManager's order (its tags without the spawn point).
	static readonly string[] Props = { "Waypoint", "Ammo", "Barrier Concrete", "Barrier Metal", "Direction Hint Plane", "Road Barrel", "Road Cone", "Ramp 1", "Ramp 2", "Ramp 3", "Teleporter", "Teleporter Exit" };

	public static void Build(GameScene s)
	{
		s.carSelectionManager.carPrefabs = CarPrefabs(s);
		s.gameManager.carPrefab = s.carSelectionManager.carPrefabs[0];
		s.gameManager.rankingNumbers = RankingNumbers();
		s.gameManager.shadowProjectorPrefab = Blank.Prefab(Blank.Object("Shadow Projector", null));

		GameObject floor = Blank.Object("Showroom Floor", s.carSpawnPoint.transform.parent.gameObject, new Vector3(0, -0.5f, 0));
		floor.transform.localScale = new Vector3(10, 1, 10);
		Blank.Add<BoxCollider>(floor);

		TrackManager tm = s.trackManager;
		tm.materials = new Material[] {
			Blank.Material("Waypoint", Color.cyan), Blank.Material("Checkpoint", Color.yellow), Blank.Material("Start", Color.green),
			Blank.Material("Spawn", Color.white), Blank.Material("Finish", Color.red) };
		tm.propPrefabs = new GameObject[Props.Length];
		for (int i = 0; i < Props.Length; i++)
			tm.propPrefabs[i] = Prop(Props[i], tm.materials);
		tm.polePrefabs = new GameObject[] {
			Pole("Pole", new Vector3(0.3f, 4.5f, 0.3f), Color.white, true), Pole("Pole Top Bar", new Vector3(1, 0.3f, 0.3f), Color.white, false),
			Pole("Start Banner", new Vector3(4, 1, 0.1f), Color.green, false), Pole("Checkpoint Banner", new Vector3(4, 1, 0.1f), Color.yellow, false),
			Pole("Speed Limiter Left", new Vector3(0.5f, 0.5f, 0.1f), Color.red, false), Pole("Speed Limiter Right", new Vector3(0.5f, 0.5f, 0.1f), Color.red, false),
			Pole("Finish Banner", new Vector3(4, 1, 0.1f), Color.red, false), Pole("Pole Without Collision", new Vector3(0.3f, 4.5f, 0.3f), Color.white, false) };

		ExplosionManager em = s.explosionManager;
		em.missileExplosionPrefabs = Explosions("Missile Explosion", 2);
		em.mineExplosionPrefabs = Explosions("Mine Explosion", 2);
		em.upwardsExplosionPrefabs = Explosions("Upwards Explosion", 1);
		em.introTextExplosionPrefabs = Explosions("Intro Text Explosion", 1);
		WeaponPrefabs.Build(s);
		FreedriveProps.Build(s);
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
			Blank.Add<Rigidbody>(go).mass = 20;
			AudioSource engine = Blank.Audio(go, Blank.Clip("Engine", 2));
			engine.loop = true;
			GameObject body = Blank.Object("Body", Blank.Object("Colliders", go), new Vector3(0, 0.4f, 0));
			body.layer = 8;
			BoxCollider box = Blank.Add<BoxCollider>(body);
			box.size = new Vector3(1.6f, 0.7f, 3.2f);

			Car car = Blank.Add<Car>(go);
			car.scriptWheelFL = Wheel(go, "Wheel FL", new Vector3(-0.8f, 0.3f, 1.2f), false);
			car.scriptWheelFR = Wheel(go, "Wheel FR", new Vector3(0.8f, 0.3f, 1.2f), false);
			car.scriptWheelBL = Wheel(go, "Wheel BL", new Vector3(-0.8f, 0.3f, -1.2f), true);
			car.scriptWheelBR = Wheel(go, "Wheel BR", new Vector3(0.8f, 0.3f, -1.2f), true);
			car.topSpeed = 22 + i % 5;
			car.acceleration = 5.5f + (i % 3) * 0.5f;
			car.bodyRenderers = new Renderer[] { go.renderer };
			car.smokeEmitter = Blank.Add<ParticleEmitter>(Blank.Object("Smoke", go, new Vector3(0, 0.6f, 1.4f)));
			car.smokeEmitter.emit = false;
			car.antennaRenderers = new Renderer[] { Blank.Renderer(Blank.Object("Antenna", go, new Vector3(0.4f, 1, -0.8f)), Color.red) };
			car.storeIdIAP = Cars[i, 0];
			car.storeCarDisplayName = Cars[i, 1];
			car.storeIsLocked = i != 0;
			car.storeDefaultColor = car.storeUserSelectedColor = colors[i % colors.Length];
			car.storeDefaultSpecColor = car.storeUserSelectedSpecColor = s.gameManager.carSpecularColors[i % colors.Length];
			car.storeAntennaDefaultColor = car.storeAntennaSelectedColor = Color.red;
			car.storeWheelsDefault = car.storeWheelsSelected = i % 4;
			Blank.Add<AI>(go);
			prefabs[i] = go;
		}
		return prefabs;
	}

	static Wheel Wheel(GameObject car, string name, Vector3 position, bool driven)
	{
		GameObject go = Blank.Object(name, car, position);
		Blank.Renderer(Blank.Object("Graphic", go), Color.black);
		Wheel wheel = Blank.Add<Wheel>(go);
		wheel.driven = driven;
		return wheel;
	}

	// A prop of the track data: its tag, a placeholder look, and what the game needs on it.
	static GameObject Prop(string tag, Material[] materials)
	{
		GameObject go = Blank.Prefab(Blank.Object(tag, null));
		go.tag = tag;
		Blank.Renderer(go, Color.gray);
		switch (tag)
		{
			case "Waypoint":
				go.renderer.material = materials[0];
				Blank.Add<Waypoint>(go).materials = new Material[] { materials[0], materials[1] };
				break;
			case "Ammo":
				Blank.Add<SphereCollider>(go).isTrigger = true;
				Blank.Audio(go, Blank.Clip("Pickup", 0.5f));
				WeaponPickup pickup = Blank.Add<WeaponPickup>(go);
				pickup.subObjects = new GameObject[] {
					Blank.Renderer(Blank.Object("Missiles", go), Color.red).gameObject,
					Blank.Renderer(Blank.Object("Mines", go), Color.black).gameObject,
					Blank.Renderer(Blank.Object("Turbo", go), Color.blue).gameObject };
				break;
			case "Teleporter":
				Blank.Add<BoxCollider>(go).isTrigger = true;
				Blank.Add<Teleporter>(go).particleSystemGO = Blank.Object("Teleporter Particles", go);
				break;
			case "Teleporter Exit":
				Blank.Add<TeleporterExit>(go);
				break;
			case "Direction Hint Plane":
				break;
			case "Ramp 1":
			case "Ramp 2":
			case "Ramp 3":
				// a slope up to the prop's far end: a box turned about its x axis
				GameObject slope = Blank.Object("Slope", go, new Vector3(0, 0, 0));
				slope.transform.localRotation = Quaternion.Euler(-10 - 5 * (tag[5] - '1'), 0, 0);
				Blank.Add<BoxCollider>(slope);
				break;
			default:
				Blank.Add<BoxCollider>(go);
				break;
		}
		return go;
	}

	static GameObject Pole(string name, Vector3 scale, Color color, bool collider)
	{
		GameObject go = Blank.Prefab(Blank.Object(name, null));
		go.transform.localScale = scale;
		Blank.Renderer(go, color);
		if (collider)
			Blank.Add<BoxCollider>(go);
		return go;
	}

	// Blasts: a flash with its sound, gone when the sound has played.
	static GameObject[] Explosions(string name, int count)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			GameObject go = Blank.Prefab(Blank.Object(name + " " + (i + 1), null));
			Blank.Renderer(go, new Color(1, 0.5f, 0));
			Blank.Audio(go, Blank.Clip(name, 1.2f)).playOnAwake = true;
			Blank.Add<SoundOneShot>(go);
			list[i] = go;
		}
		return list;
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
