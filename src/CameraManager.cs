/*
 * The race camera. SetCar makes its SmoothFollow2 chase a car and shows or hides the direction
 * arrow; each LateUpdate the arrow turns toward directionArrowTarget (the next checkpoint, or the
 * coin in free drive) on the level plane. The arrow's alpha lives in its material, set at once by
 * SetDirectionArrowAlpha or faded by the DirectionArrowFadeMaterial coroutine. ToggleMotionBlur
 * and SetVignetteEffect switch the camera's blur effect and vignette overlay; SetPos places the
 * camera directly. Callers reach the single instance through GetInstance.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CameraManager : MonoBehaviour
{
	[System.NonSerialized]
	private static CameraManager instance;
	
	public SmoothFollow2 smoothFollow2;
	public BlurEffect motionBlur;
	public GameObject vignette;
	public Renderer directionArrow;
	public Transform directionArrowTarget;
	public float directionArrowFadeTime = 0.5f;
	
	public virtual void SetCar(GameObject go, Car c, bool showDirectionArrow)
	{
		StopAllCoroutines();
		smoothFollow2.target = go.transform;
		smoothFollow2.car = c;
		if (showDirectionArrow)
		{
			StartCoroutine(DirectionArrowFadeMaterial(FadeDirection.FADE_IN));
		}
		else
		{
			SetDirectionArrowAlpha(0);
		}
	}
	
	public virtual void SetCarToFollow(GameObject go)
	{
		SetCar(go, go.GetComponent<Car>(), false);
	}
	
	public virtual void UnsetCar()
	{
		StopAllCoroutines();
		smoothFollow2.target = null;
		smoothFollow2.car = null;
		directionArrowTarget = null;
		SetDirectionArrowAlpha(0);
	}
	
	public virtual void LateUpdate()
	{
		if (null == directionArrowTarget || null == smoothFollow2.target)
		{
			return;
		}
		Vector3 arrowPos = directionArrow.transform.position;
		Vector3 targetPos = directionArrowTarget.position;
		targetPos.y = arrowPos.y;
		directionArrow.transform.LookAt(targetPos);
	}
	
	public virtual void SetDirectionArrowAlpha(float alpha)
	{
		Color color = directionArrow.material.color;
		color.a = alpha;
		directionArrow.material.color = color;
	}
	
	public virtual IEnumerator DirectionArrowFadeMaterial(FadeDirection direction)
	{
		float target;
		switch (direction)
		{
			case FadeDirection.FADE_IN: { target = 1; break; }
			case FadeDirection.FADE_OUT: { target = 0; break; }
			default: { yield break; }
		}
		float alpha = directionArrow.material.color.a;
		while (alpha != target)
		{
			alpha = Mathf.MoveTowards(alpha, target, Time.deltaTime / directionArrowFadeTime);
			SetDirectionArrowAlpha(alpha);
			yield return null;
		}
	}
	
	public virtual void ToggleMotionBlur(bool value)
	{
		motionBlur.enabled = value;
	}
	
	public virtual void SetVignetteEffect(bool value)
	{
		vignette.SetActiveRecursively(value);
	}
	
	public virtual void SetPos(Vector3 position, Vector3 eulerAngles)
	{
		Transform cameraTransform = smoothFollow2.transform;
		cameraTransform.position = position;
		cameraTransform.eulerAngles = eulerAngles;
	}
	
	public static CameraManager GetInstance()
	{
		if (null == instance)
		{
			instance = (CameraManager) FindObjectOfType(typeof(CameraManager));
			if (null == instance)
				Debug.Log("Could not locate a CameraManager object. You have to have exactly one instance in the scene.");
		}
		return instance;
	}
	
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}
}
