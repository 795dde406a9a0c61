using UnityEngine;
using UnityEngine.UI;

//Behavior of destruction tasks and warpgate.
public class station : MonoBehaviour 
{
	//Public
	public int cost;                //cost to repair.
	public bool repaired;           //status of repair.
	public Transform selection_box; //highlights station when player is near.
	public Text statusDisplay;      //prints status to UI.
	public Text costDisplay;        //prints cost to UI.
	public RawImage generator_icon; //status of particular destruction task.
	public RawImage navigation_icon;//status of particular destruction task.
	public RawImage server_icon;	//status of particular destruction task.
	public Material activationMaterial; //upon activation, material is changed.

	//Private.
	private bool warping;
	string station_type;

	//Called on initialization.
	void Start () 
	{
		// The station role comes from the GameObject name, so it must be named exactly warpgate,
		// generator, navigation or server.
		station_type = this.transform.name;

		repaired = false;

		if (station_type == "warpgate")
		{
			game_controller.instance.warpgate = this.gameObject;
			costDisplay.text = string.Empty;
		}
		else
		{
			//scales with game progress.
			cost += cost * game_controller.instance.levelIndex / 2;			
			costDisplay.text = cost.ToString();

			// Only the warpgate uses the status icons, so the other stations clear their
			// references.
			generator_icon = null;
			navigation_icon = null;
			server_icon = null;
		

			if (station_type == "generator"){
				game_controller.instance.generator = this.gameObject;
			}
			else if (station_type == "navigation"){
				game_controller.instance.navigation = this.gameObject;
			}
			else if (station_type == "server"){
				game_controller.instance.server = this.gameObject;
			}
		}
	}

	//Public Function is called after all other functions.
	void LateUpdate () 
	{
		//Private.
		GameObject player = game_controller.instance.PlayerObject;
		//if player exists.
		if (player!=null)
		{
			//if there is more destruction to be done.
			if (!repaired)
			{
				//if player is close, highlight selection box.
				if (Vector3.Distance(player.transform.position, selection_box.position) < 150) 
				{
					if(!selection_box.gameObject.activeSelf)
					{
						selection_box.gameObject.SetActive(true);
					}
					//short range interact with station.
					if (Input.GetButton("Interact")) 
					{
						//if not warpgate.
						if(station_type != "warpgate"){

							//spend cost to repair station.
							if (player.GetComponent<player_controller> ().purchase (cost)) 
							{
								statusDisplay.text = "ONLINE";
								costDisplay.text = "0";
								statusDisplay.material = activationMaterial;
								repaired = true;
								
								//set bool to true.
								if (station_type == "generator"){
									game_controller.instance.generator_repaired = true;
								}
								else if (station_type == "navigation"){
									game_controller.instance.navigation_repaired = true;
								}
								else if (station_type == "server"){
									game_controller.instance.server_repaired = true;
								}

							}
						}
						//if warpgate.
						else
						{
							game_controller game = game_controller.instance;
							// The gate comes online only once all three task stations have been
							// repaired; pressing before that does nothing.
							if (game.generator_repaired && game.navigation_repaired && game.server_repaired)
							{
								statusDisplay.text = "ONLINE";
								statusDisplay.material = activationMaterial;
								repaired = true;
							}
						}
					}
				}
				//deselect.
				else if(selection_box.gameObject.activeSelf)
				{
					selection_box.gameObject.SetActive(false);
				}


				if (station_type == "warpgate"){
					// The icons turn green as each task is reported repaired, and that check runs
					// only while the gate is not yet repaired.
					if (game_controller.instance.generator_repaired && generator_icon.color != Color.green){
						generator_icon.color = Color.green;
					}
					if (game_controller.instance.navigation_repaired && navigation_icon.color != Color.green){
						navigation_icon.color = Color.green;
					}
					if (game_controller.instance.server_repaired && server_icon.color != Color.green){
						server_icon.color = Color.green;
					}
				}

			}
			//once fully repaired.
			//only for warp gate.
			else if (station_type == "warpgate")
			{
				//spawn the warp effect as the gate activates.
				if(!warping)
				{
					// The warping flag makes sure the effect is spawned only once, on the first
					// frame after the gate is repaired.
					warping = true;
					Instantiate(Resources.Load("FX/Warp/warpgate_FX"), transform.position, Quaternion.identity);
				}
				//if player close progress to next level.
				if (Vector3.Distance(player.transform.position, transform.position) < 55 && warping) 
				{
					// The flag is cleared before loading so nextLevel fires only once per
					// activation.
					warping = false;
					game_controller.instance.nextLevel();   // loads next level.
				}
			}
		}
	}
}
