using UnityEngine;


/*
	This ship drops scrap when destroyed. Naive implementation for now.
*/
public class loot : MonoBehaviour {
	private Collider ship_collider;
	private Rigidbody ship_rigidbody;
	private hull_stats hull;
	private salvage_list salvageList;

	void Awake() {
		// get the collider and rigidbody of this first type parent.
		// required to be able to have the tangible craft itself drop the loot.
		ship_collider = transform.root.GetComponentInChildren<Collider>();
		ship_rigidbody = transform.root.GetComponentInChildren<Rigidbody>();
		hull = transform.root.GetComponentInChildren<hull_stats>();
	}
	public void spawnScrap() {
		// spawn some drops with velocities, maybe different prefabs sometimes?
		for(int i = 0; i < hull.scrap; i++) {
			GameObject loot = Instantiate(Resources.Load("Salvage/scrap"), transform.position, Quaternion.identity) as GameObject;
			// Scrap spawns inside the ship, so it must not collide with it.
			Physics.IgnoreCollision(loot.GetComponent<Collider>(), ship_collider);
			float x = Random.Range(-200, 200);
			float y = loot.transform.position.y;
			float z = Random.Range(-200, 200);
			Rigidbody r = loot.GetComponent<Rigidbody>();
			// Each piece inherits half the ship's velocity, then gets a random local push of up to
			// 200 on x and z.
			r.velocity = ship_rigidbody.velocity / 2;
			r.AddRelativeForce(x, y, z);
		}
	}
}
