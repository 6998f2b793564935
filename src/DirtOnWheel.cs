using UnityEngine;

/// <summary>
/// Sits on the car's Wheels and holds the dirt of each wheel.
/// </summary>
public class DirtOnWheel : MonoBehaviour {
	public GameObject[] Dirt = new GameObject[4];

	public void DisableAllDirt (bool on) {
		foreach (GameObject dirt in Dirt) {
			dirt.SetActive(on);
		}
	}
}
