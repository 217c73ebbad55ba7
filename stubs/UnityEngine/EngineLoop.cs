// Stand-in for the engine's player loop: object registry, event calls by name, coroutines, timed calls,
// destruction and scene loading, in the engine's frame order. UnityHost.Engine drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineLoop
	{
		// set by the physics and GUI parts of the stand-in
		internal static Action<float> PhysicsStep;
		internal static Action GuiBeginPass, GuiEndPass;

		internal static GameObject constructingFor;   // the object a component being constructed belongs to
		internal static int deferring;                // > 0: Awake/OnEnable wait (scene build, copying)

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly List<KeyValuePair<string, bool>> loadQueue = new List<KeyValuePair<string, bool>>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string loadedScene = "";
		internal static bool quitRequested;
		static double fixedAccumulator;

		// the physics and GUI parts set the hooks in their static constructors: run those before the first frame
		static EngineLoop()
		{
			foreach (var name in new[] { "UnityEngine.Physics", "UnityEngine.GUI" })
			{
				var t = typeof(EngineLoop).Assembly.GetType(name);
				if (t != null) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			}
		}

		class Timer
		{
			public MonoBehaviour owner;
			public string name;
			public double at;
			public float repeat;
			public bool cancelled;
		}

		internal static void Reset()
		{
			foreach (var g in objects)
			{
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			timers.Clear();
			destroyQueue.Clear();
			loadQueue.Clear();
			scenes.Clear();
			loadedScene = "";
			quitRequested = false;
			fixedAccumulator = 0;
			deferring = 0;
			constructingFor = null;
		}

		// ---- registry ----

		internal static void Register(GameObject g) { objects.Add(g); }

		internal static void Attached(Component c)
		{
			if (c is Behaviour b) behaviours.Add(b);
		}

		internal static void Added(Component c)
		{
			if (c is Behaviour b) UpdateState(b);
		}

		static bool InScene(GameObject g) => !g.destroyed && !g.transform.root.gameObject.isAsset;

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (var g in objects.ToArray())
				if (InScene(g)) yield return g;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (var g in SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static GameObject FindObject(string name)
		{
			bool absolute = name.StartsWith("/");
			var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var g in SceneObjects())
			{
				if (g.name != parts[0] || !g.activeInHierarchy) continue;
				if (absolute && g.transform.parent != null) continue;
				if (parts.Length == 1) return g;
				var t = g.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// ---- Awake, OnEnable, OnDisable ----

		internal static void UpdateState(Behaviour b)
		{
			if (deferring > 0 || b.destroyed) return;
			var g = b.owner;
			bool act = g.activeInHierarchy && InScene(g);
			if (act && !b.awoken)
			{
				b.awoken = true;
				CallEvent(b, "Awake", null);
				if (b.destroyed) return;
				act = g.activeInHierarchy && InScene(g);
			}
			bool shouldLive = act && b.enabledValue && b.awoken;
			if (shouldLive && !b.live)
			{
				b.live = true;
				CallEvent(b, "OnEnable", null);
			}
			else if (!shouldLive && b.live)
			{
				b.live = false;
				CallEvent(b, "OnDisable", null);
			}
			if (!act && b is MonoBehaviour mb) StopCoroutines(mb, null);
		}

		// after an object's activation or parent changed: every behaviour below it
		internal static void Refresh(GameObject g)
		{
			if (deferring > 0) return;
			foreach (var c in g.components.ToArray())
				if (c is Behaviour b) UpdateState(b);
			foreach (var child in g.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void Activate(List<Component> made)
		{
			if (deferring > 0) return;
			foreach (var c in made)
				if (c is Behaviour b) UpdateState(b);
		}

		// ---- calls by name ----

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		// the method of that name with one parameter when an argument is given (else none), or the other one
		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			var ms = Methods(type, name);
			foreach (var m in ms)
				if (m.GetParameters().Length == (withArgument ? 1 : 0)) return m;
			return ms.Length > 0 ? ms[0] : null;
		}

		internal static object InvokeMethod(Behaviour target, MethodInfo m, object argument, bool withArgument)
		{
			try
			{
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					object a = argument;
					if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
					args = new[] { a };
				}
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": " + e.Message);
			}
			return null;
		}

		internal static void LogException(Exception e)
		{
			var trace = (e.StackTrace ?? "").Split('\n');
			// Only the first three stack lines, joined on one line, follow the message; Unity logs
			// the exception with its whole trace.
			Debug.LogError(e.GetType().Name + ": " + e.Message + (trace.Length > 0 ? " " + string.Join(" ", trace, 0, Math.Min(3, trace.Length)).Trim() : ""));
		}

		// an event method of the engine; one returning IEnumerator runs as a coroutine
		static void CallEvent(Behaviour b, string name, object argument)
		{
			var m = FindMethod(b.GetType(), name, argument != null);
			if (m == null) return;
			var result = InvokeMethod(b, m, argument, argument != null);
			if (result is IEnumerator e && b is MonoBehaviour mb && !b.destroyed) StartCoroutine(mb, e, name);
		}

		internal static bool Send(GameObject g, string name, object value, bool withValue, SendMessageOptions options)
		{
			bool any = false;
			if (!(g is null) && !g.destroyed && g.activeInHierarchy)   // inactive objects get no messages
				foreach (var c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || c.destroyed) continue;
					var m = FindMethod(c.GetType(), name, withValue);
					if (m == null) continue;
					any = true;
					var result = InvokeMethod(mb, m, value, withValue);
					if (result is IEnumerator e) StartCoroutine(mb, e, name);
				}
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = name };
			if (routine == null) { c.done = true; return c; }
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || c.done) { c.done = true; return; }
			object y = c.routine.Current;
			if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested, null);
			if (y is WaitForSeconds w) c.resumeAt = Time.timeValue + w.seconds;
			c.wait = y;
		}

		enum Phase { Main, Fixed, End }

		static void ResumeCoroutines(Phase phase)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				bool ready;
				switch (c.wait)
				{
					case WaitForFixedUpdate _: ready = phase == Phase.Fixed; break;
					case WaitForEndOfFrame _: ready = phase == Phase.End; break;
					case WaitForSeconds _: ready = phase == Phase.Main && Time.timeValue >= c.resumeAt - Tolerance; break;
					case Coroutine k: ready = phase == Phase.Main && k.done; break;
					case IEngineYield y: ready = phase == Phase.Main && !y.keepWaiting; break;
					default: ready = phase == Phase.Main; break;
				}
				if (ready && phase == Phase.Main && c.steppedFrame == Time.frameCount) ready = false;
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (var c in coroutines)
				if (ReferenceEquals(c.owner, owner) && (name == null || c.methodName == name)) c.done = true;
		}

		// ---- Invoke timers ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
		{
			timers.Add(new Timer { owner = owner, name = name, at = Time.timeValue + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (var t in timers)
				if (ReferenceEquals(t.owner, owner) && (name == null || t.name == name)) t.cancelled = true;
		}

		static void RunTimers()
		{
			foreach (var t in timers.ToArray())
			{
				if (t.cancelled || t.owner.destroyed) { t.cancelled = true; continue; }
				if (Time.timeValue < t.at - Tolerance || !t.owner.gameObject.activeInHierarchy) continue;
				if (t.repeat > 0f) t.at += t.repeat;
				else t.cancelled = true;
				var m = FindMethod(t.owner.GetType(), t.name, false);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
					continue;
				}
				if (InvokeMethod(t.owner, m, null, false) is IEnumerator e && !t.owner.destroyed) StartCoroutine(t.owner, e, t.name);
			}
			timers.RemoveAll(t => t.cancelled);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + delay));
		}

		static void RunDestroyQueue()
		{
			var due = new List<Object>();
			destroyQueue.RemoveAll(e =>
			{
				if (e.Value > Time.timeValue + Tolerance) return false;
				due.Add(e.Key);
				return true;
			});
			foreach (var o in due)
				if (!o.destroyed) DestroyNow(o);
			Purge();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				var tree = new List<GameObject>();
				Collect(g, tree);
				foreach (var o in tree)
					foreach (var c in o.components.ToArray())
						if (c is Behaviour b && b.live && !b.destroyed) { b.live = false; CallEvent(b, "OnDisable", null); }
				foreach (var o in tree)
					foreach (var c in o.components.ToArray())
						if (c is Behaviour b && b.awoken && !b.destroyed) CallEvent(b, "OnDestroy", null);
				foreach (var o in tree)
				{
					o.destroyed = true;
					foreach (var c in o.components) c.destroyed = true;
				}
				g.transform.AttachTo(null);
				purge = true;
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component comp)
			{
				if (comp is Behaviour b)
				{
					if (b.live) { b.live = false; CallEvent(b, "OnDisable", null); }
					if (b.awoken) CallEvent(b, "OnDestroy", null);
					purge = true;
				}
				comp.destroyed = true;
				comp.owner.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static bool purge;

		// drops destroyed objects from the lists (every walk over them skips destroyed ones meanwhile)
		internal static void Purge()
		{
			if (!purge) return;
			purge = false;
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void Collect(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (var c in g.transform.children) Collect(c.gameObject, into);
		}

		// ---- scenes ----

		internal static void QueueLoad(string name, bool additive)
		{
			loadQueue.Add(new KeyValuePair<string, bool>(name, additive));
		}

		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.Key == name);

		internal static void LoadScene(string name, bool additive)
		{
			int index = SceneIndex(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (var g in objects.ToArray())
					if (!g.destroyed && !g.isAsset && g.transform.parent == null && !g.dontDestroyOnLoad) DestroyNow(g);
				Purge();
				loadedScene = name;
			}
			deferring++;
			try { scenes[index].Value(); }
			catch (Exception e) { LogException(e); }
			finally { deferring--; }
			// Awake and OnEnable for what the build made, in creation order
			foreach (var b in behaviours.ToArray()) UpdateState(b);
			if (!additive)
				foreach (var b in behaviours.ToArray())
					if (b is MonoBehaviour && !b.destroyed && b.owner.activeInHierarchy && InScene(b.owner))
						CallEvent(b, "OnLevelWasLoaded", index);
		}

		// ---- the frame ----

		const double FrameTime = 0.02;
		const double Tolerance = 1e-5;   // float seconds against the double clock

		internal static void Frame()
		{
			Time.frameCount++;
			// Each frame lasts exactly 0.02 seconds times timeScale, so game time never depends on
			// the wall clock, unlike Unity's player, which measures the real time between frames.
			Time.delta = (float)(FrameTime * Time.timeScale);
			Time.timeValue += FrameTime * Time.timeScale;
			UnityHost.HostInput.BeginFrame();

			RunStarts();
			fixedAccumulator += FrameTime * Time.timeScale;
			// Unlike Unity, nothing like Time.maximumDeltaTime limits these steps: a timeScale of
			// 20 gives 0.4 seconds a frame and, at a fixedDeltaTime of 0.02, twenty FixedUpdate
			// and physics steps.
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - Tolerance)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					CallAll(0);
					PhysicsStep?.Invoke(Time.fixedDeltaTime);
				}
				finally { Time.inFixedStep = false; }
				ResumeCoroutines(Phase.Fixed);
			}
			RunStarts();
			CallAll(1);
			ResumeCoroutines(Phase.Main);
			RunTimers();
			CallAll(2);
			GuiBeginPass?.Invoke();
			// OnGUI runs once per frame here, inside one GUI pass; Unity calls it several times a
			// frame, once for each GUI event such as layout, repaint and input.
			try { CallAll(3); }
			finally { GuiEndPass?.Invoke(); }
			ResumeCoroutines(Phase.End);

			RunDestroyQueue();
			while (loadQueue.Count > 0)
			{
				var l = loadQueue[0];
				loadQueue.RemoveAt(0);
				LoadScene(l.Key, l.Value);
			}
		}

		static void RunStarts()
		{
			if (!behaviours.Exists(b => b.live && !b.started)) return;
			foreach (var b in behaviours.ToArray())
				if (b.live && !b.started && !b.destroyed)
				{
					b.started = true;
					CallEvent(b, "Start", null);
				}
		}

		// the per-frame event methods of a type: FixedUpdate, Update, LateUpdate, OnGUI
		static readonly string[] frameEvents = { "FixedUpdate", "Update", "LateUpdate", "OnGUI" };
		static readonly Dictionary<Type, MethodInfo[]> frameMethods = new Dictionary<Type, MethodInfo[]>();

		static void CallAll(int frameEvent)
		{
			foreach (var b in behaviours.ToArray())
			{
				if (!b.live || !b.started || b.destroyed) continue;
				var type = b.GetType();
				if (!frameMethods.TryGetValue(type, out var ms))
					frameMethods[type] = ms = Array.ConvertAll(frameEvents, n => FindMethod(type, n, false));
				if (ms[frameEvent] != null) InvokeMethod(b, ms[frameEvent], null, false);
			}
		}

		internal static void Quit()
		{
			if (quitRequested) return;
			// Unity's Application.Quit also ends the player; here the behaviours only get
			// OnApplicationQuit and quitRequested is set, so a second call does nothing.
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.owner.activeInHierarchy && InScene(b.owner)) CallEvent(b, "OnApplicationQuit", null);
			quitRequested = true;
		}
	}
}
