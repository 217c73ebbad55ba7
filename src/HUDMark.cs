/*
 * Holds the data for one skid-mark segment (centre position, surface normal, left and right edge
 * points, intensity, and an index starting at -1), plus shared enumerations for race flow, touch
 * control, fading, menu icons, sounds and weapon pickups.
 */
using UnityEngine;

[System.Serializable]
public class markSection{
    public Vector3 pos;
    public Vector3 normal;
    public Vector3 posl;
    public Vector3 posr;
    public float intensity;
    public int lastIndex;

    /// <summary>
    /// Starts lastIndex at -1 rather than the default 0.
    /// </summary>
    public markSection(){
        lastIndex = -1;
    }
}

public enum AlphaFader{
	DISABLED,
	FADE_IN,
	FADE_OUT
}

/// <summary>
/// CIRCUIT and SPRINT use 10 and 20, the same numbers as RaceMode.CUP and RaceMode.SPRINT.
/// </summary>
public enum BuyTrackMode{
	CIRCUIT = 10,
	SPRINT = 20,
}

public enum CameraMode{
	DEFAULT,
	CLOSE
}

public enum ConstraintAxis{
	X, Y, Z
}

public enum ControlState{
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}

public enum Difficulty{
	EASY,
	MEDIUM,
	HARD,
	ULTRA
}

public enum FadeDirection{
	FADE_IN,
	FADE_OUT,
	STOP
}

public enum Icons{
	GREEN_HOOK,
	LOCK,
	RED_LOCK,
	UNLOCK
}

public enum InputMethod
{
	ACCELEROMETER
}

/// <summary>
/// NONE is 40, not 0, so default(RaceMode), which is 0, matches no named member.
/// </summary>
public enum RaceMode{
	CUP = 10,
	SPRINT = 20,
	FREEDRIVE = 30,
	NONE = 40
}

public enum RaceStartType{
	CIRCUIT,
	SPRINT,
	FREE_DRIVING,
	SETUP
}

public enum RaceState{
	COUNTDOWN,
	STOPPED,
	STARTED,
	FINISHED,
	PAUSED
}

public enum SoundPrefabs{
	World_Bounds_Explosion
}

public enum Sounds{
	Missile_Lock_On,
	Checkpoint,
	Race_Won_1,
	Race_Won_2,
	Count_3,
	Count_2,
	Count_1,
	Count_Go,
	Explosion1,
	Explosion2,
	Explosion3,
	Explosion4,
	Cash_Register,
	Buzzer,
	Karate_Ya,
	Wooosh,
	Reset_Data,
	Button_Click,
	Teleporter,
	Sirene,
	Whip,
	Moo1,
	Moo2,
	Moo3,
	Moo4,
	Moo5
}

public enum WeaponType{
	None,
	Missile,
	Mine,
	Turbo
}
