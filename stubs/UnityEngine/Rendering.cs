// A plain stand-in for the Unity engine: cameras, gizmos, renderers, materials, sound and
// particles. Nothing is drawn or heard; each keeps the state that the game's scripts set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, aspect = 16f / 9;
		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main => Engine.objects
			.Where(o => !o.destroyed && o.tag == "MainCamera" && o.activeInHierarchy)
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
	}

	public static class Gizmos {
		public static Color color;
		public static Matrix4x4 matrix;
		/// <summary>The stand-in's own record of the last DrawFrustum call, for a reader.</summary>
		public static (Vector3 center, float fov, float maxRange, float minRange, float aspect) lastFrustum;
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) {
			lastFrustum = (center, fov, maxRange, minRange, aspect);
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material(string name) { this.name = name; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2();
	}

	public class Renderer : Component {
		public Material[] sharedMaterials = new Material[0];
		bool instanced;
		// As in Unity, the renderer's own copies of its materials, made on first use.
		public Material[] materials {
			get {
				if (!instanced) { sharedMaterials = sharedMaterials.Select(m => new Material(m.name)).ToArray(); instanced = true; }
				return sharedMaterials;
			}
		}
	}

	public class AudioSource : Behaviour {
		double startedAt;
		public bool isPlaying { get; private set; }
		// The playback position: Play starts the sound over from 0.
		public float time => isPlaying ? (float)(Engine.clock - startedAt) : 0;
		public void Play() { isPlaying = true; startedAt = Engine.clock; }
	}

	public class ParticleSystem : Component {
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		internal override void OnAwake() { if (playOnAwake) Play(); }
	}
}
