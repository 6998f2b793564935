using UnityEngine;

/// <summary>
/// The exhaust smoke of a car, shown while gas is held.
/// </summary>
public class Smoke : MonoBehaviour {
	public void Enable (bool on) {
		GetComponent<Renderer>().enabled = on;
	}
}
