using UnityEngine;

/// <summary>
/// The saved settings and cars, with the defaults written on first start.
/// </summary>
public class Settings {
	public static bool log = false;
	public const string default_settings = "{\"settings\":{\"save\":{\"money\":\"0\",\"global_money\":\"0\"},\"game\":{\"control\":\"0\",\"volume\":\"True\"}}}";
	public const string default_cars = "{\"cars\":{\"1\":{\"code_name\":\"UAZ469\",\"lang_name\":\"uaz469_name\",\"buy\":\"true\",\"beep\":\"1\",\"WD\":\"RWD,AWD\"},\"2\":{\"code_name\":\"URAL\",\"lang_name\":\"ural_name\",\"buy\":\"false\",\"beep\":\"2\",\"WD\":\"FWD,RWD,AWD\"}}}";

	public static JSONObject Load (string key, string default_json) {
		if (!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetString(key, default_json);
		}
		return new JSONObject(PlayerPrefs.GetString(key));
	}

	/// <summary>
	/// The current car's entry under key, split on commas: "WD" gives "RWD,AWD" as two names.
	/// </summary>
	public static string[] InfoCars (string key) {
		int car_id = GameObject.Find("MAIN").GetComponent<MainScript>().SelectCars[MainScript.curr_car_id];
		return MainScript.jsonCars["cars"]["" + car_id][key].ToString().Replace("\"", "").Split(',');
	}
}
