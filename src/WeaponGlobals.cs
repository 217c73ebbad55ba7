/*
 * Static weapon tuning read by the mine and missile; NonSerialized keeps it out of the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponGlobals : MonoBehaviour
{
	[NonSerialized]
	public static float missileMaxLifetime = 15f;

	[NonSerialized]
	public static float damageSmokeTimeMax = 3f;
}
