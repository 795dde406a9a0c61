/*
 * Tests the course of a run. Start spawns the player's ship and weapons with the HUD filled.
 * Thrust and turning work until the ship is disabled. Repairing three stations with scrap opens
 * the warpgate, and flying into it builds the next level. The HUD follows the hull, shows timed
 * messages, aims its pointers and hides while warping. Each test begins with Run.Start, whose
 * three frames leave the ship still at warp speed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests {
	[Fact]
	public void StartingARunSpawnsThePlayerAndBuildsTheFirstLevel() {
		game_controller game = Run.Start();
		GameObject player = game.PlayerObject;
		// Weapons are expected in child order: cannon, then missile_launcher.
		Assert.Equal("fighter", player.GetComponentInChildren<hull_stats>().name);
		Assert.Equal(new[] { "cannon", "missile_launcher" }, player.GetComponentsInChildren<weapon_controller>().Select(w => w.name));
		Assert.False(game.loading);
		Assert.True(game.warpgate && game.generator && game.navigation && game.server);
		// Just after start the ship still moves at 120 on z, the speed it arrives at.
		Assert.Equal(120, player.GetComponent<Rigidbody>().velocity.z, 1);
		UI_controller hud = player.GetComponentInChildren<UI_controller>();
		Assert.Equal(100, hud.armor_slider.value);
		Assert.Equal(50, hud.shields_slider.value);
		Assert.Equal("0", hud.scrap_text.text);
	}

	[Fact]
	public void ThrustAndTurnUntilStunned() {
		game_controller game = Run.Start();
		Rigidbody body = game.PlayerObject.GetComponent<Rigidbody>();
		ParticleSystem flame = game.PlayerObject.GetComponentInChildren<thrusters>().GetComponent<ParticleSystem>();
		body.velocity = Vector3.zero;
		Input.SetAxis("Thrust", 1);
		Run.Frames(30);
		// From rest, 30 frames of full thrust give between 30 and 50 on z, and the thruster flame
		// plays. After 90 frames speed settles at 80.
		Assert.InRange(body.velocity.z, 30, 50);
		Assert.True(flame.isPlaying);
		Run.Frames(60);
		Assert.Equal(80, body.velocity.magnitude, 1);
		Input.SetAxis("Thrust", 0);
		Input.SetAxis("Horizontal", 1);
		Run.Frames(30);
		Assert.False(flame.isPlaying);
		// With thrust released the flame stops. 30 frames of full Horizontal turn the nose exactly
		// onto +x.
		Assert.True(game.PlayerObject.transform.forward == new Vector3(1, 0, 0));

		float speed = body.velocity.magnitude;
		game.player.disabled(true);
		Input.SetAxis("Thrust", 1);
		Run.Frames(30);
		Assert.True(game.PlayerObject.transform.forward == new Vector3(1, 0, 0));
		// While disabled, thrust and turning are ignored: heading and speed stay as they were.
		Assert.Equal(speed, body.velocity.magnitude);
	}

	[Fact]
	public void RepairingTheThreeStationsOpensTheWarpgateToTheNextLevel() {
		game_controller game = Run.Start();
		hull_stats hull = game.player.GetHullStats();
		hull.scrap = 100;
		game.PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Transform player = game.PlayerObject.transform;
		station gate = game.warpgate.GetComponent<station>();
		// Interact is held for the whole repair sequence. The player is moved 100 units in front
		// of each object so the game registers the player as there.
		Input.SetButton("Interact", true);
		player.position = game.warpgate.transform.position + new Vector3(0, 0, 100);
		Run.Frames(2);
		// Touching the gate before the three stations are online does not repair it.
		Assert.False(gate.repaired);
		foreach (GameObject task in new[] { game.generator, game.navigation, game.server }) {
			player.position = task.transform.position + new Vector3(0, 0, 100);
			Run.Frames(1);
			Assert.Equal("ONLINE", task.GetComponent<station>().statusDisplay.text);
		}
		// Three station repairs take 30 of the 100 scrap.
		Assert.Equal(70, hull.scrap);
		Assert.True(game.generator_repaired && game.navigation_repaired && game.server_repaired);
		Marker.On("FX/Warp/warpgate_FX");
		player.position = game.warpgate.transform.position + new Vector3(0, 0, 100);
		Run.Frames(2);
		Input.SetButton("Interact", false);
		Assert.True(gate.repaired);
		Assert.True(gate.generator_icon.color == Color.green && gate.navigation_icon.color == Color.green && gate.server_icon.color == Color.green);
		// Repairing the gate turns its three icons green and spawns one warpgate effect.
		Assert.Equal(1, Marker.count);

		player.position = game.warpgate.transform.position;
		Run.Frames(1);
		// Entering the gate raises levelIndex to 1 and clears the repair flags that frame. The old
		// gate is destroyed a frame later and a new gate replaces it.
		Assert.Equal(1, game.levelIndex);
		Assert.False(game.generator_repaired);
		Run.Frames(1);
		Assert.False(gate);
		Assert.True(game.warpgate && game.warpgate != gate.gameObject);
		Assert.Equal(0, hull.scrap);
		// The warp takes the 70 scrap that was left, and on the second level a generator repair
		// costs 15.
		Assert.Equal("15", game.generator.GetComponent<station>().costDisplay.text);
	}

	[Fact]
	public void TheHudShowsTheShipAndMessagesPointsAtTheStationsAndHidesDuringWarp() {
		game_controller game = Run.Start();
		hull_stats hull = game.player.GetHullStats();
		UI_controller hud = game.PlayerObject.GetComponentInChildren<UI_controller>();
		// A module raises the maximum.
		hull.shieldsMax = 60;
		hull.shieldsCurrent = 55;
		hull.scrap = 3;
		game.player.displayMessage("Title", "Message", 0);
		Run.Frames(60);
		Assert.Equal(60, hud.shields_slider.maxValue);
		Assert.Equal(hull.shieldsCurrent, hud.shields_slider.value);
		// Over 60 frames shields regain 1 to 3 from 55, and the slider's max and value follow the
		// hull's.
		Assert.InRange(hull.shieldsCurrent, 56, 58);
		Assert.Equal("3", hud.scrap_text.text);
		// A message with time 0 is still shown after 60 frames. clearModule empties it at once.
		Assert.Equal("Message", hud.module_message.text);
		game.player.clearModule();
		Assert.Equal("", hud.module_message.text);
		game.player.displayMessage("Title", "Message", 1);
		Run.Frames(61);
		// A message with time 1 has cleared by 61 frames.
		Assert.Equal("", hud.module_title.text);

		GameObject[] objectives = { game.warpgate, game.generator, game.navigation, game.server };
		for (int i = 0; i < 4; i++) {
			Vector3 toward = (objectives[i].transform.position - hud.pointers[i].position).normalized;
			// Each pointer faces its objective in the order gate, generator, navigation, server,
			// to within 0.01.
			Assert.True(Vector3.Distance(toward, hud.pointers[i].forward) < 0.01f);
		}
		Object.Destroy(game.server);
		Run.Frames(2);
		// A destroyed objective hides its pointer within 2 frames. Pointers for objectives that
		// still exist stay shown.
		Assert.False(hud.pointers[3].gameObject.activeSelf);
		Assert.True(hud.pointers[0].gameObject.activeSelf);

		game.nextLevel();
		// nextLevel hides the HUD panel at once, and it shows again after one frame.
		Assert.False(hud.panel.activeSelf);
		Run.Frames(1);
		Assert.True(hud.panel.activeSelf);
	}
}
