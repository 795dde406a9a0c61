/*
 * On any collision the mine destroys itself, first spawning a 10-second hit_FX unless loading or
 * the hit object is tagged terrain.
 */
using UnityEngine;

public class mine : MonoBehaviour {

	[Header("Effects")]
	public GameObject hit_FX;

	void OnCollisionEnter (Collision other) {
		if (!game_controller.instance.loading) {
			if (other.transform.tag != "terrain") {
				if (hit_FX != null) {
					Destroy (Instantiate (hit_FX, transform.position, transform.rotation), 10);
				}
			}
		}
		Destroy (transform.gameObject);
	}
}
