/*
 * Links the car-setup sliders to the steering and brake values that driving uses. Each Set…Slider
 * method maps a slider's Value into a physical setting and stores it: the forces go on the
 * InputManager and the steering angles go on the PersistenceManager. The matching …ValueText
 * method then rebuilds that label's mesh. LoadData runs the inverse mappings to place the sliders
 * from the stored values. ResetToDefault, TestDrive and EndInGameSteeringSetup all save through
 * the PersistenceManager singleton before they hand control back or reset anything.
 */
using UnityEngine;

[System.Serializable]
public class SteeringSetup : MonoBehaviour {

	private static SteeringSetup            instance;

    public  InputManager                    inputManager;
    public  PersistenceManager              persistenceManager;
    public  GuiManager                      guiManager;
    public  GameManager                     gameManager;

	public  UISlider                        steeringForceSlider;
    public  SpriteText                      steeringForceSliderValue;

    public  UISlider                        centerForceSlider;
    public  SpriteText                      centerForceSliderValue;

	public  UISlider                        steeringSlider;
    public  SpriteText                      steeringSliderValue;

	public  UISlider                        steeringHighSpeedSlider;
    public  SpriteText                      steeringHighSpeedSliderValue;

    public  UISlider                        brakeForceSlider;
    public  SpriteText                      brakeForceSliderValue;


	public  void  Start() {
	}

    /// <summary>
    /// Brake force takes the slider value unchanged. It is the only setting here with no offset or
    /// scale.
    /// </summary>
    public  void  SetBrakeForceSlider() {
        inputManager.brakeForce = brakeForceSlider.Value;
        SetBrakeForceSliderValueText();
    }

    public  void  SetBrakeForceSliderValueText() {
       // UpdateMesh is needed after setting Text, or the label keeps its old geometry.
       brakeForceSliderValue.Text = Common.COLOR_NORMAL+inputManager.brakeForce.ToString("f2");
       brakeForceSliderValue.UpdateMesh();         
    }

    public  void  SetSteeringForceSlider() {
        // Maps v to 5 + 5v, so 0 gives 5, 0.5 gives 7.5 and 1 gives 10. LoadData and
        // ResetToDefault undo this with (force - 5) / 5.
        inputManager.steeringForce = 5 + steeringForceSlider.Value*5;
        SetSteeringForceSliderValueText();
    }

    public  void  SetSteeringForceSliderValueText() {
       steeringForceSliderValue.Text = Common.COLOR_NORMAL+inputManager.steeringForce.ToString("f2");
       steeringForceSliderValue.UpdateMesh();         
    }

    public  void  SetCenterForceSlider() {
        // Maps v to 0.5 + 0.5v, so 0 gives 0.5 and 1 gives 1.0.
        inputManager.steeringCenterForce = 0.5f + centerForceSlider.Value*0.5f;
        SetCenterForceSliderValueText();
    }

    public  void  SetCenterForceSliderValueText() {
       centerForceSliderValue.Text = Common.COLOR_NORMAL+inputManager.steeringCenterForce.ToString("f2");
       centerForceSliderValue.UpdateMesh();         
    }

    public  void  SetSteeringSlider() {
        // Maps v to 27 + 10v degrees of maximum steering, so 0.4 gives 31, which is the reset
        // default.
        persistenceManager.steeringMax = 27.0f+steeringSlider.Value*10.0f;
        SetSteeringSliderValueText();
    }
    public  void  SetSteeringSliderValueText() {
       steeringSliderValue.Text = Common.COLOR_NORMAL+persistenceManager.steeringMax.ToString("f2");
       steeringSliderValue.UpdateMesh();         
    }

    public  void  SetSteeringHighSpeedSlider() {
        // Maps v to 15 + 10v, so 0.325 gives 18.25, which is the reset default.
        persistenceManager.steeringHighSpeed = 15.0f+steeringHighSpeedSlider.Value*10.0f;
        SetSteeringHighSpeedSliderValueText();
    }
    public  void  SetSteeringHighSpeedSliderValueText() {
       steeringHighSpeedSliderValue.Text = Common.COLOR_NORMAL+persistenceManager.steeringHighSpeed.ToString("f2");
       steeringHighSpeedSliderValue.UpdateMesh();         
    }

    /// <summary>
    /// Each value is written before its slider, because each slider position is computed back from
    /// the value it controls. For example, steeringMax 31 puts the slider at (31 - 27) / 10 = 0.4.
    /// The labels are then refreshed explicitly and the result is saved.
    /// </summary>
    public  void  ResetToDefault() {

        persistenceManager.steeringMax      = 31.0f;
        persistenceManager.steeringHighSpeed = 18.25f;
        inputManager.brakeForce             = Common.BRAKE_FORCE_DEFAULT;
        brakeForceSlider.Value              = inputManager.brakeForce;
        inputManager.steeringForce          = Common.STEERING_FORCE_DEFAULT;
        steeringForceSlider.Value           = (inputManager.steeringForce-5)/5;
        inputManager.steeringCenterForce    = Common.CENTER_FORCE_DEFAULT;
        centerForceSlider.Value             = (inputManager.steeringCenterForce-0.5f)/0.5f;
        steeringSlider.Value                = (persistenceManager.steeringMax-27.0f)*(1.0f/10.0f);
        steeringHighSpeedSlider.Value       = (persistenceManager.steeringHighSpeed-15.0f)*(1.0f/10.0f);

        SetSteeringSliderValueText();
        SetSteeringHighSpeedSliderValueText();
        SetSteeringForceSliderValueText();
        SetCenterForceSliderValueText();
        SetBrakeForceSliderValueText();

        SaveData();
    }

    /// <summary>
    /// Saves first so the test drive uses the current settings. The carSetupMode flag is set before
    /// FreedriveButtonClicked so that the GUI manager sees it when free driving starts.
    /// </summary>
    public  void  TestDrive() {

        SaveData();

        guiManager.carSetupMode = true;
        guiManager.FreedriveButtonClicked();
    }

    /// <summary>
    /// These are the exact inverses of the Set…Slider mappings. Reading the stored values and
    /// writing them back through the sliders gives the same values, within float rounding.
    /// </summary>
    public  void  LoadData() {


        steeringSlider.Value                = (persistenceManager.steeringMax-27.0f)*(1.0f/10.0f);
        SetSteeringSliderValueText();

        steeringForceSlider.Value           = (inputManager.steeringForce-5)/5;
        SetSteeringForceSliderValueText(); 

        centerForceSlider.Value             = (inputManager.steeringCenterForce-0.5f)/0.5f;
        SetCenterForceSliderValueText();
        
        steeringHighSpeedSlider.Value       = (persistenceManager.steeringHighSpeed-15.0f)*(1.0f/10.0f);
        SetSteeringHighSpeedSliderValueText();
        
        brakeForceSlider.Value              = inputManager.brakeForce;
        SetBrakeForceSliderValueText();
    }

    /// <summary>
    /// Saves through the PersistenceManager singleton rather than the persistenceManager field.
    /// </summary>
    public  void  SaveData() {
        PersistenceManager.GetInstance().SaveData();
    }

    /// <summary>
    /// Saves before aborting free driving, so changes made during the in-game setup are kept.
    /// </summary>
    public  void  EndInGameSteeringSetup() {
        SaveData();
        gameManager.AbortFreedriving();
    }

    /// <summary>
    /// Finds the instance lazily and caches it. Logs a message and returns null when the scene has
    /// none.
    /// </summary>
    public static SteeringSetup GetInstance() {

        if( instance == null ) {
            instance = (SteeringSetup)FindObjectOfType( typeof(SteeringSetup) );
            if( instance == null )  Debug.Log( "Could not locate a SteeringSetup object. You have to have exactly one instance in the scene." );
        }
        return instance;
    }

	void OnApplicationQuit() {
        instance = null;
    }
}
