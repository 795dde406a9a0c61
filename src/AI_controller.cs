using UnityEngine;

/// <summary>
/// Marks a launched drone as the player's ally or not.
/// </summary>
public class AI_controller : MonoBehaviour {
	public bool ally;
}
