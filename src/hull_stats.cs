/*
 * Holds a hull's stats as inspector fields and changes them in place. It can copy or add another
 * hull's values, fold a weapon's stats into ramming and speed, or scale stats by difficulty, level
 * index or a glass-cannon rule. scrap and the current armor and shield values are left out of both
 * copy and add.
 */
using UnityEngine;

public class hull_stats : MonoBehaviour
{
//------ LOOT AND AMMO

	[Header ("Loot and Ammo")]
	public float scrap;
	public float collectDistance;

//------SPEED

	[Header ("Speed")]
	public float acceleration;
	public float torque, maxSpeed;

//------DYNAMIC STATES

	[Header ("Dynamic")]
	public float armorCurrent;
	public float shieldsCurrent;

//------SURVIVABILITY

	[Header ("Defense")]
	public float armorMax;
	public float armorUp;
	
	public float shieldsMax;
	public float shieldsUp;
	
	public float regenDelay;

//------DAMAGING

	[Header ("Ramming")]
	public float armorCollisionDamage;
	public float shieldCollisionDamage;
	
	public float collisionCritChance;
	public float collisionCritMagnitude;

//------PROC EFFECTS

	[Header ("Status")]
	public float stunChance;
	public float stunMagnitude;
	
	public float knockChance;
	public float knockMagnitude;

	/// <summary>
	/// Overwrites each base stat with the remote hull's value.
	/// </summary>
	public void CopyHullStats(hull_stats remote_hull)
	{
		// LOOT AND AMMO
		collectDistance = remote_hull.collectDistance;
		//SPEED
		acceleration = remote_hull.acceleration;
		torque = remote_hull.torque;
		maxSpeed = remote_hull.maxSpeed;
		//SURVIVABILITY
		armorMax = remote_hull.armorMax;
		armorUp = remote_hull.armorUp;
		shieldsMax = remote_hull.shieldsMax;
		shieldsUp = remote_hull.shieldsUp;
		regenDelay = remote_hull.regenDelay;
		//DAMAGING
		armorCollisionDamage = remote_hull.armorCollisionDamage;
		shieldCollisionDamage = remote_hull.shieldCollisionDamage;
		collisionCritChance = remote_hull.collisionCritChance;
		collisionCritMagnitude = remote_hull.collisionCritMagnitude;
		//PROC EFFECTS
		stunChance = remote_hull.stunChance;
		stunMagnitude = remote_hull.stunMagnitude;
		knockChance = remote_hull.knockChance;
		knockMagnitude = remote_hull.knockMagnitude;

	}

	/// <summary>
	/// Stacks another hull's stats field by field, so a maxSpeed of 10 plus 2 gives 12.
	/// </summary>
	public void AddHullStats(hull_stats remote_hull)
	{
		// LOOT AND AMMO
		collectDistance += remote_hull.collectDistance;
		//SPEED
		acceleration += remote_hull.acceleration;
		torque += remote_hull.torque;
		maxSpeed += remote_hull.maxSpeed;
		//SURVIVABILITY
		armorMax += remote_hull.armorMax;
		armorUp += remote_hull.armorUp;
		shieldsMax += remote_hull.shieldsMax;
		shieldsUp += remote_hull.shieldsUp;
		regenDelay += remote_hull.regenDelay;
		//DAMAGING
		armorCollisionDamage += remote_hull.armorCollisionDamage;
		shieldCollisionDamage += remote_hull.shieldCollisionDamage;
		collisionCritChance += remote_hull.collisionCritChance;
		collisionCritMagnitude += remote_hull.collisionCritMagnitude;
		//PROC EFFECTS
		stunChance += remote_hull.stunChance;
		stunMagnitude += remote_hull.stunMagnitude;
		knockChance += remote_hull.knockChance;
		knockMagnitude += remote_hull.knockMagnitude;
	}

	/// <summary>
	/// Weapon hull and shield damage become collision damage, and crit and status values add
	/// directly. Projectile speed and acceleration raise maxSpeed and acceleration.
	/// </summary>
	public void AddWeaponStats(weapon_stats remote_weapon)
	{
		armorCollisionDamage += remote_weapon.hullDamage;
		shieldCollisionDamage += remote_weapon.shieldDamage;
		collisionCritChance += remote_weapon.critChance;
		collisionCritMagnitude += remote_weapon.critMagnitude;

		knockChance += remote_weapon.knockChance;
		knockMagnitude += remote_weapon.knockMagnitude;
		stunChance += remote_weapon.stunChance;
		stunMagnitude += remote_weapon.stunMagnitude;

		maxSpeed += remote_weapon.projectileSpeed;
		acceleration += remote_weapon.projectileAcceleration;
	}

	/// <summary>
	/// At difficulty 50, max shields and armor each gain 100, while shieldsUp and both collision
	/// damages gain 0.5.
	/// </summary>
	public void TankDifficultyAdjust()
	{
		float difficulty = game_controller.instance.difficulty;
		shieldsMax += difficulty*2;
		armorMax += difficulty*2;
		shieldsUp += difficulty/100;
		armorCollisionDamage += difficulty/100;
		shieldCollisionDamage += difficulty/100;
	}

	public void GlassCannonAdjust()
	{
		// An armorMax of 80 becomes 10; current armor and shields are untouched.
		armorMax/=8;
		shieldsMax/=8;
	}

	public void ScrapAmountAdjust()
	{
		// At level index 3, scrap 5 becomes 15; at level index 0 it becomes 0.
		scrap *= game_controller.instance.levelIndex;
	}
}
