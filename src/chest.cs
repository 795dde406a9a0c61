/*
 * A shop chest: Start shows its price and loads every module prefab of its rarity from Resources.
 * Each frame, while the player is within 60 units of the selection box, the box is shown. An
 * Interact press that the player's purchase accepts spawns one random module and destroys the
 * chest.
 */
using UnityEngine;
using UnityEngine.UI;

public class chest : MonoBehaviour {
	public enum Rarity {common, uncommon};
	public Rarity rarity;
	public int cost;
	public Text costDisplay;
	public GameObject selection_box;
	
	private Object[] modArray;

	private void Start() {
		costDisplay.text = cost.ToString();
		if(rarity.ToString() == "common") {
			modArray = Resources.LoadAll("Salvage/Modules/Common");
		} else if(rarity.ToString() == "uncommon") {
			modArray = Resources.LoadAll("Salvage/Modules/Uncommon");
		}
	}

	private void OnLevelWasLoaded() {
		// Integer math: cost 5 at levelIndex 3 gives 5 * (5 + 3 / 2) = 5 * (5 + 1) = 30.
		cost = cost * (cost + game_controller.instance.levelIndex / 2);
		costDisplay.text = cost.ToString();
	}

	private void Update() {
		GameObject player = game_controller.instance.PlayerObject;
		if(player != null) {
			if(Vector3.Distance(player.transform.position, selection_box.transform.position) < 60) {
				// target in range, bring up interact dialog
				if(!selection_box.gameObject.activeSelf) {
					selection_box.gameObject.SetActive(true);
				}
				if(Input.GetButtonDown("Interact")) {
					if(player.GetComponent<player_controller>().purchase(cost)) {
						spawnRandomMod();
					}
				}
			} else {
				// target out of range, no menu
				if(selection_box.gameObject.activeSelf) {
					selection_box.gameObject.SetActive(false);
				}
			}
		}
	}

	void spawnRandomMod() {
		int index = Random.Range(0, modArray.Length);
		GameObject o = Instantiate(modArray[index], new Vector3(transform.position.x, 0, transform.position.z), transform.rotation) as GameObject;
		Rigidbody r = o.GetComponent<Rigidbody>();
		r.AddForce(0, 0, 700);
		// Removing the chest makes each chest a single purchase.
		Destroy(transform.gameObject);
	}
}
