/*
 * Plays this object's audio the first time a collider on layer 8 enters its trigger.
 */
using UnityEngine;

[System.Serializable]
public class PlayTriggerSound : MonoBehaviour {

    public  bool playedOnce;
    public PlayTriggerSound() {
    }

	public  void  OnTriggerEnter( Collider collision ) {

        // playedOnce is public and never reset here, so the sound plays only once unless other
        // code clears it.
        if( collision.gameObject.layer == 8 && !playedOnce ) {
            playedOnce = true;
            audio.Play();
        }
	}
}
