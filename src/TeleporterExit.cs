/*
 * Hides this object's renderer at start but leaves the object active.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleporterExit : MonoBehaviour
{
	public virtual void Start()
	{
		this.renderer.enabled = false;
	}

	public virtual void Main()
	{
	}

}
