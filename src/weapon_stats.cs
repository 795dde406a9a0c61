/*
 * Holds a weapon's stats as inspector fields and changes them in place. It can copy or add another
 * weapon's base and status values, add difficulty-scaled bonuses for assault or support roles, or
 * apply a glass-cannon rule. clipSizeCurrent is left out of both copy and add.
 */
using UnityEngine;

public class weapon_stats : MonoBehaviour
{
//------ DYNAMIC STATS

	[Header ("Dyanmic Stats")]
	public float clipSizeCurrent;


//------ BASE STATS

	[Header ("Base Stats")]
	public float fireRate;

	public float hullDamage;
	public float shieldDamage;

	public float clipSizeMax;
	public float reloadSpeed;

	public float projectileSpeed;
	public float projectileAcceleration;
	public float projectileMagnitude;

	public float accuracy;
	public float spread;

	public float duration;

//------- STATUS STATES

	[Header ("Status")]
	public float critChance;
	public float critMagnitude;

	public float knockChance;
	public float knockMagnitude;

	public float stunChance;
	public float stunMagnitude;

	/// <summary>
	/// Overwrites every base and status stat with the remote weapon's value.
	/// </summary>
	public void CopyWeaponStats(weapon_stats remote_weapon)
	{
		//BASE STATS
		fireRate = remote_weapon.fireRate;
		
		hullDamage = remote_weapon.hullDamage;
		shieldDamage = remote_weapon.shieldDamage;
		
		clipSizeMax = remote_weapon.clipSizeMax;
		reloadSpeed = remote_weapon.reloadSpeed;
		
		projectileSpeed = remote_weapon.projectileSpeed;
		projectileAcceleration = remote_weapon.projectileAcceleration;
		projectileMagnitude = remote_weapon.projectileMagnitude;
		
		accuracy = remote_weapon.accuracy;
		spread = remote_weapon.spread;
		
		duration = remote_weapon.duration;
		//STATUS
		critChance = remote_weapon.critChance;
		critMagnitude = remote_weapon.critMagnitude;
		
		knockChance = remote_weapon.knockChance;
		knockMagnitude = remote_weapon.knockMagnitude;
		stunChance = remote_weapon.stunChance;
		stunMagnitude = remote_weapon.stunMagnitude;

	}

	/// <summary>
	/// Sums each stat with the remote weapon's, so a fireRate of 2 plus 0.5 gives 2.5, and applying
	/// the same weapon twice counts its bonus twice.
	/// </summary>
	public void AddWeaponStats(weapon_stats remote_weapon)
	{
		fireRate += remote_weapon.fireRate;
		
		hullDamage += remote_weapon.hullDamage;
		shieldDamage += remote_weapon.shieldDamage;
		
		clipSizeMax += remote_weapon.clipSizeMax;
		reloadSpeed += remote_weapon.reloadSpeed;
		
		projectileSpeed += remote_weapon.projectileSpeed;
		projectileAcceleration += remote_weapon.projectileAcceleration;
		projectileMagnitude += remote_weapon.projectileMagnitude;
		
		accuracy += remote_weapon.accuracy;
		spread += remote_weapon.spread;
		
		duration += remote_weapon.duration;
		//STATUS
		critChance += remote_weapon.critChance;
		critMagnitude += remote_weapon.critMagnitude;
		
		knockChance += remote_weapon.knockChance;
		knockMagnitude += remote_weapon.knockMagnitude;
		
		stunChance += remote_weapon.stunChance;
		stunMagnitude += remote_weapon.stunMagnitude;
	}
	/// <summary>
	/// At difficulty 50, fire rate, both damages, crit chance and crit magnitude, and projectile
	/// speed each gain 0.5, while projectileMagnitude gains 0.25.
	/// </summary>
	public void AssaultDifficultyAdjust()
	{
		float difficulty = game_controller.instance.difficulty;
		fireRate  		+=	difficulty/100;

		hullDamage		+=	difficulty/100;
		shieldDamage	+=	difficulty/100;

		critChance		+=	difficulty/100;
		critMagnitude	+=	difficulty/100;

		projectileSpeed	+=	difficulty/100;
		projectileMagnitude	+=	difficulty/200;

	}

	/// <summary>
	/// Doubles fire rate, damage, clip size and the projectile values, and halves reloadSpeed, so 3
	/// becomes 1.5. Accuracy, spread, duration and status values stay as they are.
	/// </summary>
	public void GlassCannonAdjust()
	{
		fireRate 			*=2;

		hullDamage 			*=2;
		shieldDamage 		*=2;
		clipSizeMax 		*=2;
		reloadSpeed 		/=2;
		projectileSpeed 		*= 2;
		projectileAcceleration 	*= 2;
		projectileMagnitude 		*= 2;
	}

	/// <summary>
	/// Adds difficulty/100 to each stun and knock value, fireRate, duration and reloadSpeed, so
	/// difficulty 20 adds 0.2 to each.
	/// </summary>
	public void SupportDifficultyAdjust()
	{
		float difficulty = game_controller.instance.difficulty;
		stunChance 		+= difficulty/100;
		stunMagnitude 	+= difficulty/100;
		knockChance 	+= difficulty/100;
		knockMagnitude 	+= difficulty/100;
		fireRate 		+= difficulty/100;
		duration 		+= difficulty/100;
		reloadSpeed 	+= difficulty/100;
	}
}
