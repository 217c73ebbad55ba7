/*
 * Handles the move from the intro to the main menu. Start sets up the orthographic intro camera.
 * Unless DEBUG_NO_INTRO is set, it plays the intro music over an opaque background. It then hands
 * off to CallBackIntroEnded, which fades the background, shows the cursor, brings in the main menu
 * panel and disables this component. PlayChararcterIntroSequence separately spells out a title one
 * letter at a time, with an explosion and a sound for each letter.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IntroManager : MonoBehaviour {
	
	public GameManager gameManager;
	public MusicManager musicManager;
	public CameraManager cameraManager;
	public MenuBackgroundPlane menuBackgroundPlane;
	public SpriteText spriteText;
	public GameObject centerGameObjectHRRText;
	public float textExplosionXOffset = 0.8f;
	public UIPanelManager uiPanelManager;
	
	private bool endIntro;
	private float fadeOutTime = 20f;
	private float fadeOutTimer;

	private float playIntroTimer;
	private float playIntroTime = 10f;

	public	UIPanel introPanel;
	public	UIPanel mainMenuPanel;
	public	Camera introCamera;

	public	GameObject blackBarTop;
	public	GameObject blackBarBottom;

	public GameObject introClickSound;

	public virtual void  Start (){
		gameManager.SetupRandomCameraPath();
		cameraManager.ToggleMotionBlur(true);
		introCamera.orthographicSize = 8;
		introCamera.orthographic = true;
		
		blackBarTop.active = blackBarBottom.active = false;
		
		playIntroTimer = fadeOutTimer = Time.time + 9999999;
		
		if (gameManager.DEBUG_NO_INTRO) {
			StartCoroutine(CallBackIntroEnded());
			menuBackgroundPlane.SetDirectAlpha(Common.DEFAULT_MENU_ALPHA);
		} else {
			musicManager.PlayIntro();
			menuBackgroundPlane.SetDirectAlpha(1f);
			// Starting the coroutine by name allows it to be stopped with StopCoroutine and the
			// same string.
			StartCoroutine("CallBackIntroEnded");
		}
	}

	public virtual void  LeaveIntro (){
	}

	public virtual IEnumerator  CallBackIntroEnded (){
		blackBarTop.active = blackBarBottom.active = false;
		spriteText.Text = string.Empty;
		spriteText.UpdateMesh();
		menuBackgroundPlane.SetBack();
		gameManager.SetupRandomCameraPath();
		menuBackgroundPlane.StartCoroutine(menuBackgroundPlane.FadeToTransparent(0, Common.DEFAULT_MENU_ALPHA, 0.3f, false));
		
		if (!gameManager.DEBUG_NO_INTRO) {
			// The 0.3 s wait matches the fade length, so the menu arrives as the fade ends; debug
			// mode skips the wait.
			yield return new WaitForSeconds(0.3f);
		}
		
		gameManager.ShowMouseCursor(true);
		uiPanelManager.BringIn("Main Menu");
		introCamera.orthographicSize = 14;
		
		enabled = false;
	}

	public virtual IEnumerator  PlayChararcterIntroSequence (){
		spriteText.Text = string.Empty;
		spriteText.UpdateMesh();
		yield return null;
		introPanel.StartTransition("Bring In Forward");
		string tempText = "Hard Rock Racing";	
		int explosionColorIndex = 0;
		Vector3 pos = centerGameObjectHRRText.transform.position;

		for (int i = 0; i < tempText.Length; i++) {
			
			GameObject explosion = ExplosionManager.GetInstance().GetRandomIntroTextExplosion(pos);
			// One frame passes before the layers change, and only the explosion and its direct
			// children move to layer 12.
			yield return null;
			explosion.layer = 12;
			foreach (Transform t in explosion.transform) {
				t.gameObject.layer = 12;
			}
			// The sound index cycles 8, 9, 10, 11 and back to 8, one step per letter.
			SoundManager.GetInstance().PlaySound(8 + explosionColorIndex);
			yield return new WaitForSeconds(0.02f);
			
			char thisLetter = tempText[i];
			spriteText.Text += "" + thisLetter;
			spriteText.UpdateMesh();
			
			pos.x += textExplosionXOffset;
			
			// Each letter takes at least 0.2 s plus two frames, so a 16-character title runs
			// longer than 3.2 s.
			yield return new WaitForSeconds(0.18f);
			explosionColorIndex++;
			if (explosionColorIndex > 3) {
				explosionColorIndex = 0;
			}
		}
		
		fadeOutTimer = Time.time + fadeOutTime;
	}
	public virtual void  Main (){}
}
