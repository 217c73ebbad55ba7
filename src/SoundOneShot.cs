/*
 * Schedules removal of its own game object once the attached audio clip's length has passed.
 */
using UnityEngine;

[System.Serializable]
public class SoundOneShot : MonoBehaviour {

    // Destroy gameobject after sound has played
    public virtual void Start() 
    {    
        // For a 2-second clip, removal happens 2.1 seconds after Start runs.
        Destroy(gameObject, audio.clip.length + .1f);
    }

    public virtual void Main() { }
}
