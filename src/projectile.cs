using UnityEngine;

//Manages the actions of a nondirectional unguided projectile.
public class projectile : MonoBehaviour 
{
	[Header("Effects")]
	public GameObject hit_FX;
	public GameObject terrain_hit_FX;

	[Header("Behavior")]        
	public int punchthrough;

	//Called when another collider hits this instance.
	private void OnCollisionEnter(Collision other)
    {
		//Terrain hit effect.
        if (other.transform.tag == "terrain")
        {
            if (terrain_hit_FX != null)
            {
                Destroy(Instantiate(terrain_hit_FX, transform.position, transform.rotation), 5);
            }
        }
		//Standard hit FX.
        else
        {
            if (hit_FX != null)
            {
                Destroy(Instantiate(hit_FX, transform.position, transform.rotation), 5);
            }
        }
        
		//Punchthrough shots.
        if (punchthrough > 0 ) 
		{
			// Each hit uses one punchthrough, so a value of 2 lets the shot pass through two
			// colliders and be destroyed on the third.
			punchthrough -= 1;
		}
		else 
		{
			Destroy (transform.gameObject);
		}
	}
}
