// Stand-in for the engine's audio (UnityEngine.AudioSource, AudioClip, AudioListener, AudioSettings,
// AudioSpeakerMode, AudioLowPassFilter): no sound is made; a source plays for its clip's length in
// game time (Time.time).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		readonly float clipLength;

		public AudioClip(string name, float length) { this.name = name; clipLength = length; }

		public float length => clipLength;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		bool playing;
		float startTime;     // Time.time when Play was called

		void Awake()
		{
			if (playOnAwake) Play();
		}

		public void Play()
		{
			playing = clip != null;
			startTime = Time.time;
		}

		public void Stop() { playing = false; }

		public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }

	public static class AudioSettings
	{
		public static AudioSpeakerMode speakerMode = AudioSpeakerMode.Stereo;
	}

	public class AudioLowPassFilter : Behaviour { }
}
