/*
 * A pickup that, when any collider under a Player-tagged root enters its trigger, adds its own
 * hull_stats or weapon_stats values onto the player's. It then shows its name and description for
 * 5 seconds and destroys itself. Awake must run first, because it caches the enum as a string and
 * fetches the local stat components that both apply methods read. type_enum decides which stats
 * are added.
 */
using System;
using UnityEngine;

//Records upgrades to allow a player to use the salvaged weaps or ships.
public class salvage : MonoBehaviour 
{
	public enum Type
	{
		ship,
		primary,
		secondary
	}
	//Outside variables.
	public string moduleName;			//name
	public string moduleDesc;		    //description
	public Type type_enum;				//type as enum.

	private String type;				//type string.
	private hull_stats local_hull;	    //local hull stats.
	private weapon_stats local_weapon;  //local weapon stats.

	//applies changes to player's remote hull values.
	public void applyHullUpgrades (hull_stats remote_hull)
	{
		// Each stat is added rather than replaced, so pickups stack: a maxSpeed of 50 plus a local
		// 10 gives 60, and a negative local value lowers the player's stat.
		remote_hull.acceleration	        += local_hull.acceleration;
		remote_hull.torque			        += local_hull.torque;
		remote_hull.maxSpeed		        += local_hull.maxSpeed;
		remote_hull.armorMax		        += local_hull.armorMax;
		remote_hull.armorUp			        += local_hull.armorUp;
		remote_hull.shieldsMax		        += local_hull.shieldsMax;
		remote_hull.shieldsUp		        += local_hull.shieldsUp;
		remote_hull.armorCollisionDamage    += local_hull.armorCollisionDamage;
		remote_hull.shieldCollisionDamage   += local_hull.shieldCollisionDamage;
		remote_hull.collisionCritChance     += local_hull.collisionCritChance;
		remote_hull.collisionCritMagnitude  += local_hull.collisionCritMagnitude;
		remote_hull.knockChance             += local_hull.knockChance;
		remote_hull.knockMagnitude          += local_hull.knockMagnitude;
	}

	//same as above, but for weaps.
	public void applyWeaponUpgrades (weapon_stats remote_weapon)
	{
		remote_weapon.fireRate              += local_weapon.fireRate;
		remote_weapon.hullDamage            += local_weapon.hullDamage;
		remote_weapon.shieldDamage          += local_weapon.shieldDamage;
		remote_weapon.clipSizeMax           += local_weapon.clipSizeMax;
		remote_weapon.reloadSpeed           += local_weapon.reloadSpeed;
		remote_weapon.critChance            += local_weapon.critChance;
		remote_weapon.critMagnitude         += local_weapon.critMagnitude;
		remote_weapon.knockChance           += local_weapon.knockChance;
		remote_weapon.knockMagnitude        += local_weapon.knockMagnitude;
		remote_weapon.stunChance            += local_weapon.stunChance;
		remote_weapon.stunMagnitude         += local_weapon.stunMagnitude;
		remote_weapon.projectileSpeed       += local_weapon.projectileSpeed;
		remote_weapon.projectileMagnitude   += local_weapon.projectileMagnitude;
	}

	void Awake()
	{
		//Initialize.
		type = type_enum.ToString();
		// Both components are looked up whatever the type, but only the one matching type_enum is
		// read on pickup.
		local_hull = GetComponent<hull_stats>();
		local_weapon = GetComponent<weapon_stats>();
	}

	//if player runs into salvage, gets upgrades for it.
	void OnTriggerEnter (Collider Other) 
	{
		// Uses the root so that a hit on any child collider of the player's ship still counts.
		Transform hit = Other.transform.root;
		if (hit.tag == "Player")
		{
			if (type == "ship")
			{
				hull_stats hull = hit.GetComponentInChildren<hull_stats>();
				applyHullUpgrades(hull);
			}
			else 
			{
				weapon_stats[] weapons = hit.GetComponentsInChildren<weapon_stats>();
				if (type == "primary")
				{
					// Index 0 is the first weapon_stats in the player's hierarchy order and index
					// 1 the second, so primary and secondary depend on how the weapons are ordered
					// under the ship.
					applyWeaponUpgrades(weapons[0]);
				}
				else if (type == "secondary")
				{
					applyWeaponUpgrades(weapons[1]);
				}
			}
			UI_controller UI = hit.GetComponentInChildren<UI_controller>();
			UI.displayModule(moduleName, moduleDesc, 5);
			Destroy(transform.gameObject);
		}
	}

}
