/*
 * A stationary gun. Awake wires up damageState, attaches a health bar and equips the starting
 * weapon. Start then picks sides and scales stats by difficulty, and both steps depend on the
 * weapon equipped in Awake. Each LateUpdate refreshes the bar. With a target, it aims with lead
 * and fires timed bursts inside detectRange; without one, it swings its aim while idle. Allies
 * serve the player and acquire enemies through the trigger detector, while others target the
 * player. Once armor runs out, death plays FX, drops scrap for non-allies and destroys the turret.
 */
using UnityEngine;
using System.Collections;

public class turret : MonoBehaviour {
	[Header("Equipment")]
	public GameObject startingWeapon;
	public GameObject weaponMount;

	[Header("Behavior")]
	public float detectRange;
	public float escapeRange;
	public bool ally;

	private GameObject target;
	private Vector3 targetPosition;
	private Rigidbody targetRigidbody;
	private float targetDistance;
	private hull_stats hull;
	private weapon_stats weapon;
	private damageState state;

	private GameObject UI_object;
	private UI_entity UI;

	// weapon
	private GameObject equippedWeaponObj;
	private weapon_controller equippedWeapon;

	private loot lootSpawner;

	private SphereCollider detector;
	private float counter;
	private bool burst;

	private bool dead;

	private void Awake() {

		// initializing component references
		hull = GetComponent<hull_stats>();
		state = GetComponent<damageState>();
		// hull must be assigned before Setup, which fills armor and shields from it.
		state.hull = hull;
		state.Setup();
		lootSpawner = GetComponentInChildren<loot>();

		// instantiate hp bar.
		UI_object = Instantiate(Resources.Load("UI/UI_entity"), transform.position, transform.rotation) as GameObject;
		UI = UI_object.GetComponent<UI_entity>();
		UI_object.transform.parent = transform;
		// Adds scale/60, so a turret at scale 60 grows its bar by 1 on each axis.
		UI_object.transform.localScale += transform.localScale / 60;

		hull = GetComponent<hull_stats>();
		target = null;

		UI.armor_slider.maxValue = hull.armorMax;
		UI.shields_slider.maxValue = hull.shieldsMax;

		// configure targeting
		detector = GetComponentInChildren<SphereCollider>();
		// The detector's trigger radius sets how close things must come for OnTriggerEnter to
		// acquire them.
		detector.radius = hull.collectDistance;

		if(startingWeapon == null) {
			startingWeapon = Resources.Load("Salvage/Weapons/cannon") as GameObject;
		}

		equipGun(startingWeapon);
	}

	private void Start() {
		if(ally) {
			equippedWeapon.ship = game_controller.instance.PlayerObject;
			// Tagging the root Player lets enemy turrets, which check root tags, acquire this
			// ally.
			transform.root.tag = "Player";
			UI.ApplyAllyMaterial();
		} else {
			target = game_controller.instance.PlayerObject;
			equippedWeapon.ship = this.gameObject;
		}

		counter = 0;

		difficultyAdjust();
	}

	private void LateUpdate() {
		if(hull.armorCurrent > 0) {
			// update UI
			UI.armor_slider.value = hull.armorCurrent;
			UI.shields_slider.value = hull.shieldsCurrent;

			if(target != null) {
				targetPosition = target.transform.position;
				targetDistance = Vector3.Distance(transform.position, targetPosition);
				// get target's rigidbody if it can be found.
				if(targetRigidbody == null) {
					if(ally) {
						targetRigidbody = target.GetComponent<Rigidbody>();
					} else {
						targetRigidbody = target.transform.root.GetComponent<Rigidbody>();
					}
				}

				// Inside detectRange it leads and fires. Between the detect and escape ranges it
				// stops firing. Beyond escapeRange, allies drop the target while others keep it.
				if(targetDistance < detectRange) {
					calculateLead();
					if(!burst && !game_controller.instance.player.isDead()) {
						// fire() holds burst through the burst and its pause, so the next burst
						// starts only after the pause has run.
						StartCoroutine(fire());
					}
				} else if(targetDistance > escapeRange) {
					if(ally) {
						target = null;
						targetRigidbody = null;
					}
				} else {
					if(equippedWeapon.isFiring) {
						equippedWeapon.isFiring = false;
					}
				}
			}
			else{
				if(equippedWeapon.isFiring) {
					equippedWeapon.isFiring = false;
				}
				// While idle, every 4 seconds it picks a point within one unit of the world origin
				// and turns toward it.
				if(counter <= 0) {
					targetPosition = Random.insideUnitSphere;
					targetPosition.y = 0;
					counter = 4;
				} else {
					lookAt(targetPosition);
					counter -= Time.deltaTime;
				}
			}
		} else if(hull.armorCurrent <= 0 && !dead) {
			// The dead flag makes the death run only once.
			dead = true;
			death(0);
		}
	}

	public weapon_stats GetWeaponStats() {
		return weapon;
	}

	IEnumerator fire() {
			burst = true;
			equippedWeapon.isFiring = true;
			yield return new WaitForSeconds(Random.Range(1.5f, 4f));
			equippedWeapon.isFiring = false;
			yield return new WaitForSeconds(Random.Range(0.5f, 2f));
			burst = false;
	}

	/// <summary>
	/// Sets the rotation to a given point
	/// </summary>
	void lookAt(Vector3 target_position) {
		//get the angle to the target.
		Quaternion targetAngle = Quaternion.LookRotation(target_position - transform.position);
		//smoothly transition from the current angle to the target angle over time, at a rate relative to turn speed.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetAngle, Time.deltaTime * hull.torque);
	}
	/// <summary>
	/// Calculates approximate lead point for firing on a moving target
	/// </summary>
	void calculateLead() {
		float distance = Vector3.Distance(transform.position, targetPosition);
		// For example, 300 units at speed 100 is 3 s, cut to 1 s, so a target moving 10 units/s is
		// led by 10 units.
		float travelTime = distance / weapon.projectileSpeed;

		// smaller time means smaller error for lead
		travelTime /= 3;

		// This needs targetRigidbody to have been set by LateUpdate first.
		Vector3 leadTarget = targetPosition + (targetRigidbody.velocity * travelTime);
		leadTarget.y = 0;
		lookAt(leadTarget);
	}

	void equipGun(GameObject w) {
		equippedWeaponObj = Instantiate(w, weaponMount.transform.position, weaponMount.transform.rotation);
		equippedWeaponObj.transform.parent = weaponMount.transform;
		equippedWeapon = equippedWeaponObj.GetComponent<weapon_controller>();
		weapon = equippedWeaponObj.GetComponent<weapon_stats>();
	}

	public void upgradeGun(weapon_stats sourceStats) {
		// Only projectileMagnitude is taken from the source.
		if(weapon != null) {
		weapon.projectileMagnitude += sourceStats.projectileMagnitude;
		} else {
			Debug.Log("weapon is null");
		}
	}
	void OnTriggerEnter(Collider other) {
		// It only acquires a target when it has none; the hit collider's own object becomes the
		// target.
		if(target == null) {
			if(ally) {
				if(other.transform.root.tag == "enemy") {
					target = other.transform.gameObject;
				}
			} else {
				if(other.transform.root.tag == "Player") {
					target = other.transform.gameObject;
				}
			}
		}
	}

	void difficultyAdjust() {
		float difficulty = game_controller.instance.difficulty;

		// Each stat gains difficulty/100, so difficulty 50 adds 0.5, and projectileMagnitude gets
		// half that.
		hull.shieldsUp += difficulty / 100f;
		hull.armorCollisionDamage += difficulty / 100f;
		hull.shieldCollisionDamage += difficulty / 100f;

		weapon.fireRate += difficulty / 100f;
		weapon.hullDamage += difficulty / 100f;
		weapon.critChance += difficulty / 100f;
		weapon.critMagnitude += difficulty / 100f;
		weapon.projectileSpeed += difficulty / 100f;
		weapon.projectileMagnitude += difficulty / 200f;
	}

	public void death(float time) {
		// A time of 0 dies at once; any other time delays the same steps through delayedDeath.
		if(time == 0) {
			state.death_FX();
			if(!ally) {
				lootSpawner.spawnScrap();
			}
			Destroy(transform.gameObject);
		} else {
			Invoke("delayedDeath", time);
		}
	}

	void delayedDeath() {
			state.death_FX();
			if(!ally) {
				lootSpawner.spawnScrap();
			}
			Destroy(transform.gameObject);
	}
}
