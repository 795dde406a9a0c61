/*
 * Checks the copy, add and difficulty-adjust operations of hull_stats and weapon_stats as one
 * running sequence, so each assertion depends on the values earlier steps left behind. Copying
 * replaces stats but keeps per-instance values such as scrap and the current clip; adding sums the
 * other sheet in; the adjusters scale from game.difficulty and game.levelIndex.
 */
using UnityEngine;
using Xunit;

public class StatSheetTests {
	[Fact]
	public void CopyAddAndAdjustStatSheets() {
		game_controller game = Run.Start();
		hull_stats hull = Run.Spawn("Salvage/Ships/fighter", Vector3.zero).GetComponent<hull_stats>();
		hull_stats other = Run.Spawn("Salvage/Ships/fighter", Vector3.zero).GetComponent<hull_stats>();
		weapon_stats weapon = Run.Spawn("Salvage/Weapons/cannon", Vector3.zero).GetComponent<weapon_stats>();
		weapon_stats extra = Run.Spawn("Salvage/Weapons/cannon", Vector3.zero).GetComponent<weapon_stats>();
		hull.scrap = 7;
		other.maxSpeed = 30;
		hull.CopyHullStats(other);
		Assert.Equal(30, hull.maxSpeed);
		Assert.Equal(7, hull.scrap);
		hull.AddHullStats(other);
		Assert.Equal(60, hull.maxSpeed);
		// A weapon sheet added to a hull feeds hull fields: maxSpeed goes from 60 to 960 and
		// armorCollisionDamage becomes 30.
		hull.AddWeaponStats(weapon);
		Assert.Equal(30, hull.armorCollisionDamage);
		Assert.Equal(960, hull.maxSpeed);

		weapon.clipSizeCurrent = 3;
		extra.fireRate = 9;
		weapon.CopyWeaponStats(extra);
		Assert.Equal(3, weapon.clipSizeCurrent);
		weapon.AddWeaponStats(extra);
		Assert.Equal(18, weapon.fireRate);

		// From here the adjusters compound on the same sheets. For example, reloadSpeed 1.5 halves
		// to 0.75 under GlassCannonAdjust, and scrap at level index 3 becomes 21, three times the
		// 7 kept through the copy.
		game.difficulty = 50;
		hull.TankDifficultyAdjust();
		Assert.Equal(300, hull.armorMax);
		weapon.AssaultDifficultyAdjust();
		Assert.Equal(18.5f, weapon.fireRate);
		Assert.Equal(2.25f, weapon.projectileMagnitude);
		weapon.SupportDifficultyAdjust();
		Assert.Equal(1.5f, weapon.reloadSpeed);
		weapon.GlassCannonAdjust();
		Assert.Equal(0.75f, weapon.reloadSpeed);
		hull.GlassCannonAdjust();
		Assert.Equal(37.5f, hull.armorMax);
		game.levelIndex = 3;
		hull.ScrapAmountAdjust();
		Assert.Equal(21, hull.scrap);
	}
}
