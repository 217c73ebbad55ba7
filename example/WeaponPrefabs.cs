/*
 * The weapon prefabs of the Game scene that every car fires and drops (Car.missilePrefab and
 * minePrefab): the missile (a rigidbody without gravity that flies on its ConstantForce, a sphere
 * collider, launch and jet sounds, the emitter and the exhaust that outlives it) and the mine (a
 * trigger on layer 19, where the blasts look for mines, with its explosion sound). The explosions,
 * the weapon pickups ("Ammo" props) and the turbo's HUD are RacePrefabs' and Hud's.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class WeaponPrefabs
{
	// For the start's screen command in a race: the pickups (with what they hold), teleporters,
	// coin, mines and missiles within 60 m of the player's car, nearest first, as the player sees them.
	public static void Describe(TextWriter output)
	{
		GameObject player = GameObject.Find("Car Player");
		if (player == null)
			return;
		Transform car = player.transform;
		SortedList<float, string> near = new SortedList<float, string>();
		foreach (string tag in new string[] { "Ammo", "Teleporter", "Mine", "Missiles" })
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
			{
				WeaponPickup pickup = (WeaponPickup)go.GetComponent(typeof(WeaponPickup));
				if (pickup != null && !pickup.isPickable)
					continue;
				Near(near, car, go.transform, pickup != null ? "pickup " + pickup.myWeapon + (pickup.myWeapon == WeaponType.Turbo ? "" : " x" + pickup.inventoryAmount) : tag.ToLowerInvariant().TrimEnd('s'));
			}
		foreach (Coin coin in Object.FindObjectsOfType(typeof(Coin)))
			Near(near, car, coin.transform, "coin");
		if (near.Count > 0)
			output.WriteLine("Near: " + string.Join("; ", near.Values));
	}

	static void Near(SortedList<float, string> near, Transform car, Transform t, string what)
	{
		Vector3 local = car.InverseTransformPoint(t.position);
		float distance = new Vector2(local.x, local.z).magnitude, angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		if (distance < 60 && !near.ContainsKey(distance))
			near.Add(distance, what + " " + Mathf.RoundToInt(distance) + " m, " + Mathf.RoundToInt(Mathf.Abs(angle)) + " deg " + (angle < 0 ? "left" : "right"));
	}

	public const int MineLayer = 19;

	public static void Build(GameScene s)
	{
		GameObject missile = Missile();
		GameObject mine = Mine();
		foreach (GameObject car in s.carSelectionManager.carPrefabs)
		{
			Car c = (Car)car.GetComponent(typeof(Car));
			c.missilePrefab = missile;
			c.minePrefab = mine;
		}
	}

	static GameObject Missile()
	{
		GameObject go = Blank.Prefab(Blank.Object("Missile", null));
		go.tag = "Missiles";
		Blank.Renderer(go, Color.red);
		Rigidbody rb = Blank.Add<Rigidbody>(go);
		rb.useGravity = false;
		rb.mass = 0.5f;
		rb.drag = 4;
		Blank.Add<SphereCollider>(go).radius = 0.15f;
		Blank.Add<ConstantForce>(go).enabled = false;
		Blank.Audio(go, Blank.Clip("Missile Launch", 0.5f));
		Missile m = Blank.Add<Missile>(go);
		m.MissileEmitter = Blank.Add<ParticleEmitter>(Blank.Object("Missile Emitter", go));
		m.jetSound = Blank.Audio(Blank.Object("Jet Sound", go), Blank.Clip("Missile Jet", 3));
		m.jetSound.loop = true;
		m.ExhaustContainer = Blank.Object("Exhaust", go, new Vector3(0, 0, -0.5f));
		Blank.Audio(m.ExhaustContainer, Blank.Clip("Missile Exhaust", 1));
		MissileExhaust exhaust = Blank.Add<MissileExhaust>(m.ExhaustContainer);
		exhaust.subObject = Blank.Object("Exhaust Sound", m.ExhaustContainer);
		Blank.Audio(exhaust.subObject, Blank.Clip("Missile Exhaust Hiss", 1));
		return go;
	}

	static GameObject Mine()
	{
		GameObject go = Blank.Prefab(Blank.Object("Mine", null));
		go.tag = "Mine";
		go.layer = MineLayer;
		Blank.Renderer(go, Color.black);
		Blank.Add<Rigidbody>(go).isKinematic = true;
		Blank.Add<SphereCollider>(go).isTrigger = true;
		Mine m = Blank.Add<Mine>(go);
		m.explosionObject = Blank.Object("Mine Explosion Sound", go);
		Blank.Audio(m.explosionObject, Blank.Clip("Mine Explosion", 1.5f));
		m.timedExplosionAudio = Blank.Add<TimedExplosionAudio>(m.explosionObject);
		m.ExplosionPrefab = new GameObject[0];
		return go;
	}
}
