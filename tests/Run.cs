using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Resets the engine, starts a run from the game_controller prefab and runs frames.</summary>
static class Run {
	public static GameObject Prefab(string path) => (GameObject)Resources.Load(path);

	public static game_controller Start(int seed = 1) {
		Engine.Reset();
		Random.InitState(seed);
		Object.Instantiate(Prefab("game_controller"));
		Frames(2);
		return game_controller.instance;
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Step(1f / 60);
	}

	public static GameObject Spawn(string path, Vector3 position) => Object.Instantiate(Prefab(path), position, Quaternion.identity);
}
