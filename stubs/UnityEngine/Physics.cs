// A plain stand-in for the Unity engine's physics: bodies move by their velocity, colliders are
// spheres, and a pair that starts to overlap sends OnCollisionEnter or OnTriggerEnter, unless the
// project's collision matrix keeps their layers apart. No gravity, no collision response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public RigidbodyConstraints constraints;
		internal Vector3 force;

		public void AddForce(Vector3 f) { force += f; }
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		public void AddRelativeForce(Vector3 f) { force += transform.rotation * f; }
		public void AddRelativeForce(float x, float y, float z) => AddRelativeForce(new Vector3(x, y, z));

		/// <summary>
		/// Only the position is integrated: angularVelocity and the FreezeRotation flags are never
		/// applied, unlike Unity, which turns the body by its angular velocity.
		/// </summary>
		internal void Move(float dt) {
			velocity += force / mass * dt;
			force = Vector3.zero;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component {
		static int count;
		internal readonly int id = ++count;
		public bool isTrigger;
		public Rigidbody attachedRigidbody {
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		internal virtual float LocalRadius => 0;
		// The collider grows with the largest axis of the object's world scale.
		internal float Radius => Scaled(LocalRadius, transform.lossyScale);
		internal static float Scaled(float r, Vector3 s) => r * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override float LocalRadius => radius;
	}

	// Counted as its bounding sphere.
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		internal override float LocalRadius => size.magnitude / 2;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public Transform transform;
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		public static int NameToLayer(string layerName) => Array.IndexOf(Layers.names, layerName);
	}

	// The project's layer settings, ProjectSettings/layers.json beside the program: the user layers'
	// names and the pairs of layers that the collision matrix keeps apart.
	static class Layers {
		internal static readonly string[] names = new string[32];
		static readonly bool[,] apart = new bool[32, 32];

		static Layers() {
			new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.CopyTo(names, 0);
			string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "layers.json");
			if (!File.Exists(file)) return;
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
			foreach (JsonProperty layer in doc.RootElement.GetProperty("layers").EnumerateObject()) names[layer.Value.GetInt32()] = layer.Name;
			foreach (JsonElement pair in doc.RootElement.GetProperty("ignoreCollision").EnumerateArray()) {
				int a = LayerMask.NameToLayer(pair[0].GetString()), b = LayerMask.NameToLayer(pair[1].GetString());
				apart[a, b] = apart[b, a] = true;
			}
		}

		internal static bool Apart(Collider a, Collider b) => apart[a.gameObject.layer, b.gameObject.layer];
	}

	public static class Physics {
		internal static readonly List<Collider> colliders = new List<Collider>();
		static HashSet<long> touching = new HashSet<long>();
		static readonly HashSet<long> ignored = new HashSet<long>();

		static long Key(Collider a, Collider b) => a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
		static IEnumerable<Collider> Active => colliders.Where(c => !c.destroyed && c.gameObject.activeInHierarchy);

		public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add(Key(collider1, collider2)); }

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Active.Where(c => Vector3.Distance(c.transform.position, position) < radius + c.Radius).ToArray();
		public static bool CheckSphere(Vector3 position, float radius) => OverlapSphere(position, radius).Length > 0;
		public static bool CheckSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
			OverlapSphere(position, radius).Any(c => (layerMask & (1 << c.gameObject.layer)) != 0
				&& !(c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore));

		internal static void Step(float dt) {
			var active = Active.Select(c => (c, body: c.attachedRigidbody)).ToArray();
			foreach (Rigidbody r in active.Select(a => a.body).Where(r => r).Distinct().ToArray()) r.Move(dt);
			var all = new (Collider c, Vector3 p, float r, Rigidbody body)[active.Length];
			for (int i = 0; i < all.Length; i++) {
				active[i].c.transform.World(out Vector3 p, out _, out Vector3 s);
				all[i] = (active[i].c, p, Collider.Scaled(active[i].c.LocalRadius, s), active[i].body);
			}
			var now = new HashSet<long>();
			var enters = new List<(Collider, Collider, Vector3)>();
			foreach (var a in all) {
				if (!a.body) continue;
				foreach (var b in all) {
					if (a.c == b.c || (b.body && (b.c.id < a.c.id || a.body == b.body))) continue;
					float d = Vector3.Distance(a.p, b.p);
					long key = Key(a.c, b.c);
					if (d >= a.r + b.r || ignored.Contains(key) || Layers.Apart(a.c, b.c)) continue;
					now.Add(key);
					// The one contact point lies on the line between the centres at a's share of
					// the summed radii, so radii 1 and 3 with centres 4 apart put it 1 from a;
					// Unity reports points on the actual surfaces.
					if (!touching.Contains(key)) enters.Add((a.c, b.c, a.p + (b.p - a.p) * (a.r / (a.r + b.r))));
				}
			}
			touching = now;
			foreach (var (a, b, point) in enters) {
				Send(a, b, point);
				Send(b, a, point);
			}
		}

		// Tells the scripts on the collider's object and on its body's object about the other.
		static void Send(Collider self, Collider other, Vector3 point) {
			if (self.destroyed || other.destroyed) return;
			bool trigger = self.isTrigger || other.isTrigger;
			Rigidbody otherBody = other.attachedRigidbody;
			Transform otherTransform = otherBody ? otherBody.transform : other.transform;
			object message = trigger ? other : new Collision {
				collider = other, transform = otherTransform, gameObject = otherTransform.gameObject,
				contacts = new[] { new ContactPoint { point = point } }
			};
			// Only Enter messages exist here; Unity also sends the Stay and Exit messages while
			// the pair stays in contact and when it parts.
			string name = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			Engine.SendToScripts(self.gameObject, name, message);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) Engine.SendToScripts(body.gameObject, name, message);
		}

		internal static void Reset() { colliders.Clear(); touching.Clear(); ignored.Clear(); }
	}
}
