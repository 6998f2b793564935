using UnityEngine;


public class Award : MonoBehaviour {


		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}


		public void ShowAds () {
		// Looks up the "Award" object by name on each call, so the object must exist in the scene.
		GameObject.Find ("Award").GetComponent<ADCAdManager> ().ShowAds();
		}

	}
