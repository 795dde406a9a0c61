using UnityEngine;
using System.Collections;

/// <summary>
/// The start of a run and the game state the other scripts read through instance. Start spawns
/// the player and warps into the first level; nextLevel warps into the next one.
/// </summary>
public class game_controller : MonoBehaviour {

	public static game_controller instance;

	[Header("Run")]
	public GameObject playerPrefab;
	public GameObject ship;
	public GameObject primary;
	public GameObject secondary;
	// One level_builder prefab per LevelSet, taken in turn by levelIndex.
	public GameObject[] levels;

	[Header("State")]
	public bool loading;
	public bool paused;
	public int levelIndex;
	public int difficulty;
	public mutator_list mutators;

	[HideInInspector]
	public player_controller player;
	[HideInInspector]
	public GameObject PlayerObject;

	[Header("Objectives")]
	public GameObject warpgate;
	public GameObject generator;
	public GameObject navigation;
	public GameObject server;
	public bool generator_repaired;
	public bool navigation_repaired;
	public bool server_repaired;

	private GameObject level;

	void Awake () {
		instance = this;
	}

	void Start () {
		PlayerObject = Instantiate (playerPrefab, Vector3.zero, Quaternion.identity);
		player = PlayerObject.GetComponent<player_controller> ();
		player.Setup (ship, primary, secondary);
		StartCoroutine (warp ());
	}

	/// <summary>
	/// Builds the level of levelIndex while the player is in warp. The stations register in their
	/// Start, so the warp ends a frame later, when exitWarp can point the HUD at them.
	/// </summary>
	IEnumerator warp () {
		loading = true;
		player.enterWarp ();
		level = Instantiate (levels [levelIndex % levels.Length], Vector3.zero, Quaternion.identity);
		yield return null;
		player.exitWarp ();
		loading = false;
	}

	public void nextLevel () {
		levelIndex++;
		generator_repaired = false;
		navigation_repaired = false;
		server_repaired = false;
		Destroy (level);
		StartCoroutine (warp ());
	}

	public void EndGame (bool playerDied) {
		Application.Quit ();
	}
}
