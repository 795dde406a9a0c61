/*
 * Generates a level in Awake from prefab folders under Resources: the chosen level set supplies
 * terrain, and a shared folder supplies devices, stations, hazards and gamestate objects. It
 * spawns the player spawn at this object, then places each category in turn through two helpers.
 * The helpers scale each instance by this object's scale times a factor and parent it here.
 * Terrain-checked placements are dropped, not retried, when any collider lies within 20 units, so
 * the counts are upper bounds.
 */
using UnityEngine;

public class level_builder : MonoBehaviour {
	public enum LevelSet {AsteroidBelt, IceFlow, Infestation, DebrisField};
	public LevelSet levelSet;
	// counts: number of each resource to generate.
	public int commonTerrainCount;
	public int uncommonTerrainCount;
	public int commonDevicesCount;
	public int uncommonDevicesCount;
	public int stationCount;
	public int hazardCount;
	public int backgroundDensity;

	public bool VerticalRotationOnly;

	Object[] commonTerrain, uncommonTerrain, backgroundTerrain;	// probability based
	Object[] commonDevices, uncommonDevices, stations, hazards;		// static count
	Object[] gamestate; // Includes level counter, (mutator?) sets

	private void Awake() {
		// select everything from function of level set
		string levelString = "Levels/" + levelSet.ToString() + "/";
		commonTerrain = Resources.LoadAll(levelString + "CommonTerrain");
		uncommonTerrain = Resources.LoadAll(levelString + "UncommonTerrain");
		backgroundTerrain = Resources.LoadAll(levelString + "BackgroundTerrain");

		// select everything from shared set
		commonDevices = Resources.LoadAll("Levels/Shared/CommonDevices");
		uncommonDevices = Resources.LoadAll("Levels/Shared/UncommonDevices");
		stations = Resources.LoadAll("Levels/Shared/Stations");
		hazards = Resources.LoadAll("Levels/Shared/Hazards");
		gamestate = Resources.LoadAll("Levels/Shared/Gamestate");

		// random select commonTerrainCount ... hazardCount times.
		// Amm Extra wide initially favoring edge, devices, and stations, then terrains
		Instantiate(Resources.Load("Levels/Shared/player_spawn"), transform.position, transform.rotation);
		for(int i = 0; i <= gamestate.Length - 1; i++) {
			// With terrainCheck false, gamestate objects are always placed, within 1000 units at y
			// 0.
			randomlyPlace(gamestate[i] as GameObject, 1, 1000, 0, Quaternion.identity, false);
		}
		// The edge ring takes 2001 rocks; each count below is tried that many times.
		for(int i = 0; i <= 2000; i++) {
			// Integer Range, so the scale is 6 or 7.
			randomlyPlaceEdge(commonTerrain[Random.Range(0, commonTerrain.Length)], Random.Range(6, 8), randomRotation());
		}
		for(int i = 0; i < backgroundDensity; i++) {
			// Background pieces sit 600 to 3999 units below the plane, are scaled 2 to 6, and are
			// never overlap-checked.
			randomlyPlace(backgroundTerrain[Random.Range(0, backgroundTerrain.Length)] as GameObject, Random.Range(2, 7), 18000, -Random.Range(600, 4000), randomRotation(), true);
		}
		for(int i = 0; i < stationCount; i++) {
			randomlyPlace(stations[Random.Range(0, stations.Length)] as GameObject, 1, 10000, 0, Quaternion.identity, true);
		}
		for(int i = 0; i < uncommonTerrainCount; i++) {
			randomlyPlace(uncommonTerrain[Random.Range(0, uncommonTerrain.Length)] as GameObject, 1, 10000, 0, Quaternion.identity, true);
		}
		for(int i = 0; i < uncommonDevicesCount; i++) {
			randomlyPlace(uncommonDevices[Random.Range(0, uncommonDevices.Length)] as GameObject, 1, 10000, 0, Quaternion.identity, true);
		}
		for(int i = 0; i < hazardCount; i++) {
			randomlyPlace(hazards[Random.Range(0, hazards.Length)] as GameObject, 1, 10000, 0, Quaternion.identity, true);
		}
		for(int i = 0; i < commonDevicesCount; i++) {
			randomlyPlace(commonDevices[Random.Range(0, commonDevices.Length)] as GameObject, 1, 10000, 0, Quaternion.identity, true);
		}
		for(int i = 0; i < commonTerrainCount; i++) {
			// Scale is 1 or 2 and the spread is 13500, so these pieces stay inside the 14500 edge
			// ring.
			randomlyPlace(commonTerrain[Random.Range(0, commonTerrain.Length)] as GameObject, Random.Range(1, 3), 13500, 0, randomRotation(), true);
		}
	}

	Quaternion randomRotation() {
		Quaternion result;
		// Yaw-only rotation turns pieces about the vertical axis only.
		if(VerticalRotationOnly) {
			result = Quaternion.Euler(0, Random.Range(0, 360), 0);
		} else {
			result = Random.rotation;
		}
		return result;
	}

	void randomlyPlace(GameObject o, int scale, int spread, int depth, Quaternion rot, bool terrainCheck) {
		// Depth then replaces y, so this object's height is ignored and the offset stays within
		// spread on the XZ plane.
		Vector3 randSpawnPoint = transform.position + Random.insideUnitSphere * spread;
		randSpawnPoint.y = depth;
		// A placement is skipped entirely when terrainCheck is set and something lies within 20
		// units.
		if(!Physics.CheckSphere(randSpawnPoint, 20) || !terrainCheck) {
			GameObject instance = Instantiate(o, randSpawnPoint, rot);
			instance.transform.localScale = transform.localScale * scale;
			instance.transform.parent = transform;
		}
	}
	void randomlyPlaceEdge(Object o, int scale, Quaternion rot) {
		// A unit direction times 14500 gives a point on a circle around the world origin, not
		// around this object. The next lines move it onto the XZ plane and jitter each axis by
		// -1600 to 1599.
		Vector3 randSpawnPoint = Random.insideUnitCircle.normalized * 14500;
		randSpawnPoint.z = randSpawnPoint.y;
		randSpawnPoint.y = 0;
		randSpawnPoint.z += Random.Range(-1600, 1600);
		randSpawnPoint.x += Random.Range(-1600, 1600);
		GameObject instance = Instantiate(commonTerrain[Random.Range(0, commonTerrain.Length)], randSpawnPoint, rot) as GameObject;
		instance.transform.localScale = transform.localScale * scale;
		instance.transform.parent = transform;
	}
}
