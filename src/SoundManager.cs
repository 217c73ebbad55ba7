/// <summary>
/// Plays the game's sounds and applies the audio settings kept in a PersistenceManager. Awake
/// gathers the AudioSource components on the same GameObject into sounds. PlaySound,
/// PlayDelayedSound and StopSound address those sources by their position in the array, while
/// Play3DSound spawns a prefab from soundPrefabs. The speaker mode is stored as the enum's name:
/// SetSpeakerMode steps to the next mode and saves its name, and SetAudioSpeakerMode parses the
/// saved name and applies it. GetInstance finds one instance in the scene and caches it;
/// OnApplicationQuit clears the cache.
/// </summary>
[System.Serializable]
public class SoundManager : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	private static SoundManager instance;
	
	public PersistenceManager persistenceManager;
	public UnityEngine.AudioSource[] sounds;
	public int soundVolume = 100;
	public UnityEngine.GameObject[] soundPrefabs;
	
	
	public virtual void  Awake()
	{
		// Indices passed to the play and stop methods are positions in the order GetComponents
		// returns the sources, so adding or reordering sources shifts them.
		this.sounds = ( ( UnityEngine.AudioSource[] )( new UnityScript.Lang.Array( ((System.Collections.IEnumerable)(this.GetComponents(typeof(UnityEngine.AudioSource))))  ).ToBuiltin( typeof(UnityEngine.AudioSource) ) ) );
	}
	
	public virtual void  Start()
	{
	}
	
	
	public virtual void  SetAudioSpeakerMode()
	{
		// GetSpeakerSettingFromString turns an unrecognised saved name into Stereo, so some mode
		// is always applied.
		UnityEngine.AudioSpeakerMode mode = this.GetSpeakerSettingFromString( this.persistenceManager.audioSpeakerSetting );
		UnityEngine.MonoBehaviour.print( Boo.Lang.Runtime.RuntimeServices.op_Addition( "SetAudioSpeakerMode: ", mode.ToString() ) );
		UnityEngine.AudioSettings.speakerMode = mode;
	}
	
	
	public virtual void  SetVolume()
	{
		UnityEngine.AudioListener.volume = this.persistenceManager.soundVolume;
	}
	
	
	public virtual int GetSoundVolume()
	{
		// Scales the listener volume to a whole percentage by truncation, e.g. 0.755 gives 75.
		return ( (int)( UnityEngine.AudioListener.volume * 100 ) );
	}
	
	
	public virtual void  PlaySound( int index  )
	{
		this.sounds[index].Play();
	}
	
	
	/// <summary>
	/// This runs as a coroutine, so it must be started with StartCoroutine; calling it directly
	/// only creates the iterator and plays nothing.
	/// </summary>
	public virtual System.Collections.IEnumerator PlayDelayedSound( int index , float delay  )
	{
		yield return new UnityEngine.WaitForSeconds( delay );
		this.sounds[index].Play();
		
		yield break;
	}
	
	
	public virtual void  StopSound( int index  )
	{
		this.sounds[index].Stop();
	}
	
	
	public virtual void  Play3DSound( int index , UnityEngine.Transform t  )
	{
		// The copy is placed at the transform's position with no rotation and is not parented to
		// it, so it does not follow t afterwards.
		UnityEngine.Object.Instantiate( this.soundPrefabs[index], t.position, UnityEngine.Quaternion.identity );
	}
	
	
	public virtual void  SetSpeakerMode()
	{
		UnityEngine.AudioSpeakerMode currentMode = UnityEngine.AudioSettings.speakerMode;
		// Cycles Stereo, Quad, Surround, Mode5point1, Mode7point1, Prologic and then back to
		// Stereo. Any other current mode matches no branch and stays as it is.
		if( (UnityEngine.AudioSpeakerMode.Stereo == currentMode ) )
		{
			UnityEngine.AudioSettings.speakerMode = UnityEngine.AudioSpeakerMode.Quad;
		}
		else
		{
			if( (UnityEngine.AudioSpeakerMode.Quad == currentMode ) )
			{
				UnityEngine.AudioSettings.speakerMode = UnityEngine.AudioSpeakerMode.Surround;
			}
			else
			{
				if( (UnityEngine.AudioSpeakerMode.Surround == currentMode ) )
				{
					UnityEngine.AudioSettings.speakerMode = UnityEngine.AudioSpeakerMode.Mode5point1;
				}
				else
				{
					if( (UnityEngine.AudioSpeakerMode.Mode5point1 == currentMode ) )
					{
						UnityEngine.AudioSettings.speakerMode = UnityEngine.AudioSpeakerMode.Mode7point1;
					}
					else
					{
						if( (UnityEngine.AudioSpeakerMode.Mode7point1 == currentMode ) )
						{
							UnityEngine.AudioSettings.speakerMode = UnityEngine.AudioSpeakerMode.Prologic;
						}
						else
						{
							if( (UnityEngine.AudioSpeakerMode.Prologic == currentMode ) )
							{
								UnityEngine.AudioSettings.speakerMode = UnityEngine.AudioSpeakerMode.Stereo;
							}
						}
					}
				}
			}
		}
		UnityEngine.Debug.Log( Boo.Lang.Runtime.RuntimeServices.op_Addition( "AudioSettings.speakerMode: ", UnityEngine.AudioSettings.speakerMode ) );
		Common.SetButtonText( OptionsAudio.GetInstance().speakerButton, ( UnityEngine.AudioSettings.speakerMode.ToString() ) );
		
		// The enum name is stored so GetSpeakerSettingFromString can read it back; the names of
		// the six cycled modes match its string cases exactly.
		this.persistenceManager.audioSpeakerSetting = UnityEngine.AudioSettings.speakerMode.ToString();
	}
	
	
	public virtual UnityEngine.AudioSpeakerMode GetSpeakerSettingFromString( System.String mode  )
	{
		UnityEngine.AudioSpeakerMode ret = default(UnityEngine.AudioSpeakerMode);
		
		if( (string.Equals("Stereo", mode) ) )
		{
			ret = UnityEngine.AudioSpeakerMode.Stereo;
		}
		else
		{
			if( (string.Equals("Quad", mode) ) )
			{
				ret = UnityEngine.AudioSpeakerMode.Quad;
			}
			else
			{
				if( (string.Equals("Surround", mode) ) )
				{
					ret = UnityEngine.AudioSpeakerMode.Surround;
				}
				else
				{
					if( (string.Equals("Mode5point1", mode) ) )
					{
						ret = UnityEngine.AudioSpeakerMode.Mode5point1;
					}
					else
					{
						if( (string.Equals("Mode7point1", mode) ) )
						{
							ret = UnityEngine.AudioSpeakerMode.Mode7point1;
						}
						else
						{
							if( (string.Equals("Prologic", mode) ) )
							{
								ret = UnityEngine.AudioSpeakerMode.Prologic;
							}
							else
							{
								// Any other string, including null or empty, is logged as an error
								// and treated as Stereo.
								UnityEngine.Debug.LogError( Boo.Lang.Runtime.RuntimeServices.op_Addition( "Warning, mode empty! mode=", mode ) );
								ret=UnityEngine.AudioSpeakerMode.Stereo;
							}
						}
					}
				}
			}
		}
		return (ret);
	}
	
	public static  SoundManager GetInstance()
	{
		if ( null == SoundManager.instance  )
		{
			SoundManager.instance = ( ( SoundManager )( UnityEngine.Object.FindObjectOfType( typeof(SoundManager ) ) ) );
			if ( null == SoundManager.instance  )
			{
				UnityEngine.Debug.Log( "Could not locate a SoundManager object. You have to have exactly one instance in the scene." );
			}
		}
		return SoundManager.instance;
	}
	
	
	public virtual void  OnApplicationQuit()
	{
		SoundManager.instance = null;
	}
}
