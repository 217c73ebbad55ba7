/*
 * Spawns star flash objects at random child points of starSpawnPoints, one every 1.7 to 3.3
 * seconds, and parents each one to this object. Nothing spawns until 0.8 s after the renderer
 * becomes visible.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StarSpawn : MonoBehaviour
{
	public GameObject starPrefab = null;
	public Transform starSpawnPoints = null;
	public UnityScript.Lang.Array spawns = new UnityScript.Lang.Array();

	public float nextSpawn = 0.0f;

	public virtual void Awake()
	{
		foreach (Transform spawn in starSpawnPoints)
		{
			this.spawns.Add(spawn.transform);
		}
		UnityEngine.Random.seed = (int)(Time.time * 10000.0f);
	}

	public virtual void OnBecameVisible()
	{
		this.nextSpawn = Time.time + 0.8f;
	}

	public virtual void OnEnable()
	{
		// Pushes the first spawn 9999 s into the future, so nothing appears until OnBecameVisible
		// pulls it in.
		this.nextSpawn = Time.time + 9999;
	}

	public virtual void Update()
	{
		if (Time.time > this.nextSpawn)
		{
			this.nextSpawn = Time.time + UnityEngine.Random.Range(1.7f, 3.3f);
			Transform randomSpawn = this.GetRandomSpawn();
			GameObject star = ((GameObject)(UnityEngine.Object.Instantiate(this.starPrefab, randomSpawn.position, randomSpawn.rotation)));
			star.transform.parent = this.transform;
		}
	}

	public virtual Transform GetRandomSpawn()
	{
		// Random.Range with ints excludes its upper bound, so every stored point can be picked.
		// starSpawnPoints needs at least one child.
		object spawn = this.spawns[UnityEngine.Random.Range(0, this.spawns.length)];
		if (!(spawn is UnityEngine.Transform))
			spawn = Boo.Lang.Runtime.RuntimeServices.Coerce(spawn, typeof(UnityEngine.Transform));
		return (Transform)spawn;
	}

	public virtual void Main()
	{
	}

}
