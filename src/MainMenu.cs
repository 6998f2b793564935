using UnityEngine;

/// <summary>
/// Sits on MAIN in the menu scene: loads the settings and shows one page at a time.
/// </summary>
public class MainMenu : MonoBehaviour {
	public static JSONObject jsonSettings;
	public GameObject[] Pages;

	void Awake () {
		jsonSettings = Settings.Load("Settings", Settings.default_settings);
		Settings.Load("Cars", Settings.default_cars);
	}

	public void page (string name) {
		foreach (GameObject page_object in Pages) {
			page_object.SetActive(page_object.name == name);
		}
	}
}
