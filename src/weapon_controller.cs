using UnityEngine;

/// <summary>
/// Fires one projectile per source transform at fireRate shots per second, counts down the clip,
/// and refills it after a reload delay.
/// </summary>
public class weapon_controller : MonoBehaviour {

	public Transform[] source;
	public enum Type {projectile, missile, turret, drone};
	public Type _type;
	private string type;
	public GameObject projectile;
	public bool ally;

	[HideInInspector]
	public bool playerWeapon;
	[HideInInspector]
	public bool isFiring;
	private float firerate_counter;
	private float reload_counter;

	// External reference gameobject
	public GameObject ship;
	private Rigidbody ship_rigidbody;
	private Collider ship_collider;

	// Sound effects
	private AudioSource reload_audio;

	// Stats
	public weapon_stats wep_stats;

	private void Awake () {
		wep_stats = GetComponent<weapon_stats> ();
	}

	void Start () {
		if (ship != null) {
			ship_rigidbody = ship.GetComponent<Rigidbody> ();
			ship_collider = ship.GetComponentInChildren<Collider> ();
		}
		type = _type.ToString ();
		isFiring = false;
		firerate_counter = 0;
		reload_counter = 0;

		// Any weapon under a root tagged Player counts as allied, whatever the inspector says.
		if (transform.root.tag == "Player") {
			ally = true;
		}

		reload_audio = GetComponent<AudioSource> ();
	}

	void Update () {

		if (!game_controller.instance.loading && !game_controller.instance.paused) {
			// Weapons have unlimited ammo or a finite amount
			if (wep_stats.clipSizeCurrent > 0 || wep_stats.clipSizeMax == 0) {
				if (firerate_counter > 0) {
					firerate_counter -= Time.deltaTime;
				} else {
					// Clamped to exactly 0 so the == 0 test below can pass.
					firerate_counter = 0;
				}

				if (isFiring && firerate_counter == 0) {
					fire ();
					wep_stats.clipSizeCurrent--;
					// The cooldown is in seconds, so fireRate 4 gives 0.25 s between shots.
					firerate_counter = (1 / wep_stats.fireRate);
				}
			} else {
				// The sound plays once, on the reload's first frame, while the timer is still full.
				if (playerWeapon && wep_stats.clipSizeCurrent == 0 && reload_counter == (1 / wep_stats.reloadSpeed) && wep_stats.clipSizeMax > 0) {
					reload_audio.Play ();
				}
				if (reload_counter > 0) {
					reload_counter -= Time.deltaTime;
				} else {
					// When the timer runs out the clip refills and the timer resets. For example,
					// reloadSpeed 0.5 gives a 2 s wait before the next refill.
					wep_stats.clipSizeCurrent = wep_stats.clipSizeMax;
					reload_counter = (1 / wep_stats.reloadSpeed);
				}
			}	
		}
	}

	private void fire() {

		foreach (Transform T in source) {
			createProjectile (T);
		}
	}

	private void createProjectile (Transform T) {
		GameObject tempObj = Instantiate (projectile, T.position, T.rotation);

		hull_stats hull = tempObj.GetComponent<hull_stats>();
		Rigidbody rigidbody = tempObj.GetComponent<Rigidbody> ();
		Collider collider = tempObj.GetComponent<Collider> ();

		// Differences based on weapon type as to when and how to add the weapon stats to the projectile
		if (type == "missile") {
			missile m = tempObj.GetComponent<missile> ();
			m.duration = wep_stats.duration; //This needs to be sent because self destruct happens later
			hull.AddWeaponStats (wep_stats);
			if (ally == true) {
				m.ally = true;
			}
			if (wep_stats.duration > 0) {
				m.death (wep_stats.duration);
			}
		} else if (type == "drone") {
			AI_controller tempAI = tempObj.GetComponent<AI_controller> ();
			if (ally == true) {
				tempAI.ally = true;
			}
			// Already set in instanced drone, no need to add other weapons.
		} else if (type == "turret") {
			turret tempTurret = tempObj.GetComponentInChildren<turret> ();

			spawn_object spawner = tempObj.GetComponentInChildren<spawn_object> ();
			GameObject instanceTurret = spawner.getObjectInstance ();
			// For turrets, hull and rigidbody switch to the spawned turret instance, so the shared
			// velocity and force code below acts on it.
			hull = instanceTurret.GetComponent<hull_stats> ();
			rigidbody = instanceTurret.GetComponent<Rigidbody> ();
			tempTurret.GetWeaponStats ().AddWeaponStats(wep_stats);

			if (ally == true) {
				tempTurret.ally = true;
				instanceTurret.layer = LayerMask.NameToLayer ("ally");
			}
			if (wep_stats.duration > 0) {
				tempTurret.death (wep_stats.duration);
			}
		} else {
			hull.AddWeaponStats(wep_stats);
			// Only plain projectiles are scaled by projectileMagnitude.
			tempObj.transform.localScale *= wep_stats.projectileMagnitude;
			if (wep_stats.duration > 0) {
				Destroy (tempObj.gameObject, wep_stats.duration);
			}
		}

		// Always add relavent rigidbody and inherit from the ship
		Physics.IgnoreCollision (collider, ship_collider);
		rigidbody.velocity = ship_rigidbody.velocity;
		rigidbody.angularVelocity = ship_rigidbody.angularVelocity;
		//If accurate, add a bit of randomness when spawning the projectile.
		if (wep_stats.accuracy > 0) {
			// Yaw offset within plus or minus accuracy degrees, so accuracy 5 gives -5 to 5.
			float randomness = Random.Range (wep_stats.accuracy * -1, wep_stats.accuracy);
			rigidbody.transform.rotation *= Quaternion.Euler (0, randomness, 0);
		}
		if (wep_stats.spread > 0) {
			rigidbody.AddRelativeForce (Vector3.forward * wep_stats.projectileSpeed * (Random.Range (2, wep_stats.spread/2)));
		} else {
			// Without spread, the launch force is twice projectileSpeed.
			rigidbody.AddRelativeForce (Vector3.forward * wep_stats.projectileSpeed * 2);
		}
	}
	public weapon_stats GetWeaponStats() {
		return wep_stats;
	}
} //End of script.
