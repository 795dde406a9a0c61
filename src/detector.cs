/*
 * Stores the first trigger entrant whose root has targetTag; later entrants are ignored while
 * target is set.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class detector : MonoBehaviour {

	public string targetTag;
	public GameObject target; 

	void OnTriggerEnter(Collider other)
	{
		if (!target && other.transform.root.tag == targetTag)
		{
			target = other.gameObject;
		}	
	}

}
