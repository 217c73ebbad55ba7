/*
 * Syncs a WeaponPickup through a Unity NetworkView. The writer sends pickability, the renderer
 * state, the weapon type as an int, and the active flags of the first two sub-objects, and readers
 * apply them. Both branches serialize in the same order, because the stream is read back in the
 * order it was written.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponPickupSerialization : MonoBehaviour
{
	public WeaponPickup weaponPickup;

	public bool[] subobjectsActive = new bool[2];

	public virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		// Finds the pickup on the first serialization if it was not assigned.
		if (null == weaponPickup)
		{
			weaponPickup = (WeaponPickup)this.GetComponent(typeof(WeaponPickup));
		}
		bool isPickable;
		bool rendererEnabled;
		int currentWeapon;
		isPickable = false;
		rendererEnabled = false;
		currentWeapon = 0;
		// Read on both sides; on the reading side these values are overwritten from the stream
		// before they are used.
		this.subobjectsActive[0] = weaponPickup.subObjects[0].active;
		this.subobjectsActive[1] = weaponPickup.subObjects[1].active;
		if (stream.isWriting)
		{
			isPickable = weaponPickup.isPickable;
			rendererEnabled = GetComponent<Renderer>().enabled;
			currentWeapon = (int)weaponPickup.myWeapon;
			stream.Serialize(ref isPickable);
			stream.Serialize(ref rendererEnabled);
			stream.Serialize(ref currentWeapon);
			stream.Serialize(ref this.subobjectsActive[0]);
			stream.Serialize(ref this.subobjectsActive[1]);
		}
		else
		{
			stream.Serialize(ref isPickable);
			stream.Serialize(ref rendererEnabled);
			stream.Serialize(ref currentWeapon);
			stream.Serialize(ref this.subobjectsActive[0]);
			stream.Serialize(ref this.subobjectsActive[1]);
			weaponPickup.isPickable = isPickable;
			GetComponent<Renderer>().enabled = rendererEnabled;
			// The int is cast back to WeaponType, so both ends must share the enum's numbering.
			weaponPickup.myWeapon = (WeaponType)currentWeapon;
			weaponPickup.subObjects[0].active = this.subobjectsActive[0];
			weaponPickup.subObjects[1].active = this.subobjectsActive[1];
		}
	}
}
