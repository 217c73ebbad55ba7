/*
 * A spinning pickup that rolls a random weapon and quantity and shows the matching one of three
 * sub-objects. Callers check PickupAllowed and GetWeaponType, then call PickedUp with the car.
 * Once the car accepts the weapon, the pickup hides itself and rolls again 5 to 9 seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponPickup : MonoBehaviour
{
	public float rotateSpeed = 30f;

	public WeaponType myWeapon;

	public bool isPickable;

	public GameObject ExplosionPrefab;

	public int inventoryAmount;

	public GameObject[] subObjects;

	private Transform myTransform;

	public virtual void Start()
	{
		myTransform = transform;
		Spawn();
	}

	public virtual void Update()
	{
		myTransform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
	}

	public virtual void Spawn()
	{
		isPickable = true;
		float rnd;
		rnd = UnityEngine.Random.value;
		// A roll above 0.6 gives Missile (40%), above 0.2 gives Mine (40%), and anything else
		// gives Turbo (20%).
		if (!(rnd <= 0.6f))
		{
			myWeapon = WeaponType.Missile;
		}
		else if (!(rnd <= 0.2f))
		{
			myWeapon = WeaponType.Mine;
		}
		else
		{
			myWeapon = WeaponType.Turbo;
		}
		switch (myWeapon)
		{
			case WeaponType.Missile:
				// Integer Range excludes its maximum, so the amount is 1 to 5; Turbo leaves
				// inventoryAmount as it is, which is 0 after a pickup.
				inventoryAmount = UnityEngine.Random.Range(1, 6);
				// subObjects entries 0, 1 and 2 belong to Missile, Mine and Turbo, so the array
				// needs at least three entries.
				subObjects[0].SetActiveRecursively(true);
				subObjects[1].SetActiveRecursively(false);
				subObjects[2].SetActiveRecursively(false);
				break;

			case WeaponType.Mine:
				inventoryAmount = UnityEngine.Random.Range(1, 6);
				subObjects[0].SetActiveRecursively(false);
				subObjects[1].SetActiveRecursively(true);
				subObjects[2].SetActiveRecursively(false);
				break;

			case WeaponType.Turbo:
				subObjects[0].SetActiveRecursively(false);
				subObjects[1].SetActiveRecursively(false);
				subObjects[2].SetActiveRecursively(true);
				break;

			default:
				break;
		}
	}

	public virtual void PickedUp(Car car)
	{
		switch (myWeapon)
		{
			case WeaponType.Missile:
				// If the car refuses the weapon, the pickup stays as it is and does not respawn.
				if (!car.PickupMissiles(inventoryAmount)) return;
				break;

			case WeaponType.Mine:
				if (!car.PickupMines(inventoryAmount)) return;
				break;

			case WeaponType.Turbo:
				if (!car.PickupTurbo()) return;
				break;

			default:
				break;
		}
		subObjects[0].SetActiveRecursively(false);
		subObjects[1].SetActiveRecursively(false);
		subObjects[2].SetActiveRecursively(false);
		inventoryAmount = 0;
		isPickable = false;
		GetComponent<AudioSource>().Play();
		Respawn();
	}

	public virtual void Respawn()
	{
		// Integer Range gives a whole-second delay of 5 to 9 seconds.
		Invoke("Spawn", UnityEngine.Random.Range(5, 10));
	}

	public virtual bool PickupAllowed()
	{
		return isPickable;
	}

	public virtual WeaponType GetWeaponType()
	{
		return myWeapon;
	}
}
