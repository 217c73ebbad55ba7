// Stand-in for the engine's component base (UnityEngine.Component): the shortcuts lead to its GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public Component() { owner = EngineLoop.constructingFor; }

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}
		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}
		public bool CompareTag(string tag) => owner.tag == tag;

		public Renderer renderer => owner.renderer;
		public Rigidbody rigidbody => owner.rigidbody;
		public AudioSource audio => owner.audio;
		public Collider collider => owner.collider;
		public Camera camera => owner.camera;
		public Light light => owner.light;
		public ParticleEmitter particleEmitter => owner.particleEmitter;
		public GUITexture guiTexture => owner.guiTexture;
		public GUIText guiText => owner.guiText;
		public ConstantForce constantForce => owner.constantForce;

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(string type) => owner.GetComponent(type);
		public Component[] GetComponents(Type type) => owner.GetComponents(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => owner.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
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
