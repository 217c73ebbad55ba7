/*
 * Lets the antennas of the cars (Car.antennaRenderers) sway: each frame an antenna leans against
 * the acceleration of its own position (accelerationToAngle degrees per unit), swinging on a
 * damped spring about the pose it had when first seen. ResetState forgets every antenna's sway,
 * so the antennas of cars spawned afterwards start at rest and those of destroyed cars are
 * dropped. Callers reach the single instance through GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AntennaManager : MonoBehaviour
{
	[System.NonSerialized]
	private static AntennaManager instance;
	
	public float stiffness = 120.0f;
	public float damping = 8.0f;
	public float accelerationToAngle = 1.5f;
	public float maxAngle = 35.0f;
	
	private class AntennaState
	{
		public Quaternion restRotation;
		public Vector3 lastPosition;
		public Vector3 lastVelocity;
		public Vector2 angle;
		public Vector2 angleVelocity;
	}
	
	private Dictionary<Transform, AntennaState> antennas = new Dictionary<Transform, AntennaState>();
	
	public virtual void ResetState()
	{
		antennas.Clear();
	}
	
	public virtual void LateUpdate()
	{
		float dt = Time.deltaTime;
		if (dt <= 0)
			return;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Car"))
		{
			Car car = go.GetComponent<Car>();
			if (null == car || null == car.antennaRenderers)
				continue;
			foreach (Renderer r in car.antennaRenderers)
			{
				if (r)
					Sway(r.transform, dt);
			}
		}
	}
	
	private void Sway(Transform t, float dt)
	{
		AntennaState s;
		if (!antennas.TryGetValue(t, out s))
		{
			s = new AntennaState();
			s.restRotation = t.localRotation;
			s.lastPosition = t.position;
			antennas[t] = s;
			return;
		}
		Vector3 velocity = (t.position - s.lastPosition) / dt;
		Vector3 acceleration = (velocity - s.lastVelocity) / dt;
		s.lastPosition = t.position;
		s.lastVelocity = velocity;
		if (t.parent)
			acceleration = t.parent.InverseTransformDirection(acceleration);
		// leaning back when speeding up (pitch about x) and outward in turns (roll about z)
		Vector2 lean = new Vector2(-acceleration.z, acceleration.x) * accelerationToAngle;
		s.angleVelocity += ((lean - s.angle) * stiffness - s.angleVelocity * damping) * dt;
		s.angle += s.angleVelocity * dt;
		if (s.angle.magnitude > maxAngle)
			s.angle = s.angle.normalized * maxAngle;
		t.localRotation = s.restRotation * Quaternion.Euler(s.angle.x, 0, s.angle.y);
	}
	
	public static AntennaManager GetInstance()
	{
		if (null == instance)
		{
			instance = (AntennaManager) FindObjectOfType(typeof(AntennaManager));
			if (null == instance)
				Debug.Log("Could not locate an AntennaManager object. You have to have exactly one instance in the scene.");
		}
		return instance;
	}
	
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}
}
