using UnityEngine;

/// <summary>
/// Sits on the car's missions-objects; the GPS arrow points at EndPointTransform.
/// </summary>
public class MissionCar : MonoBehaviour {
	public Transform EndPointTransform;
}
