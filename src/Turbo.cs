/*
 * Shows a turbo countdown and switches camera effects on for its length. SetTurboTime takes an
 * absolute end time in Time.time seconds. Update then rewrites the remaining seconds each frame,
 * blinks a second sprite, and calls DisableTurbo once time runs out. Start must run before
 * SetTurboTime, since it caches the renderer both methods use. Callers reach the single instance
 * through GetInstance.
 */
using System;
using UnityEngine;

[Serializable]
public class Turbo : MonoBehaviour
{
    /// <summary>
    /// GetInstance fills this cache. A failed lookup leaves it null, so the next call searches
    /// again. OnApplicationQuit clears it.
    /// </summary>
    [NonSerialized]
    private static Turbo instance;
    public float turboEndTime = 0.0f;
	public bool show = false;
	public SpriteText spriteText = null;
	public MeshRenderer turboBlinkText = null;
	public SpriteText turboBlinkSprite = null;
	public Color blinkColorA;
	public Color blinkColorB;
	public float diffTime = 0.0f;
	public MeshRenderer myRenderer = null;
	public ColorCorrectionCurves colorCorrectCurvesEffect = null;

	public virtual void Start()
	{
		this.spriteText = ((SpriteText)(this.GetComponent(typeof(SpriteText))));
		this.show = false;
		this.myRenderer = ((MeshRenderer)(this.renderer));
		this.myRenderer.enabled = false;
		this.turboBlinkText.enabled = false;
		this.blinkColorA = new Color(1.0f, 1.0f, 1.0f, 0.8f);
		this.blinkColorB = new Color(1.0f, 1.0f, 1.0f, 0.2f);
	}

	public virtual void SetTurboTime(float endTime)
	{
		this.turboEndTime = endTime;
		this.show = true;
		this.myRenderer.enabled = true;
		this.turboBlinkText.enabled = true;
		CameraManager.GetInstance().SetVignetteEffect(true);
		// Motion blur and color correction turn on only in the race state. The vignette always
		// turns on.
		if (GameManager.GetInstance().IsInRaceRaceState())
		{
			CameraManager.GetInstance().ToggleMotionBlur(true);
			this.colorCorrectCurvesEffect.enabled = true;
		}
	}

	public virtual void DisableTurbo()
	{
		this.show = false;
		this.myRenderer.enabled = false;
		this.turboBlinkText.enabled = false;
		CameraManager.GetInstance().SetVignetteEffect(false);
		if (GameManager.GetInstance().IsInRaceRaceState())
		{
			CameraManager.GetInstance().ToggleMotionBlur(false);
		}
		// Color correction is switched off in every state, unlike motion blur, which is switched
		// off only in the race state.
		this.colorCorrectCurvesEffect.enabled = false;
	}

	public virtual void Update()
	{
		if (false == this.show)
			return;
		// PingPong over 0.3 repeats every 0.6 s and stays above 0.15 for the middle 0.3 s of each
		// cycle. During that time the sprite gets the 0.8 alpha color, and the rest of the time
		// the 0.2 one.
		float pingpong = Mathf.PingPong(Time.time, 0.3f);
		if (pingpong > 0.15f)
		{
			this.turboBlinkSprite.SetColor(this.blinkColorA);
		}
		else
		{
			this.turboBlinkSprite.SetColor(this.blinkColorB);
		}
		this.diffTime = this.turboEndTime - Time.time;
		if (this.diffTime > 0)
		{
			// With 2.34 s left this shows "Turbo 2.3s".
			this.spriteText.Text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Turbo ", this.diffTime.ToString("0.0")), "s");
		}
		else
		{
			this.DisableTurbo();
		}
	}

	public static Turbo GetInstance()
	{
		if (null == instance)
		{
			instance = ((Turbo)(UnityEngine.Object.FindObjectOfType(typeof(Turbo))));
			if (null == instance)
			{
				UnityEngine.Debug.Log("Could not locate a Turbo object. You have to have exactly one instance in the scene.");
			}
		}
		return instance;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	public virtual void Main()
	{
	}

}
