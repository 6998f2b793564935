/*
 * Exercises JSON parsing and a web request while debugging. Start parses an inline cars JSON, logs
 * one field and starts a request. Update logs the response's blocknews field once that request is
 * done. Load switches to the MainMenu scene, and accessData walks a JSONObject recursively,
 * logging keys and leaf values.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	WWW send;
	void Start () {
		string text = "{\"cars\":{\"1\":{\"code_name\":\"UAZ469\",\"lang_name\":\"uaz469_name\",\"buy\":\"true\",\"wheel\":\"0\",\"tuning\":\"0\", \"height\":\"1\",\"power\":\"2\", \"color\":\"#FFFFFF\", \"rope\":\"true\"},\"2\":{\"code_name\":\"URAL\",\"lang_name\":\"ural_name\",\"buy\":\"false\",\"wheel\":\"0\",\"tuning\":\"0\", \"height\":\"0\",\"power\":\"0\", \"color\":\"#FAFAFA\", \"rope\":\"false\"}}}";
		JSONObject jsonObject = new JSONObject(text);
// Display value
		Debug.Log("value: " + jsonObject["cars"]["1"]["code_name"]);
		send = new WWW("api.offroad-game.example/index.php/info/get?package_name=com.example.offroad3&key=YOUR_API_KEY");
	}

    // Update is called once per frame
    void Update()
    {
		// isDone stays true after completion, so the response is parsed and logged again on every
		// frame.
		if (send.isDone) {
			string text = send.text;
			JSONObject jsonObject = new JSONObject ("" + text);
			Debug.Log ("blocknews: "+jsonObject ["blocknews"]);
		}

    }
	public void Load()
	{
	Application.LoadLevel ("MainMenu");
	}

    void accessData(JSONObject obj)
    {
        switch (obj.type)
        {
                case JSONObject.Type.OBJECT:
                    // keys and list run in parallel, so index i pairs each key with its value.
                    for (int i = 0; i < obj.list.Count; i++)
                    {
                        string key = obj.keys[i];
                        JSONObject j = obj.list[i];
			Debug.Log(key);
                        // Recursion follows nested objects and arrays, so its depth matches the
                        // depth of the input.
                        accessData(j);
                    }
                    break;
                case JSONObject.Type.ARRAY:
                    foreach (JSONObject j in obj.list)
                    {
                        accessData(j);
                    }
                    break;
                case JSONObject.Type.STRING:
                Debug.Log(obj.str);
                    break;
                case JSONObject.Type.NUMBER:
                Debug.Log(obj.n);
                    break;
                case JSONObject.Type.BOOL:
                Debug.Log(obj.b);
                    break;
                case JSONObject.Type.NULL:
                Debug.Log("NULL");
                    break;
        }
    }
}
