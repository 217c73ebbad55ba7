/*
 * Marks the one spawn location in the scene and draws it in the editor as a half-unit sphere,
 * yellow normally and red when selected. Two distances can be read and set through plain getters
 * and setters. Other code reaches the object through GetInstance, which finds it on first use and
 * caches it.
 */
using System;
using UnityEngine;

[Serializable]
public class Spawnpoint : MonoBehaviour
{
    /// <summary>
    /// GetInstance fills this cache. A failed lookup leaves it null, so the next call searches
    /// again. OnApplicationQuit clears it.
    /// </summary>
    [NonSerialized]
    private static Spawnpoint instance;
	private float sphereRadius = 0.5f;
    public float zDistance = 4.4f;
	public float xDistance = 2.0f;

	public virtual float GetZDistance()
	{
		return this.zDistance;
	}

	public virtual void SetZDistance(float value)
	{
		this.zDistance = value;
	}

	public virtual float GetXDistance()
	{
		return this.xDistance;
	}

	public virtual void SetXDistance(float value)
	{
		this.xDistance = value;
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(this.transform.position, this.sphereRadius);
	}

	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(this.transform.position, this.sphereRadius);
	}

	public static Spawnpoint GetInstance()
	{
		if (null == instance)
		{
			instance = ((Spawnpoint)(UnityEngine.Object.FindObjectOfType(typeof(Spawnpoint))));
			if (null == instance)
			{
				UnityEngine.Debug.Log("Could not locate a Spawnpoint object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	public virtual void Main()
	{
	}

}
