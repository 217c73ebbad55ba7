/*
 * Fades a plane by animating its material alpha. Start hides it at alpha 0. SetAlpha and
 * SetDirectAlpha jump straight to a value and show the plane, while the two coroutines ramp alpha
 * down or up once per frame after an optional delay. FadeToDark can send a message to another
 * object when its ramp ends, and IsFading reports whether a fade has started.
 */
using System.Collections;

[System.Serializable]
public class FadePlane : UnityEngine.MonoBehaviour {
	[System.NonSerialized]
	public static float DEFAULT_FADE = 0.5f;
	public float alpha = 0.7f;
	public float wantedAlpha = 0.5f;
	UnityEngine.Material myMaterial;
	UnityEngine.Transform myTransform;
	bool isFading ;
	
	//constructor
	public FadePlane()
	{
	}

	public virtual void Start ()
	{
		myMaterial = renderer.material;
		myTransform = transform;
		alpha = 0;
		UnityEngine.Color color = myMaterial.color ;
		color.a = alpha;
		myMaterial.color = color;
		renderer.enabled = false;
	}
	
	public virtual void SetSize (float value  ) {
		UnityEngine.Vector3 temp = myTransform.localScale ;
		temp.z = value;
		myTransform.localScale  = temp ;
	}
	
	public virtual void SetAlpha ( float value  ) {
		alpha = wantedAlpha = value;
		UnityEngine.Color temp = renderer.material.color ;
		temp.a = value;
		renderer.material.color  = temp ;
		renderer.enabled = true;
	}
	
	public virtual bool IsFading (  ) {
		return isFading ;
	}
	
	public virtual void SetDirectAlpha ( float value  ) {
		renderer.enabled = true;
		alpha = wantedAlpha = value;
		UnityEngine.Color temp = renderer.material.color ;
		temp.a = value;
		renderer.material.color  = temp ;
	}
	
	public virtual IEnumerator FadeToTransparent ( float delayTime  , float targetAlpha  , float fadeSpeed  , bool disableRenderer  ) {
		isFading  = true;
		wantedAlpha = targetAlpha;
		renderer.enabled = true;
		
		// The ramp restarts from the material's current alpha, not from the alpha field.
		alpha = myMaterial.color.a;
		UnityEngine.Color startColor = renderer.material.color ;
		startColor.a = alpha;
		renderer.material.color = startColor;
		
		if ((delayTime) > 0)
		{
			yield return new UnityEngine.WaitForSeconds (delayTime);
		}
		
	
		// Each frame subtracts deltaTime * fadeSpeed until alpha is at or below the target, so the
		// last step can undershoot. Going from 0.7 to 0 at speed 2 takes about 0.35 s, and a
		// fadeSpeed of zero never finishes.
		while ((alpha) > wantedAlpha)
		{
			alpha -= UnityEngine.Time.deltaTime * fadeSpeed;
			UnityEngine.Color color = renderer.material.color ;
			color.a = alpha;
			renderer.material.color = color;
			yield return null;
		}
		if ( disableRenderer )
			renderer.enabled = false ;
			
		isFading = false;
	}
	
	public virtual IEnumerator FadeToDark ( float delayTime  , float targetAlpha  , float fadeSpeed  , bool disableRenderer  , UnityEngine.GameObject @object  , string functionToCall  ) {
		if ( fadeSpeed == 0 )
			UnityEngine.Debug.LogError ( "fadeSpeed is zero! The fade will never happen!" ) ;
		isFading = true;
		wantedAlpha = targetAlpha;
		renderer.enabled = true;
		
		alpha = myMaterial.color.a;
		UnityEngine.Color startColor = renderer.material.color ;
		startColor.a = alpha;
		renderer.material.color = startColor;
		
		if ((delayTime) > 0)
		{
			yield return new UnityEngine.WaitForSeconds (delayTime);
		}
		
	
		// Mirrors the loop above, rising until the target is reached or passed.
		while ((alpha) < wantedAlpha)
		{
			alpha += UnityEngine.Time.deltaTime * fadeSpeed;
			UnityEngine.Color color = renderer.material.color ;
			color.a = alpha;
			renderer.material.color = color;
			yield return null;
		}
		if ( disableRenderer )
			renderer.enabled = false ;
		isFading = false;
		// The message reaches the given object, by method name through SendMessage, only after the
		// ramp has ended.
		if ( null != @object )
			@object.SendMessage ( functionToCall ) ;
	}
	
	public virtual void Main () {
	}
}
