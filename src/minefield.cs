/*
 * Lays mines on a grid centred here, but only inside the cross-shaped band within bevel of either
 * centre axis.
 */
using UnityEngine;

public class minefield : MonoBehaviour {
	public GameObject minePrefab;
	public int height, width, spacing;
	public float variance;
	public float bevel;
	
	void Start() {
		width *= spacing;
		height *= spacing;
		for(int i = -height/2; i < height/2; i += spacing) {
			for(int j = -width/2; j < width/2; j += spacing) {
				if((i < bevel && i > -bevel) || (j < bevel && j > -bevel)) {
					float r = Random.Range(0.0f, variance);
					// The roll is uniform over 0 to variance, so three quarters of the band points
					// get a mine.
					if(r <= (variance / 2) + (variance / 4)) {
						GameObject m = Instantiate(minePrefab, transform.position + new Vector3(i, 0, j), Quaternion.identity);
						m.transform.parent = transform;
					}
				}
			}
		}
	}

	void Update () {
	
	}
}
