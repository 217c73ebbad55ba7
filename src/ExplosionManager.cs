/*
 * Spawns explosion effects picked at random from prefab arrays. For car collisions it also pushes
 * nearby rigidbodies away and adds smoke to close cars. Each Transform overload forwards the
 * position and rotation to its Vector3 version, and every spawn method returns the new instance.
 */
using UnityEngine;
using System;

[Serializable]
public class ExplosionManager : MonoBehaviour
{
	[NonSerialized]
	static ExplosionManager instance;
	public PersistenceManager persistenceManager;
	public GameObject[] missileExplosionPrefabs;
	public GameObject[] mineExplosionPrefabs;
	public GameObject[] upwardsExplosionPrefabs;
	public GameObject[] introTextExplosionPrefabs;
	


	public virtual GameObject GetRandomMissileExplosion(Transform t) {
		return GetRandomMissileExplosion(t.position, t.rotation);
	}

	public virtual GameObject GetRandomMissileExplosion(Vector3 pos, Quaternion rot) {
		// Integer Range excludes its upper bound, so any element can be picked; an empty array
		// fails on the index.
		int rnd = UnityEngine.Random.Range(0,missileExplosionPrefabs.Length);
		return (GameObject) GameObject.Instantiate(missileExplosionPrefabs[rnd],pos,rot);
	}
	
	public virtual GameObject GetRandomMineExplosion(Transform t) {
		return GetRandomMineExplosion(t.position, t.rotation);
	}
	
	public virtual GameObject GetRandomMineExplosion(Vector3 pos, Quaternion rot) {
		int rnd = UnityEngine.Random.Range(0,mineExplosionPrefabs.Length);
		return (GameObject) GameObject.Instantiate(mineExplosionPrefabs[rnd],pos,rot);
	}
	
	public virtual GameObject GetRandomIntroTextExplosion(Vector3 pos) {
		int rnd = UnityEngine.Random.Range(0,introTextExplosionPrefabs.Length);
		return (GameObject) GameObject.Instantiate(introTextExplosionPrefabs[rnd],pos,Quaternion.identity);
	}
	
	/// <summary>
	/// Example: magnitude 2 gives strength 10, applied within radius 7 with an upward modifier of
	/// 13. A car on layer 8 whose collider is 1.5 units away gets smoke for damageSmokeTimeMax -
	/// 1.5; one 4 or more units away gets none.
	/// </summary>
	public virtual void SpawnCarCollisionExplosion(Vector3 pos, float magnitude) {
     	GameObject go = GetRandomMineExplosion(pos, Quaternion.identity);
		float maxRayCasterDistance = 7;
		float strength = magnitude * 5;
		
		
		Collider[] hits = Physics.OverlapSphere (pos, maxRayCasterDistance);
        foreach (var hit in hits) 
        {
			if (hit)
				{
				// Force goes to the rigidbody on each hit's root object, so a body with several
				// colliders in range is pushed once per collider.
				if(hit.transform.root.rigidbody)
				{
				hit.transform.root.rigidbody.AddExplosionForce(strength, pos, maxRayCasterDistance, 13f);
					if (hit.transform.root.rigidbody && hit.transform.root.rigidbody.gameObject.layer == 8)
						{
							Car car = (Car)hit.transform.root.GetComponent(typeof(Car));
							
							float distance = Vector3.Distance(hit.transform.position, pos);
							if (distance < 4)
			                	car.DoSmoke(WeaponGlobals.damageSmokeTimeMax - distance);
						}
				}
			}
		}
	}
	
	public static ExplosionManager GetInstance() {
        if (null == instance) {
            instance = (ExplosionManager) FindObjectOfType(typeof(ExplosionManager));
            if (null == instance)
                Debug.Log("Could not locate a ExplosionManager object. You have to have exactly one instance in the scene.");
        }
        return instance;
    }	

	public virtual void OnApplicationQuit() {
		instance = null;
	}
}
