using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Resets the engine, starts a run from the game_controller prefab and runs frames.</summary>
static class Run {
	public static GameObject Prefab(string path) => (GameObject)Resources.Load(path);

	// setup may change the prefabs before the run starts.
	public static game_controller Start(System.Action setup = null, int seed = 1) {
		Engine.Reset();
		Random.InitState(seed);
		setup?.Invoke();
		Object.Instantiate(Prefab("game_controller"));
		// Two frames of warp, then the weapons fill their clips.
		Frames(3);
		return game_controller.instance;
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Step(1f / 60);
	}

	public static void Press(string button, int frames) {
		Input.SetButton(button, true);
		Frames(frames);
		Input.SetButton(button, false);
	}

	public static GameObject Spawn(string path, Vector3 position) => Object.Instantiate(Prefab(path), position, Quaternion.identity);

	// The scripts of type T on the bodies or colliders within radius.
	public static T[] Near<T>(Vector3 at, float radius) where T : Component =>
		Physics.OverlapSphere(at, radius).Select(c => c.attachedRigidbody ? c.attachedRigidbody.GetComponent<T>() : c.GetComponent<T>())
			.Where(t => t).Distinct().ToArray();
}

/// <summary>Counts the clones of the prefabs it is put on, to tell when the game spawns them.</summary>
public class Marker : MonoBehaviour {
	public static int count;
	void Awake() { count++; }

	public static GameObject On(string path) {
		GameObject prefab = Run.Prefab(path);
		prefab.AddComponent<Marker>();
		count = 0;
		return prefab;
	}
}
