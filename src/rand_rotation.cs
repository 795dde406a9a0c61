using UnityEngine;

public class rand_rotation : MonoBehaviour {
	public bool rand_x, rand_y, rand_z;
	Quaternion r;

	void Start() {
		r = Random.rotation;
		// Each unchecked axis keeps the current angle, each checked one takes the random rotation's.
		Vector3 angles = r.eulerAngles;
		if(!rand_x) angles.x = transform.rotation.eulerAngles.x;
		if(!rand_y) angles.y = transform.rotation.eulerAngles.y;
		if(!rand_z) angles.z = transform.rotation.eulerAngles.z;
		transform.rotation = Quaternion.Euler(angles);
	}
}
