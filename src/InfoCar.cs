using UnityEngine;

/// <summary>
/// Sits on each car: its type and its horns. Horn ids start at 1, as the "beep" of a car entry in
/// jsonCars; 0 means the car has no horn.
/// </summary>
public class InfoCar : MonoBehaviour {
	public TypeCar _TypeCar = TypeCar.Car;
	public AudioClip[] Beeps = new AudioClip[2];

	public void PlayBeep (int beep_id) {
		GetComponent<AudioSource>().PlayOneShot(Beeps[beep_id - 1]);
	}
}
