/*
 * Drives the camera-selection window. WindowEnable shows the window, sets all nine camera buttons
 * to the Active[0] sprite, then marks the button matching the current car's stored camera position
 * with Active[1]. ChangeCamera applies the chosen id through CarCamerasController and hides the
 * window.
 */
using UnityEngine;

public class ChangeCameraWindow : MonoBehaviour {

	public GameObject Window;
	/// <summary>
	/// Index 0 is the unselected button sprite and index 1 marks the selected camera.
	/// </summary>
	public Sprite[] Active = new Sprite[2];
	// Use this for initialization
	void Start () {
	
	}
	
	public void WindowEnable () {
			Window.SetActive (true);

		// Resetting every button first ensures that at most one button looks selected, whatever
		// was chosen before.
		GameObject.Find("UpBlizko_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];
		GameObject.Find("1st_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];
		GameObject.Find("CabineCenter_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];
		GameObject.Find("LeftWheels_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];
		GameObject.Find("ShowCabine_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];
		GameObject.Find("LeftSideCar_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];
		GameObject.Find("UpDaleko_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];
		GameObject.Find("FreeCam_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];
		GameObject.Find("Screenshot_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[0];

		// The stored position is read by the current car id. Values 0 to 8 map to the buttons in
		// the order reset above, and any other value leaves every button unselected.
		switch (Camera.main.GetComponent<CarCamerasController> ().PosCameraCars[MainScript.curr_car_id]) {
		case 0: GameObject.Find("UpBlizko_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		case 1: GameObject.Find("1st_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		case 2: GameObject.Find("CabineCenter_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		case 3: GameObject.Find("LeftWheels_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		case 4: GameObject.Find("ShowCabine_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		case 5: GameObject.Find("LeftSideCar_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		case 6: GameObject.Find("UpDaleko_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		case 7: GameObject.Find("FreeCam_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		case 8: GameObject.Find("Screenshot_CamButton").GetComponent<UnityEngine.UI.Button>().image.sprite = Active[1]; break;
		}
	}

	/// <summary>
	/// The id goes to SetCamera unchanged, and the window closes after every selection.
	/// </summary>
	public void ChangeCamera (int camera_id) {
		Camera.main.GetComponent<CarCamerasController> ().SetCamera (camera_id);
		Window.SetActive (false);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
