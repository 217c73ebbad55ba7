/*
 * Gives a physics object a fixed mass, plays its own impact sound on harder collisions, and spawns
 * a sparks prefab at every contact point.
 */
using UnityEngine;

[System.Serializable]
public class Character : MonoBehaviour {

    public  GameObject          sparksPrefab;
    private float               charMass;

    private float               minAudioPlayTime;

    public Character() {

        charMass        = 1.3f;
    }

	public  void  Start () {

        rigidbody.mass  = charMass;
        audio.volume    = 1.0f;
        // Mutes impact sounds for the first 1.5 seconds, so contacts while the object settles make
        // no noise.
        minAudioPlayTime = Time.time+1.5f;
	}

    public  void  OnCollisionEnter( Collision collision ) {

        // Only impacts faster than 0.5 play a sound, and then at most once per 0.35 seconds.
        // Sparks are spawned for every collision, whatever its speed.
        if( collision.relativeVelocity.magnitude > 0.5f ) {
            if( Time.time > minAudioPlayTime ) {
                minAudioPlayTime = Time.time+0.35f;
                audio.Play();
            }
        }
        foreach( ContactPoint contact in collision.contacts ) {

           GameObject go = (GameObject) Instantiate( 
                              sparksPrefab, 
                              contact.point, 
                              Quaternion.identity );
           // Parenting the sparks makes them move with this object.
           go.transform.parent = transform;

        }

    }

}
