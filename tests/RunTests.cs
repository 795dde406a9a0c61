using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests {
	[Fact]
	public void StartingARunSpawnsThePlayerAndBuildsTheFirstLevel() {
		game_controller game = Run.Start();
		GameObject player = game.PlayerObject;
		Assert.Equal("fighter", player.GetComponentInChildren<hull_stats>().name);
		Assert.Equal(new[] { "cannon", "missile_launcher" }, player.GetComponentsInChildren<weapon_controller>().Select(w => w.name));
		Assert.False(game.loading);
		Assert.True(game.warpgate && game.generator && game.navigation && game.server);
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
		Assert.InRange(body.velocity.z, 30, 50);
		Assert.True(flame.isPlaying);
		Run.Frames(60);
		Assert.Equal(80, body.velocity.magnitude, 1);
		Input.SetAxis("Thrust", 0);
		Input.SetAxis("Horizontal", 1);
		Run.Frames(30);
		Assert.False(flame.isPlaying);
		Assert.True(game.PlayerObject.transform.forward == new Vector3(1, 0, 0));

		float speed = body.velocity.magnitude;
		game.player.disabled(true);
		Input.SetAxis("Thrust", 1);
		Run.Frames(30);
		Assert.True(game.PlayerObject.transform.forward == new Vector3(1, 0, 0));
		Assert.Equal(speed, body.velocity.magnitude);
	}
}
