/*
 * On start, destroys the parent of each terrain-tagged collider within size of this object, when
 * that parent is also tagged terrain.
 */
using UnityEngine;

public class clearArea : MonoBehaviour {

	public float size;

	void Start () {
		Collider[] hitColliders = Physics.OverlapSphere(transform.position,size);
		foreach(Collider hitCollider in hitColliders)
		{
			if(hitCollider.transform.tag == "terrain" && hitCollider.transform.parent.tag == "terrain" )
				Destroy(hitCollider.transform.parent.gameObject);
		}
	}
}
