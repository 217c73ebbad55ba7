// Stand-in for the engine's rigid body (UnityEngine.Rigidbody) and ConstantForce: velocity and gravity
// are integrated each physics step; forces applied off the centre of mass turn the body about the
// world's vertical axis only, so bodies stay upright.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		const float maxAngularVelocity = 7f;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool detectCollisions = true;
		public Vector3 centerOfMass;

		// forces and torque about y gathered since the last step
		Vector3 force;
		float torque;

		public Rigidbody() { Physics.Register(this); }

		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: this.force += force; break;
				case ForceMode.Acceleration: this.force += force * mass; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			Vector3 r = position - worldCenterOfMass;
			float ty = r.z * force.x - r.x * force.z;
			switch (mode)
			{
				case ForceMode.Force: torque += ty; break;
				case ForceMode.Acceleration: torque += ty * mass; break;
				case ForceMode.Impulse: angularVelocity.y += ty / Inertia(); break;
				case ForceMode.VelocityChange: angularVelocity.y += ty * mass / Inertia(); break;
			}
		}

		// Pushes the body away from a point upwardsModifier below the explosion, fading with distance.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 com = worldCenterOfMass;
			float distance = Vector3.Distance(com, explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 dir = com - (explosionPosition - Vector3.up * upwardsModifier);
			dir = dir.sqrMagnitude > 0f ? dir.normalized : Vector3.up;
			AddForce(dir * (explosionForce * scale), mode);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
		}

		// moment of inertia about the vertical axis, from the box around the body's colliders
		float inertiaPerMass;

		float Inertia()
		{
			if (inertiaPerMass == 0f)
			{
				Transform t = transform;
				Quaternion inv = Quaternion.Inverse(t.rotation);
				Bounds box = new Bounds();
				bool any = false;
				foreach (var c in GetComponentsInChildren<Collider>())
				{
					if (c.attachedRigidbody != this) continue;
					Bounds b = c.Shape().Bounds(inv, t.position);
					if (any) { box.Encapsulate(b.min); box.Encapsulate(b.max); }
					else box = b;
					any = true;
				}
				Vector3 size = box.size;
				inertiaPerMass = any ? Mathf.Max((size.x * size.x + size.z * size.z) / 12f, 0.01f) : 1f;
			}
			return mass * inertiaPerMass;
		}

		internal void Integrate(float dt)
		{
			Vector3 f = force;
			float tq = torque;
			force = Vector3.zero;
			torque = 0f;
			if (isKinematic) return;
			Vector3 acc = f / mass;
			if (useGravity) acc += Physics.gravity;
			velocity = (velocity + acc * dt) * Mathf.Clamp01(1f - drag * dt);
			float w = tq != 0f ? angularVelocity.y + tq / Inertia() * dt : angularVelocity.y;
			w = Mathf.Clamp(w * Mathf.Clamp01(1f - angularDrag * dt), -maxAngularVelocity, maxAngularVelocity);
			angularVelocity = new Vector3(0f, w, 0f);
			Transform t = transform;
			Vector3 com = worldCenterOfMass;
			Quaternion turn = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, Vector3.up);
			t.position = com + velocity * dt + turn * (t.position - com);
			t.rotation = turn * t.rotation;
		}
	}

	// Adds its forces to the rigidbody beside it every physics step.
	public class ConstantForce : Behaviour
	{
		public Vector3 force;
		public Vector3 relativeForce;

		internal void Apply()
		{
			var rb = GetComponent<Rigidbody>();
			if (rb == null) return;
			rb.AddForce(force);
			rb.AddRelativeForce(relativeForce);
		}
	}
}
