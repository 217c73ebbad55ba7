// Stand-in for the engine's scene object (UnityEngine.GameObject): components, activation, tags, lookups, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool dontDestroyOnLoad;
		internal bool isAsset;          // a prefab: outside the scene, only copied (UnityHost.Engine.Prefab)
		readonly Transform transformValue;

		/// <summary>
		/// Any string is kept as the tag here; in Unity, setting a tag that is not defined in the
		/// tag manager throws.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transformValue = (Transform)AttachNew(typeof(Transform));
			EngineLoop.Register(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform => transformValue;
		public GameObject gameObject => this;

		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transformValue.parent == null || transformValue.parent.gameObject.activeInHierarchy);
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			EngineLoop.Refresh(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetAll(transformValue, state);
			EngineLoop.Refresh(this);
		}

		static void SetAll(Transform t, bool state)
		{
			t.gameObject.activeSelfValue = state;
			foreach (var c in t.children) SetAll(c, state);
		}

		// makes the component without engine events
		internal Component AttachNew(Type type)
		{
			var previous = EngineLoop.constructingFor;
			EngineLoop.constructingFor = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { EngineLoop.constructingFor = previous; }
			c.owner = this;
			components.Add(c);
			EngineLoop.Attached(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			// Only the first type named by each RequireComponent is added here; Unity also adds
			// the second and third types it names.
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = AttachNew(componentType);
			EngineLoop.Added(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			var c = GetComponent(type);
			if (c != null) return c;
			foreach (var child in transformValue.children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
			Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);

		void Collect(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents(type));
			foreach (var child in transformValue.children) child.gameObject.Collect(type, includeInactive, list);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();

		public void SendMessage(string methodName) { EngineLoop.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineLoop.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.Send(this, methodName, value, true, options); }

		public static GameObject Find(string name) => EngineLoop.FindObject(name);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// A tag that is not defined just finds nothing here, giving null (and an empty array from
		/// FindGameObjectsWithTag below); Unity throws for such a tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var g in EngineLoop.SceneObjects())
				if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var g in EngineLoop.SceneObjects())
				if (g.tag == tag && g.activeInHierarchy) list.Add(g);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
