/*
 * Plays background music that survives scene loads, going through the clips in random order
 * without repeats. Update watches the audio source; once it has been silent for 0.4 s while
 * playback is allowed, it asks PickRandomSong for the next clip. Play and Stop only toggle
 * playbackAllowed, while PlayIntro and PlayCredits start a fixed clip. The "Next Music Track"
 * button stops the current song so that Update picks another.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MusicManager : MonoBehaviour {
	
	[System.NonSerialized]
	private static MusicManager instance;
	
	public PersistenceManager persistenceManager;
	public InputManager inputManager;
	
	public AudioClip[] musicClips;
	
	private UnityScript.Lang.Array playedSongs = new UnityScript.Lang.Array();
	
	private bool debugMode = false;
	
	public bool playbackAllowed = false;
	public bool playIntro = true;
	
	public float nextMusicStartTime = 0.0f;
	public AudioSource playbackChannel;
	
	public bool musicInputEnabled = true;

	public virtual void  Awake (){
		DontDestroyOnLoad(transform.gameObject);
	}

	public virtual void  Start (){
		playbackChannel.volume = persistenceManager.musicVolume;
	}

	public virtual void  SetVolume (){
		playbackChannel.volume = persistenceManager.musicVolume;
	}

	public virtual AudioClip PickRandomSong ()
	{
		var possibleSongs = new UnityScript.Lang.Array();
		
		//Fill possible songs list with the indices of all clips that are set
		for (var i = 0; i < musicClips.Length; i++) {
			// Null slots are skipped, so gaps in musicClips are allowed.
			if (musicClips[i] != null) possibleSongs.Add(i);
		}
		if (possibleSongs.length==0) {
			return null;
		} else {
		
			//In case we listened to all songs, we clear our internal list and start from scratch
			if (possibleSongs.length==playedSongs.length) playedSongs.Clear();
			
			//remove all played songs from possible songs
			for (int i = 0; i < playedSongs.length; i++) possibleSongs.Remove(playedSongs[i]);

			//in case a possible song has been found return it
			if (possibleSongs.length != 0) {
				// Random.Range with ints excludes the upper bound, so the index always falls
				// within possibleSongs.
				int nextSongIndex = (int)possibleSongs[Random.Range(0, possibleSongs.length)];
			
				playedSongs.Add(nextSongIndex);
				
				HUDManager.GetInstance().AddCurrentMusicTrack("Now playing " + musicClips[nextSongIndex].name);
				return musicClips[nextSongIndex];
			} else {
				return null;
			}
		}
	}

	public virtual void  Update (){
		if (musicInputEnabled && Input.GetButtonDown("Next Music Track")) {
			StartCoroutine(PlayRandomSong());
		} else {
			if (!playbackAllowed)
				return;
			if (!playbackChannel.isPlaying) {				
				if (Time.time > nextMusicStartTime + 0.4f) { //wait 0.4f secs before song change
					AudioClip randomSong = PickRandomSong();
					playbackChannel.clip = randomSong;
					if (debugMode)
						Debug.Log("Playing now song " + randomSong.name + " with length " + randomSong.length);
					playbackChannel.Play();
				}
			} else {
				// While audio plays, this time is refreshed each frame, so it marks the last
				// moment music was heard.
				nextMusicStartTime = Time.time;
			}
		}
	}


	public virtual void  Play (){
		playbackAllowed = true;
	}


	public virtual void  PlayIntro (){
		if (!playIntro)
			return;
		// The fixed slots 4 and 3 mean musicClips needs at least five entries. These clips are not
		// added to the played list.
		playbackChannel.clip = musicClips[4];
		playbackChannel.Play();
		playbackAllowed = true;
	}


	public virtual void  PlayCredits (){
		playbackChannel.clip = musicClips[3];
		playbackChannel.Play();
		playbackAllowed = true;
	}


	public virtual void  Stop (){
		playbackAllowed = false;
	}


	public virtual IEnumerator  PlayRandomSong (){
		playbackAllowed = false;
		playbackChannel.Stop();
		
		yield return new WaitForSeconds(0.3f);
		playbackAllowed = true;
	}

	public static MusicManager GetInstance ()
	{
		if (null == instance) {
			instance = (MusicManager) FindObjectOfType(typeof(MusicManager));
			if (null == instance)
				Debug.Log("Could not locate a MusicManager object. You have to have exactly one instance in the scene.");
		}
		
		return instance;
	}
	
	public virtual void  OnApplicationQuit (){
		instance = null;
	}
	public virtual void  Main (){}
}
