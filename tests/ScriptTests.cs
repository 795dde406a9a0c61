/*
 * Exercises the gameplay and UI components one behaviour at a time, mostly by starting a game with
 * Run.Start, spawning prefabs, advancing with Run.Frames and reading the resulting component
 * state. Tests that need a ship without the player build one with Rig: a bare object carrying a
 * salvage_controller and its three mount children, placed at the shared away point. Marker.count
 * is static and shared between tests, so the death-effect test zeroes it before asserting on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScriptTests {
	/// <summary>
	/// Placement point 500 units above the origin, used by the rig and by most spawned objects
	/// here.
	/// </summary>
	static readonly Vector3 away = new Vector3(0, 500, 0);

	/// <summary>
	/// The child names must match what the mount test looks up; the equip methods are expected to
	/// parent items under the child of the matching name.
	/// </summary>
	static salvage_controller Rig() {
		var rig = new GameObject("rig");
		rig.transform.position = away;
		foreach (string mount in new[] { "weapons", "modules", "drones" }) new GameObject(mount).transform.parent = rig.transform;
		return rig.AddComponent<salvage_controller>();
	}

	[Fact]
	public void EquippedDronesFireWithThePrimaryUnlessStunned() {
		Run.Start();
		// An unmounted drone, used to show that the fire input reaches only the equipped drone.
		GameObject loose = Run.Spawn("Salvage/Drones/drone", away + new Vector3(0, 0, 50));
		salvage_controller mounts = Rig();
		mounts.equipDrone(Run.Prefab("Salvage/Drones/drone"));
		drone d = mounts.GetComponentInChildren<drone>();
		// One frame lets the mounted drone's components start before its gun is read.
		Run.Frames(1);
		weapon_controller gun = d.GetComponentInChildren<weapon_controller>();
		// The gun's ship is the drone itself, not the rig the drone is mounted on.
		Assert.Equal(d.gameObject, gun.ship);
		Run.Press("FirePrimary", 1);
		Assert.True(gun.isFiring);
		Assert.False(loose.GetComponentInChildren<weapon_controller>().isFiring);
		// Once the one-frame press is over the gun stops, so firing follows the button frame by
		// frame.
		Run.Frames(1);
		Assert.False(gun.isFiring);
		// With the drone's damage state stunned, the same press no longer fires.
		d.GetComponent<simpleDamageState>().stunned = true;
		Run.Press("FirePrimary", 1);
		Assert.False(gun.isFiring);
	}

	[Fact]
	public void SalvageControllerMountsGunsModulesAndDrones() {
		Run.Start();
		salvage_controller mounts = Rig();
		Transform rig = mounts.transform;
		mounts.equipGun(Run.Prefab("Salvage/Weapons/cannon"));
		mounts.equipModule(Run.Prefab("Salvage/Modules/Common/armor_plating"));
		mounts.equipDrone(Run.Prefab("Salvage/Drones/drone"));
		// Find by plain name only succeeds if the mounted instances carry the prefab's name
		// without a "(Clone)" suffix.
		Assert.Equal("weapons", mounts.weapon.transform.parent.name);
		Assert.NotNull(rig.Find("modules").Find("armor_plating"));
		Assert.NotNull(rig.Find("drones").Find("drone"));
	}

	[Fact]
	public void BillboardsTurnTowardTheCameraKeepingTheirX() {
		game_controller game = Run.Start();
		Transform bar = Run.Spawn("UI/UI_entity", new Vector3(100, 0, 50)).transform;
		Run.Frames(1);
		Transform cam = Camera.main.transform;
		// The expected direction takes the camera's y and z but the bar's own x of 100, so the bar
		// may turn only within its y-z plane; 1e-4 absorbs float error.
		Assert.True(Vector3.Distance(bar.forward, (new Vector3(100, cam.position.y, cam.position.z) - bar.position).normalized) < 1e-4f);
	}

	[Fact]
	public void SpinTurnsByAxisTimesSpeedEachFrame() {
		Run.Start();
		GameObject rock = Run.Spawn("Levels/AsteroidBelt/CommonTerrain/asteroid", away);
		Run.Frames(1);
		rotation spin = rock.GetComponent<rotation>();
		// The axis must be non-zero, so the rock has a direction to spin in, with no component
		// above 1.
		Assert.True(spin.axis != Vector3.zero && spin.axis.x <= 1 && spin.axis.y <= 1 && spin.axis.z <= 1);
		Quaternion before = rock.transform.rotation;
		Run.Frames(1);
		// Comparing forward vectors accepts equivalent quaternions. Example: axis (0,1,0) at speed
		// 2 turns the rock 2 degrees about y each frame.
		Assert.True(Vector3.Distance(before * Quaternion.Euler(spin.axis * spin.speed) * Vector3.forward, rock.transform.forward) < 1e-4f);
	}

	[Fact]
	public void RandomRotationKeepsTheUncheckedAxes() {
		Run.Start();
		// rand_y is cleared on the object Run.Prefab returns before spawning from it, so the
		// spawned copy gets no random turn about y.
		Run.Prefab("Levels/AsteroidBelt/BackgroundTerrain/distant_asteroid").GetComponent<rand_rotation>().rand_y = false;
		Transform rock = Run.Spawn("Levels/AsteroidBelt/BackgroundTerrain/distant_asteroid", away).transform;
		Run.Frames(1);
		// No turn about y: forward stays in the y-z plane.
		Assert.Equal(0, rock.forward.x, 4);
		// A w of 1 is the identity, so this shows that the x or z turn was still applied.
		Assert.NotEqual(1, rock.rotation.w);
	}

	[Fact]
	public void TextureOffsetsScrollPerSecond() {
		game_controller game = Run.Start();
		// The dust renderer has two materials; the first scrolls along x and the second along y.
		Material[] materials = game.PlayerObject.transform.Find("dust").GetComponent<Renderer>().materials;
		Vector2 first = materials[0].GetTextureOffset("_MainTex"), second = materials[1].GetTextureOffset("_MainTex");
		Run.Frames(60);
		// 60 frames count as one second, giving 0.02 per second. The bump map is measured from the
		// main texture's starting x, so both offsets must start equal and move together.
		Assert.Equal(0.02f, materials[0].GetTextureOffset("_MainTex").x - first.x, 4);
		Assert.Equal(0.02f, materials[0].GetTextureOffset("_BumpMap").x - first.x, 4);
		Assert.Equal(0.01f, materials[1].GetTextureOffset("_MainTex").y - second.y, 4);
	}

	[Fact]
	public void ScrollingLightsComeOnInTurnAndGoOffTogether() {
		game_controller game = Run.Start();
		scroll_lights lights = Run.Spawn("Levels/Shared/Stations/stations", away).GetComponentInChildren<scroll_lights>();
		GameObject[] all = { lights.light_01, lights.light_02, lights.light_03 };
		// The frame steps add up to 25, 45, 75, 105, 125 and 155, with 0, 1, 2, 3, 0 and 1 lights
		// lit. A light comes on about every 30 frames, and once all three are lit they all go off
		// together before the cycle repeats.
		foreach (var (frames, on) in new[] { (25, 0), (20, 1), (30, 2), (30, 3), (20, 0), (30, 1) }) {
			Run.Frames(frames);
			Assert.Equal(on, System.Array.FindAll(all, l => l.activeSelf).Length);
		}
	}

	[Fact]
	public void DeathEffectsPlayDetachAndRemoveThemselves() {
		Run.Start();
		GameObject piece = Run.Spawn("Salvage/scrap", away);
		death_FX fx = piece.GetComponentInChildren<death_FX>();
		fx.gameObject.AddComponent<Marker>();
		// The particle call must raise the count to exactly 1, so the count is zeroed only after
		// the Marker is attached.
		Marker.count = 0;
		fx.PlayDeathAudio();
		fx.PlayDeathParticleEffect();
		Assert.True(fx.sound_FX.isPlaying);
		Assert.Equal(1, Marker.count);
		// The delayed self-destroy is requested before the parent is destroyed. One frame later
		// the effect must have detached and outlived its parent.
		fx.DestroySelf(0.5f);
		Object.Destroy(piece);
		Run.Frames(1);
		Assert.True(fx && fx.transform.parent == null);
		// 31 frames in all exceed the 0.5 s delay at 60 frames per second.
		Run.Frames(30);
		Assert.False(fx);
	}

	[Fact]
	public void SpawnObjectPlacesItsObjectUnderItFacingBack() {
		Run.Start();
		// Although the pod is turned 90 degrees about y, the spawned object must face world -z.
		GameObject pod = Object.Instantiate(Run.Prefab("Projectiles/turret_pod"), away, Quaternion.Euler(0, 90, 0));
		spawn_object spawner = pod.GetComponentInChildren<spawn_object>();
		GameObject spawned = spawner.getObjectInstance();
		Assert.Equal(spawner.transform, spawned.transform.parent);
		Assert.True(spawned.GetComponent<turret>());
		Assert.True(Vector3.Distance(spawned.transform.forward, new Vector3(0, 0, -1)) < 1e-4f);
	}

	[Fact]
	public void DetectorsKeepTheFirstObjectWithTheirTag() {
		Run.Start();
		// This detector sits on a drone; a second drone close by does not become its target.
		detector eye = Run.Spawn("Salvage/Drones/drone", away).GetComponentInChildren<detector>();
		Run.Spawn("Salvage/Drones/drone", away + new Vector3(0, 0, 50));
		Run.Frames(1);
		Assert.False(eye.target);
		GameObject first = Run.Spawn("Enemies/turret", away + new Vector3(0, 0, 150));
		Run.Frames(1);
		// A turret placed closer, at 100, does not replace the one seen first at 150.
		Run.Spawn("Enemies/turret", away + new Vector3(0, 0, 100));
		Run.Frames(1);
		Assert.Equal(first, eye.target);
	}

	[Fact]
	public void TheCameraFrustumIsDrawnAtTheCamera() {
		game_controller game = Run.Start();
		Camera cam = Camera.main;
		cam.GetComponent<DrawCameraFrustrum>().OnDrawGizmos();
		Assert.True(Gizmos.color == Color.cyan);
		Assert.Equal(Matrix4x4.TRS(cam.transform.position, cam.transform.rotation, Vector3.one), Gizmos.matrix);
		// The tuple follows Gizmos.DrawFrustum's argument order: centre zero in the camera's
		// matrix space, 60 degree field of view, far 5000, near 0.3 and aspect 16:9.
		Assert.Equal((Vector3.zero, 60f, 5000f, 0.3f, 16f / 9), Gizmos.lastFrustum);
	}

	[Fact]
	public void TheListScrollsTheSelectedItemIntoView() {
		var list = new GameObject("list");
		ScrollRect scroll = list.AddComponent<ScrollRect>();
		EventSensitiveScrollRect handler = list.AddComponent<EventSensitiveScrollRect>();
		scroll.content = new GameObject("content").AddComponent<RectTransform>();
		scroll.viewport = new GameObject("viewport").AddComponent<RectTransform>();
		scroll.content.rect = new Rect(0, 0, 100, 1000);
		scroll.viewport.rect = new Rect(0, 0, 100, 400);
		var item = new GameObject("item");
		item.AddComponent<RectTransform>().rect = new Rect(0, 0, 100, 100);
		// The view shows -700 to -300 at 0.5; an item past either edge is brought in with 30 to spare.
		foreach (var (y, expected) in new[] { (-200f, 0.8f), (-800f, 0.2f), (-500f, 0.5f) }) {
			// Each case restarts from 0.5 vertically, so no case depends on the one before.
			scroll.normalizedPosition = new Vector2(0.3f, 0.5f);
			item.transform.localPosition = new Vector3(0, y, 0);
			handler.OnUpdateSelected(new BaseEventData { selectedObject = item });
			// Taking the item's position as its centre, an item at -200 spans -150 to -250.
			// Keeping 30 spare above it puts the view top at -120, which is 120 of the 600
			// scrollable units, so 1 - 120/600 = 0.8. At -800 the view bottom moves to -880,
			// giving 0.2; at -500 the item is already in view and 0.5 stays.
			Assert.Equal(expected, scroll.normalizedPosition.y, 4);
		}
	}
}
