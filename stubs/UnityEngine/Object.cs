// A plain stand-in for the Unity engine: the object model (Object, GameObject, Component,
// MonoBehaviour, Transform), Instantiate and Destroy, with Unity's behaviour as far as the game's
// scripts rely on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);
		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add((obj, Engine.clock + t)); }
		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive when another scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		// Clones the whole GameObject tree; references into the tree point at the clone's objects.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only GameObjects and Components can be cloned here, since any other Object fails
			// this cast, while Unity also instantiates assets such as materials.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					foreach (FieldInfo f in SerializedFields(c.GetType()))
						f.SetValue(pair.Value, Remap(f.GetValue(c), map));
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			Engine.Register(copy);
			Engine.AwakeTree(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
			copy.activeSelf = source.activeSelf;
			Transform t = copy.transform, s = source.transform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			t.SetParentRaw(parent);
			map[source] = copy;
			map[s] = t;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.AddComponentInternal(c.GetType());
			foreach (Transform child in s.children)
				CloneTree(child.gameObject, t, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly) {
				object copy = Activator.CreateInstance(value.GetType());
				foreach (FieldInfo f in SerializedFields(value.GetType())) f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			return value;
		}

		// Public and [SerializeField] fields, as Unity serializes them.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type) {
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
						yield return f;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		int layerIndex;
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject gameObject => this;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool enterScene) {
			this.name = name;
			transform = (Transform)AddComponentInternal(typeof(Transform));
			if (enterScene) Engine.Register(this);
		}

		public int layer {
			get => layerIndex;
			set { if (value < 0 || value > 31) Debug.Log("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else layerIndex = value; }
		}

		public void SetActive(bool value) {
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			// Only Awake is sent, on first activation; Unity also sends OnEnable and OnDisable as
			// an object turns on and off.
			if (inScene && !wasActive && activeInHierarchy) Engine.AwakeTree(this);
		}

		internal Component AddComponentInternal(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (inScene) {
				Engine.RegisterComponent(c);
				if (activeInHierarchy) c.OnAwake();
			}
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponentInternal(typeof(T));

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
		internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>() => activeInHierarchy ? Found<T>(this).FirstOrDefault() : default;
		public T[] GetComponentsInChildren<T>() => activeInHierarchy ? Found<T>(this).ToArray() : new T[0];
		// The object itself first, then its children depth-first; inactive objects are skipped.
		static IEnumerable<T> Found<T>(GameObject go) {
			foreach (Component c in go.components) if (c is T t) yield return t;
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					foreach (T t in Found<T>(child.gameObject)) yield return t;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		// Runs when the component first becomes active in the scene.
		internal virtual void OnAwake() { }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field here: changing it sends no OnEnable or OnDisable, unlike Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal Action update, lateUpdate;

		internal override void OnAwake() {
			if (awoken) return;
			awoken = true;
			Engine.Send(this, "Awake", null);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			Engine.Resume(c);
			return c;
		}
		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
		public void Invoke(string methodName, float time) {
			Engine.invokes.Add((this, methodName, Engine.clock + time, Engine.frame));
		}
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int frame;
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => parentTransform;
			// The world position, rotation and scale stay as they were.
			set {
				World(out Vector3 p, out Quaternion r, out Vector3 s);
				SetParentRaw(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		internal void SetParentRaw(Transform value) {
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;
		// World position, rotation and scale, worked out from the root down.
		internal void World(out Vector3 p, out Quaternion r, out Vector3 s) {
			if (parentTransform == null) { p = localPosition; r = localRotation; s = localScale; return; }
			parentTransform.World(out Vector3 pp, out Quaternion pr, out Vector3 ps);
			p = pp + pr * Vector3.Scale(ps, localPosition);
			r = pr * localRotation;
			s = Vector3.Scale(ps, localScale);
		}
		internal Vector3 lossyScale { get { World(out _, out _, out Vector3 s); return s; } }
		public Vector3 position {
			get { World(out Vector3 p, out _, out _); return p; }
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get { World(out _, out Quaternion r, out _); return r; }
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 forward {
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			World(out Vector3 wp, out Quaternion wr, out Vector3 s);
			Vector3 q = Quaternion.Inverse(wr) * (p - wp);
			return new Vector3(q.x / s.x, q.y / s.y, q.z / s.z);
		}
		/// <summary>
		/// Matches direct children by exact name only; Unity's Find also takes a path such as a/b
		/// down several levels.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void LookAt(Vector3 worldPosition) {
			if ((worldPosition - position).magnitude > 1e-5f) rotation = Quaternion.LookRotation(worldPosition - position);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
