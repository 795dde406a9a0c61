using UnityEngine;

/// <summary>
/// The enemy prefabs that enemy_spawner picks its groups from.
/// </summary>
public class enemy_list : MonoBehaviour {
	public GameObject[] weak_enemies;
	public GameObject[] strong_enemies;
	public GameObject[] support_enemies;
}
