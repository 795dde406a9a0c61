using System.Linq;
using UnityEngine;
using Xunit;

public class DamageTests {
	static hull_stats Mine(game_controller game, Vector3 offset) {
		hull_stats mine = Run.Spawn("Levels/Shared/mine", game.PlayerObject.transform.position + offset).GetComponent<hull_stats>();
		Run.Frames(1);
		return mine;
	}

	[Fact]
	public void HitsTakeShieldsThenArmorWithCritKnockAndStun() {
		game_controller game = Run.Start();
		Rigidbody body = game.PlayerObject.GetComponent<Rigidbody>();
		body.velocity = Vector3.zero;
		hull_stats hull = game.player.GetHullStats();
		Marker.On("FX/Explosions/armor_hit");
		Mine(game, Vector3.zero);
		Assert.Equal(25, hull.shieldsCurrent);
		Assert.Equal(100, hull.armorCurrent);
		Assert.False(game.player.isDisabled());

		hull_stats mine = Run.Spawn("Levels/Shared/mine", game.PlayerObject.transform.position + new Vector3(0, 0, 8)).GetComponent<hull_stats>();
		mine.collisionCritChance = 100;
		mine.knockChance = 100;
		mine.knockMagnitude = 1;
		Run.Frames(1);
		Assert.Equal(0, hull.shieldsCurrent);
		Run.Frames(1);
		Assert.Equal(-33.3f, body.velocity.z, 1);
		Assert.True(game.player.isDisabled());
		Run.Frames(24);
		Assert.False(game.player.isDisabled());
		Assert.Equal(0, Marker.count);

		body.velocity = Vector3.zero;
		mine = Run.Spawn("Levels/Shared/mine", game.PlayerObject.transform.position).GetComponent<hull_stats>();
		mine.stunChance = 100;
		mine.stunMagnitude = 2;
		Run.Frames(1);
		Assert.Equal(75, hull.armorCurrent);
		Assert.Equal(1, Marker.count);
		Run.Frames(90);
		Assert.True(game.player.isDisabled());
		Run.Frames(40);
		Assert.False(game.player.isDisabled());
	}

	[Fact]
	public void TerrainKnocksBackDamagesBySpeedAndRegenWaits() {
		foreach (bool pinball in new[] { false, true }) {
			game_controller game = Run.Start(() => Run.Prefab("game_controller").GetComponent<game_controller>().mutators.Pinball = pinball);
			Rigidbody body = game.PlayerObject.GetComponent<Rigidbody>();
			hull_stats hull = game.player.GetHullStats();
			body.velocity = new Vector3(0, 0, 40);
			Run.Spawn("Levels/AsteroidBelt/UncommonTerrain/large_asteroid", game.PlayerObject.transform.position + new Vector3(0, 0, 70));
			Run.Frames(20);
			Assert.Equal(30, hull.shieldsCurrent);
			Assert.Equal(pinball ? -126.7f : 6.7f, body.velocity.z, 1);
			Run.Frames(160);
			Assert.Equal(30, hull.shieldsCurrent);
			Run.Frames(40);
			Assert.Equal(31, hull.shieldsCurrent);
		}
	}

	[Fact]
	public void ThePlayersDeathShowsTheMessageAndEndsTheRunFiveSecondsLater() {
		game_controller game = Run.Start();
		hull_stats hull = game.player.GetHullStats();
		hull.shieldsCurrent = 0;
		hull.armorCurrent = 10;
		Mine(game, Vector3.zero);
		Assert.True(game.player.isDead());
		Assert.Equal("YOU HAVE BEEN DESTROYED", game.PlayerObject.transform.Find("messages").Find("title").GetComponent<UnityEngine.UI.Text>().text);
		Run.Frames(290);
		Assert.False(Application.hasQuit);
		Run.Frames(10);
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void SimpleDamageTakesArmorThenExplodesIntoScrap() {
		Run.Start();
		Marker.On("FX/Explosions/armor_hit");
		var at = new Vector3(0, 500, 0);
		GameObject drone = Run.Spawn("Salvage/Drones/drone", at);
		hull_stats hull = drone.GetComponent<hull_stats>();
		for (int shot = 0; shot < 3; shot++) {
			GameObject bullet = Run.Spawn("Projectiles/bullet", at);
			bullet.GetComponent<hull_stats>().armorCollisionDamage = 20;
			bullet.GetComponent<projectile>().hit_FX = null;
			Run.Frames(1);
		}
		Assert.Equal(-10, hull.armorCurrent);
		Assert.Equal(2, Marker.count);
		Assert.False(drone);
		Assert.Equal(2, Run.Near<scrap>(at, 5).Length);
	}
}
