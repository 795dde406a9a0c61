using UnityEngine;

public class rand_rotation : MonoBehaviour {
	public bool rand_x, rand_y, rand_z;
	Quaternion r;

	void Start() {
		r = Random.rotation;
		// These are quaternion components, not angles: each unchecked axis keeps the current x, y
		// or z component, while w comes from the random rotation.
		if(!rand_x) r.x = transform.rotation.x;
		if(!rand_y) r.y = transform.rotation.y;
		if(!rand_z) r.z = transform.rotation.z;
		transform.rotation = r;
	}
}
