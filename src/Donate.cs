using UnityEngine;

/// <summary>
/// Sits on MAIN in the menu. Unlock marks a car bought in the saved Cars, whatever the source
/// (a purchase, a bonus code).
/// </summary>
public class Donate : MonoBehaviour {
	public void Unlock (string car_id, string source) {
		JSONObject jsonCars = new JSONObject(PlayerPrefs.GetString("Cars"));
		jsonCars["cars"][car_id].SetField("buy", "true");
		PlayerPrefs.SetString("Cars", jsonCars.Print());
		Debug.Log("car " + car_id + " unlocked (" + source + ")");
	}
}
