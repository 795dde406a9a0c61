using UnityEngine;

//Controls the behavior of scrap.
public class scrap : MonoBehaviour
{
	//Private.
	private float timer;                //overall lifespan.
	private float distanceToPlayer;     //display distance from player.
	private Rigidbody r;                //rigidbody 
	private hull_stats player_hull;     //player hull.
	private death_FX FX;                //death effect and sound.
	
	void Start()
	{
		//set up local variables.
		player_hull = game_controller.instance.player.GetHullStats();
		r = GetComponent<Rigidbody>();
		FX = GetComponentInChildren<death_FX>();
		timer = 0;
	}

	void Update () 
	{
		//Game settings.
		game_controller game = game_controller.instance;
		//Delay before the scrap can be picked up.
		if (timer < 0.5)
		{
			timer += Time.deltaTime;
		}
		//pickup logic.
		else if (!game.player.isDead()) 
		{
			distanceToPlayer = Vector3.Distance(transform.position, game.PlayerObject.transform.position);
			//if too close to player. pick up scarp.
			if (distanceToPlayer <= 2)
			{
				if (game.mutators.Greed)
				{
					player_hull.scrap += 2;
				}
				else
				{
					player_hull.scrap += 1;
				}
				FX.PlayDeathAudio();
				FX.DestroySelf(0.8f);
				Destroy(transform.gameObject);
			}
			//if close to player, accelerate towards player.
			else if (distanceToPlayer <= player_hull.collectDistance)
			{
				accelerateToTarget();
			}
			//cleanup for long lived fragments.
			else if (distanceToPlayer > 3000)
			{
				Destroy(gameObject);
			}
		}
	}

	void accelerateToTarget()
    {
		//Private.
        Vector3 v = (game_controller.instance.PlayerObject.transform.position - transform.position);
        // Homing speed is the player's maxSpeed plus 100, so scrap always catches up even when the
        // player is flying at full speed.
        r.velocity = v.normalized * (player_hull.maxSpeed + 100);
        transform.forward = v.normalized;
    }
}
