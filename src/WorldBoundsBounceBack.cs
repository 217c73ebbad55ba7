/*
 * Turns anything that collides with this object at a height of 20 or below into a blast: a push of
 * power 1800 within 7 units, a sound, smoke on nearby cars and a camera shake. It has no owner, so
 * every rigidbody in range is pushed and no points or cash are given. GetInstance finds the single
 * scene instance on first use, and OnApplicationQuit clears that cache.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldBoundsBounceBack : MonoBehaviour
{
	[NonSerialized]
	private static WorldBoundsBounceBack instance;

	public virtual void OnCollisionEnter(Collision collision)
	{
		SpawnExplosion(collision.transform);
	}

	public virtual void SpawnExplosion(Transform t)
	{
		// Objects above y = 20 cause no blast.
		if (!(t.position.y <= 20)) return;
		GameObject randomMissileExplosion = ExplosionManager.GetInstance().GetRandomMissileExplosion(t);
		float maxExplosionRadius;
		float Power;
		Vector3 position;
		maxExplosionRadius = 7f;
		Power = 1800f;
		// Plays sound index 0 at the colliding object.
		SoundManager.GetInstance().Play3DSound((int)SoundPrefabs.World_Bounds_Explosion, t);
		position = t.position;
		var colliders = Physics.OverlapSphere(position, maxExplosionRadius);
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
				collider.transform.root.GetComponent<Rigidbody>().AddExplosionForce(Power, position, maxExplosionRadius, 13f);
				// The smoke distance is taken from the blast point; within 4 units, DoSmoke gets 3
				// minus that distance.
				if ((rigidbody = collider.transform.root.GetComponent<Rigidbody>()) && rigidbody.gameObject.layer == 8)
				{
					float distance;
					distance = Vector3.Distance(collider.transform.position, position);
					if (!(distance >= 4))
					{
						Car playerScript;
						playerScript = (Car)collider.transform.root.GetComponent(typeof(Car));
						playerScript.DoSmoke(WeaponGlobals.damageSmokeTimeMax - distance);
					}
				}
			}
		}
		CameraShake.GetInstance().ExplosionShake(t.position, maxExplosionRadius);
	}

	public static WorldBoundsBounceBack GetInstance()
	{
		// Caches the first instance found, or logs a message and returns null when there is none.
		if (null == instance)
		{
			instance = (WorldBoundsBounceBack)UnityEngine.Object.FindObjectOfType(typeof(WorldBoundsBounceBack));
			if (null == instance)
			{
				Debug.Log("Could not locate a WorldBoundsBounceBack object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}

	/// <summary>
	/// Drops the cached reference on quit so the next GetInstance searches the scene again.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}
}
