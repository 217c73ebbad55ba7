/*
 * Drives a speedometer needle from a speed value and fades the dial and needle materials in and
 * out together. Start makes both materials transparent and sets the needle to its zero angle.
 * FadeIn shifts the dial sideways by screen aspect, optionally waits, then starts a rising alpha
 * ramp, and FadeOut starts a falling one. SetSpeed only stores a target angle; Update applies it
 * every frame and advances whichever fade is active.
 */
using System.Collections;

[System.Serializable]
public class SpeedoMeter : UnityEngine.MonoBehaviour {
	public float speed ;
	public UnityEngine.GameObject needle ;
	UnityEngine.Vector2 minMaxNeedle ;
	float needleRange ;
	UnityEngine.Vector2 minMaxSpeed ;
	public float currentAngle ;
	AlphaFader fader = AlphaFader.DISABLED;
	float alpha = 1f;
	public UnityEngine.Material speedometerMaterial ;
	public UnityEngine.Material needleMaterial ;
	UnityEngine.Vector3 initialPosition ;
	
	//constructor
	public SpeedoMeter()
	{
	}
	
	public virtual void Start ()
	{
		initialPosition = transform.localPosition;
		minMaxNeedle = new UnityEngine.Vector2 ( 40 , 157 ) ;
		// Sweep of the dial in degrees: 360 - 157 + 40 = 243.
		needleRange = 360 - minMaxNeedle.y + minMaxNeedle.x ;
		UnityEngine.Vector3 temp = needle.transform.localEulerAngles ;
		temp.z = minMaxNeedle.x;
		needle.transform.localEulerAngles  = temp ;
		minMaxSpeed = new UnityEngine.Vector2 ( 0 , 140 ) ;
		
		float fadeOutAlpha = 0 ;
		UnityEngine.Color temp2 = needleMaterial.color ;
		temp2.a = fadeOutAlpha;
		needleMaterial.color = temp2;
		UnityEngine.Color temp3 = speedometerMaterial.color ;
		temp3.a = fadeOutAlpha;
		speedometerMaterial.color = temp3;
	}
	
	public virtual IEnumerator FadeIn ( float delay  ) {
		float xOffset = 0;
		float ar = (float)UnityEngine.Screen.height / UnityEngine.Screen.width;
		// The offset grows as the screen gets wider than 4:3. For example, 640/1136 gives (0.75 -
		// 0.563) * 24 ≈ 4.5, while 768/1024 gives 0.
		xOffset = (0.75f - ar) * 24;
		
		float dest = initialPosition.x + xOffset;
		UnityEngine.Vector3 temp = transform.localPosition ;
		temp.x = dest;
		transform.localPosition = temp;
		
		if ((delay) > 0)
		{
			yield return new UnityEngine.WaitForSeconds (delay);
		}
		alpha = 0;
		fader = AlphaFader.FADE_IN;
	}
	
	public virtual void FadeOut (  ) {
		alpha = 1f;
		fader = AlphaFader.FADE_OUT;
	}
	
	public virtual void SetSpeed ( float val  ) {
		if ( val < 0 )
			val *= -1 ;
		// Negative speeds read as positive. A speed of 70 maps to 0.5 * 243 = 121.5 degrees, and
		// the clamp lets the needle pass the top mark by 5%, to at most 255.15 degrees.
		currentAngle = UnityEngine.Mathf.Clamp(val / minMaxSpeed.y, 0, 1.05f) * needleRange ;
	}
	
	public virtual void Update ()
	{
		if ( fader == AlphaFader.FADE_IN )
		{
			// Fading in takes about 1.4 s at 0.7 per second; the fade out below runs at 1.5 per
			// second, about 0.7 s.
			alpha += UnityEngine.Time.deltaTime * 0.7f;
			UnityEngine.Color temp2 = needleMaterial.color ;
			temp2.a = alpha;
			needleMaterial.color = temp2;
			UnityEngine.Color temp4 = speedometerMaterial.color ;
			temp4.a = alpha;
			speedometerMaterial.color = temp4;
			if ((alpha) >= 1f)
			{
				alpha = 1f;
				fader = AlphaFader.DISABLED;
			}
		}
		else
		{
			if ( fader == AlphaFader.FADE_OUT )
			{
				alpha -= UnityEngine.Time.deltaTime * 1.5f;
				UnityEngine.Color temp6 = needleMaterial.color ;
				temp6.a = alpha;
				needleMaterial.color = temp6;
				UnityEngine.Color temp8 = speedometerMaterial.color ;
				temp8.a = alpha;
				speedometerMaterial.color = temp8;
				if ((alpha) <= 0)
				{
					alpha = 0;
					fader = AlphaFader.DISABLED;
				}
			}
		}
		
		// The angle is subtracted from the 40 degree rest position, so 121.5 puts the needle at
		// -81.5.
		float needleAngle = minMaxNeedle.x - currentAngle;
		UnityEngine.Vector3 temp9 = needle.transform.localEulerAngles ;
		temp9.z = needleAngle;
		needle.transform.localEulerAngles  = temp9 ;
	}
	
	public virtual void Main () {
	}
	
}
