/*
 * Points a guide arrow from the current car toward the end point of its mission. ArrowEnable(true)
 * caches the car and finds the target through the car's missions-objects child, so it must run
 * before Update does any work. Update then follows the car, eases the arrow toward the target and
 * turns the GPS arrow.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	private Transform target;
	private GameObject Car;
	public GameObject Strelka;

	private bool ArrowBool;
		
public	GameObject GPS;
public	GameObject ArrowGPS;

	float damping = 5f;

void Start ()
	{
		ArrowEnable (false);
		

	}

	public void ArrowEnable (bool active) {
		if (active == true) {
			Car = MainScript.curr_car;
			target = GameObject.Find("" + MainScript.curr_car.name + "/body/missions-objects").GetComponent<MissionCar> ().EndPointTransform;
		}

		if(GPS){
			GPS.SetActive(active);
		}
		ArrowBool = active;
		Strelka.SetActive(active);

	}








	void Update ()
	{
		if (ArrowBool == true) {
			gameObject.transform.position = Car.transform.position;
			Quaternion rotation = Quaternion.LookRotation (target.position - transform.position);
			// The Slerp factor is deltaTime times damping, about 0.083 per frame at 60 fps, so the
			// arrow turns smoothly instead of snapping.
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * damping);

			// The z angle is the car's yaw minus the arrow's yaw; for example, car 90° and arrow
			// 30° gives 60°.
			ArrowGPS.transform.eulerAngles = new Vector3(0, 0, (Car.transform.eulerAngles - transform.eulerAngles).y);

		}
	}
}
