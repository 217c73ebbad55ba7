/*
 * Plays this object's audio source when it hits something on layer 8 hard enough. Pitch is
 * randomized, harder hits are louder, and the sound plays at most once every 0.3 seconds.
 */
using UnityEngine;

[System.Serializable]
public class OnCollisionPlaySound : MonoBehaviour
{
	float nextColIntervalTime = 0.3f;
	float nextAllowedCollisionTime;

	public virtual void OnCollisionEnter(Collision collision)
	{
		float colForce = collision.relativeVelocity.magnitude;

		if(collision.gameObject.layer == 8
			&& colForce > 0.6f
		  	&& Time.time > nextAllowedCollisionTime)
		{			
			audio.pitch = Random.Range(0.8f, 1.2f);
			
			// Example: a relative speed of 4 adds 0.2 for a volume of 0.9, and any speed of 6 or
			// more clamps the volume to 1.
			float volume = colForce * 0.05f;
			audio.volume = Mathf.Clamp(0.7f + volume, 0, 1);
			audio.Play();

			nextAllowedCollisionTime = Time.time + nextColIntervalTime;
		}
	}
}
