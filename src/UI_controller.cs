using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's HUD: armor and shield bars, scrap, module messages and the objective pointers.
/// </summary>
public class UI_controller : MonoBehaviour {

	[HideInInspector]
	public hull_stats hull;

	public GameObject panel;
	public Slider armor_slider;
	public Slider shields_slider;
	public Text scrap_text;
	public Text module_title;
	public Text module_message;
	// Pointers to the warpgate, generator, navigation and server, in that order.
	public Transform[] pointers;

	private GameObject[] objectives = new GameObject[0];
	private float module_timer;

	public void Setup () {
		armor_slider.maxValue = hull.armorMax;
		shields_slider.maxValue = hull.shieldsMax;
	}

	void Update () {
		// The maxima follow the hull's, which modules and later stat changes raise.
		Setup ();
		armor_slider.value = hull.armorCurrent;
		shields_slider.value = hull.shieldsCurrent;
		scrap_text.text = hull.scrap.ToString ();

		// A duration of 0 keeps the message until it is cleared.
		if (module_timer > 0) {
			module_timer -= Time.deltaTime;
			if (module_timer <= 0) {
				clearModule ();
			}
		}

		for (int i = 0; i < objectives.Length; i++) {
			pointers[i].gameObject.SetActive (objectives[i] != null);
			if (objectives[i] != null) {
				pointers[i].LookAt (objectives[i].transform.position);
			}
		}
	}

	public void displayModule (string title, string message, float duration) {
		module_title.text = title;
		module_message.text = message;
		module_timer = duration;
	}

	public void clearModule () {
		module_title.text = string.Empty;
		module_message.text = string.Empty;
		module_timer = 0;
	}

	public void setVisible (bool visible) {
		panel.SetActive (visible);
	}

	public void assignPointers () {
		game_controller game = game_controller.instance;
		objectives = new GameObject[] { game.warpgate, game.generator, game.navigation, game.server };
	}
}
