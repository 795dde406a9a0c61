/*
 * Drives turret behaviour against the player created by Run.Start and against other turrets
 * spawned 500 units up. The enemy-turret test reuses one turret through several phases: bar, stat
 * scaling, target leading, burst timing and range cut-off. Between phases it resets the player's
 * velocity and position, so each phase starts from a known state. The ally tests set ally and
 * layer 10 by hand before the first frame.
 */
using UnityEngine;
using Xunit;

public class TurretTests {
	[Fact]
	public void EnemyTurretsShowTheirBarLeadTheTargetAndBurstOnlyInRange() {
		game_controller game = Run.Start();
		Rigidbody body = game.PlayerObject.GetComponent<Rigidbody>();
		body.velocity = Vector3.zero;
		Vector3 p = game.PlayerObject.transform.position;
		turret enemy = Run.Spawn("Enemies/turret", p + new Vector3(0, 0, 300)).GetComponent<turret>();
		hull_stats hull = enemy.GetComponent<hull_stats>();
		hull.torque = 60;
		UI_entity bar = enemy.GetComponentInChildren<UI_entity>();
		// The bar's armor slider maximum must equal the torque value just set on the hull.
		Assert.Equal(60, bar.armor_slider.maxValue);
		weapon_controller gun = enemy.GetComponentInChildren<weapon_controller>();
		Run.Frames(1);
		// Difficulty 10 adds 0.1.
		Assert.Equal(1.1f, hull.shieldsUp, 3);
		Assert.Equal(4.1f, enemy.GetWeaponStats().fireRate, 3);
		Assert.True(gun.isFiring);

		body.velocity = new Vector3(60, 0, 0);
		hull.armorCurrent = 40;
		Run.Frames(2);
		Assert.Equal(40, bar.armor_slider.value);
		Transform aim = enemy.transform;
		Vector3 target = game.PlayerObject.transform.position;
		// Extends the turret's forward ray to the player's z to find the x it is aiming at.
		float aimX = aim.position.x + aim.forward.x / -aim.forward.z * (aim.position.z - target.z);
		// 300 units at projectile speed 900.1, cut to a third: 0.111 s ahead.
		Assert.Equal(target.x + 60 * 300 / 900.1f / 3, aimX, 0);

		// A burst of 1.5 to 4 s, then a pause of 0.5 to 2 s before the next one.
		body.velocity = Vector3.zero;
		// Raised armor keeps the player alive through 400 frames of fire.
		game.player.GetHullStats().armorCurrent = 10000;
		int idle = 0;
		for (int i = 0; i < 400; i++) {
			Run.Frames(1);
			if (!gun.isFiring) idle++;
		}
		// 400 frames is about 6.7 s at 60 per second; bursts of 1.5 to 4 s with pauses of 0.5 to 2
		// s keep the idle frames between 30 and 240.
		Assert.InRange(idle, 30, 240);

		body.velocity = Vector3.zero;
		// The turret stands at p + 300, so the player is now 500 away and out of range.
		game.PlayerObject.transform.position = p + new Vector3(0, 0, -200);
		Run.Frames(1);
		Assert.False(gun.isFiring);
	}

	[Fact]
	public void AlliedTurretsScanTargetEnemiesAndDropThemPastEscapeRange() {
		Run.Start();
		var at = new Vector3(0, 500, 0);
		turret ally = Run.Spawn("Enemies/turret", at).GetComponent<turret>();
		ally.ally = true;
		// The layer that the turret launcher gives it.
		ally.gameObject.layer = 10;
		weapon_controller gun = ally.GetComponentInChildren<weapon_controller>();
		Run.Frames(60);
		Assert.Equal("ally", ally.GetComponentInChildren<UnityEngine.UI.RawImage>().material.name);
		Assert.False(gun.isFiring);
		// After 60 idle frames the ally has turned away from +z, showing that it scans.
		Assert.True(ally.transform.forward != Vector3.forward);
		// One past detectRange is no target, through its body or its trigger.
		Run.Spawn("Enemies/turret", at + new Vector3(0, 0, -450));
		Run.Frames(2);
		GameObject enemy = Run.Spawn("Enemies/turret", at + new Vector3(0, 0, 300));
		Run.Frames(2);
		Assert.True(gun.isFiring);
		// At 700 the enemy is past escape range and the ally stops firing.
		enemy.transform.position = at + new Vector3(0, 0, 700);
		Run.Frames(2);
		Assert.False(gun.isFiring);
	}

	[Fact]
	public void TurretsDieNowOrLaterAndOnlyEnemiesDropScrap() {
		Run.Start();
		var at = new Vector3(0, 500, 0);
		// From here Marker.count must rise once for each small explosion.
		Marker.On("FX/Explosions/exp_small");
		turret ally = Run.Spawn("Enemies/turret", at).GetComponent<turret>();
		ally.ally = true;
		ally.GetComponent<hull_stats>().armorCurrent = 0;
		Run.Frames(1);
		Assert.False(ally);
		Assert.Equal(1, Marker.count);
		Assert.Empty(Run.Near<scrap>(at, 5));

		at.z = 1000;
		turret enemy = Run.Spawn("Enemies/turret", at).GetComponent<turret>();
		// death(1) delays the death by about a second: the turret is still alive at 55 frames and
		// gone by 65, leaving exactly 5 scrap within 5 units.
		enemy.death(1);
		Run.Frames(55);
		Assert.True(enemy);
		Run.Frames(10);
		Assert.False(enemy);
		Assert.Equal(2, Marker.count);
		Assert.Equal(5, Run.Near<scrap>(at, 5).Length);
	}
}
