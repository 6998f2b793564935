using UnityEngine;

/// <summary>
/// The fuel tank of a car.
/// </summary>
public class FuelTank : MonoBehaviour {
	public float currentFuel = 50;
}
