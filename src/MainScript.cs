using UnityEngine;

/// <summary>
/// Sits on MAIN in the driving scene: loads the settings and cars, selects the cars and hands the
/// touch controls to the current car.
/// </summary>
public class MainScript : MonoBehaviour {
	public static GameObject curr_car;
	public static int curr_car_id = 0, curr_count_car = 1;
	public static JSONObject jsonCars, jsonSettings;
	public static bool multiplayer = false;
	public GameObject[] Cars = new GameObject[2];
	/// <summary>
	/// The ids in jsonCars of the cars saved as Car1 and Car2; the first car when none is saved,
	/// -1 for no second car.
	/// </summary>
	public int[] SelectCars = new int[2];

	void Awake () {
		jsonSettings = Settings.Load("Settings", Settings.default_settings);
		jsonCars = Settings.Load("Cars", Settings.default_cars);
		SelectCars[0] = PlayerPrefs.GetInt("Car1", int.Parse(jsonCars["cars"].keys[0]));
		SelectCars[1] = PlayerPrefs.GetInt("Car2", -1);
		curr_count_car = SelectCars[1] == -1 ? 1 : 2;
		curr_car_id = 0;
		curr_car = Cars[0];
	}

	void FixedUpdate () {
		EVP.VehicleController vehicle = curr_car.GetComponent<EVP.VehicleController>();
		vehicle.throttleInput = ControlMobileUI.throttleInput;
		vehicle.brakeInput = ControlMobileUI.brakeInput;
		vehicle.steerInput = ControlMobileUI.steerInput;
		vehicle.handbrakeInput = ControlMobileUI.handbrakeInput;
	}

	public static void CheckParamsCar () {
		if (Settings.log) {
			EVP.VehicleController vehicle = curr_car.GetComponent<EVP.VehicleController>();
			Debug.Log("maxSpeedForward " + vehicle.maxSpeedForward + ", maxSpeedReverse " + vehicle.maxSpeedReverse + ", maxDriveForce " + vehicle.maxDriveForce + ", driveForceToMaxSlip " + vehicle.driveForceToMaxSlip);
		}
	}

	/// <summary>
	/// The RPC that ControlMobileUI.Beep sends to the other players: plays that horn on the car of
	/// player_id.
	/// </summary>
	void StartBeep (int beep_id, int player_id) {
		foreach (GameObject car in Cars) {
			if (car.GetComponent<ControllerMP>().player_id == player_id) {
				car.GetComponent<InfoCar>().PlayBeep(beep_id);
			}
		}
	}
}
