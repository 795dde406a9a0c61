/*
 * Fires the player's weapons and checks the shots, missiles, turrets and drones they produce,
 * reading each back with Run.Near around the weapon's source point. StartWith hands Run.Start a
 * setup that swaps the game_controller prefab's secondary weapon, so launcher tests find the
 * launcher as the second weapon_controller. Frame counts line up with 60 frames per second; for
 * example, a 0.5 s shot survives 20 frames but not 30.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests {
	static game_controller StartWith(string secondary) => Run.Start(() =>
		Run.Prefab("game_controller").GetComponent<game_controller>().secondary = Run.Prefab("Salvage/Weapons/" + secondary));

	[Fact]
	public void FiringCountsDownTheClipAndReloads() {
		game_controller game = Run.Start();
		weapon_controller cannon = game.PlayerObject.GetComponentInChildren<weapon_controller>();
		Input.SetButton("FirePrimary", true);
		Run.Frames(1);
		// Exactly one projectile lies within 3 units of the first barrel after one frame.
		projectile shot = Run.Near<projectile>(cannon.source[0].position, 3).Single();
		Run.Frames(1);
		// The ship's 120 forward plus the launch.
		Assert.InRange(shot.GetComponent<Rigidbody>().velocity.z, 419, 421);
		Run.Frames(59);
		// After 60 frames of held fire, 4 rounds have left the 20-round clip.
		Assert.Equal(16, cannon.wep_stats.clipSizeCurrent);
		// Leaving one round means the next shot empties the clip and starts the reload.
		cannon.wep_stats.clipSizeCurrent = 1;
		Run.Frames(20);
		Input.SetButton("FirePrimary", false);
		Assert.Equal(0, cannon.wep_stats.clipSizeCurrent);
		Assert.True(cannon.GetComponent<AudioSource>().isPlaying);
		Run.Frames(100);
		Assert.Equal(0, cannon.wep_stats.clipSizeCurrent);
		// The reload sound started once, when the clip ran out.
		Assert.True(cannon.GetComponent<AudioSource>().time > 1.6f);
		Run.Frames(30);
		// The full clip of 20 returns within 150 frames of the clip being set to 1.
		Assert.Equal(20, cannon.wep_stats.clipSizeCurrent);

		// A paused game holds fire.
		game.paused = true;
		Run.Press("FirePrimary", 30);
		Assert.Equal(20, cannon.wep_stats.clipSizeCurrent);
	}

	[Fact]
	public void ShotStatsSetAimSpreadSizeAndLifetime() {
		game_controller game = Run.Start();
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		weapon_controller cannon = game.PlayerObject.GetComponentInChildren<weapon_controller>();
		// Zero accuracy with the ship at rest gives a straight shot: x speed 0 and z speed 300,
		// which is the first test's 420 less the ship's 120.
		cannon.wep_stats.accuracy = 0;
		cannon.wep_stats.projectileMagnitude = 3;
		cannon.wep_stats.duration = 0.5f;
		Run.Press("FirePrimary", 2);
		projectile shot = Run.Near<projectile>(cannon.source[0].position, 5).Single();
		Assert.Equal(3, shot.transform.localScale.x);
		Assert.Equal(0, shot.GetComponent<Rigidbody>().velocity.x);
		Assert.Equal(300, shot.GetComponent<Rigidbody>().velocity.z, 2);
		Run.Frames(20);
		Assert.True(shot);
		Run.Frames(10);
		Assert.False(shot);

		cannon.wep_stats.spread = 8;
		Run.Frames(30);
		Run.Press("FirePrimary", 2);
		shot = Run.Near<projectile>(cannon.source[0].position, 5).Single();
		Assert.InRange(shot.GetComponent<Rigidbody>().velocity.z, 300, 600);
	}

	[Fact]
	public void ProjectilesShowTheirHitEffectAndPunchThrough() {
		Run.Start();
		GameObject marker = Marker.On("FX/Warp/warp_in");
		var at = new Vector3(0, 500, 0);
		// Mines stand at 10, 30 and 50 ahead, and the asteroid 40 behind.
		for (int z = 10; z <= 50; z += 20) Run.Spawn("Levels/Shared/mine", at + new Vector3(0, 0, z));
		Run.Spawn("Levels/AsteroidBelt/CommonTerrain/asteroid", at + new Vector3(0, 0, -40));
		projectile shot = Run.Spawn("Projectiles/bullet", at).GetComponent<projectile>();
		shot.hit_FX = marker;
		shot.terrain_hit_FX = null;
		// Moving at 60, the shot passes the first two mines within 35 frames and still exists; the
		// third mine, at 50, ends it.
		shot.punchthrough = 2;
		shot.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 60);
		Run.Frames(35);
		Assert.Equal(2, Marker.count);
		Assert.True(shot);
		Run.Frames(20);
		Assert.Equal(3, Marker.count);
		Assert.False(shot);

		shot = Run.Spawn("Projectiles/bullet", at).GetComponent<projectile>();
		shot.hit_FX = null;
		shot.terrain_hit_FX = marker;
		// Fired back into the asteroid, the shot shows only its terrain effect and is destroyed.
		shot.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -60);
		Run.Frames(30);
		Assert.Equal(4, Marker.count);
		Assert.False(shot);
	}

	[Fact]
	public void MissilesLockOnSteerAndExplodeLeavingTheirTrail() {
		game_controller game = Run.Start();
		Vector3 p = game.PlayerObject.transform.position;
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		hull_stats target = Run.Spawn("Enemies/turret", p + new Vector3(60, 0, 450)).GetComponent<hull_stats>();
		Run.Press("FireSecondary", 1);
		missile[] salvo = Run.Near<missile>(p, 20);
		Assert.Equal(2, salvo.Length);
		Assert.Equal(300, salvo[0].GetComponentInChildren<SphereCollider>().radius);
		death_FX[] trails = salvo.Select(x => x.GetComponentInChildren<death_FX>()).ToArray();
		for (int i = 0; i < 240 && salvo.Any(x => x); i++) {
			Run.Frames(1);
			// Missile speed is capped at about 160 throughout the flight.
			foreach (missile x in salvo) if (x) Assert.True(x.GetComponent<Rigidbody>().velocity.magnitude <= 160.1f);
		}
		// Both missiles of the volley reach the turret: its 20 shields, then 30 armor.
		Assert.Equal(30, target.armorCurrent);
		// Trails detach and stop emitting when their missile dies, then remove themselves within
		// 61 frames.
		Assert.All(trails, t => Assert.True(t && t.transform.parent == null && !t.particle_FX.isPlaying));
		Run.Frames(61);
		Assert.DoesNotContain(trails, t => t);

		// A hostile missile takes the player for its target.
		hull_stats hull = game.player.GetHullStats();
		// This missile is spawned directly rather than fired by the player, so it is hostile and
		// homes on the player.
		missile m = Run.Spawn("Projectiles/missile", p + new Vector3(-100, 0, -60)).GetComponent<missile>();
		m.duration = 5;
		m.GetComponent<hull_stats>().shieldCollisionDamage = 20;
		Run.Frames(180);
		Assert.False(m);
		Assert.True(hull.shieldsCurrent < hull.shieldsMax);
	}

	[Fact]
	public void TheTurretLauncherDeploysAnAlliedTurretForItsDuration() {
		game_controller game = StartWith("turret_launcher");
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// Index 1 is the secondary that StartWith chose.
		weapon_controller launcher = game.PlayerObject.GetComponentsInChildren<weapon_controller>()[1];
		launcher.wep_stats.duration = 1;
		Run.Press("FireSecondary", 2);
		turret deployed = Run.Near<turret>(launcher.source[0].position, 5).Single();
		Assert.True(deployed.ally);
		Assert.Equal(10, deployed.gameObject.layer);
		Assert.Equal("Player", deployed.transform.root.tag);
		// The cannon's 10, the launcher's 2 and the difficulty's 0.1.
		Assert.Equal(12.1f, deployed.GetWeaponStats().hullDamage, 3);
		Run.Frames(60);
		// A duration of 1 removes the turret within 60 frames.
		Assert.False(deployed);
	}

	[Fact]
	public void TheDroneLauncherLaunchesAnAlliedDrone() {
		game_controller game = StartWith("drone_launcher");
		weapon_controller launcher = game.PlayerObject.GetComponentsInChildren<weapon_controller>()[1];
		Run.Press("FireSecondary", 1);
		AI_controller drone = Run.Near<AI_controller>(launcher.source[0].position, 5).Single();
		Assert.True(drone.ally);
	}
}
