/*
 * Spawns enemy waves around the player from a coroutine that Awake starts and that loops for the
 * object's lifetime. Each wave waits a random pause and records the player's position. It then
 * spawns the weak, strong and support groups one enemy at a time, with a delay after each, and
 * raises spawn rates by the difficulty. The rates only gate whether a group spawns. The spawn
 * helpers pick prefabs from enemy_list and skip an enemy when anything on the spawn mask lies near
 * the recorded point.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(enemy_list))]
public class enemy_spawner : MonoBehaviour {

	[Header("Enemy Spawn Rate")]
	public float weak_spawnrate;
	public float strong_spawnrate;
	public float support_spawnrate;
	public float boss_spawnrate;
	[Header("Enemy Group Size")]
	public float weak_groupsize;
	public float strong_groupsize;
	public float support_groupsize;
	public float boss_groupsize;
	public LayerMask spawnLayerMask;

	enemy_list list;

	void Awake() {
		list = transform.GetComponent<enemy_list>();
		StartCoroutine(spawnEnemies());
	}

	IEnumerator spawnEnemies() {
		// wait a random amount of time.
		game_controller game = game_controller.instance;
		GameObject player = game.PlayerObject;

		while(true) {
			// Range excludes its max, so values run from 1 to 5 + levelIndex; a long pause has a
			// chance of 1/(5 + levelIndex), which is 1 in 5 at level 0.
			int breakChance = Random.Range(1, 6 + game_controller.instance.levelIndex);
			// long pause
			if(breakChance == 1) {
				yield return new WaitForSeconds(Random.Range(40, 50));
			// short pause
			} else {
				yield return new WaitForSeconds(Random.Range(10, 20));
			}

			// group spawning
			Vector3 spawnPoint = player.transform.position;
			if(weak_spawnrate > 0) {
				// give the group sizes some variance
				int weakGroup = Random.Range(0, 2) + (int) weak_groupsize;
				for(int i = 0; i < weakGroup; i++) {
					spawnWeak(spawnPoint);
					yield return new WaitForSeconds(1);
				}
			}
			if(strong_spawnrate > 0) {
				int strongGroup = Random.Range(0, 2) + (int) strong_groupsize;
				for(int i = 0; i < strongGroup; i++) {
					spawnStrong(spawnPoint);
					yield return new WaitForSeconds(2);
				}
			}
			if(support_spawnrate > 0) {
				int supportGroup = Random.Range(0, 2) + (int) support_groupsize;
				for(int i = 0; i < supportGroup; i++) {
					spawnSupport(spawnPoint);
					yield return new WaitForSeconds(2);
				}
			}


			// These checks run every wave, so the rates keep climbing; difficulty 12 adds one to
			// weak, strong and support, but not to boss.
			if(game.difficulty % 3 == 0) {
				weak_spawnrate++;
			}
			if(game.difficulty % 2 == 0) {
				strong_spawnrate++;
			}
			if(game.difficulty % 4 == 0) {
				support_spawnrate++;
			}
			if(game.difficulty % 8 == 0) {
				boss_spawnrate++;
			}
		}
	}
	void spawnWeak(Vector3 spawnPoint) {
		if(!Physics.CheckSphere(spawnPoint, 200, spawnLayerMask, QueryTriggerInteraction.Ignore)) {
			int index = Random.Range(0, list.weak_enemies.Length);
			// Once y is flattened, the offset lands within 600 units horizontally of the recorded
			// point.
			Vector3 spawnOffset = spawnPoint + Random.insideUnitSphere * 600;
			spawnOffset.y = 0;
			Instantiate(list.weak_enemies[index], spawnOffset, Quaternion.identity);
		}
	}
	void spawnStrong(Vector3 spawnPoint) {
		if(!Physics.CheckSphere(spawnPoint, 500, spawnLayerMask, QueryTriggerInteraction.Ignore)) {
			int index = Random.Range(0, list.strong_enemies.Length);
			Vector3 spawnOffset = spawnPoint + Random.insideUnitSphere * 800;
			spawnOffset.y = 0;
			Instantiate(list.strong_enemies[index], spawnOffset, Quaternion.identity);
		}
	}
	void spawnSupport(Vector3 spawnPoint) {
		if(!Physics.CheckSphere(spawnPoint, 400, spawnLayerMask, QueryTriggerInteraction.Ignore)) {
			int index = Random.Range(0, list.support_enemies.Length);
			Vector3 spawnOffset = spawnPoint + Random.insideUnitSphere * 800;
			spawnOffset.y = 0;
			Instantiate(list.support_enemies[index], spawnOffset, Quaternion.identity);
		}
	}
}
