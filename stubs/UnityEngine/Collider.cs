// Stand-in for the engine's colliders (UnityEngine.Collider, BoxCollider, SphereCollider) and the
// axis-aligned Bounds: a box or a sphere on its object's transform (position, rotation and scale).
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// the world shape, its bounds and the rigidbody, as Physics last gathered them
		internal Shape shape;
		internal Bounds box;
		internal Rigidbody body;

		protected Collider() { Physics.Register(this); }

		// the nearest rigidbody on this object or above it
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal abstract Shape Shape();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Shape Shape() => UnityEngine.Shape.Box(transform, center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Shape Shape() => UnityEngine.Shape.Ball(transform, center, radius);
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
			center = (lo + hi) * 0.5f;
			extents = (hi - lo) * 0.5f;
		}

		public bool Intersects(Bounds b) =>
			min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

		public float SqrDistance(Vector3 point) => (Vector3.Max(min, Vector3.Min(max, point)) - point).sqrMagnitude;
	}
}
