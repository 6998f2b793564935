using UnityEngine;

/// <summary>
/// The fuel gauge. FuelTankScript is the tank of the current car, read by ControlMobileUI before
/// it gives gas.
/// </summary>
public class FuelArrow : MonoBehaviour {
	public static FuelTank FuelTankScript;

	void Start () {
		FuelTankScript = MainScript.curr_car.GetComponent<FuelTank>();
	}
}
