using UnityEngine;

/// <summary>
/// The ship's engine flame: it plays while thrusting is true and stops when it is false.
/// </summary>
public class thrusters : MonoBehaviour {

	public bool thrusting;
	private ParticleSystem flame;

	void Awake () {
		flame = GetComponentInChildren<ParticleSystem> ();
	}

	void Update () {
		if (thrusting && !flame.isPlaying) {
			flame.Play ();
		} else if (!thrusting && flame.isPlaying) {
			flame.Stop ();
		}
	}
}
