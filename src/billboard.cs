/*
 * Turns the object toward the main camera's y and z while keeping its own x, so it only tilts in
 * that plane.
 */
using UnityEngine;

public class billboard : MonoBehaviour
{
	private Vector3 target;
	private Transform cam;

	void Start(){
		if(Camera.main != null){ cam = Camera.main.transform; }

	}
	
	void LateUpdate(){
		if(cam != null){
		    target = new Vector3(transform.position.x,cam.position.y,cam.position.z);
			transform.LookAt(target); 
		}
	}
}
