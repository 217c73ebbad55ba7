/*
 * Drives the graphics options screen. Rendering mode cycles VertexLit, Forward, DeferredLighting
 * across three cameras, and cameras[0] decides the next step and the button label. Resolution
 * steps through the resolutions array by index, and SetResolution applies the chosen entry.
 * Fullscreen and the frame counter toggle with their button text kept in step. Choices go into
 * PersistenceManager fields or PlayerPrefs, and SaveData writes through PersistenceManager. On
 * quit, the live screen state is written under the player's own Screenmanager keys.
 */
using System;
using System.Collections;
using UnityEngine;

public class OptionsGraphics 
	: MonoBehaviour
{
	private static OptionsGraphics instance;
	
	public PersistenceManager persistenceManager;

	public UIButton fullscreenButton;
	
	public UIButton imageEffectBloomFlaresButton;
	public UIButton imageEffectSSAOButton;
	
	public UIButton imageEffectGlowButton;
	
	public UIButton fpsButton;
	public GameObject fpsGO;
	
	public Camera mainCamera;

	public SpriteText qualitySpriteText;
	
	//resolution
	public UIButton resolutionButton;
	/// <summary>
	/// Entries are picked by resolutionIndex, and the step methods index the array directly, so it
	/// must not be empty.
	/// </summary>
	public Resolution[] resolutions;
	public int resolutionIndex;

	public UIButton renderingButton;

	public UIButton detailLevelButton;
	
	/// <summary>
	/// Needs at least three entries; cameras[0] is the reference for the current rendering mode.
	/// </summary>
	public Camera[] cameras;
	public GameObject[] detailLowObjects;
	public GameObject[] detailMediumObjects;
	public GameObject[] detailHighObjects;
	

	void Start () {
		
	}
	
	public virtual void LoadData() {
		// Any stored value starting with "On" shows On; anything else, including "Off", shows Off.
		Common.SetButtonText(fpsButton, persistenceManager.fpsDisplay.StartsWith("On") ? "On" : "Off");
	}
	
	/// <summary>
	/// Reads the path the camera actually uses, which can differ from the requested one when the
	/// hardware falls back; a path outside the three modes yields an empty label.
	/// </summary>
	public virtual string GetCurrentRenderingPath() {
		string path = string.Empty;
		RenderingPath rp = cameras[0].actualRenderingPath;
		if( rp == RenderingPath.VertexLit ) path = "Simple";
		else if( rp == RenderingPath.Forward ) path = "Good";
		else if( rp == RenderingPath.DeferredLighting ) path = "Advanced";
		return path;
	}

	public virtual void ChangeRendering() {
		// The next mode is chosen from the path actually in use, not the one last requested.
		RenderingPath oldRP = cameras[0].actualRenderingPath;
		if( oldRP == RenderingPath.VertexLit ) SetNewRenderingPath(RenderingPath.Forward);
		else if( oldRP == RenderingPath.Forward ) SetNewRenderingPath(RenderingPath.DeferredLighting);
		else if( oldRP == RenderingPath.DeferredLighting ) SetNewRenderingPath(RenderingPath.VertexLit);
		// Stores the enum name, such as "Forward", which SetRenderModeFromPrefs later matches by
		// prefix.
		persistenceManager.renderingMode = cameras[0].actualRenderingPath.ToString();
		Common.SetButtonText(renderingButton, GetCurrentRenderingPath());
	}

	public virtual void SetNewRenderingPath( RenderingPath newPath ) {
		for( int i = 0; i < 3; i++ )
		{
			switch ( newPath )
			{
				case RenderingPath.VertexLit: 	cameras[0].renderingPath = 
											cameras[1].renderingPath = 
						 					cameras[2].renderingPath = newPath; break;
			 	case RenderingPath.Forward: 	cameras[0].renderingPath = 
					 						cameras[1].renderingPath = 
					 					 	cameras[2].renderingPath = newPath; break;
			 	// In deferred mode the first two cameras go deferred while cameras[2] is set to
			 	// Forward.
			 	case RenderingPath.DeferredLighting: cameras[0].renderingPath = 
					 						cameras[1].renderingPath = newPath;
					 						cameras[2].renderingPath = RenderingPath.Forward; break;
			}
		}
	}
	
	public virtual void ToggleDetailLevel() {
		// Cycles low, medium, high and back to low; a stored value matching none of the three is
		// left unchanged.
		String oldLevel = persistenceManager.detailLevel;
		if( oldLevel == Common.DETAIL_LOW ) persistenceManager.detailLevel = Common.DETAIL_MEDIUM;
		else if( oldLevel == Common.DETAIL_MEDIUM ) persistenceManager.detailLevel = Common.DETAIL_HIGH;
		else if( oldLevel == Common.DETAIL_HIGH ) persistenceManager.detailLevel = Common.DETAIL_LOW;
		SetDetailLevel(persistenceManager.detailLevel);
		Common.SetButtonText(detailLevelButton, persistenceManager.detailLevel);
	}
	
	public virtual void SetDetailLevel( string level ) {
	}
	
	public virtual void SetRenderModeFromPrefs(string mode) {
		// Matches by prefix the enum names written by ChangeRendering. A null or empty mode is
		// logged as an error, and an unknown name changes nothing.
		if( null == mode || mode.Length == 0 )
			Debug.LogError("SetRenderModeFromPrefs mode is null! mode=" + mode);
		else if( mode.StartsWith("VertexLit") ) SetNewRenderingPath(RenderingPath.VertexLit);
		else if( mode.StartsWith("Forward")) SetNewRenderingPath(RenderingPath.Forward);
		else if( mode.StartsWith("DeferredLighting") ) 	SetNewRenderingPath(RenderingPath.DeferredLighting);
	}
	
	/// <summary>
	/// Keeps the current fullscreen state and records the chosen size. PlayerPrefs.Save is not
	/// called here, so the values are written on a later save or a normal exit.
	/// </summary>
	public virtual void SetResolution() {
		Screen.SetResolution(resolutions[resolutionIndex].width, resolutions[resolutionIndex].height, Screen.fullScreen);

		PlayerPrefs.SetInt( "GFX_RESOLUTION_WIDTH", resolutions[resolutionIndex].width );
		PlayerPrefs.SetInt( "GFX_RESOLUTION_HEIGHT", resolutions[resolutionIndex].height );
	}
	
	/// <summary>
	/// At the lowest entry the index stays 0 and a click sounds; the label is refreshed either way.
	/// Stepping does not apply the resolution, and SetResolution does that.
	/// </summary>
	public virtual void LowerResolution() {
		resolutionIndex--;
		if( resolutionIndex < 0 ) {
			resolutionIndex = 0;
			SoundManager.GetInstance().PlaySound((int)Sounds.Button_Click);
		}
		Common.SetButtonText(resolutionButton, GetResolutionString(resolutions[resolutionIndex]));
	}
	
	/// <summary>
	/// At the last index the index stays put and a click sounds instead.
	/// </summary>
	public virtual void HigherResolution() {
		if( resolutionIndex < resolutions.Length - 1 ) resolutionIndex ++;
		else SoundManager.GetInstance().PlaySound((int)Sounds.Button_Click);
		Common.SetButtonText(resolutionButton, GetResolutionString(resolutions[resolutionIndex]));
	}
	
	public virtual String GetResolutionString( Resolution resolution ) {
		// For example, 1280 and 720 give "1280x720".
		return resolution.width + "x" + resolution.height;	
	}
	
	public virtual void SetQuality(string value) {
	}	
	
	public virtual void QualityUp() {
	}
	
	public virtual void QualityDown() {
	}
	
	
	public virtual void SetBloom(string value) {
	}
	
	public virtual void ToggleFPS() {
		// Flips the counter object and records "On" or "Off", the same strings LoadData reads
		// back.
		fpsGO.active = !fpsGO.active;
		persistenceManager.fpsDisplay = fpsGO.active ? "On" : "Off";
		Common.SetButtonText(fpsButton, persistenceManager.fpsDisplay);
	}
	
	public virtual void ToggleBloom() {
	}
	
	public virtual void SetGlow(string value) {
	}

	public virtual void ToggleGlow() {
	}
	
	public virtual void SetSSAO(string value) {
	}

	public virtual void ToggleSSAO() {
	}
	
	public virtual void ToggleFullscreen() {
		// The coroutine is started by name; StoreManager is told half a second later, after the
		// coroutine's two-frame wait.
		StartCoroutine("DoToggleFullscreen");
		Invoke ("NotfiyStoreManager", 0.5f);
	}
	
	public virtual IEnumerator DoToggleFullscreen() {
		// The button label changes first and the mode switches two frames later. GFX_FULLSCREEN
		// records 1 or 0 for the new state.
		if( Screen.fullScreen ) {
			Common.SetButtonText(fullscreenButton, "No");
			yield return null;
			yield return null;
			PlayerPrefs.SetInt( "GFX_FULLSCREEN", 0 );
			Screen.fullScreen = false;
		} else {
			Common.SetButtonText(fullscreenButton, "Yes");
			yield return null;
			yield return null;
			PlayerPrefs.SetInt( "GFX_FULLSCREEN", 1 );
			Screen.fullScreen = true;
		}
	}
	
	public virtual void NotfiyStoreManager() {
		StoreManager.GetInstance().UpdateFullscreenSettings();
	}
	
	public virtual void SaveData() {
		PersistenceManager.GetInstance().SaveData();
	}
	
	/// <summary>
	/// The first call searches the scene and caches the result; if none is found it logs and
	/// returns null.
	/// </summary>
	public static OptionsGraphics GetInstance() {
		if(instance == null) {
			instance = GameObject.FindObjectOfType(typeof(OptionsGraphics)) as OptionsGraphics;
			if(instance == null) Debug.Log("Could not locate a OptionsGraphics object. You have to have exactly one instance in the scene.");
		}
		return instance;
	}
	
	void OnApplicationQuit() {
		// Writes the live screen state under the Screenmanager keys the Unity player reads its
		// startup screen settings from, so the next launch opens the same way.
		PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", Screen.fullScreen ? 1 : 0);
		PlayerPrefs.SetInt("Screenmanager Resolution Height", Screen.height);
		PlayerPrefs.SetInt("Screenmanager Resolution Width", Screen.width);
		instance = null;
	}
}
