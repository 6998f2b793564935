// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members the game's scripts
// call. The scene is the list GameObject.all; the host in example/ calls Awake, Start, FixedUpdate
// and Update. What the engine shows a player (logs, level loads, sounds) is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }
		/// <summary>
		/// Destroy removes a GameObject from the list at once, and destroying a component does
		/// nothing. Unity defers destruction to the end of the frame and also destroys components.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj is GameObject go) GameObject.all.Remove(go);
		}
		/// <summary>
		/// A component stays true here after its GameObject is destroyed, while in Unity it
		/// compares as false.
		/// </summary>
		public static implicit operator bool (Object obj) => obj != null && (!(obj is GameObject go) || GameObject.all.Contains(go));
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class GameObject : Object {
		public static List<GameObject> all = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public bool activeSelf = true;
		public Transform transform { get; }

		public GameObject (string name = "New Game Object") {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Unity calls OnEnable and OnDisable when an object is activated or deactivated; here
		/// SetActive only sets the flag.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }
		public T GetComponent<T> () where T : class => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T> () where T : Component, new() {
			// Unity calls Awake as soon as a component is added to an active object; here nothing
			// runs until the host's next Wake.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>Active objects only; "a/b" asks for an object b whose parent is a.</summary>
		public static GameObject Find (string path) => all.FirstOrDefault(go => go.activeInHierarchy && go.IsAt(path));

		public bool IsAt (string path) {
			int slash = path.LastIndexOf('/');
			if (slash < 0) return name == path;
			return name == path.Substring(slash + 1) && transform.parent != null && transform.parent.gameObject.IsAt(path.Substring(0, slash));
		}
	}

	public class Transform : Component {
		/// <summary>
		/// position is a world value that does not follow the parent, unlike Unity, where a child
		/// moves with its parent.
		/// </summary>
		public Transform parent;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
		/// <summary>
		/// Only a direct child with exactly this name is found here, while Unity also accepts a
		/// path such as "a/b".
		/// </summary>
		public Transform FindChild (string child) => GameObject.all.FirstOrDefault(go => go.name == child && go.transform.parent == this)?.transform;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public Vector3 normalized {
			get { float length = MathF.Sqrt(x * x + y * y + z * z); return length > 0 ? new Vector3(x / length, y / length, z / length) : this; }
		}
		public override string ToString () => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		/// <summary>Z, then X, then Y, as the engine applies Euler angles.</summary>
		public static Quaternion Euler (float ex, float ey, float ez) {
			float h = MathF.PI / 360;
			return new Quaternion(0, MathF.Sin(ey * h), 0, MathF.Cos(ey * h)) * new Quaternion(MathF.Sin(ex * h), 0, 0, MathF.Cos(ex * h)) * new Quaternion(0, 0, MathF.Sin(ez * h), MathF.Cos(ez * h));
		}
		public Vector3 eulerAngles {
			get {
				float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
				float ey = MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float ez = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}
		static float Degrees (float radians) => ((radians * 180 / MathF.PI) % 360 + 360) % 360;

		/// <summary>The rotation whose forward (Z) axis points along forward, with Y up.</summary>
		public static Quaternion LookRotation (Vector3 forward) {
			Vector3 f = forward.normalized, r = Vector3.Cross(new Vector3(0, 1, 0), f).normalized, u = Vector3.Cross(f, r);
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = MathF.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = MathF.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = MathF.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = MathF.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0, 1);
			float cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (cos < 0) { cos = -cos; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			float ka = 1 - t, kb = t;
			if (cos < 0.9995f) {
				float angle = MathF.Acos(cos);
				ka = MathF.Sin(ka * angle) / MathF.Sin(angle);
				kb = MathF.Sin(kb * angle) / MathF.Sin(angle);
			}
			Quaternion q = new Quaternion(ka * a.x + kb * b.x, ka * a.y + kb * b.y, ka * a.z + kb * b.z, ka * a.w + kb * b.w);
			float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}
		public override string ToString () => "euler " + eulerAngles;
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static int RoundToInt (float f) => (int)MathF.Round(f);
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// deltaTime is a fixed 0.02 times timeScale, whereas Unity measures the real frame time.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine("log: " + message); }
	}

	public static class Application {
		public static string loadedLevelName;
		/// <summary>
		/// LoadLevel only prints the level name, while Unity actually replaces the scene.
		/// </summary>
		public static void LoadLevel (string level) { Console.WriteLine("load level: " + level); }
		public static void Quit () { Console.WriteLine("quit"); }
	}

	/// <summary>Kept in the JSON file that PLAYERPREFS_FILE names (playerprefs.json by default).</summary>
	public static class PlayerPrefs {
		static string file => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
		static readonly JsonSerializerOptions readable = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
		static Dictionary<string, JsonElement> Read () => File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
		static void Write (string key, object value) {
			Dictionary<string, JsonElement> prefs = Read();
			if (value == null) prefs.Remove(key); else prefs[key] = JsonSerializer.SerializeToElement(value);
			File.WriteAllText(file, JsonSerializer.Serialize(prefs, readable));
		}
		static bool TryGet (string key, JsonValueKind kind, out JsonElement value) => Read().TryGetValue(key, out value) && value.ValueKind == kind;
		public static bool HasKey (string key) => Read().ContainsKey(key);
		public static void DeleteKey (string key) { Write(key, null); }
		public static void SetString (string key, string value) { Write(key, value); }
		public static void SetInt (string key, int value) { Write(key, value); }
		public static string GetString (string key, string defaultValue = "") => TryGet(key, JsonValueKind.String, out JsonElement value) ? value.GetString() : defaultValue;
		public static int GetInt (string key, int defaultValue = 0) => TryGet(key, JsonValueKind.Number, out JsonElement value) ? value.GetInt32() : defaultValue;
	}

	/// <summary>
	/// A real GET, done at once. A URL without a scheme is http. WWW_SERVER (scheme://host:port) sends
	/// every request there, path and query kept.
	/// </summary>
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public bool isDone = true;
		public string error, text = "";

		/// <summary>
		/// The constructor here blocks until the reply arrives, and isDone is always true. Unity's
		/// WWW downloads in the background and sets isDone when the download finishes.
		/// </summary>
		public WWW (string url) {
			try {
				Uri uri = new Uri(url.Contains("://") ? url : "http://" + url);
				string server = Environment.GetEnvironmentVariable("WWW_SERVER");
				if (server != null) uri = new Uri(new Uri(server), uri.PathAndQuery);
				HttpResponseMessage reply = client.GetAsync(uri).Result;
				text = reply.Content.ReadAsStringAsync().Result;
				if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			} catch (Exception e) {
				error = (e.InnerException ?? e).Message;
			}
		}
		public static string EscapeURL (string s) => Uri.EscapeDataString(s);
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString () => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color (Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public class Camera : Behaviour {
		/// <summary>
		/// The first camera on an active object is returned here, ignoring tags and enabled. Unity
		/// returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => GameObject.all.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) { Console.WriteLine("sound: " + clip.name + " on " + gameObject.name); }
	}

	public static class Input {
		public static Vector3 acceleration;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Button : Behaviour {
		public bool interactable = true;
		/// <summary>
		/// image here is the first Image on the same object, while Unity returns the button's
		/// target graphic as an Image.
		/// </summary>
		public Image image => GetComponent<Image>();
	}
}
