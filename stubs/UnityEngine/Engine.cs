// A plain stand-in for the Unity engine: the scene and its frame loop, Time, Input, Application
// and Debug. Engine, Input.SetAxis / SetButton and Application.hasQuit are the host's part: the
// stand-in's own extras, which the game's scripts never call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, double due, int frame)> invokes = new List<(MonoBehaviour, string, double, int)>();
		internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		internal static double clock;
		internal static int frame;
		static readonly Dictionary<(Type, string), (MethodInfo method, int parameters)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			clock += deltaTime;
			frame++;
			Input.NextFrame();
			for (int i = 0; i < scripts.Count; i++) {
				MonoBehaviour s = scripts[i];
				if (!s.started && Runs(s)) { s.started = true; Send(s, "Start", null); }
			}
			// Physics moves once per frame by deltaTime here and no FixedUpdate is sent, whereas
			// Unity steps physics in fixed time steps apart from the frame rate.
			Physics.Step(deltaTime);
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (coroutines.Contains(c) && c.frame < frame && clock >= c.resumeAt) {
					coroutines.Remove(c);
					if (c.owner && c.owner.gameObject.activeInHierarchy) Resume(c);
				}
			foreach (var call in invokes.ToArray())
				if (call.frame < frame && clock >= call.due) {
					invokes.Remove(call);
					if (call.owner) Send(call.owner, call.method, null);
				}
			Each("LateUpdate");
			RemoveDestroyed();
		}

		/// <summary>Empties the scene and the static state.</summary>
		public static void Reset() {
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear(); scripts.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			Physics.Reset(); Input.Reset(); Resources.Reset();
			clock = 0; frame = 0; Time.deltaTime = 0;
			Application.hasQuit = false;
			Gizmos.color = default; Gizmos.matrix = default; Gizmos.lastFrustum = default;
		}

		static bool Runs(MonoBehaviour s) => !s.destroyed && s.enabled && s.gameObject.activeInHierarchy;

		static void Each(string message) {
			int count = scripts.Count;
			for (int i = 0; i < count; i++) {
				MonoBehaviour s = scripts[i];
				Action call = message == "Update" ? s.update : s.lateUpdate;
				if (call != null && s.started && Runs(s))
					try { call(); } catch (Exception e) { Console.Error.WriteLine(e); }
			}
		}

		// Calls a message method by name, private ones included; an exception is written to
		// standard error and the frame goes on.
		internal static void Send(MonoBehaviour target, string message, object arg) {
			MethodInfo m = Find(target, message, out int parameters);
			if (m == null) return;
			try {
				m.Invoke(target, parameters == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		static MethodInfo Find(MonoBehaviour target, string message, out int parameters) {
			Type type = target.GetType();
			if (!methods.TryGetValue((type, message), out var found)) {
				MethodInfo m = null;
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				methods[(type, message)] = found = (m, m?.GetParameters().Length ?? 0);
			}
			parameters = found.parameters;
			return found.method;
		}

		static Action Hook(MonoBehaviour s, string message) {
			MethodInfo m = Find(s, message, out int parameters);
			return m == null || parameters > 0 ? null : (Action)Delegate.CreateDelegate(typeof(Action), s, m);
		}

		internal static void SendToScripts(GameObject go, string message, object arg) {
			foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>().ToArray()) Send(s, message, arg);
		}

		// Runs a coroutine to its next yield.
		internal static void Resume(Coroutine c) {
			bool more;
			try { more = c.routine.MoveNext(); } catch (Exception e) { Console.Error.WriteLine(e); return; }
			if (!more) return;
			c.frame = frame;
			// Only WaitForSeconds delays by time; any other yielded value, a nested coroutine
			// included, waits a single frame, while Unity waits for a yielded coroutine to finish.
			c.resumeAt = clock + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
			coroutines.Add(c);
		}

		internal static void Register(GameObject go) {
			go.inScene = true;
			objects.Add(go);
			foreach (Component c in go.components) RegisterComponent(c);
			foreach (Transform child in go.transform.children) Register(child.gameObject);
		}

		internal static void RegisterComponent(Component c) {
			if (c is MonoBehaviour s) {
				scripts.Add(s);
				s.update = Hook(s, "Update");
				s.lateUpdate = Hook(s, "LateUpdate");
			}
			if (c is Collider col) Physics.colliders.Add(col);
		}

		internal static void AwakeTree(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) c.OnAwake();
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		static void RemoveDestroyed() {
			foreach (var entry in destroyQueue.ToArray()) {
				if (entry.due > clock) continue;
				destroyQueue.Remove(entry);
				if (!entry.obj) continue;
				if (entry.obj is GameObject go) {
					go.transform.SetParentRaw(null);
					MarkDestroyed(go);
				} else if (entry.obj is Component c) {
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			}
			objects.RemoveAll(o => o.destroyed);
			scripts.RemoveAll(s => s.destroyed);
			Physics.colliders.RemoveAll(c => c.destroyed);
		}

		static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time => (float)Engine.clock;
	}

	public static class Input {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>();
		static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();

		/// <summary>
		/// An axis or button that was never set reads as 0 or not pressed in this stub, while Unity
		/// throws for a name not set up in its input settings.
		/// </summary>
		public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static bool GetButton(string buttonName) => now.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => now.Contains(buttonName) && !before.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => !now.Contains(buttonName) && before.Contains(buttonName);

		// The host's setters; a button change shows from the next frame on.
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetButton(string buttonName, bool pressed) { if (pressed) held.Add(buttonName); else held.Remove(buttonName); }

		internal static void NextFrame() { before = now; now = new HashSet<string>(held); }
		internal static void Reset() { axes.Clear(); held.Clear(); now.Clear(); before.Clear(); }
	}

	public static class Application {
		/// <summary>Set by Quit, for the host's loop to stop.</summary>
		public static bool hasQuit;
		/// <summary>
		/// Only raises the flag: no OnApplicationQuit message is sent, unlike Unity.
		/// </summary>
		public static void Quit() { hasQuit = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}
}
