using UnityEngine;

/// <summary>
/// The lights of the current car; Bake turns the brake lights on and off.
/// </summary>
public class Headlights : MonoBehaviour {
	public GameObject BrakeLights;

	public void Bake (bool on) {
		BrakeLights.SetActive(on);
	}
}
