using UnityEngine;

/// <summary>
/// The lights of the current car; Brake turns the brake lights on and off.
/// </summary>
public class Headlights : MonoBehaviour {
	public GameObject BrakeLights;

	public void Brake (bool on) {
		BrakeLights.SetActive(on);
	}
}
