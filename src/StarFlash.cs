/*
 * Spins a star and grows it to a peak scale and back, then destroys it. Awake gives each star its
 * own random spin speed and flash duration.
 */
using System;
using UnityEngine;

[Serializable]
public class StarFlash : MonoBehaviour
{
	private Transform myStar;
	private float size = 0.011f;
	public float time = 0.7f;
	public float myRotationSpeed = 40.0f;
	private float elapsedTime = 0.1f;

	public virtual void Awake()
	{
		this.myStar = this.transform;
		this.myStar.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		UnityEngine.Random.seed = (int)(Time.time * 10000.0f);
		this.myRotationSpeed = UnityEngine.Random.Range(35.0f, 45.0f);
		UnityEngine.Random.seed = (int)(Time.time * 10000.0f);
		this.time = UnityEngine.Random.Range(0.6f, 0.8f);
	}

	public virtual void Update()
	{
		this.myStar.Rotate(Vector3.up * Time.deltaTime * this.myRotationSpeed);
		this.myStar.localScale = new Vector3(this.size, this.size, this.size);
		// PingPong makes size rise with elapsed time up to time and then fall back. With time 0.7
		// it peaks at 0.7 s and drops under 0.01 after about 1.39 s, and the check below then
		// removes the star, at the latest once 2 * time has passed (a long frame can step over the
		// low point). The scale shown always lags this value by one frame.
		this.size = Mathf.PingPong(this.elapsedTime, this.time);
		this.elapsedTime = this.elapsedTime + Time.deltaTime;
		if (this.elapsedTime > 0.3f && (this.size < 0.01f || this.elapsedTime > 2f * this.time))
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public virtual void Main()
	{
	}

}
