/*
 * Builds the player from a chosen hull prefab and two weapon prefabs, wires their hull_stats,
 * damageState, UI and thruster components together, then reads input each frame to thrust, turn
 * and toggle both weapons until armor reaches zero. The damage state's stunned flag gates thrust,
 * turning and starting fire, and warp, death and disabled() all set it. Setup must run before
 * anything else, since Update and the other members use the fields it fills without null checks.
 * Scrap spending, repairs and stat getters are also exposed.
 */
using UnityEngine;
using UnityEngine.UI;

public class player_controller : MonoBehaviour {

	//Game Objects
	private GameObject ship_instance;
	private GameObject primary_weapon_instance;
	private GameObject secondary_weapon_instance;

	// Stats
	private weapon_controller primary_weapon;
	private weapon_controller secondary_weapon;
	private hull_stats hull;
	private damageState state;

	// Misc
	private bool dead = false;
	private Rigidbody self_rigidbody;

	// FX
	private thrusters fx_thrusters;
	private GameObject fx_dust;

	// UI
	private UI_controller UI;
	private bool warping = false;

	// Setup
	public void Setup(GameObject ShipSelection, GameObject PrimarySelection, GameObject SecondarySelection) {
		// Keeps this player object and its child ship, weapons and UI alive across scene loads.
		DontDestroyOnLoad (this);
		this.ship_instance = Instantiate(ShipSelection, transform.position, transform.rotation);
		this.primary_weapon_instance = Instantiate(PrimarySelection, transform.position, transform.rotation);
		this.secondary_weapon_instance = Instantiate(SecondarySelection, transform.position, transform.rotation);
		ship_instance.transform.parent = transform;
		primary_weapon_instance.transform.parent = transform;
		secondary_weapon_instance.transform.parent = transform;

		hull = ship_instance.GetComponent<hull_stats> ();
		state = GetComponent<damageState> ();
		self_rigidbody = GetComponent<Rigidbody> ();
		primary_weapon = primary_weapon_instance.GetComponent<weapon_controller> ();
		secondary_weapon = secondary_weapon_instance.GetComponent<weapon_controller> ();
		// Weapons use ship for the velocity their projectiles inherit and the collider they
		// ignore; playerWeapon enables the reload sound.
		primary_weapon.ship = gameObject;
		secondary_weapon.ship = gameObject;
		primary_weapon.playerWeapon = true;
		secondary_weapon.playerWeapon = true;
		fx_thrusters = ship_instance.GetComponentInChildren<thrusters> ();

		UI = GetComponentInChildren<UI_controller> ();
		// UI and damage state share this one hull_stats, so both see the same armor, and their
		// Setup calls come after the hull is assigned.
		UI.hull = hull;
		state.hull = hull;
		UI.Setup ();
		state.Setup ();
		fx_dust = Instantiate (Resources.Load ("FX/Background/dust"), transform.position + (Vector3.up * 10), transform.rotation) as GameObject;
		fx_dust.transform.parent = UI.transform.parent;

		// Rigidbodies
		self_rigidbody.constraints = RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezePositionX ^ RigidbodyConstraints.FreezePositionZ ^ RigidbodyConstraints.FreezeRotationY;
	}

	public void enterWarp() {
		// Parks the ship at the origin facing +Z at rest, stuns it so Update ignores thrust,
		// turning and fire, hides UI and dust, and forces the thruster effect on.
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.LookRotation (Vector3.forward);
		self_rigidbody.velocity = Vector3.zero;
		disabled (true);
		UI.setVisible (false);
		fx_dust.transform.gameObject.SetActive (false);
		fx_thrusters.thrusting = true;
	}

	public void exitWarp() {
		// Unstuns, launches at 120 units per second along +Z and zeroes scrap, so unspent scrap
		// does not carry past a warp.
		state.stunned = false;
		self_rigidbody.velocity = Vector3.forward * 120;
		UI.setVisible (true);
		UI.assignPointers ();
		hull.scrap = 0;
		fx_dust.transform.gameObject.SetActive (true);
		fx_thrusters.thrusting = false;
		state.spawn_FX ();
	}

	public void disabled(bool isDisabled) {
		state.stunned = isDisabled;
	}

	public bool isDisabled() {
		return state.stunned;
	}

	public bool isDead() {
		return dead;
	}

	void Update () {

		if (!dead) {
			// Thrust input
			if (Input.GetAxisRaw ("Thrust") > 0 && !state.stunned) {
				accelerate ();	
			} else if (!state.stunned) {
				fx_thrusters.thrusting = false;
			}

			// Rotation input
			if (Input.GetAxisRaw ("Horizontal") != 0 && !state.stunned) {
				rotate ();	
			}
				
			// Primary Weapon
			if (Input.GetButtonDown ("FirePrimary") && !state.stunned) {
				primary_weapon.isFiring = true;
			}
			// A weapon already firing when a stun starts keeps firing until the button is
			// released.
			if (Input.GetButtonUp ("FirePrimary")) {
				primary_weapon.isFiring = false;
			}

			// Secondary Weapons
			if (Input.GetButtonDown ("FireSecondary") && !state.stunned) {
				secondary_weapon.isFiring = true;
			}
			if (Input.GetButtonUp ("FireSecondary")) {
				secondary_weapon.isFiring = false;
			}

			// Kill dead ships
			if (hull.armorCurrent <= 0) {
				death ();
			}
		}
	}

	private void accelerate() {
		self_rigidbody.AddRelativeForce(Vector3.forward * (hull.acceleration * 2));

		// Overspeed is rescaled, not cut: velocity (30,0,45) with maxSpeed 50 becomes the same
		// direction at length 50.
		if (self_rigidbody.velocity.magnitude > hull.maxSpeed) {
			self_rigidbody.velocity = GetComponent<Rigidbody> ().velocity.normalized * hull.maxSpeed;		
		}

		fx_thrusters.thrusting = true;
	}

	private void rotate() {
		// Turn rate is axis times torque in degrees per second: axis 1 and torque 90 turn 1.5
		// degrees in a 1/60 s frame.
		transform.Rotate (Vector3.up * (Input.GetAxisRaw ("Horizontal") * hull.torque * Time.deltaTime));
	}

	// Scrap methods

	public bool purchase(int cost) {
        // Cost equal to scrap succeeds and leaves zero; a failed purchase changes nothing.
        if (cost <= hull.scrap) 
        {
            hull.scrap -= cost;
            return true;
        }
        else {
			return false;
		}
	}

	// Repairs

	public void repair() {
		hull.armorCurrent = hull.armorMax;
	}

	public float amountMissingArmor() {
		// Floor rounds the gap down: armorMax 100 and armorCurrent 62.5 give 37.
		return Mathf.Floor(hull.armorMax - hull.armorCurrent);
	}

	public bool isMissingArmor() {
		if (hull.armorCurrent < hull.armorMax) {
			return true;
		} else {
			return false;
		}
	}


	//Updates

	public hull_stats GetHullStats() {
		return hull;
	}

	public weapon_stats GetPrimaryWeaponStats() {
		// Returns the live weapon_stats component that weapon_controller reads every frame, not a
		// copy.
		return primary_weapon.wep_stats;
	}

	public weapon_stats GetSecondaryWeaponStats() {
		return secondary_weapon.wep_stats;
	}

	public damageState GetDamageState() {
		return state;
	}

	public void displayMessage(string title, string message, float duration) {
		UI.displayModule (title, message, duration);
	}

	public void clearModule() {
		UI.clearModule ();
	}

	// Events
	void death() {
		dead = true;
		state.stunned = true;
		state.death_FX ();
		UI.displayModule ("YOU HAVE BEEN DESTROYED", string.Empty, 0);
		UI.gameObject.SetActive (false);
		ship_instance.gameObject.SetActive (false);
		primary_weapon_instance.gameObject.SetActive (false);
		secondary_weapon_instance.gameObject.SetActive (false);
		// Invoke finds endGame by name after 5 seconds, so renaming the method breaks the end of
		// the game.
		Invoke ("endGame", 5);
	}

	void endGame() {
		game_controller.instance.EndGame (true);
	}
}
