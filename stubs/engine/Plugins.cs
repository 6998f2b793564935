// Stand-ins for the game's other plug-ins: Photon networking (no other player is here, so an RPC is
// printed), the EVP vehicle physics controller (its limits, inputs and wheels), the touch steering
// wheel, the minimap and the ad manager (an ad is printed).
using System;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient }

public class PhotonView : MonoBehaviour {
	public static PhotonView Get (GameObject go) => go.GetComponent<PhotonView>() ?? go.AddComponent<PhotonView>();
	public void RPC (string method, PhotonTargets target, params object[] args) {
		Console.WriteLine("RPC " + method + " to " + target + ": " + string.Join(", ", args));
	}
}

public static class PhotonNetwork {
	public static bool connected;
	public static void Disconnect () { connected = false; }
}

public class ls_minimap : MonoBehaviour {
	public void LoadPlayers () { Console.WriteLine("minimap: players loaded"); }
}

public class ADCAdManager : MonoBehaviour {
	public void ShowAds () { Console.WriteLine("ad shown"); }
}

namespace EVP {
	public class VehicleController : MonoBehaviour {
		public float maxSpeedForward, maxSpeedReverse, maxDriveForce, driveForceToMaxSlip;
		public float throttleInput, brakeInput, steerInput, handbrakeInput;
		public Wheel[] wheels = new Wheel[0];
	}

	public class Wheel {
		public bool drive;
		public override string ToString () => drive ? "drive" : "free";
	}
}

namespace RacingGameKit.TouchDrive {
	public class TouchWheel : MonoBehaviour {
		public static float CurrentFloat;
	}
}
