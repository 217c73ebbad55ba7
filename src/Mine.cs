/*
 * A dropped mine that detonates when a car other than its owner comes within 1.3 units, when
 * another blast hits it hard enough, or after 20 seconds. Start caches the active cars once.
 * Update polls their distance every third frame. Explode hands off to SpawnExplosion, which pushes
 * rigidbodies, sets off other mines, smokes and scores cars, and pays the owner. The explosion
 * audio object is detached before the mine is destroyed so its sound can finish. ownerScript must
 * be set before any explosion, because every car hit adds points to it.
 */
using System;
using UnityEngine;

[Serializable]
public class Mine : MonoBehaviour
{
	/// <summary>
	/// Absolute Time.time at which the mine explodes on its own.
	/// </summary>
	private float explosionTime;

	private float lifeTime = 20f;

	public GameObject[] ExplosionPrefab;

	/// <summary>
	/// Car transforms captured once in Start, so cars that appear later are never seen by the
	/// proximity check.
	/// </summary>
	private Transform[] carCacheList;

	/// <summary>
	/// Counts frames so the lifetime and proximity checks run only on every third Update.
	/// </summary>
	private int UpdateCounter;

	private Transform myTransform;

	/// <summary>
	/// Stays false for the first 0.2 s, so the mine cannot trigger while it is being dropped.
	/// </summary>
	private bool proximitySensorEnabled;

	public GameObject explosionObject;

	public TimedExplosionAudio timedExplosionAudio;

	public Car ownerScript;

	public GameObject ownerGO;

	public bool networkOwner;

	private PersistenceManager persistenceManager;

	public virtual void Start()
	{
		myTransform = transform;
		explosionTime = Time.time + lifeTime;
		// Room for twelve cars; slots that stay empty are null and are skipped in Update.
		carCacheList = new Transform[12];
		int carCount = 0;
		GameObject[] cars = GameObject.FindGameObjectsWithTag("Car");
		for (int index = 0; index < cars.Length; index++)
		{
			GameObject car;
			car = cars[index];
			// Inactive cars are left out of the cache.
			if (car.active)
			{
				Transform carTransform;
				carTransform = (Transform)car.GetComponent(typeof(Transform));
				carCacheList[carCount] = carTransform;
				carCount++;
			}
		}
		Invoke("EnableProximitySensor", 0.2f);
		persistenceManager = PersistenceManager.GetInstance();
	}

	public virtual void EnableProximitySensor()
	{
		proximitySensorEnabled = true;
	}

	public virtual void Update()
	{
		UpdateCounter++;
		if (3 == UpdateCounter)
		{
			UpdateCounter = 0;
			if (Time.time > explosionTime)
			{
				Explode();
				return;
			}
			if (proximitySensorEnabled)
			{
				for (int index = 0; index < carCacheList.Length; index++)
				{
					Transform carTransform;
					// The assignment inside the condition uses Unity's object truth test, so null
					// slots and destroyed cars are skipped.
					if (carTransform = carCacheList[index])
					{
						float distance;
						distance = Vector3.Distance(carTransform.position, myTransform.position);
						// Triggers strictly under 1.3 units, and never for the car that laid the
						// mine.
						if (!(distance >= 1.3f) && carTransform.gameObject != ownerGO)
						{
							Explode();
							return;
						}
					}
				}
			}
		}
	}

	public virtual void Explode()
	{
		GetComponent<Rigidbody>().detectCollisions = false;
		GetComponent<Rigidbody>().isKinematic = true;
		timedExplosionAudio.StartExplosion();
		// Detaching the explosion object keeps it alive when Destroy removes the mine two steps
		// later.
		explosionObject.transform.parent = null;
		SpawnExplosion();
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Another blast sends damage * 0.2 / distance. Only values above 7 set the mine off, and they
	/// do so 0.25 s later, so chained mines go off one after another.
	/// </summary>
	public virtual void ReceiveDamage(float power)
	{
		if (!(power <= 7f))
		{
			Invoke("Explode", 0.25f);
		}
	}

	public virtual void SpawnExplosion()
	{
		GameObject randomMineExplosion = ExplosionManager.GetInstance().GetRandomMineExplosion(transform);
		float radius;
		float damage;
		Vector3 position;
		radius = 7f;
		damage = 400f;
		position = transform.position;
		float totalDamage;
		totalDamage = 0;
		var colliders = Physics.OverlapSphere(position, radius);
		// each object (its root) is hit once, however many colliders it has
		var hitRoots = new System.Collections.Generic.List<Transform>();
		for (int index = 0; index < colliders.Length; index++)
		{
			Collider collider;
			if (!(collider = colliders[index]) || hitRoots.Contains(collider.transform.root))
			{
				continue;
			}
			hitRoots.Add(collider.transform.root);
			Rigidbody rigidbody;
			if (rigidbody = collider.transform.root.GetComponent<Rigidbody>())
			{
				// The owner's own car is pushed only when the persistence setting
				// explosionsHitOwnCar is on.
				if (collider.transform.root.gameObject != ownerGO)
				{
					collider.transform.root.GetComponent<Rigidbody>().AddExplosionForce(damage, position, radius, 13f);
				}
				else if (persistenceManager.explosionsHitOwnCar) collider.transform.root.GetComponent<Rigidbody>().AddExplosionForce(damage, position, radius, 13f);
				if (rigidbody = collider.transform.root.GetComponent<Rigidbody>())
				{
					// Objects on layer 19 are treated as mines. With 400 damage, a mine 5 units
					// away receives 16, which is above its threshold of 7, so it detonates.
					if (rigidbody.gameObject.layer == 19)
					{
						Mine mine;
						float mineDamage;
						mine = (Mine)collider.transform.root.GetComponent(typeof(Mine));
						mineDamage = damage * 0.2f * (1 / Vector3.Distance(collider.transform.root.position, position));
						mine.ReceiveDamage(mineDamage);
					}
					if (rigidbody.gameObject.layer == 8)
					{
						Car playerScript;
						playerScript = (Car)collider.transform.root.GetComponent(typeof(Car));
						// Cars that have finished the race are still pushed and smoked but score
						// nothing.
						if (!playerScript.raceFinished)
						{
							// Human-controlled cars that are hit get a reset time of 2 s.
							if (playerScript.manualInput) playerScript.SetResetTime(2f);
							float playerDamage;
							// Example: a car 4 units from the blast takes 400 * 0.2 / 4 = 20, and
							// that is added to the owner's explosion points even when the hit car
							// is the owner's own.
							playerDamage = damage * 0.2f * (1 / Vector3.Distance(collider.transform.root.position, position));
							ownerScript.AddExplosionPoints((int)playerDamage);
							// Only hits on other cars count toward cash, and only when the owner
							// is human-controlled.
							if (playerScript != ownerScript && ownerScript.manualInput)
							{
								totalDamage = totalDamage + playerDamage;
							}
						}
						float distance;
						distance = Vector3.Distance(collider.transform.position, transform.position);
						// Within 4 units, DoSmoke gets damageSmokeTimeMax minus the distance, for
						// example 3 - 1 = 2 at one unit.
						if (!(distance >= 4))
						{
							playerScript.DoSmoke(WeaponGlobals.damageSmokeTimeMax - distance);
						}
					}
				}
			}
		}
		// The summed damage is paid out once per explosion as whole-number HUD cash.
		if (!(totalDamage <= 0) && ownerScript.manualInput)
		{
			HUDManager.GetInstance().AddExplosionCash((int)totalDamage);
		}
		CameraShake.GetInstance().ExplosionShake(myTransform.position, radius);
	}
}
