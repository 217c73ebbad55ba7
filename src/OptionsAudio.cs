/*
 * Binds the sound and music sliders to the volumes stored in PersistenceManager. Moving a slider
 * stores the value and applies it at once to the global listener or the music source. LoadData
 * pushes the stored values into the sliders and the audio and hides the speaker controls. SaveData
 * writes through PersistenceManager.
 */
using UnityEngine;

public class OptionsAudio : MonoBehaviour
{
	private static OptionsAudio instance;
	
	public UISlider audioSlider;
	public UISlider musicSlider;
	
	public AudioListener audioListener;

	public AudioSource musicAudioSource;

	public UIButton speakerButton;
	public SpriteText speakerLabel;

	public virtual void SetAudioVolumeSlider() {
		PersistenceManager.GetInstance().soundVolume = audioSlider.Value;
		// AudioListener.volume is static and scales all game audio, music included. For example,
		// sound 0.5 and music 0.8 play the music at 0.4 overall.
		AudioListener.volume = audioSlider.Value;
	}

	public virtual void SetMusicVolumeSlider() {
		PersistenceManager.GetInstance().musicVolume = musicSlider.Value;
		musicAudioSource.volume = musicSlider.Value;
	}

	public virtual void LoadData() {
		audioSlider.Value = PersistenceManager.GetInstance().soundVolume;
		musicSlider.Value = PersistenceManager.GetInstance().musicVolume;
		AudioListener.volume = audioSlider.Value;
		musicAudioSource.volume = musicSlider.Value;		
		speakerButton.gameObject.SetActiveRecursively(false);
		speakerLabel.gameObject.SetActiveRecursively(false);
	}
	
	public virtual void SaveData() {
		PersistenceManager.GetInstance().SaveData();
	}
	
	public static OptionsAudio GetInstance() {
		if(instance == null) {
			instance = GameObject.FindObjectOfType(typeof(OptionsAudio)) as OptionsAudio;
			if(instance == null) Debug.Log("Could not locate a OptionsAudio object. You have to have exactly one instance in the scene.");
		}
		return instance;
	}
	
	void OnApplicationQuit() {
		instance = null;
	}
	
}
