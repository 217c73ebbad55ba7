// Stand-in for the engine's component base (UnityEngine.Component): the shortcuts lead to its GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		/// <summary>
		/// Takes its object from EngineLoop.constructingFor; Unity never attaches a component made
		/// with new.
		/// </summary>
		public Component() { owner = EngineLoop.constructingFor; }

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Renderer renderer => owner.renderer;
		public Rigidbody rigidbody => owner.rigidbody;
		public AudioSource audio => owner.audio;
		public Collider collider => owner.collider;

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component[] GetComponents(Type type) => owner.GetComponents(type);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				EngineLoop.UpdateState(this);
			}
		}
	}
}
