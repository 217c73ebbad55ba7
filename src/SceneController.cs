/*
 * Runs the intro scene as one coroutine. It hides the cursor, nudges the car, fades in from black,
 * starts the camera's music, fades the global volume down after eight seconds, and then fades to
 * dark. The fade to dark calls LoadGame on this object to load gameLevel. Pressing any key stops
 * the sequence and goes straight to LoadGame through AbortIntro. DEBUG_MODE keeps the scene from
 * loading the level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SceneController : MonoBehaviour {

    public  Car                 car;
    public  MenuBackgroundPlane menuBackgroundPlane;
    public  string              gameLevel;
    public  bool                DEBUG_MODE;
    public  GameObject          loadingText;

    public  void  Awake() {
    }

    public  IEnumerator  Start () {

        ShowMouseCursor(false);

        loadingText.renderer.enabled = false;

        // Moves the car by up to 0.4 units on the ground plane, using the circle's x for world x
        // and its y for world z.
        Vector2 newPosition     = Random.insideUnitCircle * 0.4f;
        Vector3 carPosition     = car.gameObject.transform.position;
        carPosition.x = carPosition.x+newPosition.x;
        car.gameObject.transform.position = carPosition;
        carPosition = car.gameObject.transform.position;
        carPosition.z = carPosition.z+newPosition.y;
        car.gameObject.transform.position = carPosition;
        
        // Waits one frame before forcing the background fully opaque. It waits another frame
        // before starting the fade in.
        yield return null;

        menuBackgroundPlane.SetAlpha( 1 );
        yield return null;

        menuBackgroundPlane.StartCoroutine( menuBackgroundPlane.FadeToTransparent( 0.3f, 0, 0.2f, false ) );

        yield return new WaitForSeconds( 0.1f );

        Camera.main.audio.Play();

        yield return new WaitForSeconds( 8 );

        StartCoroutine( FadeDownVolume() );

        yield return new WaitForSeconds( 1 );

        menuBackgroundPlane.StartCoroutine( menuBackgroundPlane.FadeToDark( 0, 1.0f, 0.3f, false, gameObject, "LoadGame" ) );
	   
	}


    /// <summary>
    /// Lowers the global listener volume by 0.23 per second, so going from 1 to silence takes about
    /// 4.3 seconds. The loop ends once the volume reaches zero or below.
    /// </summary>
    public  IEnumerator FadeDownVolume() {

        yield return null;

        while( AudioListener.volume > 0 ) {
            AudioListener.volume -= Time.deltaTime * 0.23f;
            yield return null;
        }
    }

    public  IEnumerator  LoadGame() {

        if( !DEBUG_MODE ) {
            loadingText.renderer.enabled = true;
            // Waits one frame so the loading text is drawn before Application.LoadLevel replaces
            // the scene.
            yield return null;
            Application.LoadLevel( gameLevel );
        }
    }

    public  void  Update() {
        if( Input.anyKeyDown ) {
            CancelInvoke();
            // StopAllCoroutines only stops coroutines on this component. Any fades already running
            // on menuBackgroundPlane keep going. Every key press restarts AbortIntro.
            StopAllCoroutines();
            StartCoroutine("AbortIntro");
        }
    }

    public  IEnumerator  AbortIntro() {

        menuBackgroundPlane.SetAlpha( 1 );
        yield return null;
        StartCoroutine( LoadGame() );
    }

    public  void  ShowMouseCursor( bool value ) {

        // The cursor is left untouched in the editor.
        if( Application.isEditor ) return;
        
        Screen.showCursor = value;
    }
}
