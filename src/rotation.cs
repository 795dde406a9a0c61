/*
 * Rotates by axis*speed Euler degrees per frame, not per second; randomize picks each axis
 * component in [0,1].
 */
using UnityEngine;

public class rotation : MonoBehaviour 
{
	public float speed;
	public Vector3 axis;
	public bool randomize;

	void Start() {if(randomize){axis = new Vector3(Random.Range(0f,1f),Random.Range(0f,1f),Random.Range(0f,1f));} }

	void Update()
	{
		transform.Rotate(axis*speed);
	}
}
