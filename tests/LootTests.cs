using UnityEngine;
using Xunit;

public class LootTests {
	[Fact]
	public void ScrapWaitsThenHomesInAndIsPickedUp() {
		game_controller game = Run.Start();
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		hull_stats hull = game.player.GetHullStats();
		turret enemy = Run.Spawn("Enemies/turret", game.PlayerObject.transform.position + new Vector3(0, 0, 100)).GetComponent<turret>();
		enemy.GetComponent<hull_stats>().armorCurrent = 0;
		Run.Frames(25);
		Assert.Equal(0, hull.scrap);
		Run.Frames(60);
		Assert.Equal(5, hull.scrap);
	}

	[Fact]
	public void GreedDoublesScrapAndFarScrapIsRemoved() {
		game_controller game = Run.Start(() => Run.Prefab("game_controller").GetComponent<game_controller>().mutators.Greed = true);
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Vector3 p = game.PlayerObject.transform.position;
		Run.Spawn("Salvage/scrap", p);
		GameObject far = Run.Spawn("Salvage/scrap", p + new Vector3(3500, 0, 0));
		Run.Frames(40);
		Assert.Equal(2, game.player.GetHullStats().scrap);
		Assert.False(far);
	}
}
