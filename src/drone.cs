/*
 * Gives a drone its own copy of StartingWeapon and, once equipped, drives that weapon's isFiring
 * flag from the FirePrimary button, as the player's ship does; Turret drones get no input
 * handling.
 */
using UnityEngine;

public class drone : MonoBehaviour {

	public GameObject offset;
	public enum _Type {Fixed, Turret, Support};
	public GameObject StartingWeapon;
	private weapon_controller weapon;
	private GameObject weapon_instance;
	private simpleDamageState state;
	public _Type type;
	public bool equipped;
	private bool turret;

	void Start () {
		if(type.ToString() == "Turret") {
			turret = true;
		}

		// Weapon logic
		this.weapon_instance = Instantiate (StartingWeapon, transform.position, transform.rotation);
		weapon_instance.transform.parent = transform;
		this.weapon = weapon_instance.GetComponent<weapon_controller> ();

		weapon.ship = this.gameObject;
		state = GetComponent<simpleDamageState> ();

	
	}

	void Update () {
		if (equipped) {
			if (turret) {
				// Autonomous
			} else {
				// Primary Weapon
				if (Input.GetButtonDown ("FirePrimary") && !state.stunned) {
					weapon.isFiring = true;
				}
				// Release is not gated on stunned, so letting go stops fire even while the drone
				// is stunned.
				if (Input.GetButtonUp ("FirePrimary")) {
					weapon.isFiring = false;
				}
			}
		}

	}
}
