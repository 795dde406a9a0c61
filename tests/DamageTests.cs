/*
 * Tests how hits are resolved on the player's hull: shields before armor, crits, knock-back,
 * stuns, terrain crashes, death and the end of the run. Most cases go through Hit, which drops a
 * mine prefab onto the player with damage values the test picks. Others spawn bullets at a drone.
 * Every test starts with Run.Start, so the engine, prefab cache and random seed are fresh. Frame
 * counts turn into seconds at 1/60 s per frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DamageTests {
	/// <summary>
	/// Spawns the shared mine at the player's position plus offset. Lets the caller change the
	/// mine's hull_stats before the single frame in which it touches the ship, so that frame's
	/// collision uses the changed values.
	/// </summary>
	static void Hit(game_controller game, Vector3 offset, System.Action<hull_stats> set = null) {
		hull_stats mine = Run.Spawn("Levels/Shared/mine", game.PlayerObject.transform.position + offset).GetComponent<hull_stats>();
		set?.Invoke(mine);
		Run.Frames(1);
	}

	[Fact]
	public void HitsTakeShieldsThenArmorWithCritKnockAndStun() {
		game_controller game = Run.Start();
		Rigidbody body = game.PlayerObject.GetComponent<Rigidbody>();
		body.velocity = Vector3.zero;
		hull_stats hull = game.player.GetHullStats();
		Marker.On("FX/Explosions/armor_hit");
		// Raised shields take the source's shield damage, armor its armor damage.
		System.Action<hull_stats> shot = m => { m.shieldCollisionDamage = 5; m.armorCollisionDamage = 30; m.collisionCritChance = 0; };
		Hit(game, Vector3.zero, shot);
		// Shields go from 50 to 45, taking the 5 shield damage. The 30 armor damage is not applied
		// while shields are up.
		Assert.Equal(45, hull.shieldsCurrent);
		Assert.Equal(100, hull.armorCurrent);
		hull.shieldsCurrent = 0;
		Hit(game, Vector3.zero, shot);
		// With shields at 0 the same shot takes 30 armor: 100 to 70.
		Assert.Equal(70, hull.armorCurrent);
		// The armor_hit effect was spawned only by the second hit, the one that reached armor.
		Assert.Equal(1, Marker.count);
		Assert.False(game.player.isDisabled());

		// A chance of 50 gives crits and plain hits, a chance of 0 no crit.
		foreach (int chance in new[] { 50, 0 }) {
			// A sorted set of the damage taken per hit, so twenty tries reduce to the distinct
			// amounts. {1, 2} means a crit dealt double the base 1.
			var taken = new System.Collections.Generic.SortedSet<float>();
			for (int i = 0; i < 20; i++) {
				hull.shieldsCurrent = 50;
				Hit(game, Vector3.zero, m => { m.shieldCollisionDamage = 1; m.collisionCritChance = chance; });
				taken.Add(50 - hull.shieldsCurrent);
			}
			Assert.Equal(chance == 0 ? new float[] { 1 } : new float[] { 1, 2 }, taken);
		}
		Assert.False(game.player.isDisabled());

		// A chance of 99.9 always hits.
		Hit(game, new Vector3(0, 0, 8), m => { m.knockChance = 99.9f; m.knockMagnitude = 1; });
		Run.Frames(1);
		// A mine 8 units ahead with knock magnitude 1 is expected to leave the ship at -33.3 on z,
		// pushed back away from it. The knock also disables the ship for less than 24 frames.
		Assert.Equal(-33.3f, body.velocity.z, 1);
		Assert.True(game.player.isDisabled());
		Run.Frames(24);
		Assert.False(game.player.isDisabled());

		body.velocity = Vector3.zero;
		Hit(game, Vector3.zero, m => { m.stunChance = 99.9f; m.stunMagnitude = 2; });
		// A stun of magnitude 2 still holds after 90 frames (1.5 s) and has ended by 130 frames
		// (about 2.2 s).
		Run.Frames(90);
		Assert.True(game.player.isDisabled());
		Run.Frames(40);
		Assert.False(game.player.isDisabled());
	}

	[Fact]
	public void TerrainKnocksBackDamagesBySpeedAndRegenWaits() {
		foreach (bool pinball in new[] { false, true }) {
			// Runs once without and once with the Pinball mutator. It is set on the cached
			// controller prefab before Run.Start clones it.
			game_controller game = Run.Start(() => Run.Prefab("game_controller").GetComponent<game_controller>().mutators.Pinball = pinball);
			Rigidbody body = game.PlayerObject.GetComponent<Rigidbody>();
			hull_stats hull = game.player.GetHullStats();
			body.velocity = new Vector3(0, 0, 40);
			Run.Spawn("Levels/AsteroidBelt/UncommonTerrain/large_asteroid", game.PlayerObject.transform.position + new Vector3(0, 0, 70));
			Run.Frames(20);
			// Flying at 40 into an asteroid 70 ahead costs 20 of the 50 shields within 20 frames.
			// Pinball turns the bounce from 6.7 into -126.7 on z.
			Assert.Equal(30, hull.shieldsCurrent);
			Assert.Equal(pinball ? -126.7f : 6.7f, body.velocity.z, 1);
			Run.Frames(160);
			Assert.Equal(30, hull.shieldsCurrent);
			Run.Frames(40);
			// Shields stay at 30 through 180 frames and have risen by 1 by 220. Regeneration waits
			// roughly 3 s after the crash.
			Assert.Equal(31, hull.shieldsCurrent);
		}

		// A crash that takes the last armor kills, and the ship stays stunned.
		game_controller last = Run.Start();
		hull_stats h = last.player.GetHullStats();
		h.shieldsMax = h.shieldsCurrent = 0;
		h.armorCurrent = 10;
		last.PlayerObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 40);
		Run.Spawn("Levels/AsteroidBelt/UncommonTerrain/large_asteroid", last.PlayerObject.transform.position + new Vector3(0, 0, 70));
		Run.Frames(60);
		Assert.True(last.player.GetDamageState().isDead());
		Assert.True(last.player.isDisabled());
	}

	[Fact]
	public void ThePlayersDeathShowsTheMessageAndEndsTheRunFiveSecondsLater() {
		game_controller game = Run.Start();
		hull_stats hull = game.player.GetHullStats();
		hull.shieldsCurrent = 0;
		hull.armorCurrent = 10;
		// The dead ship stops firing the weapon it held.
		Marker.On("Projectiles/missile");
		Input.SetButton("FireSecondary", true);
		// Hit with the mine prefab's own damage, which must take the last 10 armor.
		Hit(game, Vector3.zero);
		Assert.True(game.player.isDead());
		// Missiles spawned up to death are not counted. The zero check below shows that no missile
		// is fired after death while FireSecondary is still held.
		Marker.count = 0;
		Assert.Equal("YOU HAVE BEEN DESTROYED", game.PlayerObject.transform.Find("messages").Find("title").GetComponent<UnityEngine.UI.Text>().text);
		Run.Frames(290);
		Assert.Equal(0, Marker.count);
		Assert.False(Application.hasQuit);
		Run.Frames(10);
		// Still running after 290 frames and quit by 300, that is 5 s at 60 frames a second.
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void SimpleDamageTakesArmorThenExplodesIntoScrap() {
		Run.Start();
		Marker.On("FX/Explosions/armor_hit");
		var at = new Vector3(0, 500, 0);
		GameObject drone = Run.Spawn("Salvage/Drones/drone", at);
		hull_stats hull = drone.GetComponent<hull_stats>();
		for (int shot = 0; shot < 2; shot++) {
			hull_stats bullet = Run.Spawn("Projectiles/bullet", at).GetComponent<hull_stats>();
			bullet.armorCollisionDamage = 20;
			// A chance of 99.9 always crits: 40 of the drone's 30 armor.
			bullet.collisionCritChance = shot == 0 ? 99.9f : 0;
			bullet.collisionCritMagnitude = 2;
			bullet.GetComponent<projectile>().hit_FX = null;
			Run.Frames(1);
		}
		// The crit takes 20 × 2 = 40 from 30 armor, leaving -10. The second bullet finds the drone
		// gone, so armor stays at -10 and only one armor_hit effect appears.
		Assert.Equal(-10, hull.armorCurrent);
		Assert.Equal(1, Marker.count);
		Assert.False(drone);
		// The destroyed drone leaves two scrap pieces within 5 units of where it stood.
		Assert.Equal(2, Run.Near<scrap>(at, 5).Length);
	}
}
