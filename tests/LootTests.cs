/*
 * Tests scrap and shop behaviour. Scrap drops, homes in on the player and is picked up. Salvage
 * modules stack stats onto the hull or a weapon and show on the HUD. Chests and repair stations
 * take scrap when Interact is pressed. Stop gives each shop test a still player and a point 40
 * units ahead to place the shop object, close enough to interact with.
 */
using UnityEngine;
using Xunit;

public class LootTests {
	[Fact]
	public void LootScrapHomesInAndIsPickedUp() {
		game_controller game = Run.Start();
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		hull_stats hull = game.player.GetHullStats();
		turret enemy = Run.Spawn("Enemies/turret", game.PlayerObject.transform.position + new Vector3(0, 0, 100)).GetComponent<turret>();
		// Setting the turret's armor to 0 makes it die on the next update and drop its loot.
		enemy.GetComponent<hull_stats>().armorCurrent = 0;
		Run.Frames(85);
		// Within 85 frames the dropped scrap has travelled the 100 units and added 5 to the hull.
		Assert.Equal(5, hull.scrap);
	}

	[Fact]
	public void ScrapWaitsIsWorthTwoWithGreedAndGoesFarAway() {
		// Greed is set on the controller prefab before the run clones it.
		game_controller game = Run.Start(() => Run.Prefab("game_controller").GetComponent<game_controller>().mutators.Greed = true);
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Vector3 p = game.PlayerObject.transform.position;
		Run.Spawn("Salvage/scrap", p);
		GameObject far = Run.Spawn("Salvage/scrap", p + new Vector3(3500, 0, 0));
		Run.Frames(25);
		// Scrap lying right on the player is not taken in the first 25 frames. It is taken by
		// frame 40 and counts as 2.
		Assert.Equal(0, game.player.GetHullStats().scrap);
		Run.Frames(15);
		Assert.Equal(2, game.player.GetHullStats().scrap);
		// Scrap 3500 away has been removed within those 40 frames.
		Assert.False(far);
	}
}

public class ShopTests {
	static game_controller Stop(out Vector3 at) {
		game_controller game = Run.Start();
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		at = game.PlayerObject.transform.position + new Vector3(0, 0, 40);
		return game;
	}

	[Fact]
	public void SalvageStacksOnTheHullOrWeaponAndShowsOnTheHud() {
		game_controller game = Stop(out Vector3 at);
		Vector3 p = game.PlayerObject.transform.position;
		hull_stats hull = game.player.GetHullStats();
		Run.Spawn("Salvage/Modules/Common/armor_plating", p);
		GameObject fire = Run.Spawn("Salvage/Modules/Common/rapid_fire", p);
		Run.Spawn("Salvage/Modules/Uncommon/heavy_warheads", p);
		Run.Frames(1);
		// Armor plating lifts armor max from 100 to 120 and shields max from 50 to 60. Rapid fire
		// sets the primary fire rate to 5. Heavy warheads lift secondary hull damage to 50.
		Assert.Equal(120, hull.armorMax);
		Assert.Equal(60, hull.shieldsMax);
		Assert.Equal(5, game.player.GetPrimaryWeaponStats().fireRate);
		Assert.Equal(50, game.player.GetSecondaryWeaponStats().hullDamage);
		// The picked-up module object is removed from the scene.
		Assert.False(fire);
		UI_controller hud = game.PlayerObject.GetComponentInChildren<UI_controller>();
		Assert.Equal("Heavy warheads", hud.module_title.text);
		Assert.Equal("Secondary: +20 hull damage", hud.module_message.text);
		// The HUD shows the latest module, Heavy warheads, for about 5 s. It is still there at 291
		// frames and empty by 311.
		Run.Frames(290);
		Assert.Equal("Heavy warheads", hud.module_title.text);
		Run.Frames(20);
		Assert.Equal("", hud.module_title.text);
	}

	[Fact]
	public void ChestsSellARandomModuleOnlyForEnoughScrap() {
		game_controller game = Stop(out Vector3 at);
		hull_stats hull = game.player.GetHullStats();
		chest box = Run.Spawn("Levels/Shared/CommonDevices/chest_common", at).GetComponent<chest>();
		Run.Frames(1);
		Assert.True(box.selection_box.activeSelf);
		Assert.Equal("5", box.costDisplay.text);
		hull.scrap = 4;
		// With 4 scrap against a cost of 5, holding Interact buys nothing and leaves the chest and
		// scrap as they were.
		Run.Press("Interact", 1);
		Run.Frames(1);
		Assert.True(box);
		Assert.Equal(4, hull.scrap);
		hull.scrap = 9;
		Run.Press("Interact", 2);
		Assert.False(box);
		// With 9 scrap the 2-frame press buys once: the chest is gone and 9 - 5 = 4 scrap is left.
		Assert.Equal(4, hull.scrap);
		salvage module = Run.Near<salvage>(at, 5)[0];
		Assert.Contains(module.name, new[] { "armor_plating", "rapid_fire" });
		// The module comes from the common pool and is thrown out at 11.7 on z.
		Assert.Equal(11.7f, module.GetComponent<Rigidbody>().velocity.z, 1);
	}

	[Fact]
	public void RepairStationsChargeTheMissingArmor() {
		game_controller game = Stop(out Vector3 at);
		hull_stats hull = game.player.GetHullStats();
		repairStation station = Run.Spawn("Levels/Shared/CommonDevices/repair_station", at).GetComponent<repairStation>();
		hull.armorCurrent = 62.5f;
		hull.scrap = 40;
		Run.Frames(1);
		// Missing armor is 100 - 62.5 = 37.5. It is shown as 37 and charged as 37, leaving 40 - 37
		// = 3 scrap, and armor is restored to 100.
		Assert.Equal("37", station.costDisplay.text);
		Run.Press("Interact", 1);
		Assert.Equal(100, hull.armorCurrent);
		Assert.Equal(3, hull.scrap);
		Assert.Equal("Armor repaired", game.PlayerObject.GetComponentInChildren<UI_controller>().module_title.text);
	}
}
