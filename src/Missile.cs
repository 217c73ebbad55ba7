/*
 * A homing missile that rides on its launcher until Fire, then flies on a ConstantForce, turns
 * toward Target, and explodes on contact or when its lifetime runs out. Start parks it kinematic
 * with collisions off, and Fire releases it. Update later enables collisions while ignoring the
 * owner's car colliders, then switches on homing, which raises thrust and tells a human-controlled
 * target it is locked on. MissileExplode withdraws that lock with the same myId and detaches the
 * exhaust. It then runs a blast like the mine's, with power 600 and no reset time for cars that
 * are hit.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Missile : MonoBehaviour
{
	public CameraShake cameraShake;

	private float missileLifeStarttime;

	/// <summary>
	/// Absolute time of the lifetime explosion, set in Start and again at Fire, and checked only
	/// while the missile is flying.
	/// </summary>
	private float missileExplodeTime;

	public GameObject Target;

	/// <summary>
	/// Forward thrust put into the ConstantForce at launch; homing later raises it to 60.
	/// </summary>
	private int speed = 38;

	public GameObject ExhaustContainer;

	public bool isFlying;

	public bool isHeadingTarget;

	public ParticleEmitter MissileEmitter;

	public AudioSource jetSound;

	public GameObject owner;

	private Transform myTransform;

	public Vector3 targetDirection;

	/// <summary>
	/// Random MD5-based tag that pairs the lock-on and release calls made to the target car.
	/// </summary>
	public string myId;

	public Car enemyCarScript;

	public Car ownerScript;

	private float missileEnableCollisionTime;

	/// <summary>
	/// Each deadline has a Done flag so that its action runs only once.
	/// </summary>
	private bool missileEnableCollisionDone;

	private float enableTargetHeadingTime;

	private bool enableTargetHeadingDone;

	public bool networkOwner;

	private PersistenceManager persistenceManager;

	public virtual void Start()
	{
		myTransform = transform;
		// Until Fire, the missile is carried along without physics or collisions.
		GetComponent<Rigidbody>().detectCollisions = false;
		GetComponent<Rigidbody>().isKinematic = true;
		MissileEmitter.emit = false;
		myId = Md5.Md5Sum("Missile_" + UnityEngine.Random.value);
		missileLifeStarttime = Time.time;
		missileExplodeTime = missileLifeStarttime + WeaponGlobals.missileMaxLifetime;
		missileEnableCollisionTime = Time.time + 0.4f;
		enableTargetHeadingTime = Time.time + 0.42f;
		cameraShake = CameraShake.GetInstance();
		persistenceManager = PersistenceManager.GetInstance();
	}

	public virtual void Update()
	{
		if (!missileEnableCollisionDone && Time.time > missileEnableCollisionTime)
		{
			missileEnableCollisionDone = true;
			MissileEnableCollision();
		}
		if (!enableTargetHeadingDone && Time.time > enableTargetHeadingTime)
		{
			enableTargetHeadingDone = true;
			EnableTargetHeading();
		}
		if (isFlying)
		{
			if (Target && isHeadingTarget)
			{
				Vector3 position;
				position = Target.transform.position;
				// Farther than 2.8 units away, it aims half a unit above the target's pivot;
				// closer in, it aims straight at it.
				if (!(Vector3.Distance(Target.transform.position, transform.position) <= 2.8f))
				{
					position.y = position.y + 0.5f;
				}
				float turnSpeed;
				Quaternion lookRotation;
				turnSpeed = 7.3f;
				lookRotation = Quaternion.LookRotation(position - transform.position);
				// Slerp with Time.deltaTime * 7.3 covers a fixed share of the remaining angle each
				// frame, about 12% at 60 fps.
				transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnSpeed);
			}
			if (Time.time > missileExplodeTime)
			{
				MissileExplode();
			}
		}
	}

	public virtual IEnumerator Fire()
	{
		// Waits one frame before detaching from the launcher.
		yield return null;
		transform.parent = null;
		GetComponent<Rigidbody>().isKinematic = false;
		((ConstantForce)GetComponent(typeof(ConstantForce))).enabled = true;
		GetComponent<AudioSource>().Play();
		// Starts at 1.2 times the owner car's velocity, so it leaves the car faster than the car
		// is moving.
		GetComponent<Rigidbody>().velocity = owner.transform.GetComponent<Rigidbody>().velocity * 1.2f;
		Vector3 relativeForce = ((ConstantForce)GetComponent(typeof(ConstantForce))).relativeForce;
		relativeForce.z = speed;
		((ConstantForce)GetComponent(typeof(ConstantForce))).relativeForce = relativeForce;
		MissileEmitter.emit = true;
		jetSound.Play();
		// Collisions stay off until MissileEnableCollision runs from Update.
		GetComponent<Rigidbody>().detectCollisions = false;
		isHeadingTarget = false;
		isFlying = true;
		missileLifeStarttime = Time.time;
		missileExplodeTime = missileLifeStarttime + WeaponGlobals.missileMaxLifetime;
		missileEnableCollisionTime = Time.time + 0.4f;
		// Both deadlines are measured from launch: collisions 0.4 s after Fire and homing 0.9 s
		// after it, even when they already ran while the missile rode on its launcher.
		enableTargetHeadingTime = Time.time + 0.9f;
		missileEnableCollisionDone = enableTargetHeadingDone = false;
	}

	public virtual void MissileEnableCollision()
	{
		int collidersNr;
		// Tells physics to ignore every collider of the owner's car before collisions are turned
		// on, so the missile cannot strike its launcher.
		for (collidersNr = 0; collidersNr < ownerScript.carColliders.Length; collidersNr++)
		{
			if (ownerScript)
			{
				Physics.IgnoreCollision(collider, ownerScript.carColliders[collidersNr]);
			}
		}
		GetComponent<Rigidbody>().detectCollisions = true;
	}

	public virtual void EnableTargetHeading()
	{
		isHeadingTarget = true;
		if (Target)
		{
			Vector3 relativeForce = ((ConstantForce)GetComponent(typeof(ConstantForce))).relativeForce;
			// Homing raises thrust from 38 to 60.
			relativeForce.z = 60f;
			((ConstantForce)GetComponent(typeof(ConstantForce))).relativeForce = relativeForce;
			enemyCarScript = (Car)Target.GetComponent(typeof(Car));
			// Only human-controlled target cars get the lock-on notice, keyed by myId.
			if (enemyCarScript && enemyCarScript.manualInput)
			{
				enemyCarScript.MissileLockedOn(myId, true);
			}
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// Contacts made before Fire are ignored.
		if (isFlying)
		{
			MissileExplode();
		}
	}

	public virtual void MissileExplode()
	{
		GetComponent<Rigidbody>().detectCollisions = false;
		GetComponent<Rigidbody>().isKinematic = true;
		isFlying = false;
		MissileEmitter.emit = false;
		GetComponent<AudioSource>().Stop();
		SpawnExplosion();
		// The exhaust plays its own sound, schedules its removal in 4 s, and is detached so it
		// outlives the missile.
		ExhaustContainer.GetComponent<AudioSource>().Play();
		((MissileExhaust)ExhaustContainer.GetComponent(typeof(MissileExhaust))).AutoDestroy();
		ExhaustContainer.transform.parent = null;
		// Withdraws the lock-on notice sent in EnableTargetHeading.
		if (Target && enemyCarScript && enemyCarScript.manualInput)
		{
			enemyCarScript.MissileLockedOn(myId, false);
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void SpawnExplosion()
	{
		GameObject randomMissileExplosion = ExplosionManager.GetInstance().GetRandomMissileExplosion(transform);
		float maxExplosionRadius;
		float Power;
		Vector3 position;
		float totalDamage;
		maxExplosionRadius = 7f;
		// Damage is 600 * 0.2 / distance, for example 40 at 3 units. A mine 7 units away still
		// gets about 17, which is above its threshold of 7.
		Power = 600f;
		position = transform.position;
		var colliders = Physics.OverlapSphere(position, maxExplosionRadius);
		// each object (its root) is hit once, however many colliders it has
		var hitRoots = new System.Collections.Generic.List<Transform>();
		totalDamage = 0;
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
				// The owner's car is pushed only when explosionsHitOwnCar is set.
				if (collider.transform.root.gameObject != owner)
				{
					collider.transform.root.GetComponent<Rigidbody>().AddExplosionForce(Power, position, maxExplosionRadius, 13f);
				}
				else if (persistenceManager.explosionsHitOwnCar) collider.transform.root.GetComponent<Rigidbody>().AddExplosionForce(Power, position, maxExplosionRadius, 13f);
				if (rigidbody = collider.transform.root.GetComponent<Rigidbody>())
				{
					if (rigidbody.gameObject.layer == 19)
					{
						Mine mine;
						float mineDamage;
						mine = (Mine)collider.transform.root.GetComponent(typeof(Mine));
						mineDamage = Power * 0.2f * (1 / Vector3.Distance(collider.transform.root.position, position));
						mine.ReceiveDamage(mineDamage);
					}
					if (rigidbody.gameObject.layer == 8)
					{
						Car playerScript;
						playerScript = (Car)collider.transform.root.GetComponent(typeof(Car));
						// Finished cars score nothing, and unlike the mine blast, no reset time is
						// set here.
						if (!playerScript.raceFinished)
						{
							float playerDamage;
							playerDamage = Power * 0.2f * (1 / Vector3.Distance(collider.transform.root.position, position));
							ownerScript.AddExplosionPoints((int)playerDamage);
							// Cash counts only hits on other cars, and only when the owner is
							// human-controlled.
							if (playerScript != ownerScript && ownerScript.manualInput)
							{
								totalDamage = totalDamage + playerDamage;
							}
						}
						float distance;
						distance = Vector3.Distance(collider.transform.position, transform.position);
						// Within 4 units, DoSmoke gets 3 minus the distance.
						if (!(distance >= 4))
						{
							playerScript.DoSmoke(WeaponGlobals.damageSmokeTimeMax - distance);
						}
					}
				}
			}
		}
		if (!(totalDamage <= 0) && ownerScript.manualInput)
		{
			HUDManager.GetInstance().AddExplosionCash((int)totalDamage);
		}
		// The camera shake is skipped when Start found no CameraShake instance.
		if (cameraShake)
		{
			cameraShake.ExplosionShake(myTransform.position, maxExplosionRadius);
		}
	}
}
