/*
 * Instantiates salvaged guns, modules and drones under child mounts named weapons, modules and
 * drones, which Awake looks up and throws without. Only the latest gun stays in weapon, and drones
 * are marked equipped so their fire input turns on.
 */
using UnityEngine;

public class salvage_controller : MonoBehaviour {

	[HideInInspector]
	public GameObject weapon;
	private GameObject weaponMount;
	private GameObject moduleMount;
	private GameObject droneMount;

	private void Awake() {
		weaponMount = transform.Find ("weapons").gameObject;
		moduleMount = transform.Find ("modules").gameObject;
		droneMount = transform.Find ("drones").gameObject;
	}

	public void equipGun(GameObject w) {
		weapon = Instantiate (w, transform.position, transform.rotation);
		weapon.transform.parent = weaponMount.transform;
	}

	public void equipModule(GameObject m) {
		GameObject module = Instantiate (m, transform.position, transform.rotation);
		module.transform.parent = moduleMount.transform;
	}

	public void equipDrone(GameObject d) {
		GameObject drone = Instantiate (d, transform.position, transform.rotation);
		drone.transform.parent = droneMount.transform;
		drone.GetComponent<drone> ().equipped = true;
	}
}
