/// <summary>
/// Switches that change the rules of a run.
/// </summary>
[System.Serializable]
public class mutator_list {
	// Scrap pickups are worth 2 instead of 1.
	public bool Greed;
	// Knockback force is five times as strong.
	public bool Pinball;
}
