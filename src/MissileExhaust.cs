/*
 * Stops the exhaust sub-object's sound and removes the exhaust four seconds later, after it has
 * been detached from the exploded missile.
 */
using System;
using UnityEngine;

[Serializable]
public class MissileExhaust : MonoBehaviour
{
	public GameObject subObject;

	public virtual void AutoDestroy()
	{
		subObject.GetComponent<AudioSource>().Stop();
		UnityEngine.Object.Destroy(gameObject, 4f);
	}
}
