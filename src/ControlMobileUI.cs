/*
 * Turns on-screen touch buttons, a touch wheel or device tilt into throttle, brake, steering and
 * handbrake values held in static fields. It also runs the in-game pause menu, the horn, the gear
 * selector, the drive-mode option and the high/low range option for the current car. Button
 * handlers set flags such as throttleInputUI and steerInputUI, and FixedUpdate eases the numeric
 * inputs toward their targets on each physics step. Per-car state (handbrake, range, drive mode,
 * saved base parameters) lives in two-slot arrays indexed by MainScript.curr_car_id, so car ids
 * must be 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlMobileUI : MonoBehaviour {
    private GameObject canvas_MINIMAP;
	public Button VlevoObj;
	public Button VpravoObj;
	public Button TormozObj;
	public Button GazObj;
	public Button HandbrakeButton;
    private PhotonView photonView;
	/// <summary>
	/// Shared, class-wide input values: throttleInput runs from -1 in reverse to 1 forward, and
	/// steerInput can exceed 1 in magnitude under tilt control.
	/// </summary>
	public static float throttleInput = 0;
	public static float brakeInput = 0;
	public static float steerInput = 0;
	public static float clutchInput = 0;
	public static float handbrakeInput = 0;
	public static bool ReverseInput = false;
	public static bool startEngineInput = false;
	/// <summary>
	/// Set while the matching control is held; FixedUpdate uses throttleInputUI and steerInputUI to
	/// choose its easing target.
	/// </summary>
	public static bool throttleInputUI = false;
	public static bool brakeInputUI = false;
	public static bool steerInputUI = false;
	public static bool handbrakeInputUI = false;
	public static bool clutchInpuUI = false;
	/// <summary>
	/// True while the handbrake is engaged; HandbrakeSave keeps the state per car slot so
	/// LoadHandbrake can restore it after a car switch.
	/// </summary>
	public static bool Handbrakebool = false;
	public static bool[] HandbrakeSave = new bool[2];
	public Sprite[] D = new Sprite[2], N = new Sprite[2], R = new Sprite[2], H = new Sprite[2], L = new Sprite[2], HandbrakeSprite = new Sprite[2], WD4_sprite = new Sprite[3], Diff_sprite = new Sprite[2];
	/// <summary>
	/// Per car slot, true while that car is in low range; Korobka's "+" case acts only when it is
	/// true and "-" only when it is false.
	/// </summary>
	public static bool[] PlusMinus = new bool[2];
	public Button WDButton, DiffButton;
	private float save_side;
	private TypeCar type_car;
	private int beep_id;
	public GameObject PauseWindow;
    public Text ChangeControlText, ChangeVolumeText;
    public GameObject BeepButton;
	public static int[] MaxPower = new int[2], MaxToque = new int[2];
	/// <summary>
	/// Mode for the next Options("WD") call: "max" picks the last drive mode, "load" keeps the
	/// stored one, and anything else advances it. Options resets it to "none" afterwards.
	/// </summary>
	private string par = "none";
	private bool reduced_transmission = false, neitral = false, Diff = false;
	/// <summary>
	/// Base values per car slot, captured by SaveParams and used to compute the fixed range-change
	/// deltas in Korobka.
	/// </summary>
	private float[] max_speed_forward = new float[2], max_speed_reverse = new float[2], max_drive_force = new float[2], drive_force_to_max_slip = new float[2];
	private float time_throttle = 0, time_steer = 0, time_brake = 0;
	public static bool pause_bool = false;
    public GameObject[] Controls = new GameObject[3];
    /// <summary>
    /// Index into Controls: 0 is buttons, 1 the touch wheel and 2 tilt, matching the cases in
    /// FixedUpdate.
    /// </summary>
    public static int curr_control = 0;
    private bool mobile_control = false;
    /// <summary>
    /// Counts toward the 6-second refill of count_beep in FixedUpdate.
    /// </summary>
    private float time_beep = 0;
    /// <summary>
    /// Drive-mode index per car slot into the list returned by Settings.InfoCars("WD").
    /// </summary>
    private int[] OptionsWD = new int[2];
    /// <summary>
    /// Horn presses left in the current window; Beep disables the button when it reaches 0.
    /// </summary>
    private int count_beep = 6;

    private void Start() {
        // The minimap canvas is looked up once and hidden; Pause shows it again, so this Find must
        // succeed.
        canvas_MINIMAP = GameObject.Find("Canvas_MINIMAP_by_ls");
        canvas_MINIMAP.SetActive(false);
        // In single player the car-change button is removed unless both Car1 and Car2 are stored
        // and neither is -1.
        if (!MainScript.multiplayer) {
            bool not_enough_car = true;
            if (PlayerPrefs.HasKey("Car1") && PlayerPrefs.HasKey("Car2")) {
                not_enough_car = false;
                if (PlayerPrefs.GetInt("Car1") == -1 || PlayerPrefs.GetInt("Car2") == -1) {
                    not_enough_car = true;
                }
            }
            if (not_enough_car) {
                Destroy(GameObject.Find("ChangeCarButton"));
            }
        }
        // Reads the horn sound id of the first selected car from the car catalogue, stripping
        // quotes because the JSON value prints quoted; zero or less hides the horn button.
        beep_id = int.Parse(MainScript.jsonCars["cars"]["" + GameObject.Find("MAIN").GetComponent<MainScript>().SelectCars[0]]["beep"].ToString().Replace("\"", ""));
        if (beep_id <= 0) {
            BeepButton.SetActive(false);
        } else {
            BeepButton.SetActive(true);
        }
        photonView = PhotonView.Get(GameObject.Find("MAIN"));
        type_car = MainScript.curr_car.GetComponent<InfoCar>()._TypeCar;
        // Selects the last drive mode in the car's list before anything else runs.
        LoadWD("max");
        // Captures the base speed and force values of every car before any range change alters
        // them, and starts each car in high range. The "+" and "-" gear steps compute their deltas
        // from these saved values.
        SaveParams();
        // Hides every control scheme, then shows only the one stored in settings.
        for (var i = 0; i < Controls.Length; i++) {
            Controls[i].SetActive(false);
        }
        curr_control = int.Parse(MainScript.jsonSettings["settings"]["game"]["control"].ToString().Replace("\"", ""));
        Controls[curr_control].SetActive(true);
        // A false volume setting pauses all audio for the session, and Pause leaves it alone in
        // that case.
        AudioListener.pause = !bool.Parse(MainScript.jsonSettings["settings"]["game"]["volume"].ToString().Replace("\"", ""));
    }
	/// <summary>
	/// Toggles the pause window. Only single player freezes time, so multiplayer keeps simulating
	/// behind the menu, while unpausing always restores timeScale to 1. Audio follows the pause
	/// state only while the volume setting is on, so a muted game stays silent after unpausing.
	/// </summary>
	public void Pause () {
        LoadTextPause();
		pause_bool = !pause_bool;
		PauseWindow.SetActive(pause_bool);
        if (pause_bool) {
            if (!MainScript.multiplayer) {
                Time.timeScale = 0;
            }
            canvas_MINIMAP.SetActive(true);
            // Refreshes the minimap markers each time the menu opens.
            GameObject.Find("MAIN/minimap").GetComponent<ls_minimap>().LoadPlayers();
        } else {
            Time.timeScale = 1;
            canvas_MINIMAP.SetActive(false);
        }
        if (bool.Parse(MainScript.jsonSettings["settings"]["game"]["volume"].ToString().Replace("\"", ""))) {
            AudioListener.pause = pause_bool;
        }
    }
    /// <summary>
    /// Plays the horn at most count_beep times per window, and the sixth press disables the button
    /// until FixedUpdate refills the count. In multiplayer the sound is also sent to the other
    /// players by RPC with this car's player_id.
    /// </summary>
    public void Beep() {
        if(count_beep > 0) {
            count_beep--;
            if (count_beep == 0) {
                BeepButton.GetComponent<Button>().interactable = false;
            }
            if (MainScript.multiplayer) {
                photonView.RPC("StartBeep", PhotonTargets.Others, beep_id, MainScript.curr_car.GetComponent<ControllerMP>().player_id);
                MainScript.curr_car.GetComponent<InfoCar>().PlayBeep(beep_id);
            } else {
                MainScript.curr_car.GetComponent<InfoCar>().PlayBeep(beep_id);
            }
        }
    }

    /// <summary>
    /// Builds the pause menu labels from localized strings, showing the current volume state and
    /// the name of control scheme curr_control.
    /// </summary>
    public void LoadTextPause() {
		var volume_status = "";
        if(bool.Parse(MainScript.jsonSettings["settings"]["game"]["volume"].ToString().Replace("\"", ""))) {
            volume_status = "" + Lang.mess["on2"];
        } else {
            volume_status = "" + Lang.mess["off2"];
        }
        ChangeVolumeText.text = "" + Lang.mess["volume_in_game"] + "\n[" + volume_status + "]";
		ChangeControlText.text = "" + Lang.mess["change_control"] + "\n[" + Lang.mess["control" + curr_control] + "]";
	}
	/// <summary>
	/// Sets par for the following Options call; for example, LoadWD("load") reapplies the stored
	/// drive mode without advancing it.
	/// </summary>
	public void LoadWD(string action) {
		par = action;
		Options("WD");
	}
	/// <summary>
	/// Clears throttle and handbrake on the current car's vehicle controller; other car types and a
	/// missing car are left untouched.
	/// </summary>
	public static void ResetVars (TypeCar type_car_par) {
        if(type_car_par == TypeCar.Car) {
            if (MainScript.curr_car) {
                MainScript.curr_car.GetComponent<EVP.VehicleController>().throttleInput = 0;
                MainScript.curr_car.GetComponent<EVP.VehicleController>().handbrakeInput = 0;
            }
        }
    }
    /// <summary>
    /// Cycles the control scheme 0, 1, 2, 0, starting from the saved setting. It saves the new
    /// value and re-parses the settings from PlayerPrefs so that MainScript.jsonSettings matches
    /// what was stored.
    /// </summary>
    public void ChangeControl () {
        for (var i = 0; i < Controls.Length; i++) {
            Controls[i].SetActive(false);
        }
        curr_control = int.Parse(MainScript.jsonSettings["settings"]["game"]["control"].ToString().Replace("\"", ""));
        curr_control++;
        if (curr_control >= 3) {
            curr_control = 0;
        }
        Controls[curr_control].SetActive(true);
        // Clearing this lets button steering ease back to centre; the wheel and tilt schemes set
        // it again on every physics step.
        steerInputUI = false;
        MainScript.jsonSettings["settings"]["game"].SetField("control","" + curr_control);
        PlayerPrefs.SetString("Settings", MainScript.jsonSettings.Print(false));
        MainScript.jsonSettings = new JSONObject(PlayerPrefs.GetString("Settings"), -2, false, false);
        ChangeControlText.text = "" + Lang.mess["change_control"] + "\n[" + Lang.mess["control" + curr_control] + "]";
    }

    /// <summary>
    /// Flips the stored volume flag, saves and re-reads the settings, then updates the label. The
    /// audio listener is not changed here; Pause applies the setting when the menu is next toggled,
    /// and only if volume is on.
    /// </summary>
    public void ChangeVolume () {
        MainScript.jsonSettings["settings"]["game"].SetField("volume", "" + !bool.Parse(MainScript.jsonSettings["settings"]["game"]["volume"].ToString().Replace("\"", "")));
        PlayerPrefs.SetString("Settings", MainScript.jsonSettings.Print(false));
        MainScript.jsonSettings = new JSONObject(PlayerPrefs.GetString("Settings"), -2, false, false);
        var volume_status = "";
        if(bool.Parse(MainScript.jsonSettings["settings"]["game"]["volume"].ToString().Replace("\"", ""))) {
            volume_status = "" + Lang.mess["on2"];
        } else {
            volume_status = "" + Lang.mess["off2"];
        }
        ChangeVolumeText.text = "" + Lang.mess["volume_in_game"] + "\n[" + volume_status + "]";
    }

	/// <summary>
	/// Disconnects from Photon first, then acts on activity. "MainMenu" and "reload_scene" store
	/// the target scene under the loadlevel key and open the LoadLevel scene, "ExitGame" quits, and
	/// any other value only disconnects.
	/// </summary>
	public void Exit(string activity) {
        if (PhotonNetwork.connected) {
            PhotonNetwork.Disconnect();
        }
        switch (activity) {
			case "MainMenu":
				PlayerPrefs.SetString("loadlevel","MainMenu");
				Application.LoadLevel("LoadLevel");
				break;
			case "ExitGame":
				Application.Quit();
				break;
			case "reload_scene":
				PlayerPrefs.SetString("loadlevel","" + Application.loadedLevelName);
            	Application.LoadLevel("LoadLevel");
				break;
		}
	}
	//TOUCH HANDLERS
	void FixedUpdate() {
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so a 0.02 s step gives a
		// throttle factor of 0.04 and a steering factor of 0.08.
		time_throttle = Time.deltaTime * 2;
		time_steer = Time.deltaTime * 4;
		time_brake = Time.deltaTime * 2;
        // Every 6 seconds of accumulated time the horn count is refilled and the button
        // re-enabled, whether or not the horn was used.
        time_beep += Time.deltaTime;
        if (time_beep >= 6) {
            time_beep = 0;
            count_beep = 6;
            BeepButton.GetComponent<Button>().interactable = true;
        }
        // Throttle eases toward 1 forward or -1 in reverse while gas is held, and toward 0 when
        // released or in neutral. From 0 with a factor of 0.04 it reaches 0.04 after one step and
        // about 0.33 after ten.
        if (throttleInputUI && !neitral) {
			if(!ReverseInput) {
				throttleInput = Mathf.Lerp(throttleInput, 1, time_throttle);
			}
			else {
				throttleInput = Mathf.Lerp(throttleInput, -1, time_throttle);
			}
		}
		else {
			throttleInput = Mathf.Lerp(throttleInput, 0, time_throttle);
		}
        // Button steering eases toward the side last pressed, while the wheel and tilt schemes
        // overwrite steerInput directly. Tilt is scaled by 1.5 with no limit, so a tilt of 0.8
        // gives 1.2.
        switch (curr_control) {
            case 0:
                if (steerInputUI) {
                    steerInput = Mathf.Lerp(steerInput, save_side, time_steer);
                } else {
                    steerInput = Mathf.Lerp(steerInput, 0, time_steer);
                }
                break;
            case 1:
                steerInputUI = true;
                steerInput = RacingGameKit.TouchDrive.TouchWheel.CurrentFloat;
                break;
            case 2:
                steerInputUI = true;
                steerInput = Input.acceleration.x * 1.5f;
                break;
        }
    }
    
	/// <summary>
	/// Highlights the gas button and starts throttle unless the tank is below 0.01; in that case
	/// throttle is cut to 0 at once and a notice is shown. Pressing gas also releases an engaged
	/// handbrake through Handbrake.
	/// </summary>
	public void Throttle(float input) {
        Color color = GazObj.GetComponent<Image>().color;
        color.a = 1;
        GazObj.GetComponent<Image>().color = color;
        if (FuelArrow.FuelTankScript.currentFuel < 0.01f) {
            throttleInputUI = false;
            throttleInput = 0;
            AndroidToast.ShowToastNotification("" + Lang.mess["none_fuel_car"]);
            if (Settings.log) {
                Debug.Log("У вас закончился бензин");
            }
        } else {
            throttleInputUI = true;
            // In reverse, leftover positive throttle is negated so easing continues from the
            // negative side toward -1.
            if (ReverseInput && throttleInput > 0) {
                throttleInput *= -1;
            }
            // Smoke, and dirt in ThrottleDisable, are found by path under the current car's name,
            // so that hierarchy must exist.
            GameObject.Find("" + MainScript.curr_car.name + "/body/Others/Smoke").GetComponent<Smoke>().Enable(true);
        }
        if (Handbrakebool) {
            Handbrake();
        }
    }
    /// <summary>
    /// Dims the gas button, stops exhaust smoke and calls DisableAllDirt(false) on the car's
    /// wheels; FixedUpdate then eases throttle to 0.
    /// </summary>
    public void ThrottleDisable () {
        throttleInputUI = false;
		Color color = GazObj.GetComponent<Image>().color;
		color.a = 0.25f;
		GazObj.GetComponent<Image>().color = color;
        GameObject.Find("" + MainScript.curr_car.name + "/body/Others/Smoke").GetComponent<Smoke>().Enable(false);
        GameObject.Find("" + MainScript.curr_car.name + "/Wheels").GetComponent<DirtOnWheel>().DisableAllDirt(false);
    }
	/// <summary>
	/// Stores the pressed direction as the steering target for scheme 0. A positive input
	/// highlights the right button; zero or negative highlights the left.
	/// </summary>
	public void Steer(float input) {
		steerInputUI = true;
		save_side = input;
		if(input > 0) {
			Color color = VpravoObj.GetComponent<Image>().color;
			color.a = 1;
			VpravoObj.GetComponent<Image>().color = color;
		}
		else {
			Color color = VlevoObj.GetComponent<Image>().color;
			color.a = 1;
			VlevoObj.GetComponent<Image>().color = color;
		}
	}
    /// <summary>
    /// Releases both steering buttons, after which FixedUpdate eases steering back to 0 under
    /// scheme 0.
    /// </summary>
    public void SteerDisable () {
		steerInputUI = false;
		Color color = VlevoObj.GetComponent<Image>().color;
		color.a = 0.25f;
		VlevoObj.GetComponent<Image>().color = color;
		color = VpravoObj.GetComponent<Image>().color;
		color.a = 0.25f;
		VpravoObj.GetComponent<Image>().color = color;
    }
	/// <summary>
	/// While the handbrake is engaged, brake input is left unchanged, but the brake lights and the
	/// button highlight still follow the press.
	/// </summary>
	public void Brake (float input) {
		if(!Handbrakebool) {
			brakeInputUI = true;
			brakeInput = input;
		}
        GameObject.Find("MAIN/Other/Headlights").GetComponent<Headlights>().Brake(true);
		Color color = TormozObj.GetComponent<Image>().color;
		color.a = 1;
		TormozObj.GetComponent<Image>().color = color;
	}
    public void BrakeDisable () {
		if(!Handbrakebool) {
			brakeInputUI = false;
			brakeInput = 0;
		}
        GameObject.Find("MAIN/Other/Headlights").GetComponent<Headlights>().Brake(false);
		Color color = TormozObj.GetComponent<Image>().color;
		color.a = 0.25f;
		TormozObj.GetComponent<Image>().color = color;
	}
	/// <summary>
	/// Restores the handbrake state saved for the current car slot, for example after a car switch,
	/// without toggling it.
	/// </summary>
	public void LoadHandbrake() {
		Handbrakebool = HandbrakeSave[MainScript.curr_car_id];
		if(Handbrakebool) {
			handbrakeInputUI = true;
			handbrakeInput = 1;
			HandbrakeButton.image.sprite = HandbrakeSprite[1];
		}
		else {
			handbrakeInputUI = false;
			handbrakeInput = 0;
			HandbrakeButton.image.sprite = HandbrakeSprite[0];
		}
	}
	/// <summary>
	/// Toggles the handbrake, stores it for the current car slot and sets handbrakeInput to 1 or 0
	/// to match.
	/// </summary>
	public void Handbrake () {
		Handbrakebool = !Handbrakebool;
		HandbrakeSave[MainScript.curr_car_id] = Handbrakebool;
		if(Handbrakebool) {
			handbrakeInput = 1;
			HandbrakeButton.image.sprite = HandbrakeSprite[1];
		}
		else {
			handbrakeInput = 0;
			HandbrakeButton.image.sprite = HandbrakeSprite[0];
		}
		handbrakeInputUI = Handbrakebool;
	}
	/// <summary>
	/// Handles the gear selector: "D", "N" and "R" set drive, neutral and reverse and swap the D, N
	/// and R button sprites, while "+" and "-" switch between high and low range.
	/// </summary>
	public void Korobka (string action) {
		// "+" and "-" both toggle the current car's range. The requested sign is replaced by the
		// new state, so the button acts as a single toggle.
		if(action == "+" || action == "-") {
			reduced_transmission = !PlusMinus[MainScript.curr_car_id];
			if(reduced_transmission) {
				action = "-";
				GameObject.Find("PlusButton").GetComponent<Button>().image.sprite = L[1];
			}
			else {
				action = "+";
				GameObject.Find("PlusButton").GetComponent<Button>().image.sprite = H[1];
			}
		}
		switch (action) {
			case "D":
				ReverseInput = false;
				neitral = false;
				type_car = MainScript.curr_car.GetComponent<InfoCar>()._TypeCar;
                // For non-Car types, leftover reverse throttle is flipped positive and dropped to
                // 0 if gas is not held.
                if(type_car == TypeCar.Car) {
                } else {
                    if (throttleInput < 0) {
                        throttleInput *= -1;
                    }
                    if (!throttleInputUI) {
                        throttleInput = 0;
                    }
                }
                GameObject.Find("NButton").GetComponent<Button>().image.sprite = N[0];
				GameObject.Find ("RButton").GetComponent<Button>().image.sprite = R[0];
				GameObject.Find ("DButton").GetComponent<Button>().image.sprite = D[1];
				break;
			case "N":
				ReverseInput = false;
				// Neutral makes FixedUpdate ease throttle to 0 even while gas is held.
				neitral = true;
				type_car = MainScript.curr_car.GetComponent<InfoCar>()._TypeCar;
				GameObject.Find ("DButton").GetComponent<Button>().image.sprite = D[0];
				GameObject.Find ("RButton").GetComponent<Button>().image.sprite = R[0];
				GameObject.Find("NButton").GetComponent<Button>().image.sprite = N[1];
				break;
			case "R":
				ReverseInput = true;
				neitral = false;
				type_car = MainScript.curr_car.GetComponent<InfoCar>()._TypeCar;
				// Negates leftover forward throttle so easing continues toward -1 from the reverse
				// side.
				if(throttleInput > 0) {
					throttleInput *= -1;
				}
				GameObject.Find ("DButton").GetComponent<Button>().image.sprite = D[0];
				GameObject.Find("NButton").GetComponent<Button>().image.sprite = N[0];
				GameObject.Find ("RButton").GetComponent<Button>().image.sprite = R[1];
				break;

            case "+":
                // Returns from low to high range. With a saved forward speed of 90, the low value
                // 30 gains 90 - 30 = 60 and returns to 90, and a saved drive force of 1000 drops
                // from 1500 by 500 back to 1000. Non-Car types only clear the flag.
                if (PlusMinus[MainScript.curr_car_id]) {
                    type_car = MainScript.curr_car.GetComponent<InfoCar>()._TypeCar;
                    if(type_car == TypeCar.Car) {
                        MainScript.curr_car.GetComponent<EVP.VehicleController>().maxSpeedForward += max_speed_forward[MainScript.curr_car_id] - max_speed_forward[MainScript.curr_car_id] / 3;
                        MainScript.curr_car.GetComponent<EVP.VehicleController>().maxSpeedReverse += max_speed_reverse[MainScript.curr_car_id] - max_speed_reverse[MainScript.curr_car_id] / 3;
                        MainScript.curr_car.GetComponent<EVP.VehicleController>().maxDriveForce -= max_drive_force[MainScript.curr_car_id] * 1.5f - max_drive_force[MainScript.curr_car_id];
                        MainScript.curr_car.GetComponent<EVP.VehicleController>().driveForceToMaxSlip -= drive_force_to_max_slip[MainScript.curr_car_id] * 1.5f - drive_force_to_max_slip[MainScript.curr_car_id];
                        MainScript.CheckParamsCar();
                    }
                    PlusMinus[MainScript.curr_car_id] = false;
                }
                break;

            case "-":
                // Enters low range: the speed limits drop to a third of the saved values and the
                // drive and slip forces rise to 1.5 times, so 90 becomes 30 and 1000 becomes 1500.
                // The deltas come from the saved bases rather than the current values, so a "-"
                // followed by a "+" restores them.
                if (!PlusMinus[MainScript.curr_car_id]) {
                    type_car = MainScript.curr_car.GetComponent<InfoCar>()._TypeCar;
                    if(type_car == TypeCar.Car) {
                        MainScript.curr_car.GetComponent<EVP.VehicleController>().maxSpeedForward -= max_speed_forward[MainScript.curr_car_id] - max_speed_forward[MainScript.curr_car_id] / 3;
                        MainScript.curr_car.GetComponent<EVP.VehicleController>().maxSpeedReverse -= max_speed_reverse[MainScript.curr_car_id] - max_speed_reverse[MainScript.curr_car_id] / 3;
                        MainScript.curr_car.GetComponent<EVP.VehicleController>().maxDriveForce += max_drive_force[MainScript.curr_car_id] * 1.5f - max_drive_force[MainScript.curr_car_id];
                        MainScript.curr_car.GetComponent<EVP.VehicleController>().driveForceToMaxSlip += drive_force_to_max_slip[MainScript.curr_car_id] * 1.5f - drive_force_to_max_slip[MainScript.curr_car_id];
                        MainScript.CheckParamsCar();
                    }
                    PlusMinus[MainScript.curr_car_id] = true;
                }
                break;
            case "LoadPlusMinus":
                break;
        }
    }
	/// <summary>
	/// Runs over the first curr_count_car cars, storing base limits and forces for each Car type
	/// and setting every slot to high range; curr_count_car must not exceed the two slots.
	/// </summary>
	private void SaveParams() {
		type_car = MainScript.curr_car.GetComponent<InfoCar>()._TypeCar;
		var main = GameObject.Find("MAIN").GetComponent<MainScript>();
		for (var i = 0; i < MainScript.curr_count_car; i++) {
			if(main.Cars[i].GetComponent<InfoCar>()._TypeCar == TypeCar.Car) {
				max_speed_forward[i] = main.Cars[i].GetComponent<EVP.VehicleController>().maxSpeedForward;
				max_speed_reverse[i] = main.Cars[i].GetComponent<EVP.VehicleController>().maxSpeedReverse;
				max_drive_force[i] = main.Cars[i].GetComponent<EVP.VehicleController>().maxDriveForce;
				drive_force_to_max_slip[i] = main.Cars[i].GetComponent<EVP.VehicleController>().driveForceToMaxSlip;
			}
			PlusMinus[i] = false;
		}
	}

	/// <summary>
	/// Applies a car option to Car types only; other types just show WD4_sprite[2] and
	/// Diff_sprite[0].
	/// </summary>
	public void Options (string action) {
		type_car = MainScript.curr_car.GetComponent<InfoCar>()._TypeCar;
		if(type_car == TypeCar.Car) {
			switch (action) {

				case "WD":
					string[] WD_Arr = Settings.InfoCars("WD");
					// Advances the drive mode unless par is "load", "max" then overrides it with
					// the last entry, and an index past the end wraps to 0. With three entries,
					// index 2 advances to 3 and wraps to 0.
					if (par != "load") {
						OptionsWD[MainScript.curr_car_id]++;
					}
					if(par == "max") {
                        OptionsWD[MainScript.curr_car_id] = Settings.InfoCars("WD").Length - 1;
                    }
					if (OptionsWD[MainScript.curr_car_id] > Settings.InfoCars("WD").Length - 1) {
						OptionsWD[MainScript.curr_car_id] = 0;
					}
					// FWD drives the first two entries of the wheels array and RWD drives the
					// rest; AWD or any unknown name drives all of them.
					switch (WD_Arr[OptionsWD[MainScript.curr_car_id]]) {
						case "FWD":
							WDButton.image.sprite = WD4_sprite[1];
							for (var i = 0; i < MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels.Length; i++) {
								if (i < 2) {
									MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels[i].drive = true;
								} else {
									MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels[i].drive = false;
								}
							}
							break;
						case "RWD":
							WDButton.image.sprite = WD4_sprite[0];
							for (var i = 0; i < MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels.Length; i++) {
								if (i >= 2) {
									MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels[i].drive = true;
								} else {
									MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels[i].drive = false;
								}
							}
							break;
						case "AWD":
							WDButton.image.sprite = WD4_sprite[2];
							for (var i = 0; i < MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels.Length; i++) {
								MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels[i].drive = true;
							}
							break;
						default: 
							WDButton.image.sprite = WD4_sprite[2];
							for (var i = 0; i < MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels.Length; i++) {
								MainScript.curr_car.GetComponent<EVP.VehicleController>().wheels[i].drive = true;
							}
							break;
					}
					break;

				// Only the flag and sprite change; within this class Diff is read only to pick the
				// sprite.
				case "Diff":
					Diff = !Diff;
					if(Diff) {
						DiffButton.image.sprite = Diff_sprite[1];
					}
					else {
						DiffButton.image.sprite = Diff_sprite[0];
					}
					break;
			}
		} else {
			WDButton.image.sprite = WD4_sprite[2];
			DiffButton.image.sprite = Diff_sprite[0];
		}
		// Resetting par makes the next plain Options("WD") call advance the mode again.
		par = "none";
	}
}
