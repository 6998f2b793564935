using UnityEngine;

/// <summary>
/// Sits on the main camera and keeps the chosen camera position (0 to 8) of each car slot.
/// </summary>
public class CarCamerasController : MonoBehaviour {
	public int[] PosCameraCars = new int[2];

	public void SetCamera (int camera_id) {
		PosCameraCars[MainScript.curr_car_id] = camera_id;
	}
}
