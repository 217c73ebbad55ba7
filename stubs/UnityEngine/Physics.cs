// Stand-in for the engine's physics queries and step (UnityEngine.Physics, RaycastHit, Collision,
// ContactPoint, ForceMode): rays and spheres against collider boxes, and each physics step moves the
// rigidbodies and sends the trigger and collision events. No collision response beyond the events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	// What an object's OnCollisionEnter/Exit gets: the other side of the contact.
	public class Collision
	{
		public Vector3 relativeVelocity;
		public Collider collider;
		public ContactPoint[] contacts;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static Physics() { EngineLoop.PhysicsStep = Step; }

		// the pairs told to ignore each other, and the pairs that touched in the last step (trigger or not)
		static readonly HashSet<Pair> ignored = new HashSet<Pair>();
		static List<Pair> touching = new List<Pair>();
		static Dictionary<Pair, bool> touchingSet = new Dictionary<Pair, bool>();

		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
			public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore) ignored.Add(new Pair(collider1, collider2));
			else ignored.Remove(new Pair(collider1, collider2));
		}

		// The nearest collider the ray enters within distance; rays starting inside a collider don't hit it,
		// triggers are not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return false;
			bool found = false;
			float best = distance;
			foreach (var c in LiveColliders())
			{
				if (c.destroyed || !c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.body != null && !c.body.detectCollisions) continue;
				float t;
				Vector3 n;
				if (c.shape.Ray(origin, dir, best, out t, out n))
				{
					found = true;
					best = t;
					hitInfo.point = origin + dir * t;
					hitInfo.normal = n;
					hitInfo.distance = t;
					hitInfo.collider = c;
				}
			}
			return found;
		}

		// Colliders whose bounds come within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			var list = new List<Collider>();
			foreach (var c in LiveColliders())
				if (!c.destroyed && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.box.SqrDistance(position) <= radius * radius)
					list.Add(c);
			return list.ToArray();
		}

		// every collider and rigidbody made (they register when constructed); destroyed ones are dropped
		static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static int registered, steps;

		internal static void Register(Collider c) { colliders.Add(c); registered++; }
		internal static void Register(Rigidbody rb) { bodies.Add(rb); }

		// in the scene (not a prefab) on an active object
		static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && !c.transform.root.gameObject.isAsset;

		// The enabled colliders on active objects of the scene, with their world shapes. Gathered again
		// in each frame, after each physics move and when colliders were made.
		static List<Collider> live = new List<Collider>();
		static (int, int, int) liveKey = (-1, -1, -1);

		internal static List<Collider> LiveColliders()
		{
			var key = (Time.frameCount, steps, registered);
			if (key == liveKey) return live;
			liveKey = key;
			colliders.RemoveAll(c => c.destroyed);
			live = new List<Collider>();
			foreach (var c in colliders)
			{
				if (!c.enabled || !Live(c)) continue;
				c.shape = c.Shape();
				c.box = c.shape.Bounds();
				c.body = c.attachedRigidbody;
				live.Add(c);
			}
			return live;
		}

		internal static void Step(float dt)
		{
			steps++;
			bodies.RemoveAll(rb => rb.destroyed);
			var moving = bodies.FindAll(Live);
			foreach (var rb in moving)
			{
				var cf = rb.GetComponent<ConstantForce>();
				if (cf != null && cf.enabled) cf.Apply();
			}
			foreach (var rb in moving) rb.Integrate(dt);
			steps++;
			ignored.RemoveWhere(p => !p.a || !p.b);
			DetectContacts();
		}

		// Finds the touching pairs (at least one side with a rigidbody, and for collisions one that is
		// not kinematic) and sends Enter for new ones, Stay for lasting triggers and Exit for parted ones.
		static void DetectContacts()
		{
			var all = LiveColliders();
			var now = new List<Pair>();
			var nowSet = new Dictionary<Pair, bool>();
			var contacts = new Dictionary<Pair, ContactPoint>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider a = all[i];
				Rigidbody ra = a.body;
				if (ra == null || !ra.detectCollisions) continue;
				for (int j = 0; j < all.Count; j++)
				{
					Collider b = all[j];
					Rigidbody rb = b.body;
					// pairs of two bodies are taken from the earlier one
					if (i == j || rb != null && (j < i || !rb.detectCollisions) || ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && ra.isKinematic && (rb == null || rb.isKinematic)) continue;
					if (!a.box.Intersects(b.box)) continue;
					var pair = new Pair(a, b);
					Vector3 point, normal;
					if (ignored.Contains(pair) || !Shape.Overlap(a.shape, b.shape, out point, out normal)) continue;
					now.Add(pair);
					nowSet[pair] = trigger;
					contacts[pair] = new ContactPoint { point = point, normal = normal };
				}
			}
			var before = touching;
			var beforeSet = touchingSet;
			touching = now;
			touchingSet = nowSet;
			foreach (var p in now)
			{
				bool old = beforeSet.ContainsKey(p);
				if (nowSet[p]) SendTrigger(p, old ? "OnTriggerStay" : "OnTriggerEnter");
				else if (!old) SendCollision(p, contacts[p], "OnCollisionEnter");
			}
			foreach (var p in before)
			{
				if (nowSet.ContainsKey(p) || !p.a || !p.b) continue;
				if (beforeSet[p]) SendTrigger(p, "OnTriggerExit");
				else SendCollision(p, null, "OnCollisionExit");
			}
		}

		static void SendTrigger(Pair p, string message)
		{
			Send(p.a, message, p.b);
			Send(p.b, message, p.a);
		}

		// contact is null on exit: no contacts then
		static void SendCollision(Pair p, ContactPoint? contact, string message)
		{
			Vector3 va = p.a.attachedRigidbody != null ? p.a.attachedRigidbody.velocity : Vector3.zero;
			Vector3 vb = p.b.attachedRigidbody != null ? p.b.attachedRigidbody.velocity : Vector3.zero;
			var ca = contact.HasValue ? new[] { contact.Value } : new ContactPoint[0];
			var cb = contact.HasValue ? new[] { new ContactPoint { point = contact.Value.point, normal = -contact.Value.normal } } : new ContactPoint[0];
			Send(p.a, message, new Collision { collider = p.b, relativeVelocity = vb - va, contacts = ca });
			Send(p.b, message, new Collision { collider = p.a, relativeVelocity = va - vb, contacts = cb });
		}

		// to the collider's object, and to its rigidbody's object when that is another one
		static void Send(Collider to, string message, object arg)
		{
			if (!to) return;
			GameObject go = to.gameObject;
			Rigidbody rb = to.attachedRigidbody;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != go && rb.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	// A collider in world space: an oriented box (centre, unit axes, half sizes) or a sphere.
	internal struct Shape
	{
		public Vector3 c;
		public Vector3 u0, u1, u2;
		public Vector3 half;
		public float radius;
		public bool sphere;

		public static Shape Box(Transform t, Vector3 center, Vector3 size)
		{
			Quaternion r = t.rotation;
			Vector3 scale = t.lossyScale;
			var s = new Shape { c = t.position + r * Vector3.Scale(scale, center) };
			Vector3 h = Vector3.Scale(scale, size) * 0.5f;
			s.half = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z));
			s.u0 = r * Vector3.right;
			s.u1 = r * Vector3.up;
			s.u2 = r * Vector3.forward;
			return s;
		}

		public static Shape Ball(Transform t, Vector3 center, float radius)
		{
			Vector3 scale = t.lossyScale;
			var s = new Shape { c = t.position + t.rotation * Vector3.Scale(scale, center), sphere = true };
			s.radius = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			return s;
		}

		Vector3 Axis(int i) => i == 0 ? u0 : i == 1 ? u1 : u2;

		public Bounds Bounds() => Bounds(Quaternion.identity, Vector3.zero);

		// the box around the shape, in the frame turned by frame about origin
		public Bounds Bounds(Quaternion frame, Vector3 origin)
		{
			Vector3 lc = frame * (c - origin);
			if (sphere) return new Bounds(lc, Vector3.one * (2f * radius));
			Vector3 v0 = frame * u0, v1 = frame * u1, v2 = frame * u2;
			Vector3 e = new Vector3(
				Mathf.Abs(v0.x) * half.x + Mathf.Abs(v1.x) * half.y + Mathf.Abs(v2.x) * half.z,
				Mathf.Abs(v0.y) * half.x + Mathf.Abs(v1.y) * half.y + Mathf.Abs(v2.y) * half.z,
				Mathf.Abs(v0.z) * half.x + Mathf.Abs(v1.z) * half.y + Mathf.Abs(v2.z) * half.z);
			return new Bounds(lc, e * 2f);
		}

		public Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - c;
			if (sphere) return d.magnitude <= radius ? p : c + d.normalized * radius;
			Vector3 q = c;
			for (int i = 0; i < 3; i++)
			{
				Vector3 u = Axis(i);
				q += u * Mathf.Clamp(Vector3.Dot(d, u), -half[i], half[i]);
			}
			return q;
		}

		// entering hit along a unit direction within maxDistance
		public bool Ray(Vector3 origin, Vector3 dir, float maxDistance, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Vector3 d = origin - c;
			if (sphere)
			{
				float b = Vector3.Dot(d, dir), cc = d.sqrMagnitude - radius * radius;
				if (cc <= 0f) return false;
				float disc = b * b - cc;
				if (disc < 0f) return false;
				t = -b - Mathf.Sqrt(disc);
				if (t < 0f || t > maxDistance) return false;
				normal = (origin + dir * t - c).normalized;
				return true;
			}
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int face = -1;
			float faceSign = 0f;
			for (int i = 0; i < 3; i++)
			{
				Vector3 u = Axis(i);
				float o = Vector3.Dot(d, u), v = Vector3.Dot(dir, u);
				if (Mathf.Abs(v) < 1e-8f)
				{
					if (Mathf.Abs(o) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - o) / v, t2 = (half[i] - o) / v;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > enter) { enter = t1; face = i; faceSign = v > 0f ? -1f : 1f; }
				if (t2 < exit) exit = t2;
				if (enter > exit) return false;
			}
			if (face < 0 || enter < 0f || enter > maxDistance) return false;
			t = enter;
			normal = Axis(face) * faceSign;
			return true;
		}

		// Whether a and b overlap; point is where they touch, normal points from b toward a.
		public static bool Overlap(Shape a, Shape b, out Vector3 point, out Vector3 normal)
		{
			point = Vector3.zero;
			normal = Vector3.up;
			if (a.sphere || b.sphere)
			{
				bool flip = !a.sphere;
				Shape s = flip ? b : a, o = flip ? a : b;
				Vector3 q = o.Closest(s.c);
				Vector3 d = s.c - q;
				if (d.magnitude > s.radius) return false;
				Vector3 n = d.sqrMagnitude > 1e-12f ? d.normalized : (s.c - o.c).sqrMagnitude > 1e-12f ? (s.c - o.c).normalized : Vector3.up;
				point = q;
				normal = flip ? -n : n;
				return true;
			}
			Vector3 tc = a.c - b.c;
			float least = float.PositiveInfinity;
			for (int k = 0; k < 15; k++)
			{
				Vector3 l = k < 3 ? a.Axis(k) : k < 6 ? b.Axis(k - 3) : Vector3.Cross(a.Axis((k - 6) / 3), b.Axis((k - 6) % 3));
				if (l.sqrMagnitude < 1e-10f) continue;
				l = l.normalized;
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++)
				{
					ra += a.half[i] * Mathf.Abs(Vector3.Dot(a.Axis(i), l));
					rb += b.half[i] * Mathf.Abs(Vector3.Dot(b.Axis(i), l));
				}
				float dist = Vector3.Dot(tc, l);
				float overlap = ra + rb - Mathf.Abs(dist);
				if (overlap < 0f) return false;
				if (overlap < least) { least = overlap; normal = dist >= 0f ? l : -l; }
			}
			Vector3 onB = b.Closest(a.c);
			point = (onB + a.Closest(onB)) * 0.5f;
			return true;
		}
	}
}
