// The example host: does the engine's part for the game's scripts and no more. It builds a scene's
// objects under the names the scripts look up, sets the fields the inspector would set (blank named
// sprites and materials), calls Awake and Start, runs frames and taps buttons on command.
// Usage: dotnet run --project example -- MainMenu|Game|Test, then commands on standard input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Load empties the scene list, builds one scene and calls Wake. Exec then runs one command per
/// input line, and Frame calls Wake, FixedUpdate and Update on whatever is active at that moment.
/// </summary>
public static class Host {
	const BindingFlags methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// These sets make Awake and Start run at most once per component, because HashSet.Add returns
	/// false for a component it already holds. Load never clears them, but a rebuilt scene holds
	/// new component instances, so those are woken again.
	/// </summary>
	static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();

	public static void Main (string[] args) {
		// With no argument the menu scene is built. The loop ends when standard input closes and
		// ReadLine returns null.
		Load(args.Length > 0 ? args[0] : "MainMenu");
		string line;
		while ((line = Console.ReadLine()) != null) {
			Exec(line);
		}
	}

	public static void Load (string scene) {
		// The old scene's objects are dropped before building, so Lookup, Find and Frame see only
		// the new scene.
		GameObject.all.Clear();
		Application.loadedLevelName = scene;
		switch (scene) {
		case "MainMenu": BuildMainMenu(); break;
		case "Game": BuildGame(); break;
		case "Test": Add<Test>("Test"); Add<TestDonateNative1>("Store"); break;
		// An unknown name returns after the list was cleared, which leaves an empty scene and
		// skips Wake.
		default: Console.WriteLine("unknown scene: " + scene); return;
		}
		Wake();
	}

	/// <summary>send PATH METHOD [ARG], type PATH TEXT, set PATH FIELD VALUE, frames N, show PATH.</summary>
	public static void Exec (string line) {
		// The line splits into at most four parts, so the last one (ARG or VALUE) keeps its
		// spaces. A missing word throws IndexOutOfRangeException, which the catch below prints.
		string[] words = line.Trim().Split(' ', 4);
		try {
			switch (words[0]) {
			case "send":
				// Count runs Call on every component, so each component that has the method is
				// called, not just the first. The ToList copy lets a called method add components
				// while this loop runs.
				if (Find(words[1]).components.ToList().Count(component => Call(component, words[2], words.Length > 3 ? words[3] : null)) == 0) {
					Console.WriteLine("no method " + words[2] + " on " + words[1]);
				}
				break;
			case "type":
				// The line is split again into three parts so the text keeps every space after
				// PATH, and "type PATH" alone sets an empty string. An object without a Text gives
				// null, and the resulting NullReferenceException is printed by the catch.
				Find(words[1]).GetComponent<Text>().text = line.Trim().Split(' ', 3).ElementAtOrDefault(2) ?? "";
				break;
			case "set":
				bool found = false;
				// Every component with a public field of that name gets the value, and so does a
				// static engine class returned by Targets. Properties cannot be set this way.
				foreach ((Type type, object target) in Targets(words[1])) {
					FieldInfo field = type.GetField(words[2], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
					field?.SetValue(target, Parse(words[3], field.FieldType));
					found |= field != null;
				}
				if (!found) Console.WriteLine("no field " + words[2] + " on " + words[1]);
				break;
			case "frames":
				for (int i = int.Parse(words[1]); i > 0; i--) Frame();
				break;
			case "show":
				Show(words[1]);
				break;
			case "":
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
		} catch (Exception e) {
			// Only the message is printed, and the loop goes on with the next line.
			Console.WriteLine(e.Message);
		}
	}

	/// <summary>The object at PATH, inactive ones too, or null.</summary>
	static GameObject Lookup (string path) => GameObject.all.FirstOrDefault(go => go.IsAt(path));

	static GameObject Find (string path) => Lookup(path) ?? throw new ArgumentException("no object " + path);

	/// <summary>The components of the object at PATH, or the static fields of the engine's class PATH (Time, Input, AudioListener).</summary>
	static IEnumerable<(Type, object)> Targets (string path) {
		GameObject go = Lookup(path);
		// An object with this name wins over an engine class of the same name.
		if (go != null) return go.components.Select(c => (c.GetType(), (object)c));
		// The class is looked up by full name in the assembly that defines Time, as in "set Time
		// timeScale 0.5". The null target makes callers read and write static fields.
		return new[] { (typeof(Time).Assembly.GetType("UnityEngine." + path) ?? throw new ArgumentException("no object " + path), (object)null) };
	}

	static void Show (string path) {
		GameObject go = Lookup(path);
		if (go != null) Console.WriteLine(path + " active " + go.activeSelf);
		foreach ((Type type, object target) in Targets(path)) {
			// A static class yields only its static fields, while a component yields both instance
			// and static public fields. Properties are not listed.
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static | (target == null ? 0 : BindingFlags.Instance))) {
				Console.WriteLine("  " + type.Name + "." + field.Name + " = " + Format(field.GetValue(target)));
			}
		}
	}

	static string Format (object value) {
		switch (value) {
		case null: return "null";
		// Component is tested before Object because every component is an Object. String is tested
		// before IEnumerable because a string is a sequence of chars and would otherwise print as
		// a list of letters.
		case Component component: return component.gameObject.name;
		case Object obj: return obj.name;
		case string text: return text;
		// Floats get at most three decimals: 0.02 prints as 0.02 and 1.23456 as 1.235.
		case float number: return number.ToString("0.###", CultureInfo.InvariantCulture);
		// Arrays and lists print recursively, so a Sprite array shows as [D0, D1].
		case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
		default: return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}

	static object Parse (string text, Type type) {
		if (type == typeof(Vector3)) {
			// The value is three comma-separated numbers, so "100,0,0" gives (100, 0, 0). Fewer
			// than three numbers throw IndexOutOfRangeException.
			float[] xyz = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}
		// An enum takes a member name. Any other type goes through Convert.ChangeType, so "true"
		// sets a bool and "0.5" a float, while a type that is not IConvertible, such as
		// GameObject, throws.
		return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Calls a method of the component, private ones too, as the engine and a button do; an exception is logged and the frame goes on.</summary>
	static bool Call (Component component, string name, string arg) {
		// The first method of that name with zero or one parameter is the one taken.
		MethodInfo method = component.GetType().GetMethods(methods).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
		if (method == null) return false;
		ParameterInfo[] parameters = method.GetParameters();
		try {
			// With no ARG, a one-parameter method receives the default value declared for that
			// parameter.
			method.Invoke(component, parameters.Length == 0 ? null : new[] { arg == null ? parameters[0].DefaultValue : Parse(arg, parameters[0].ParameterType) });
		} catch (TargetInvocationException e) {
			// An exception thrown inside the method arrives wrapped in TargetInvocationException.
			// Printing the inner exception lets the remaining components still run.
			Console.WriteLine("error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + component.GetType().Name + "." + name);
		}
		// Call returns true even when the method threw, so send does not report the method as
		// missing.
		return true;
	}

	/// <summary>
	/// Only objects active in the hierarchy count, and a disabled Behaviour is left out. Components
	/// that are not Behaviours, such as Transform or Renderer, are always included. The returned
	/// list is a copy, so the scene may change while callers walk it.
	/// </summary>
	static List<Component> Active () => GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
		.Where(c => !(c is Behaviour behaviour) || behaviour.enabled).ToList();

	static void Wake () {
		List<Component> active = Active();
		// Every Awake of this pass runs before any Start. A component that becomes active later
		// gets both on the next Wake.
		foreach (Component component in active) if (awoken.Add(component)) Call(component, "Awake", null);
		foreach (Component component in active) if (started.Add(component)) Call(component, "Start", null);
	}

	static void Frame () {
		// Wake runs first, so anything activated by the last frame or command gets Awake and Start
		// before its first FixedUpdate. Active is recomputed before Update, so changes made during
		// FixedUpdate take effect in the same frame.
		Wake();
		foreach (Component component in Active()) Call(component, "FixedUpdate", null);
		foreach (Component component in Active()) Call(component, "Update", null);
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T> (string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	static Button MakeButton (string name, GameObject parent = null) {
		// The Image is added first so that Button.image finds it.
		return Add<Image>(name, parent).gameObject.AddComponent<Button>();
	}

	/// <summary>
	/// For example, Sprites("D", 2) gives two sprites named D0 and D1.
	/// </summary>
	static Sprite[] Sprites (string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

	static void BuildMainMenu () {
		GameObject main = Make("MAIN");
		GameObject[] pages = { Make("main"), Make("daybonus", null, false) };
		main.AddComponent<MainMenu>().Pages = pages;
		main.AddComponent<Donate>();
		Add<Text>("BalanceText", pages[0]);
		Add<Text>("Text", Make("InputFieldCode", pages[0]));
		Add<BonusScript>("BonusCode");
		// Each DayN object has a child named content that holds an Image. The expression
		// transform.parent.gameObject goes back from that Image to DayN, so DaysButton holds Day1
		// to Day5.
		Add<DayBonus>("DayBonus").DaysButton = Enumerable.Range(1, 5).Select(i => Add<Image>("content", Make("Day" + i, pages[1])).transform.parent.gameObject).ToArray();
		Add<Achievements>("Achievements");
		Add<ADCAdManager>("Award");
		Add<Award>("AwardButton");
	}

	static void BuildGame () {
		GameObject end_point = Make("EndPoint");
		end_point.transform.position = new Vector3(100, 0, 0);
		GameObject main = Make("MAIN");
		GameObject[] cars = { MakeCar("Car1", 1, end_point), MakeCar("Car2", 2, end_point) };
		// Car1 stays at the origin and Car2 sits at z 10, while the end point is at x 100.
		cars[1].transform.position = new Vector3(0, 0, 10);
		main.AddComponent<MainScript>().Cars = cars;
		main.AddComponent<PhotonView>();
		Add<ls_minimap>("minimap", main);
		Headlights headlights = Add<Headlights>("Headlights", Make("Other", main));
		headlights.BrakeLights = Make("BrakeLights", headlights.gameObject, false);
		Make("Canvas_MINIMAP_by_ls");
		Add<FuelArrow>("FuelArrow");

		ControlMobileUI ui = Add<ControlMobileUI>("UI");
		ui.Controls = new[] { Make("Controls0"), Make("Controls1"), Make("Controls2") };
		ui.VlevoObj = MakeButton("VlevoButton", ui.Controls[0]);
		ui.VpravoObj = MakeButton("VpravoButton", ui.Controls[0]);
		Add<RacingGameKit.TouchDrive.TouchWheel>("TouchWheel", ui.Controls[1]);
		ui.TormozObj = MakeButton("TormozButton");
		ui.GazObj = MakeButton("GazButton");
		ui.HandbrakeButton = MakeButton("HandbrakeButton");
		ui.WDButton = MakeButton("WDButton");
		ui.DiffButton = MakeButton("DiffButton");
		ui.BeepButton = MakeButton("BeepButton").gameObject;
		// These buttons are reached only by name, so no field holds them.
		foreach (string name in new[] { "PlusButton", "DButton", "NButton", "RButton", "ChangeCarButton" }) MakeButton(name);
		ui.PauseWindow = Make("PauseWindow", null, false);
		ui.ChangeControlText = Add<Text>("ChangeControlText", ui.PauseWindow);
		ui.ChangeVolumeText = Add<Text>("ChangeVolumeText", ui.PauseWindow);
		ui.D = Sprites("D", 2); ui.N = Sprites("N", 2); ui.R = Sprites("R", 2); ui.H = Sprites("H", 2); ui.L = Sprites("L", 2);
		ui.HandbrakeSprite = Sprites("Handbrake", 2); ui.WD4_sprite = Sprites("WD", 3); ui.Diff_sprite = Sprites("Diff", 2);

		Make("Camera").AddComponent<Camera>().gameObject.AddComponent<CarCamerasController>();
		ChangeCameraWindow camera_window = Add<ChangeCameraWindow>("CameraButton");
		camera_window.Window = Make("CameraWindow", null, false);
		camera_window.Active = Sprites("Camera", 2);
		foreach (string name in new[] { "UpBlizko", "1st", "CabineCenter", "LeftWheels", "ShowCabine", "LeftSideCar", "UpDaleko", "FreeCam", "Screenshot" }) {
			MakeButton(name + "_CamButton", camera_window.Window);
		}

		Arrow arrow = Add<Arrow>("Arrow");
		arrow.Strelka = Make("Strelka", arrow.gameObject);
		arrow.GPS = Make("GPS");
		arrow.ArrowGPS = Make("ArrowGPS", arrow.GPS);

		ChangeColor paint = Add<ChangeColor>("CarPaint");
		paint.newmat = new Material { name = "paint" };
		// Paths such as "Car1/body" match the body objects that MakeCar makes. First throws if one
		// is missing.
		paint.models = cars.Select(car => GameObject.all.First(go => go.IsAt(car.name + "/body"))).ToArray();

		Add<Renderer>("TriggerObject").gameObject.AddComponent<ToggleObjectTrigger>();
	}

	static GameObject MakeCar (string name, int player_id, GameObject end_point) {
		GameObject car = Make(name);
		car.AddComponent<InfoCar>().Beeps = new[] { new AudioClip { name = "horn1" }, new AudioClip { name = "horn2" } };
		car.AddComponent<ControllerMP>().player_id = player_id;
		car.AddComponent<FuelTank>();
		car.AddComponent<AudioSource>();
		EVP.VehicleController vehicle = car.AddComponent<EVP.VehicleController>();
		vehicle.maxSpeedForward = 30;
		vehicle.maxSpeedReverse = 15;
		vehicle.maxDriveForce = 1000;
		vehicle.driveForceToMaxSlip = 600;
		vehicle.wheels = Enumerable.Range(0, 4).Select(i => new EVP.Wheel()).ToArray();
		GameObject body = Make("body", car);
		body.AddComponent<Renderer>().material = new Material { name = "factory_paint" };
		Add<MissionCar>("missions-objects", body).EndPointTransform = end_point.transform;
		Renderer smoke = Add<Renderer>("Smoke", Make("Others", body));
		smoke.enabled = false;
		smoke.gameObject.AddComponent<Smoke>();
		GameObject wheels = Make("Wheels", car);
		// The wheels get four dirt objects, Dirt0 to Dirt3, as children of Wheels.
		wheels.AddComponent<DirtOnWheel>().Dirt = Enumerable.Range(0, 4).Select(i => Make("Dirt" + i, wheels)).ToArray();
		return car;
	}
}
