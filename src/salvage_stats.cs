/*
 * Holds salvage values as inspector-editable floats under Drones, Hull Modules and Weapon Modules
 * headers. The class defines no behaviour of its own, so any effect comes from code that reads
 * these fields.
 */
using UnityEngine;

public class salvage_stats : MonoBehaviour {

	[Header ("Drones")]
	public float repeaterDrones;
	public float rocketDrones;
	public float sniperDrones;
	public float shieldDrones;
	[Header ("Hull Modules")]
	public float shockFieldDamage;
	public float shockFieldRadius;
	public float onHitMinesChance;
	[Header ("Weapon Modules")]
	public float exsplosionChance;
	public float exsplosionRange;
	public float exsplosionDamage;
	public float onHitMissileChance;
	public float onHitShockChance;
	public float onHitShochDamage;
	public float onHitShockRange;
	public float onHitConvertChance;
	public float onHitConvertDuration;
	public float onKillArmorRegen;
//------------------------------------------------------------

}
