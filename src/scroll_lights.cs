/*
 * Switches on three lights one after another, at 0.5, 1 and 1.5 seconds, then turns all three off
 * and restarts.
 */
using UnityEngine;

public class scroll_lights : MonoBehaviour
{
	public float speed;
	public GameObject light_01;
	public GameObject light_02;
	public GameObject light_03;

	private float timer;
	
	void Start()
	{
		timer = 0;
		light_01.SetActive(false);
		light_02.SetActive(false);
		light_03.SetActive(false);
	}

	void Update()
	{
		// The timer resets on the first frame after it passes 2, so each cycle lasts slightly over
		// two seconds.
		if(timer <=2) {timer += Time.deltaTime;}

		else {timer=0 ;light_01.SetActive(false);light_02.SetActive(false);light_03.SetActive(false);}

		if (timer > 0.5) {light_01.SetActive(true);}
		if (timer > 1) {light_02.SetActive(true);}
		if (timer > 1.5) {light_03.SetActive(true);}
	}
}
