/*
 * Shakes the race camera when an explosion goes off near it. ExplosionShake starts the shake of
 * the camera's SmoothFollow2 when the blast is within shakeRangeFactor times its radius of the
 * camera; the shake is maxShake at the blast and falls off linearly to nothing at that range.
 * Callers reach the single instance through GetInstance.
 */
using UnityEngine;

[System.Serializable]
public class CameraShake : MonoBehaviour
{
	[System.NonSerialized]
	private static CameraShake instance;
	
	public SmoothFollow2 smoothFollow2;
	public float maxShake = 0.5f;
	public float shakeRangeFactor = 2.0f;
	
	public virtual void ExplosionShake(Vector3 position, float radius)
	{
		float range = radius * shakeRangeFactor;
		float distance = Vector3.Distance(smoothFollow2.transform.position, position);
		if (distance < range)
		{
			smoothFollow2.shakerValue = maxShake * (1 - distance / range);
			smoothFollow2.shaker = true;
		}
	}
	
	public static CameraShake GetInstance()
	{
		if (null == instance)
		{
			instance = (CameraShake) FindObjectOfType(typeof(CameraShake));
			if (null == instance)
				Debug.Log("Could not locate a CameraShake object. You have to have exactly one instance in the scene.");
		}
		return instance;
	}
	
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}
}
