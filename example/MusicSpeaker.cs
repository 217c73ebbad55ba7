/*
 * The start's loudspeaker for the music: no sound is made, so each song the music channel starts
 * playing is written to the console as a line ("Music: Song 2").
 */
using UnityEngine;

public class MusicSpeaker : MonoBehaviour
{
	public AudioSource channel;

	AudioClip playing;

	void Update()
	{
		AudioClip now = channel.isPlaying ? channel.clip : null;
		if (now != null && now != playing)
			Debug.Log("Music: " + now.name);
		playing = now;
	}
}
