using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HP bar over a turret.
/// </summary>
public class UI_entity : MonoBehaviour {
	public Slider armor_slider;
	public Slider shields_slider;
	public Material ally_material;

	public void ApplyAllyMaterial () {
		foreach (Graphic g in GetComponentsInChildren<Graphic> ()) {
			g.material = ally_material;
		}
	}
}
