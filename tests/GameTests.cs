/*
 * Drives the Game scene through the host's command lines and checks what it prints. Each Play runs
 * one script in a fresh process with its own prefs file, and Play turns each semicolon into a new
 * command line. Shown collects every printed value for a key in order, so the asserts pick a
 * reading by the position of the show command that produced it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class GameTests {
	/// <summary>
	/// Parses with the invariant culture so a printed value like 0.5 reads the same under any
	/// system locale.
	/// </summary>
	static float Number (string text) => float.Parse(text, CultureInfo.InvariantCulture);

	[Fact]
	public void ControlSetUpFollowsTheSavedCarsAndSettings () {
		// An empty prefs file is a first start, so these asserts pin the defaults the scene sets
		// up without saved cars or settings.
		Play first_start = new Play("Game", "show ChangeCarButton;show BeepButton;show Controls0;show Controls2;show AudioListener");
		Assert.Contains("no object ChangeCarButton", first_start.output);
		Assert.Equal("True", first_start.Last("BeepButton active"));
		Assert.Equal("True", first_start.Last("Controls0 active"));
		Assert.Equal("False", first_start.Last("Controls2 active"));
		Assert.Equal("False", first_start.Last("AudioListener.pause"));

		// Two car slots are filled, the beep flag in the saved cars is changed from 1 to 0, and
		// the settings carry control 2 and volume False; each change should flip its matching
		// control, leaving Controls2 the only active scheme and the listener paused.
		Play saved = new Play("Game", "show ChangeCarButton;show BeepButton;show Controls0;show Controls1;show Controls2;show AudioListener", new Dictionary<string, object> {
			["Car1"] = 1, ["Car2"] = 2,
			["Cars"] = Settings.default_cars.Replace("\"beep\":\"1\"", "\"beep\":\"0\""),
			["Settings"] = Play.Prefs_Settings(control: "2", volume: "False") });
		Assert.Equal("True", saved.Last("ChangeCarButton active"));
		Assert.Equal("False", saved.Last("BeepButton active"));
		Assert.Equal(new List<string> { "False", "False", "True" }, new List<string> { saved.Last("Controls0 active"), saved.Last("Controls1 active"), saved.Last("Controls2 active") });
		Assert.Equal("True", saved.Last("AudioListener.pause"));
	}

	[Fact]
	public void ThrottleFollowsTheGearboxNeedsFuelAndShowsSmoke () {
		// The three show Car1 commands give three throttle readings: after 25 frames of full
		// throttle, after 50 frames in R, and after 50 frames in N.
		Play play = new Play("Game", "send UI Throttle 1;frames 25;show Car1;show Car1/body/Others/Smoke;send UI Korobka R;frames 50;show Car1;"
			+ "send UI Korobka N;frames 50;show Car1;send UI ThrottleDisable;show Car1/body/Others/Smoke;show Car1/Wheels/Dirt0;"
			+ "set Car1 currentFuel 0;send UI Throttle 1;show UI");
		List<float> throttle = play.Shown("VehicleController.throttleInput").ConvertAll(Number);
		Assert.InRange(throttle[0], 0.5f, 1);
		Assert.InRange(throttle[1], -1, -0.5f);
		// In N the reading must have moved from the reverse value toward zero: if throttle[1] is
		// -0.9, it has to lie between -0.18 and 0.
		Assert.InRange(throttle[2], throttle[1] / 5, 0);
		// The two smoke prints come from before and after ThrottleDisable.
		Assert.Equal(new List<string> { "True", "False" }, play.Shown("Renderer.enabled"));
		Assert.Equal("False", play.Last("Car1/Wheels/Dirt0 active"));
		// With the fuel set to 0, a new throttle press brings the fuel toast, and the UI keeps the
		// throttle at 0 with its flag off.
		Assert.Contains("toast: " + Lang.mess["none_fuel_car"], play.output);
		Assert.Equal("0", play.Last("ControlMobileUI.throttleInput"));
		Assert.Equal("False", play.Last("ControlMobileUI.throttleInputUI"));
	}

	[Fact]
	public void SteeringFollowsEachControlSchemeAndBrakeLightsTheBrakeLights () {
		// Each ChangeControl moves to the next scheme, so the readings come from the steer button,
		// then the touch wheel at 0.5, then a tilt of -0.4 on x.
		Play play = new Play("Game", "send UI Steer -1;frames 25;show Car1;send UI ChangeControl;set TouchWheel CurrentFloat 0.5;frames 2;show Car1;"
			+ "send UI ChangeControl;set Input acceleration -0.4,0,0;frames 2;show Car1;"
			+ "send UI Brake 1;frames 1;show Car1;show BrakeLights;send UI BrakeDisable;frames 1;show Car1;show BrakeLights");
		List<float> steer = play.Shown("VehicleController.steerInput").ConvertAll(Number);
		Assert.InRange(steer[0], -1, -0.5f);
		Assert.Equal(0.5f, steer[1]);
		// The tilt is scaled, not copied: -0.4 on x must give -0.6, within 0.001.
		Assert.Equal(-0.6f, steer[2], 0.001f);
		// Steer, wheel and tilt used the first three show Car1 prints, so the brake and its
		// release are readings 3 and 4.
		Assert.Equal(new List<string> { "1", "0" }, play.Shown("VehicleController.brakeInput").GetRange(3, 2));
		Assert.Equal(new List<string> { "True", "False" }, play.Shown("BrakeLights active"));
	}

	[Fact]
	public void HandbrakeIsKeptPerCarSlotAndGasReleasesIt () {
		// curr_car_id picks the slot that LoadHandbrake reads. Slot 1 was never set, so the UI
		// reads 0, and slot 0 gives back the 1 set above; the later throttle press must then
		// release it.
		Play play = new Play("Game", "send UI Handbrake;frames 1;show Car1;show HandbrakeButton;set MAIN curr_car_id 1;send UI LoadHandbrake;show UI;"
			+ "set MAIN curr_car_id 0;send UI LoadHandbrake;show UI;send UI Throttle 1;frames 1;show Car1;show HandbrakeButton");
		Assert.Equal(new List<string> { "1", "0" }, play.Shown("VehicleController.handbrakeInput"));
		// Both sprites come from the two show HandbrakeButton commands, before and after the
		// throttle press.
		Assert.Equal(new List<string> { "Handbrake1", "Handbrake0" }, play.Shown("Image.sprite"));
		Assert.Equal(new List<string> { "0", "1" }, play.Shown("ControlMobileUI.handbrakeInput"));
	}

	[Fact]
	public void GearboxSetsReverseAndTheRangeRestoresTheLimitsExactly () {
		Play play = new Play("Game", "send UI Korobka R;show RButton;show UI;send UI Korobka N;show NButton;send UI Korobka D;show DButton;show RButton;show UI;"
			+ "send UI Korobka +;show PlusButton;show Car1;send UI Korobka +;show PlusButton;show Car1");
		// Sprites in show order: R, N and D are each lit when chosen, R is unlit after D, and the
		// + button then marks the low range and then the high range.
		Assert.Equal(new List<string> { "R1", "N1", "D1", "R0", "L1", "H1" }, play.Shown("Image.sprite"));
		Assert.Equal(new List<string> { "True", "False" }, play.Shown("ControlMobileUI.ReverseInput"));
		// The first + press gives the low limits, for example forward speed 10, and the second
		// gives the high ones, for example 30.
		Assert.Equal(new List<string> { "10", "30" }, play.Shown("VehicleController.maxSpeedForward"));
		Assert.Equal(new List<string> { "5", "15" }, play.Shown("VehicleController.maxSpeedReverse"));
		Assert.Equal(new List<string> { "1500", "1000" }, play.Shown("VehicleController.maxDriveForce"));
		Assert.Equal(new List<string> { "900", "600" }, play.Shown("VehicleController.driveForceToMaxSlip"));

		// The scene is loaded in process and left in the low range by one press, then loaded
		// again. After the reload, the same two presses must print exactly 10 and then 30, so
		// nothing left from the first load may change the limits.
		Play.InProcess("Game");
		Host.Exec("send UI Korobka +");
		// The second load calls Console.SetOut again, so reloaded holds only what is printed after
		// the reload.
		StringWriter reloaded = Play.InProcess("Game");
		Host.Exec("send UI Korobka +");
		Host.Exec("show Car1");
		Host.Exec("send UI Korobka +");
		Host.Exec("show Car1");
		Assert.Matches("maxSpeedForward = 10\n(.|\n)*maxSpeedForward = 30\n", reloaded.ToString());
	}

	[Fact]
	public void DriveTypeStartsAtTheLastListedAndStepsThroughTheWheels () {
		// With Car1 set to 2, the wheels start all driven with sprite WD2. Each WD press steps the
		// sprite down, driving only the first pair and then only the second pair.
		Play play = new Play("Game", "show Car1;show WDButton;send UI Options WD;show Car1;show WDButton;send UI Options WD;show Car1;show WDButton;"
			+ "send UI Options Diff;show DiffButton", new Dictionary<string, object> { ["Car1"] = 2 });
		Assert.Equal(new List<string> { "[drive, drive, drive, drive]", "[drive, drive, free, free]", "[free, free, drive, drive]" }, play.Shown("VehicleController.wheels"));
		Assert.Equal(new List<string> { "WD2", "WD1", "WD0", "Diff1" }, play.Shown("Image.sprite"));
	}

	[Fact]
	public void HornHasSixPressesUntilItRefillsAndIsSentToOthersInMultiplayer () {
		// Six presses use up the horn and grey out its button. The seventh press is refused, 301
		// frames refill the horn, and one more press with multiplayer on plays and goes out as an
		// RPC.
		Play play = new Play("Game", "send UI Beep;send UI Beep;send UI Beep;send UI Beep;send UI Beep;send UI Beep;show BeepButton;send UI Beep;"
			+ "frames 301;show BeepButton;set MAIN multiplayer true;send UI Beep");
		// Six sounds from the first presses plus one after the refill make 7, which shows the
		// seventh press stayed silent.
		Assert.Equal(7, play.Count("sound: horn1 on Car1"));
		Assert.Equal(new List<string> { "False", "True" }, play.Shown("Button.interactable"));
		Assert.Contains("RPC StartBeep to Others: 1, 1", play.output);
	}

	[Fact]
	public void PauseMenuPausesSwitchesControlAndVolumeAndExits () {
		Play play = new Play("Game", "send UI Pause;show PauseWindow;show Time;show Canvas_MINIMAP_by_ls;send UI Pause;show Time;"
			+ "send UI ChangeControl;send UI ChangeControl;send UI ChangeControl;show UI;send UI ChangeVolume;show ChangeVolumeText;send UI Exit MainMenu");
		Assert.Equal("True", play.Last("PauseWindow active"));
		Assert.Equal(new List<string> { "0", "1" }, play.Shown("Time.timeScale"));
		Assert.Equal("True", play.Last("Canvas_MINIMAP_by_ls active"));
		Assert.Contains("minimap: players loaded", play.output);
		// Three ChangeControl presses from scheme 0 wrap back to it (0, 1, 2, 0), so the saved
		// control is 0 again.
		Assert.Equal("0", play.Last("ControlMobileUI.curr_control"));
		// Carriage returns are dropped so the two-line label matches with either line ending.
		Assert.Contains("Text.text = Sound\n[off]", play.output.Replace("\r", ""));
		// Exit loads the LoadLevel scene and saves the target scene under loadlevel.
		Assert.Contains("load level: LoadLevel", play.output);
		JSONObject game = play.SavedJson("Settings")["settings"]["game"];
		Assert.Equal("\"0\"", game["control"].ToString());
		Assert.Equal("\"False\"", game["volume"].ToString());
		Assert.Equal("MainMenu", play.Saved["loadlevel"].GetString());
	}

	[Fact]
	public void CameraChoiceIsKeptForTheCarAndMarkedInTheWindow () {
		Play play = new Play("Game", "send CameraButton WindowEnable;show UpBlizko_CamButton;send CameraButton ChangeCamera 3;show CameraWindow;show Camera;"
			+ "send CameraButton WindowEnable;show UpBlizko_CamButton;show LeftWheels_CamButton");
		// Sprites come from the window opened twice: UpBlizko is marked before the choice, and
		// after ChangeCamera 3 the mark is on LeftWheels instead.
		Assert.Equal(new List<string> { "Camera1", "Camera0", "Camera1" }, play.Shown("Image.sprite"));
		Assert.Equal("False", play.Last("CameraWindow active"));
		Assert.Equal("[3, 0]", play.Last("CarCamerasController.PosCameraCars"));
	}

	[Fact]
	public void GpsArrowStandsOnTheCarAndTurnsToTheEndPoint () {
		Play play = new Play("Game", "show Strelka;set Car1 position 0,0,50;send Arrow ArrowEnable true;show Strelka;show GPS;frames 100;show Arrow;show ArrowGPS;"
			+ "send Arrow ArrowEnable false;show Strelka;show GPS");
		Assert.Equal(new List<string> { "False", "True", "False" }, play.Shown("Strelka active"));
		Assert.Equal(new List<string> { "True", "False" }, play.Shown("GPS active"));
		// One position and one rotation are printed per show command, so index 3 is the show Arrow
		// after 100 frames and index 4 is ArrowGPS. The arrow must sit on the car moved to (0, 0,
		// 50).
		Assert.Equal("(0, 0, 50)", play.Shown("Transform.position")[3]);
		Assert.Matches(@"^euler \(0, 116\.5\d, 0\)$", play.Shown("Transform.rotation")[3]);
		Assert.Matches(@"^euler \(0, 0, 243\.4\d\)$", play.Shown("Transform.rotation")[4]);
	}

	[Fact]
	public void CarColourIsSetOnEveryListedModel () {
		Play play = new Play("Game", "show Car1/body;show Car2/body");
		Assert.Equal(new List<string> { "paint", "paint" }, play.Shown("Renderer.material"));
	}

	[Fact]
	public void TriggerShowsTheObjectOnlyWhileInside () {
		Play play = new Play("Game", "show TriggerObject;send TriggerObject OnTriggerEnter;show TriggerObject;send TriggerObject OnTriggerExit;show TriggerObject");
		Assert.Equal(new List<string> { "False", "True", "False" }, play.Shown("Renderer.enabled"));
	}
}
