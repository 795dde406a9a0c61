using UnityEngine;

//Controls the behavior and functionality of offensive guided missiles.
public class missile : MonoBehaviour
{
	[Header("Effects")]
	public GameObject hit_FX;
	public GameObject terrain_hit_FX;

	[Header("Behavior")]  
	public float detectRange;
	public float escapeRange;
	public float duration;
	public bool ally;

	//Private.
	private Vector3 targetPos;				//position of target.
	private float distanceToTarget;			//distance from target.
	private hull_stats hull;				//hull stats.
	private GameObject target;				//target object.
	private SphereCollider detector;        //collector for AI.
	private death_FX death_FX_player;

	//Awake is called before anything.
	//Used for declaring local variables.
	void Awake()
	{	
		hull = GetComponent<hull_stats>();
		target = null;
		gameObject.layer = LayerMask.NameToLayer("noCollisionWithSelf");
		detector = GetComponentInChildren<SphereCollider>();
		// The detector radius comes from detectRange, so that value must be set on the prefab
		// before Awake runs; changing it later has no effect.
		detector.radius = detectRange;
		death_FX_player = GetComponentInChildren<death_FX>();
	}
	
	//This function is called every frame.
	void LateUpdate () 
	{
		if (target != null) 
		{
			targetPos = target.transform.position;
			distanceToTarget = Vector3.Distance(transform.position, targetPos);
			// Steering happens only inside escapeRange; outside it the missile keeps its heading
			// but still holds the target.
			if (distanceToTarget < escapeRange){
				lookAt(targetPos);
			}
		}
		accelerate ();
		// duration is a lifetime in seconds that counts down each frame, and the missile is
		// destroyed once it reaches zero or below.
		if(duration > 0) 
		{
			duration -= Time.deltaTime;
		} 
		else 
		{
			Destroy (transform.gameObject);
		}
	}

	//Changes the direction to the target.
	void lookAt (Vector3 target_position)
	{		
		Quaternion targetDirection = Quaternion.LookRotation (target_position - transform.position);
		// Slerp by deltaTime times torque turns gradually, so a higher torque gives a tighter
		// turn.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetDirection, Time.deltaTime * hull.torque);
	}

	//Moves the rocket.
	void accelerate ()
	{
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * hull.acceleration);
		if (GetComponent<Rigidbody>().velocity.magnitude > hull.maxSpeed) 
		{
			// Speed is clamped after the force is added, so the missile never goes faster than
			// maxSpeed even under constant thrust.
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * hull.maxSpeed;
		}
	}

	//Called when another collider enters the detector range.
	//Used to detect nearby hostiles.
	private void OnTriggerEnter(Collider other)
	{
		if (ally){
			// Allied missiles take any collider tagged enemy, while hostile ones match on the root
			// tag, so any child collider of the player counts.
			if(other.transform.tag == "enemy")
			{
				target = other.transform.gameObject;
			}
		}else{
			if(other.transform.root.tag == "Player")
			{
				target = other.transform.gameObject;
			}
		}
	}

	//Called when another collider hits this instance.
	private void OnCollisionEnter(Collision other)
	{
		if (other.transform.tag == "terrain") 
		{
			if (terrain_hit_FX != null)
			{
				Destroy (Instantiate (terrain_hit_FX, transform.position, transform.rotation), 5);
			}
		}
		// Any collision destroys the missile at once; terrain only adds its own effect first.
		death (0);
	}

	//called when missile is to be destroyed.
	public void death(float time)
	{
		// A time of zero destroys the missile right away; any other value defers the call by that
		// many seconds.
		if (time == 0)
		{
			destroySelf();
		}
		else
		{
			Invoke("destroySelf", time);
		}
	}

	void destroySelf()
	{
		// The trail effect is stopped and left for one second so its particles fade instead of
		// vanishing with the missile.
		death_FX_player.particle_FX.Stop();
		death_FX_player.DestroySelf(1);
		if (hit_FX != null)
		{
			Destroy(Instantiate(hit_FX, transform.position, transform.rotation), 10);
		}
		Destroy(transform.gameObject);
	}
}
