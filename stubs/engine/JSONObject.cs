// Stand-in for the JSONObject library: parsing is handed on to System.Text.Json. Empty or broken
// text gives a NULL object; a string value prints with its quotes, a number as it was given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }
	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public bool b;

	public JSONObject (string text) : this(text, -2, false, false) { }
	/// <summary>
	/// maxDepth, storeExcessLevels and strict are ignored here, whereas the JSONObject library uses
	/// them to limit parse depth and to parse strictly.
	/// </summary>
	public JSONObject (string text, int maxDepth, bool storeExcessLevels, bool strict) {
		try {
			using (JsonDocument document = JsonDocument.Parse(text)) Read(document.RootElement);
		} catch (Exception) { }
	}
	JSONObject () { }
	JSONObject (JsonElement element) { Read(element); }

	void Read (JsonElement element) {
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			type = Type.OBJECT;
			foreach (JsonProperty property in element.EnumerateObject()) {
				keys.Add(property.Name);
				list.Add(new JSONObject(property.Value));
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			list.AddRange(element.EnumerateArray().Select(item => new JSONObject(item)));
			break;
		case JsonValueKind.String: type = Type.STRING; str = element.GetString(); break;
		case JsonValueKind.Number: type = Type.NUMBER; str = element.GetRawText(); n = element.GetSingle(); break;
		case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = element.GetBoolean(); break;
		}
	}

	public JSONObject this[string key] => type == Type.OBJECT && keys.IndexOf(key) >= 0 ? list[keys.IndexOf(key)] : null;

	public void SetField (string name, string value) {
		JSONObject field = new JSONObject { type = Type.STRING, str = value };
		if (keys.Contains(name)) list[keys.IndexOf(name)] = field;
		else { keys.Add(name); list.Add(field); }
	}

	/// <summary>
	/// pretty is ignored, so output is always compact, whereas the library indents its output when
	/// pretty is true.
	/// </summary>
	public string Print (bool pretty = false) {
		switch (type) {
		case Type.OBJECT: return "{" + string.Join(",", keys.Select((key, i) => JsonSerializer.Serialize(key) + ":" + list[i].Print())) + "}";
		case Type.ARRAY: return "[" + string.Join(",", list.Select(item => item.Print())) + "]";
		case Type.STRING: return JsonSerializer.Serialize(str);
		case Type.NUMBER: return str;
		case Type.BOOL: return b ? "true" : "false";
		default: return "null";
		}
	}
	public override string ToString () => Print();
}
