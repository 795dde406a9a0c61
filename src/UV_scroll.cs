/*
 * Scrolls texture offsets every frame at a set UV rate per second, moving the first material and,
 * when one exists, the second material on its own.
 */
using UnityEngine;

public class UV_scroll : MonoBehaviour
{
	public bool normal_map;
	public Vector2 Scroll_1 = new Vector2(0.02f,0.0f);
	public Vector2 Scroll_2 = new Vector2(0.02f,0.0f);

	private Vector2 Offset_1 = Vector2.zero;
	private Vector2 Offset_2 = Vector2.zero;
	
	void Update()
	{
		Offset_1 += Scroll_1 * Time.deltaTime;
		Offset_2 += Scroll_2 * Time.deltaTime;

		GetComponent<Renderer>().materials[0].SetTextureOffset("_MainTex", Offset_1);
		// The bump map takes Offset_1 so it moves with the main texture; Scroll_2 drives only the
		// second material.
		GetComponent<Renderer>().materials[0].SetTextureOffset("_BumpMap", Offset_1);

		if (GetComponent<Renderer>().materials.Length >1)
		{
			GetComponent<Renderer>().materials[1].SetTextureOffset("_MainTex", Offset_2);
		}
		
	}
}
