/*
 * Each frame, checks whether the player is within 80 units of the selection box. If so and armor
 * is missing, it shows the box and the repair cost, and an Interact press charges that cost
 * through the player controller before restoring armor and showing a message.
 */
using UnityEngine;
using UnityEngine.UI;

//Behavior of repair stations.
public class repairStation : MonoBehaviour 
{
	private int cost;				//cost to repair player vessel.
	public Text costDisplay;		//prints cost to UI.
    public GameObject selection_box;//selection of player hull.
	
	void Start()
	{
		costDisplay.text = "0";
	}

    void Update()
    {
        GameObject player = game_controller.instance.PlayerObject;
        player_controller controller = game_controller.instance.player;

        //if player is nearby.
        if (player != null)
        {
            if (Vector3.Distance(player.transform.position, selection_box.transform.position) < 80)
            {
                if (controller.isMissingArmor())
                {
                    // The missing armor is cast to int, which truncates toward zero, so 37.8
                    // missing armor costs 37.
                    cost = (int)controller.amountMissingArmor();
                    costDisplay.text = cost.ToString();

                    if (!selection_box.gameObject.activeSelf)
                    {
                        selection_box.gameObject.SetActive(true);
                    }

                    //press 'interact' to repair.
                    if (Input.GetButtonDown("Interact"))
                    {
						// Repair and the cost reset happen only when purchase returns true;
						// otherwise the cost stays shown and a later press tries again.
						if (controller.purchase(cost))
                        {
                            repairShip();
                            costDisplay.text = "0";
                        }
                    }
                }
            }
            //deselection.
            else if (selection_box.gameObject.activeSelf)
            {
                selection_box.gameObject.SetActive(false);
            }
        }
    }
    void repairShip()
    {
		game_controller.instance.player.repair ();
		game_controller.instance.player.displayMessage ("Armor repaired", string.Empty, 3);
    }
}
