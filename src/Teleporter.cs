/*
 * Spins the assigned particle system object about its Y axis at 500 degrees per second.
 * particleSystemGO must be set before Start caches its transform.
 */
using System;
using UnityEngine;

[Serializable]
public class Teleporter : MonoBehaviour
{
	public GameObject particleSystemGO = null;
	private Transform particleSystemTransform = null;

	private float nextAvailableTeleportTime = 0.0f;

	public virtual void Start()
	{
		this.particleSystemTransform = this.particleSystemGO.transform;
	}

	public virtual void Update()
	{
		this.particleSystemTransform.Rotate(0.0f, 500.0f * Time.deltaTime, 0.0f);
	}

	public virtual void Main()
	{
	}

}
