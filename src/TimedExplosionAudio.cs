/*
 * Plays the attached AudioSource and destroys its object 0.2 s after the clip ends.
 */
using System;
using UnityEngine;

[Serializable]
public class TimedExplosionAudio : MonoBehaviour
{
	public virtual void StartExplosion()
	{
		GetComponent<AudioSource>().Play();
		UnityEngine.Object.Destroy(gameObject, GetComponent<AudioSource>().clip.length + 0.2f);
	}
}
