using UnityEngine;

/// <summary>
/// The effect prefabs that damageState spawns.
/// </summary>
public class FX_list : MonoBehaviour {
	public GameObject spawn_FX;
	public GameObject death_FX;
	public GameObject armor_hit_FX;
	public GameObject shield_hit_FX;
	public GameObject terrain_hit_FX;
}
