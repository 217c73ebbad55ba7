/*
 * A component with no behavior beyond an empty Main.
 */
using System;
using UnityEngine;

[Serializable]
public class VideoPlayback : MonoBehaviour
{
	public virtual void Main()
	{
	}

}
