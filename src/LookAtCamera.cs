/*
 * Keeps this object (a ranking number over a car) turned the way the main camera looks, so it
 * faces the viewer, and fades it through its material's alpha: FadeIn runs as a coroutine from
 * transparent to opaque over the given seconds, TurnOff stops the fade and makes it transparent.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class LookAtCamera : MonoBehaviour
{
	public virtual void LateUpdate()
	{
		Camera cam = Camera.main;
		if (null == cam)
			return;
		transform.rotation = cam.transform.rotation;
	}
	
	public virtual IEnumerator FadeIn(float fadeTime)
	{
		float alpha = 0;
		while (alpha < 1)
		{
			alpha = Mathf.Clamp01(alpha + Time.deltaTime / fadeTime);
			SetAlpha(alpha);
			yield return null;
		}
	}
	
	public virtual void TurnOff()
	{
		StopAllCoroutines();
		SetAlpha(0);
	}
	
	private void SetAlpha(float alpha)
	{
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}
}
