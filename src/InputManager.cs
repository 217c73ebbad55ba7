/*
 * Turns touches and device tilt into driving input each frame. It produces per-frame flags for the
 * weapons, menu, reset and rear view, a throttle value from two on-screen pedals, and a steering
 * value from the accelerometer. The touch zones are rectangles sized from the screen resolution in
 * Start, so Start must run before Update reads them. Update only tracks orientation until
 * ShowInputControls enables input; HideInputControls and LeaveControlMenu turn input off again.
 * Steering sensitivity passes between PersistenceManager and the settings slider.
 */
using UnityEngine;

[System.Serializable]
public class InputManager : MonoBehaviour {
	
	[System.NonSerialized]
	private static InputManager instance;
	public InputMethod inputMethod = InputMethod.ACCELEROMETER;
     
	public Vector2 steering;
	public Vector2 acceleration;
    
	public PersistenceManager persistenceManager;
     
	public bool firePrimary;
	public bool fireSecondary;
	public bool menuFunction;
	public bool resetFunction;
     
	public float steerPower = 0.0f;
	public float steeringForce = 7;
	public float motorForce = 50;
	public float steeringCenterForce = 0.85f;
	public float brakeForce = 0.3f;
     
	public int zeroOffset = 0;
	public float percentage = .01f;
	public float steeringPowerMax = .75f;
	private float defaultSteering = .2f;
	private float highlightSteering = .33f;
	public float nextResetTime = 0.0f;
     
	public SmoothFollow2 smoothFollow;
     
	public Vector3  acc;
     
	public float steeringSensitivity = 1.8f;
	private float flingSteeringSensitivity = 1.45f;
	private float accelerationSteeringSensitivity = 2.2f;
     
	public UIButton controlsInputButton;
     
	public GameObject cursorKeysSteering;
	public GameObject accelerometerSteering;
     
    private Rect resetButtonRect;
    private Rect menuButtonRect;
    private Rect switchCamButtonRect;
    private Rect rearCameraButtonRect;
	private Rect missileButtonRect;
	private Rect mineButtonRect;
	private Rect pedalRightRect;
	private Rect pedalLeftRect;
	private Rect freeCoinsButtonRect;
     
	public bool inputEnabled = false;
     
	public float nextMenuButtonTime = 0.0f;
     
	public float controlsFadeInDelay = 1f;
	public int orientationSteeringInverter = 1;

	public GameObject accelActionKeys;
	public GameObject accelPedals;
	public GameObject cursorSteeringKeys;
	public GameObject cursorActionKeys;

	public UISlider sensitivitySlider;

	public Vector2 touchPos;

	public virtual void  Start (){
		steeringSensitivity = persistenceManager.steeringSensitivity;
		inputMethod = InputMethod.ACCELEROMETER;
		nextResetTime = Time.time;
		nextMenuButtonTime = Time.time;
        
		accelerometerSteering.SetActiveRecursively(false);
        
		inputEnabled = false;
		
		int sw = Screen.width;
		int sh = Screen.height;
		
		// Buttons are square and scale with width only. On a 1024-wide screen each is about 104 px
		// and the edge margin is 16 px.
		Vector2 buttonBaseSize = new Vector2(sw*.1016f,sw*.1016f);
		
		int edge = (int)(sw*.0157f);
	    
		// The rects use a top-left origin, which matches the flipped touch y in Update. The
		// missile button sits above the mine button with a gap of sh*.013, and reset sits above
		// menu in a second column.
		rearCameraButtonRect = new Rect(edge, sh-sh*.50390625f, buttonBaseSize.x, buttonBaseSize.y);
		missileButtonRect = new Rect(edge, sh-sh*.018f-buttonBaseSize.y*2-sh*.013f, buttonBaseSize.x, buttonBaseSize.y);
		mineButtonRect = new Rect(edge, sh-sh*.018f-buttonBaseSize.y, buttonBaseSize.x, buttonBaseSize.y);
        
		menuButtonRect = new Rect(sw*.1582f, sh-sh*.018f-buttonBaseSize.y, buttonBaseSize.x, buttonBaseSize.y);
		resetButtonRect = new Rect(sw*.1582f, sh-sh*.018f-buttonBaseSize.y*2-sh*.013f, buttonBaseSize.x, buttonBaseSize.y);
	
		freeCoinsButtonRect = new Rect(sw*.32f, sh*.05f, sw*.36f, sw*.20f);
	
		Vector2 vPedalSize = new Vector2(sw*.134f, sh*.369f);
		// The pedals sit in the bottom-right corner: the right pedal touches the screen edge and
		// the left pedal sits directly beside it. On 1024x768 each is about 137 by 283 px, and the
		// right one starts at x ≈ 887.
		pedalRightRect = new Rect(sw-vPedalSize.x, sh-vPedalSize.y, vPedalSize.x ,vPedalSize.y);
		pedalLeftRect = new Rect(sw-2*vPedalSize.x, sh-vPedalSize.y, vPedalSize.x ,vPedalSize.y);
	}


	public virtual void  SetInputMethod ( InputMethod method  ){
		inputMethod = method;
	}


	public virtual void  ResetInput (){
		firePrimary = false;
		fireSecondary = false;
		menuFunction = false;
		resetFunction = false;
		smoothFollow.reverseLook = false;
     
		acceleration = Vector2.zero;
		steering = Vector2.zero;
	}


	public virtual void  Update (){
		// Orientation is tracked before the enabled check, so the sign is already current when
		// input is switched on.
		if (Screen.orientation == ScreenOrientation.LandscapeLeft) {
			orientationSteeringInverter = 1;
		} else {
			orientationSteeringInverter = -1;
		}

		if (!inputEnabled) {
			return;
		}

		if (inputMethod == InputMethod.ACCELEROMETER) {
			// Every flag is cleared at the start of the frame. Held buttons therefore read true
			// only while a finger stays down, and actions triggered on release last a single
			// frame.
			firePrimary = false;
			fireSecondary = false;
			menuFunction = false;
			resetFunction = false;
			smoothFollow.reverseLook = false;

			acc = Vector3.zero;
			acceleration.y = 0;

			if (Input.touchCount > 0) {

				for (int i = 0;i < Input.touches.Length;i++) {

					touchPos = Input.touches[i].position;
                    // Touch positions have a bottom-left origin; flipping y puts them in the same
                    // space as the rects built in Start.
                    touchPos.y = Screen.height - touchPos.y; 

					//if TouchPhase = Began, Stationary or Moved
					if (Input.touches[i].phase == TouchPhase.Began ||
						Input.touches[i].phase == TouchPhase.Stationary ||
						Input.touches[i].phase == TouchPhase.Moved) {

						// Touches are scanned in order, so with fingers on both pedals the later
						// touch in the array sets the throttle.
						if (pedalRightRect.Contains(touchPos)) {
							acceleration.y = 1f;
						}
						if (pedalLeftRect.Contains(touchPos)) {
							acceleration.y = -1f;
						}
						if (missileButtonRect.Contains(touchPos)) {
							firePrimary = true;
						}
						if (mineButtonRect.Contains(touchPos)) {
							fireSecondary = true;
						}
						if (rearCameraButtonRect.Contains(touchPos)) {
							smoothFollow.reverseLook = true;
						}
					//if TouchPhase = Ended or Canceled
					} else if (Input.touches[i].phase == TouchPhase.Ended ||
						Input.touches[i].phase == TouchPhase.Canceled) {

						// A release clears the throttle only if it still has this pedal's sign, so
						// lifting one pedal does not cancel the other pedal pressed in the same
						// frame.
						if (pedalRightRect.Contains(touchPos) && acceleration.y > 0.8f) {
							acceleration.y = 0;
						}
						if (pedalLeftRect.Contains(touchPos) && acceleration.y < -0.8f) {
							acceleration.y = 0;
						}
						// Reset and menu fire on release, at most once per second, using their
						// next-allowed times.
						if (resetButtonRect.Contains(touchPos) && Time.time > nextResetTime ) {
							resetFunction = true;
							nextResetTime = Time.time + 1.0f;
						}
						if (menuButtonRect.Contains(touchPos) && Time.time > nextMenuButtonTime ) {
							menuFunction = true;
							nextMenuButtonTime = Time.time + 1.0f;
						}
						if (freeCoinsButtonRect.Contains(touchPos)) {	
							TapJoyOfferManager.GetInstance().CoinDrivingButton();
						}
						if (rearCameraButtonRect.Contains(touchPos)) {
							smoothFollow.reverseLook = false;
						}
					}
				}
			}

			if (Input.accelerationEvents.Length > 0) {
				// Only the first accelerometer sample of the frame is used. With no sample, acc
				// stays zero and the steering stays centred.
				acc = Input.accelerationEvents[0].acceleration;
			}
			
			// Tilt is scaled by 2.2 and clamped. An acc.y of 0.3 gives -0.66 (flipped to +0.66
			// outside LandscapeLeft), and any |acc.y| above about 0.455 gives full lock.
			steering.x = orientationSteeringInverter * Mathf.Clamp(-accelerationSteeringSensitivity * acc.y, -1f, 1f);
		} 
	}

	public virtual void  ToggleInputMethodButton (){
		SetupControlsMenu();
	}

	public virtual string GetInputMethod ()
	{
		var inputMethodDescription = string.Empty;
		if (inputMethod == InputMethod.ACCELEROMETER) {
			inputMethodDescription = "Accelerometer";
		}
		return inputMethodDescription;
	}

	public virtual string GetInputMethodDescription ()
	{
		var inputMethodDescription = string.Empty;
		
		if (inputMethod == InputMethod.ACCELEROMETER) {
			inputMethodDescription = "Rotate device like a steering wheel to turn car." ;
		}
		
		return inputMethodDescription;
	}


	public virtual void  SetupControlsMenu (){
		SetupControlsMenu(true, false);
	}

	public virtual void SetupControlsMenuWithDelay ()
	{
		// The stored control method integer is cast directly to InputMethod.
		inputMethod = (InputMethod)persistenceManager.controlMethod;
		SetupControlsMenu(true, true);
		// The slider shows the stored sensitivity minus 1.5, and SetSteeringSensitivitySlider adds
		// the 1.5 back, so a stored 1.8 appears as 0.3.
		sensitivitySlider.Value = persistenceManager.steeringSensitivity - 1.5f;
	}

	public virtual void SetSteeringSensitivitySlider ()
	{
		persistenceManager.steeringSensitivity = 1.5f + sensitivitySlider.Value;
	}


	public virtual void  SetupControlsWithoutButtons (){
		SetupControlsMenu(false, true);
	}

	public virtual void SetupControlsMenu (bool showButtons , bool joysticksAppearInstantly )
	{
		SetupControlButton();
	}


	public virtual void  SetupControlButton (){
	}


	public virtual void  ShowInputControls (){
		inputEnabled = true;
  		accelerometerSteering.SetActiveRecursively(true);
	}


	public virtual void  HideInputControls (){
		inputEnabled = false;
		accelerometerSteering.SetActiveRecursively(false);
	}


	public virtual void  LeaveControlMenu (){
		HideInputControls();
		
		accelerometerSteering.SetActiveRecursively(false);
		
		persistenceManager.SaveData();
	}

	public static InputManager GetInstance ()
	{
		if (null == instance) {
			instance = (InputManager) FindObjectOfType(typeof(InputManager));
			if (null == instance)
				Debug.Log("Could not locate a InputManager object. You have to have exactly one instance in the scene.");
		}

		return instance;
	}

	public virtual void  OnApplicationQuit (){
		instance = null;
	}
	public virtual void  Main (){}
}
