/*
 * Start fills armor and shields to their maxima from the hull_stats on this object. Each collision
 * then subtracts the other root's armorCollisionDamage, which a crit can multiply. Once armor is
 * at or below zero, the next collision explodes the object, drops scrap and destroys it.
 */
using UnityEngine;

public class simpleDamageState : MonoBehaviour
{
	hull_stats hull;
	loot lootSpawner;
	public bool stunned;

	void Start ()
	{
		hull = GetComponent<hull_stats>();
		lootSpawner = GetComponent<loot>();

		hull.armorCurrent = hull.armorMax;
		hull.shieldsCurrent = hull.shieldsMax;
	}

	void OnCollisionEnter(Collision other)
	{
		hull_stats enemyHullStats = other.transform.root.GetComponentInChildren<hull_stats>();
		float damage = enemyHullStats.armorCollisionDamage;
		
		float critMagnitude = 1;
		// Integer Random.Range(0,100) gives 0 to 99, so a crit chance of 25 crits on rolls 0 to
		// 24.
		float critRandom = Random.Range (0, 100) < enemyHullStats.collisionCritChance ? 1 : 0;
		if (critRandom == 1) { critMagnitude = enemyHullStats.collisionCritMagnitude;}

		if (hull.armorCurrent > 0) 
		{
			Object.Destroy (Object.Instantiate (Resources.Load ("FX/Explosions/armor_hit"), transform.position, transform.rotation), 1);
			hull.armorCurrent-= damage *critMagnitude;
		}
		else {death();}
	}

	void death()
	{
		Object.Destroy (Object.Instantiate (Resources.Load ("FX/Explosions/exp_small"), transform.position, transform.rotation), 10);
		lootSpawner.spawnScrap();
		Object.Destroy(transform.gameObject);
	}
	
}
