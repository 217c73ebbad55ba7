/*
 * Turns a blur, a color correction and the audio low-pass filter on while a manually driven car is
 * inside this trigger, and off when it leaves. Start switches them off. Every change goes through
 * ToggleEffect, which waits one frame before applying it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class UnderwaterEffect : MonoBehaviour
{
	public BlurEffect blueEffect = null;
	public ColorCorrectionCurves colorEffect = null;
	public AudioLowPassFilter audioListenerLowPassFilter = null;

	public virtual void Start()
	{
		this.StartCoroutine_Auto(this.ToggleEffect(false));
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (8 == other.gameObject.layer)
		{
			// The Car is looked up on the collider's grandparent. So only layer 8 colliders nested
			// two levels under a car count, and cars without manualInput are ignored.
			if (null != other.transform.parent && null != other.transform.parent.transform && null != other.transform.parent.transform.parent)
			{
				Car car = ((Car)(other.transform.parent.transform.parent.gameObject.GetComponent(typeof(Car))));
				if (null != car && car.manualInput)
				{
					this.StartCoroutine_Auto(this.ToggleEffect(true));
				}
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (8 == other.gameObject.layer)
		{
			if (null != other.transform.parent && null != other.transform.parent.transform && null != other.transform.parent.transform.parent)
			{
				Car car = ((Car)(other.transform.parent.transform.parent.gameObject.GetComponent(typeof(Car))));
				if (null != car && car.manualInput)
				{
					this.StartCoroutine_Auto(this.ToggleEffect(false));
				}
			}
		}
	}

	public virtual IEnumerator ToggleEffect(bool active)
	{
		yield return null;
		// All three targets get the same value, so each field must be assigned or this line
		// throws.
		this.blueEffect.enabled = this.colorEffect.enabled = this.audioListenerLowPassFilter.enabled = active;
	}

	public virtual void Main()
	{
	}

}
