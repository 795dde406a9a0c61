using UnityEngine;

/// <summary>
/// Calculates damage to shields and armor given by collisions and projectiles.
/// </summary>

[RequireComponent(typeof(hull_stats))]
[RequireComponent(typeof(FX_list))]
public class damageState : MonoBehaviour {

	private float armorRegenCounter;
	private float shieldRegenCounter;
	private float regenDelayCounter;

	public hull_stats hull;
	public bool stunned;
	private float stunEnd;
	private bool dead;
	private FX_list FX;

	public float collisionDamageModifier = 1;
	private float knockbackModifier = 20000; // Global modifier to knock force of all ships.

    /// <summary>
    /// Needs hull assigned first. Regen starts due, since the delay counter begins at regenDelay.
    /// </summary>
    public void Setup()
    {
        hull.armorCurrent = hull.armorMax;
        hull.shieldsCurrent = hull.shieldsMax;

        regenDelayCounter = hull.regenDelay;
        FX = GetComponent<FX_list>();

        // Pinball mutator multiplies the knockback force for every ship.
        if (game_controller.instance.mutators.Pinball)
        {
            // Knockback 20000 becomes 100000.
            knockbackModifier *= 5;
        }
    }

	void LateUpdate() {
		if(hull == null) Debug.Log("hull_stats not found");
		else {
			// Regen waits regenDelay seconds after the last collision, since every collision
			// resets the counter.
			if(regenDelayCounter >= hull.regenDelay) {
				// regen armor
				if(hull.armorCurrent < hull.armorMax) {
					if(hull.armorUp > 0) {
						// One point per 1/armorUp seconds, e.g. armorUp 2 adds a point every 0.5
						// s.
						if(armorRegenCounter >= (1/hull.armorUp)) {
							hull.armorCurrent += 1;
							armorRegenCounter = 0;
						} else {
							armorRegenCounter += Time.deltaTime;
						}
					}
				}

				// regen shields
				if(hull.shieldsCurrent < hull.shieldsMax) {
					if(hull.shieldsUp > 0) {
						if(shieldRegenCounter >= (1/hull.shieldsUp)) {
							hull.shieldsCurrent += 1;
							shieldRegenCounter = 0;
						} else {
							shieldRegenCounter += Time.deltaTime;
						}
					}
				}

			} else {
				regenDelayCounter += Time.deltaTime;
			}
		}
	}

	private void stun(float duration) {
		stunned = true;
		// Cancels every coroutine on this component. Only a stun that ends later than the pending
		// one replaces its unStun call, so the longest stun runs out in full.
		StopAllCoroutines();
		if(Time.time + duration > stunEnd) {
			stunEnd = Time.time + duration;
			CancelInvoke("unStun");
			Invoke("unStun", duration);
		}
	}

	private void unStun() {
		// A dead ship stays stunned.
		if(!dead) stunned = false;
	}

	public bool isDead() {
		return dead;
	}
	public void spawn_FX() {
		GameObject spawn_instance = Instantiate(FX.spawn_FX, (transform.position + Vector3.forward*3), transform.rotation);
		spawn_instance.transform.parent = transform;
		Destroy(spawn_instance, 4);
	}

	public void death_FX () {
		// instantiate the explosion and destroy it after eight seconds.
		Destroy(Instantiate(FX.death_FX, transform.position, transform.rotation), 8);
	}

	void OnCollisionEnter(Collision other) {
		// calculate collision physics interaction or damage depending on crash type.
		// if terrain, calculate damage based off relative velocity
		regenDelayCounter = 0;
		Rigidbody r = GetComponent<Rigidbody>();
		// Anything not tagged terrain must have hull_stats under its root.
		if(other.transform.tag != "terrain") {
			// calculate crash stats on the source
			hull_stats source = other.transform.root.GetComponentInChildren<hull_stats>();

			// determine damage of this crash
			float collisionDamage;
			// do damage from shields or straight to armor depending on status of shields.
			if(hull.shieldsCurrent > 0) {
				// Damage uses the other ship's stats: its shield collision damage while this
				// ship's shields are up, its armor collision damage once they are down.
				collisionDamage = source.shieldCollisionDamage;
			} else {
				collisionDamage = source.armorCollisionDamage;
			}

			// determine if this crash was a critical hit.
			float critDamage;
			if(Random.Range(0, 100) < source.collisionCritChance)
				critDamage = source.collisionCritMagnitude;
			else
				critDamage = 1;

			// determine if this collision was a knock hit.
			if(Random.Range(0, 100) < source.knockChance) {
				// Pushes this ship away from the first contact point and stuns it for 0.4 s.
				Vector3 knockDir = other.contacts[0].point - transform.position;
				knockDir = -knockDir.normalized;
				r.AddForce(knockDir * source.knockMagnitude * knockbackModifier);
				stun(0.4f);
			}

			// determine if this collision was a stun hit.
			if(Random.Range(0, 100) < source.stunChance) {
				stun(source.stunMagnitude);
			}

			// deal the damage
			if(hull.shieldsCurrent > 0) {
				hull.shieldsCurrent -= collisionDamage * critDamage;
				if(hull.shieldsCurrent < 0)
					hull.shieldsCurrent = 0;
			} else {
				hull.shieldsCurrent = 0;
				if(hull.armorCurrent > 0) {
					Destroy(Instantiate(FX.armor_hit_FX, transform.position, transform.rotation), 1);
					hull.shieldsCurrent = 0;
					hull.armorCurrent -= collisionDamage * critDamage;
				} else {
					// dead is set only when armor was already at zero when the hit came.
					hull.armorCurrent = 0;
					stunned = true;
					dead = true;
				}
			}
		}
		else {
			// simulate knockback
			Vector3 knockDir = other.contacts[0].point - transform.position;
			knockDir = -knockDir.normalized;
			r.AddForce(knockDir * knockbackModifier);
			stun(0.4f);
			
			if(hull.shieldsCurrent > 0) {
				Destroy(Instantiate(FX.shield_hit_FX, transform.position, transform.rotation), 1);
				// Damage scales with the current speed, e.g. speed 40 with modifier 1 takes 20
				// from shields or 40 from armor.
				hull.shieldsCurrent -= collisionDamageModifier * r.velocity.magnitude / 2;
				if(hull.shieldsCurrent < 0)
					hull.shieldsCurrent = 0;
			} else {
				Destroy(Instantiate(FX.terrain_hit_FX, transform.position, transform.rotation), 5);
				hull.armorCurrent -= collisionDamageModifier * r.velocity.magnitude;
				if(hull.armorCurrent > 0) {
					Destroy(Instantiate(FX.armor_hit_FX, transform.position, transform.rotation), 1);
					hull.shieldsCurrent = 0;
				} else {
					hull.armorCurrent = 0;
					stunned = true;
					dead = true;
				}
			}
		}
	}
}
