/*
 * Holds two inspector flags, Demo and Development, on a scene object.
 */
using UnityEngine;

public class SaveState : MonoBehaviour {

	public bool Demo;
	public bool Development;

}
