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
		((Component)this).GetComponent<AudioSource>().Play();
		UnityEngine.Object.Destroy(((Component)this).gameObject, ((Component)this).GetComponent<AudioSource>().clip.length + 0.2f);
	}
}
