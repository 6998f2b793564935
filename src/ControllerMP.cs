using UnityEngine;

/// <summary>
/// The network player that drives this car.
/// </summary>
public class ControllerMP : MonoBehaviour {
	public int player_id;
}
