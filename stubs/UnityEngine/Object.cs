// Stand-in for the engine's base object (UnityEngine.Object): destroyed objects compare equal to null,
// Instantiate deep-clones a hierarchy, Destroy takes effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;      // creation order
		internal bool destroyed;
		string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString() => (destroyed ? "null" : name + " (" + GetType().FullName + ")");
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => id;

		static bool IsNull(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static Object Instantiate(Object original)
		{
			GameObject g = original as GameObject ?? (original as Component)?.gameObject;
			return g is null ? CloneOther(original) : Instantiate(original, g.transform.position, g.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject g = original as GameObject ?? (original as Component)?.gameObject;
			if (g is null) return CloneOther(original);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			EngineLoop.deferring++;
			try
			{
				var root = CloneTree(g, null, map, made);
				root.name = g.name + "(Clone)";
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
				foreach (var kv in map)
					if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
			}
			finally { EngineLoop.deferring--; }
			EngineLoop.Activate(made);
			return map[original];
		}

		static Object CloneOther(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (var f in Fields(original.GetType(), typeof(Object))) f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			var copy = new GameObject(src.name);
			copy.tag = src.tag;
			copy.layer = src.layer;
			copy.activeSelfValue = src.activeSelfValue;
			map[src] = copy;
			var t = copy.transform;
			map[src.transform] = t;
			made.Add(t);
			if (parent != null) t.AttachTo(parent);
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var cc = copy.AttachNew(c.GetType());
				map[c] = cc;
				made.Add(cc);
			}
			foreach (var child in src.transform.children.ToArray())
				CloneTree(child.gameObject, t, map, made);
			return copy;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			if (src is Behaviour b) ((Behaviour)dst).enabledValue = b.enabledValue;
			// fields the game marks [NonSerialized] keep their initial value, as the engine's copy does
			foreach (var f in Fields(src.GetType(), typeof(Component)))
				if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		// the instance fields declared below the engine's own base class
		static IEnumerable<FieldInfo> Fields(Type t, Type stop)
		{
			for (; t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			var type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth));
				return nl;
			}
			// plain serializable classes of the game are copied by value, as the engine's serializer does
			if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && depth < 8 && type.Assembly != typeof(object).Assembly
				&& !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var n = Activator.CreateInstance(type);
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			// Any other reference value, such as a Dictionary, is shared with the original here;
			// Unity does not serialize a Dictionary field, so its clone keeps the value its
			// constructor gave it.
			return v;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			EngineLoop.DestroyNow(obj);
			EngineLoop.Purge();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in EngineLoop.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => new List<Object>(EngineLoop.FindAll(type)).ToArray();
	}
}
