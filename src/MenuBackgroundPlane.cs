/*
 * Drives a see-through menu backdrop by changing the alpha of its material colour. The change
 * happens either at once or through coroutines that step alpha each frame toward a target after an
 * optional delay. FadeToDark can notify another object by SendMessage when it ends. Start hides
 * the plane at alpha 0, and every setter and fade switches the renderer back on. SetFront and
 * SetBack move the plane between two fixed z positions, and the single instance is reached through
 * GetInstance.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuBackgroundPlane : MonoBehaviour
{
	public float alpha;
	public float wantedAlpha;
	Material myMaterial;
	Transform myTransform;
	bool isFading;

	static MenuBackgroundPlane instance;
	public static float DEFAULT_FADE = 0.5f;
	/// <summary>
	/// These starting values are overwritten in Start, where alpha becomes 0.
	/// </summary>
	public MenuBackgroundPlane()
	{
		alpha = 0.7f;
		wantedAlpha = 0.5f;
	}

	public virtual void Start()
	{		
		// renderer.material returns this renderer's own material instance, so colour changes
		// affect only this plane.
		myMaterial = renderer.material;
		myTransform = transform;
		
		alpha = 0;
		myMaterial.color = new Color(myMaterial.color.r, myMaterial.color.g, myMaterial.color.b, alpha);
		renderer.enabled = false;
	}
	
	public virtual void SetSize(float value)
	{
		myTransform.localScale = new Vector3(myTransform.localScale.x, myTransform.localScale.y, value);
	}
	
	public virtual void SetFront()
	{
		// Only z changes here (20 here, 30 in SetBack), and x and y are kept.
		transform.position = new Vector3(transform.position.x, transform.position.y, 20);
	}
	public virtual void SetBack()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, 30);
	}
	
	public virtual void SetAlpha(float value)
	{
		renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, value);
		alpha = value;
		wantedAlpha = value;
		renderer.enabled = true;
	}
		
	public virtual bool IsFading()
	{
		return isFading;
	}
	
	public virtual void SetDirectAlpha(float value)
	{
		renderer.enabled = true;
		renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, value);
		alpha = value;
		wantedAlpha = value;
	}
	
	public virtual IEnumerator FadeToTransparent(float delayTime, float targetAlpha, float fadeSpeed, bool disableRenderer)
	{
		isFading = true;
		wantedAlpha = targetAlpha;
		renderer.enabled = true;
		// The fade starts from the material's actual alpha rather than the field, so a fade
		// started after another continues from the colour shown on screen.
		alpha = myMaterial.color.a;
		renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, alpha);
		if(delayTime > 0)
		{					
			yield return new WaitForSeconds(delayTime);		
		}	
		// The loop stops at the first value at or below the target, which can lie up to one step
		// under it. Example: from 0.7 toward 0.5 at speed 2 with 0.06 s frames, alpha goes 0.58,
		// then 0.46, and stops.
		while(alpha > wantedAlpha)
		{
			alpha -= Time.deltaTime * fadeSpeed;
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, alpha);
			yield return null;
		}
		if(disableRenderer)
			renderer.enabled = false;
		isFading = false;
	}
	
	public virtual IEnumerator FadeToDark(float delayTime, float targetAlpha, float fadeSpeed, bool disableRenderer, GameObject @object, string functionToCall)
	{
		isFading = true;
		wantedAlpha = targetAlpha;
		renderer.enabled = true;
		alpha = myMaterial.color.a;
		renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, alpha);
		if(delayTime > 0)
		{					
			yield return new WaitForSeconds(delayTime);		
		}	
		// This mirrors the loop above going upward, so it can end up to one frame step above the
		// target.
		while(alpha < wantedAlpha)
		{
			alpha += Time.deltaTime * fadeSpeed;
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, alpha);
			yield return null;
		}
		
		if(disableRenderer)
			renderer.enabled = false;
		isFading = false;
		// The named method is sent to the given object only after the loop finishes, and nothing
		// is sent when no object was passed.
		if(null!=@object)
			@object.SendMessage(functionToCall);
	}
	
    //
    // Static functions
    //

    public static MenuBackgroundPlane GetInstance () {
        // The scene search runs only while nothing is cached.
        if ( null == instance ) {
            instance = FindObjectOfType( typeof(MenuBackgroundPlane) ) as MenuBackgroundPlane;
            if ( null == instance ) Debug.Log( "Could not locate " +
                "a MenuBackgroundPlane object. " +
                "You have to have exactly one instance in the scene."
            );
        }
        return instance;
    }

    public virtual void OnApplicationQuit () {
        instance = null;
    }
    public virtual void Main () {
    }
}
