/*
 * Awake instantiates one prefab from objects, rotated 180 degrees about y and parented here.
 * getObjectInstance returns it, or null if the pick was null.
 */
using UnityEngine;

public class spawn_object : MonoBehaviour {
	
	public GameObject[] objects;

	GameObject object_instance;

	void Awake () {
		// With more than one entry, the pick is uniform over all indices.
		if(objects.Length > 1) {
			int random_index = Random.Range(0, objects.Length);
			if(objects[random_index] != null) {
				object_instance = Instantiate(objects[random_index], transform.position, Quaternion.Euler(0, 180, 0));
				object_instance.transform.parent = transform;
			}
		}
		else {
			if(objects[0] != null) {
				object_instance = Instantiate(objects[0], transform.position, Quaternion.Euler(0, 180, 0));
				object_instance.transform.parent = transform;
			}
		}
	}

	public GameObject getObjectInstance() {
		return object_instance;
	}
}
