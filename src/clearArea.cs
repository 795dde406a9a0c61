using UnityEngine;

public class clearArea : MonoBehaviour {

	public float size;

	void Start () {
		// Runs once at Start. A match removes the whole parent, so each terrain collider in range
		// needs a parent.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position,size);
		foreach(Collider asdf in hitColliders)
		{
			if(asdf.transform.tag == "terrain" && asdf.transform.parent.tag == "terrain" )
				Destroy(asdf.transform.parent.gameObject);
		}
	}
}
