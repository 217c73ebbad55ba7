/*
 * Locks landscape orientation and loads the Game scene while mouse button 0 is held, or once
 * Time.time passes 20 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Warning : MonoBehaviour
{
	public virtual void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	public virtual void Update()
	{
		if (Input.GetMouseButton(0))
		{
			Application.LoadLevel("Game");
		}
		if (Time.time > 20.0f)
		{
			Application.LoadLevel("Game");
		}
	}

	public virtual void Main()
	{
	}

}
