/*
 * Hides this object's renderer when it loads, shows it on trigger enter and hides it again on
 * trigger exit.
 */
using UnityEngine;

public class ToggleObjectTrigger : MonoBehaviour {

	// Use this for initialization
	void Awake () {

	GetComponent<Renderer>().enabled = false;

	}
	
	void OnTriggerEnter () {
			GetComponent<Renderer>().enabled = true;
	}
	void OnTriggerExit () {
		GetComponent<Renderer>().enabled = false;

	
	}
}
