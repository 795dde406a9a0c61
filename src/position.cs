/*
 * Places the object at a random XZ point within 15000 of origin, keeping height.
 */
using UnityEngine;

public class position : MonoBehaviour {

	void Awake() {
		Vector3 randSpawnPoint = Random.insideUnitSphere * 15000;
		Vector3 spawnOffset = transform.position;
		spawnOffset.x = randSpawnPoint.x;
		spawnOffset.z = randSpawnPoint.z;
		transform.position = spawnOffset;
	}
}
