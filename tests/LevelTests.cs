/*
 * Tests level building and the hazards placed in it. It checks which parts each level set is built
 * from and how terrain is laid out around the map edge and the spawn. It also checks when enemy
 * waves arrive, how minefields are laid and react to hits, and where random positions and the
 * player's spawn put or clear objects. Each test starts a seeded run and steps frames to let the
 * game's scripts act.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	[Fact]
	public void EachLevelSetIsBuiltFromItsOwnAndTheSharedFolders() {
		// Each set replaces the controller prefab's levels with that set's level prefab alone. The
		// first level built is therefore that set's.
		foreach (string set in new[] { "AsteroidBelt", "IceFlow", "Infestation", "DebrisField" }) {
			game_controller game = Run.Start(() =>
				Run.Prefab("game_controller").GetComponent<game_controller>().levels = new[] { Run.Prefab("Levels/" + set + "/level") });
			Transform level = game.warpgate.transform.root;
			// Only the level root's direct children count as its parts.
			Transform[] parts = level.GetComponentsInChildren<Transform>().Where(p => p.parent == level).ToArray();
			string[] names = parts.Select(p => p.name).ToArray();
			Assert.Equal(set, level.name);
			Assert.Single(names, "stations");
			Assert.Single(names, "enemy_spawner");
			Assert.Contains("minefield", names);
			Assert.Contains(names, n => n == "chest_uncommon");
			Assert.Contains(names, n => n == "chest_common" || n == "repair_station");
			// LoadAll returns each folder's files in ordinal name order, so [0] is that folder's
			// first prefab by file name.
			foreach (string folder in new[] { "CommonTerrain", "UncommonTerrain", "BackgroundTerrain" })
				Assert.Contains(Resources.LoadAll("Levels/" + set + "/" + folder)[0].name, names);
			Transform[] terrain = parts.Where(p => p.tag == "terrain").ToArray();
			// The edge ring is told apart from other terrain by scale of at least 6, height 0 and
			// distance beyond 12000 from the origin. Exactly 2001 such pieces are expected in each
			// set.
			Transform[] edge = terrain.Where(p => p.localScale.x >= 6 && p.position.y == 0 && p.position.magnitude > 12000).ToArray();
			Assert.Equal(2001, edge.Length);
			// Placed with the overlap check: clear of every collider placed before by 20 units.
			foreach (Transform p in terrain.Except(edge))
				foreach (Transform e in edge)
					Assert.True(Vector3.Distance(p.position, e.position) >= 20 + 20 * e.localScale.x);
			// The player's spawn has cleared the terrain around it.
			Assert.All(terrain, p => Assert.True(p.position.magnitude >= 400));
		}
	}

	[Fact]
	public void EnemyWavesComeNearThePlayerWhereTheMaskIsClear() {
		game_controller game = Run.Start();
		// Removes the whole first level so the spawner spawned below is the only one making waves.
		Object.Destroy(game.warpgate.transform.root.gameObject);
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Vector3 p = game.PlayerObject.transform.position;
		enemy_spawner spawner = Run.Spawn("Levels/Shared/Gamestate/enemy_spawner", Vector3.zero).GetComponent<enemy_spawner>();
		// No turrets within 1000 during the first 590 frames (about 10 s). At least two appear in
		// the next 45 s, on the y = 0 plane and within 800 of the player.
		Run.Frames(590);
		Assert.Empty(Run.Near<turret>(p, 1000));
		Run.Frames(45 * 60);
		turret[] wave = Run.Near<turret>(p, 1000);
		Assert.True(wave.Length >= 2);
		Assert.All(wave, t => Assert.True(t.transform.position.y == 0 && Vector3.Distance(t.transform.position, p) <= 800));
		// Difficulty 10 raises only the strong rate.
		Assert.True(spawner.strong_spawnrate >= 1);
		Assert.Equal(1, spawner.weak_spawnrate);

		foreach (turret t in wave) Object.Destroy(t.gameObject);
		Run.Spawn("Levels/AsteroidBelt/UncommonTerrain/large_asteroid", p + new Vector3(0, 100, 0));
		// With an asteroid 100 above the player, no wave lands within 1000 for 55 s.
		Run.Frames(55 * 60);
		Assert.Empty(Run.Near<turret>(p, 1000));
	}

	[Fact]
	public void MinefieldsLayACrossOfMinesThatBurstOnContact() {
		game_controller game = Run.Start();
		GameObject field = Run.Spawn("Levels/Shared/Hazards/minefield", new Vector3(0, 500, 0));
		Run.Frames(1);
		Vector3 c = field.transform.position;
		mine[] mines = field.GetComponentsInChildren<mine>();
		// 51 cells in the cross, each taken three times in four.
		Assert.InRange(mines.Length, 28, 48);
		// Every mine lies within 60 units of the field's centre on x or on z, which keeps them to
		// the cross's two arms.
		Assert.All(mines, m => Assert.True(System.Math.Abs(m.transform.position.x - c.x) < 60 || System.Math.Abs(m.transform.position.z - c.z) < 60));
		Marker.On("FX/Explosions/exp_small");
		// Marker.count is not reset in this loop, so the expected 0, 0, 1 shows the following. A
		// bullet tagged terrain, or any bullet while the game is loading, destroys the mine
		// without an exp_small explosion. An untagged bullet makes exactly one.
		foreach (string tag in new[] { "terrain", "loading", "Untagged" }) {
			game.loading = tag == "loading";
			mine target = field.GetComponentInChildren<mine>();
			GameObject bullet = Run.Spawn("Projectiles/bullet", target.transform.position);
			bullet.tag = tag;
			bullet.GetComponent<projectile>().hit_FX = null;
			Run.Frames(1);
			Assert.False(target);
			Assert.Equal(tag == "Untagged" ? 1 : 0, Marker.count);
		}
	}

	[Fact]
	public void RandomPositionKeepsHeightWithin15000() {
		Run.Start();
		Vector3 at = Run.Spawn("Levels/Shared/Hazards/minefield", new Vector3(0, 7, 0)).transform.position;
		Assert.Equal(7, at.y);
		// Starting at y 7, the field keeps that height. It moves to a new horizontal spot within
		// 15000 of the origin, and x is no longer 0.
		Assert.True(new Vector3(at.x, 0, at.z).magnitude <= 15000 && at.x != 0);
	}

	[Fact]
	public void ThePlayerSpawnClearsTheTerrainAroundIt() {
		Run.Start();
		var at = new Vector3(0, 500, 0);
		GameObject near = Run.Spawn("Levels/AsteroidBelt/CommonTerrain/asteroid", at + new Vector3(300, 0, 0));
		GameObject far = Run.Spawn("Levels/AsteroidBelt/CommonTerrain/asteroid", at + new Vector3(0, 0, 450));
		Run.Spawn("Levels/Shared/player_spawn", at);
		Run.Frames(1);
		// For this asteroid prefab, the cleared radius lies between 300 and 450 units of the spawn
		// point.
		Assert.False(near);
		Assert.True(far);
	}
}
