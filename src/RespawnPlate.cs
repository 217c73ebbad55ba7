/*
 * Resets any car on layer 8 that touches this plate by calling its ResetCar and logging the
 * player's name.
 */
using UnityEngine;

[System.Serializable]
public class RespawnPlate : MonoBehaviour
{

	public virtual void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer == 8)
		{
			// The colliding object is expected to carry a Car component.
			Car car = (Car) collision.gameObject.GetComponent(typeof(Car));
			Debug.Log("Safety Respawn for car "+car.playerName);
			car.ResetCar();
		}
	}
}
