/*
 * Redeems a bonus code with a server and applies the reward to the saved settings. SendCode reads
 * the input field, starts a request and clears getbonus_bool. Update polls that request and, once
 * it succeeds, sets the flag so the response is processed once. An error field is turned into a
 * localized warning. Otherwise money is added to both money and global_money in the stored
 * Settings JSON, the menu copy and balance text are refreshed, a car reward goes to Donate.Unlock,
 * and an achievement is unlocked.
 */
using UnityEngine;


public class BonusScript : MonoBehaviour {

	string url_server = "https://api.offroad-game.example/index.php/";
	WWW www_getbonus;
	JSONObject jsonBonus, jsonSettings, jsonCars;
	bool getbonus_bool;
	string code;

	string message;

	// Use this for initialization
	void Start () {
		jsonSettings = new JSONObject (PlayerPrefs.GetString("Settings"));
		jsonCars = new JSONObject(PlayerPrefs.GetString("Cars"));
		// Gives Update a request object to poll until SendCode replaces it.
		www_getbonus = new WWW ("");
	}



	public void SendCode () {
		code = "" + GameObject.Find("InputFieldCode/Text").GetComponent<UnityEngine.UI.Text>().text;
		www_getbonus = new WWW (url_server + "bonus/get?code="+WWW.EscapeURL(code));
		getbonus_bool = false;

		message = "";
	}




	
	// Update is called once per frame
	void Update () {
		if (www_getbonus.isDone && getbonus_bool == false) {
			if (www_getbonus.error == null) {
			// The flag is set only after an error-free response, so a failed request is rechecked
			// each frame with no effect until SendCode starts a new one.
			getbonus_bool = true;
			
			// Responses of three characters or fewer are dropped without any message.
			if(www_getbonus.text.Length > 3){
				jsonBonus = new JSONObject(""+www_getbonus.text);

				if(jsonBonus["Bonus"]["error"] != null){


					// Values arrive as quoted JSON strings, so the quotes are stripped before
					// int.Parse. Codes -2, -3 and -4 get their own texts, and any other code gets
					// the generic one.
					switch (int.Parse(jsonBonus["Bonus"]["error"].ToString().Replace("\"", string.Empty))) {
					case -2: message = "" + Lang.mess["warning_none_db_code"]; break;
					case -3: message = "" + Lang.mess["warning_rewrite_code"]; break;
					case -4: message = "" + Lang.mess["error_4"]; break;
					default: message = ""+ Lang.mess["unknown_error"]; break;
					}
					AndroidMessage.Create ("" + Lang.mess["attention"]+"!", "" + message);

				} else {

					if(jsonBonus["Bonus"]["money"] != null){

						int balance = int.Parse(jsonSettings["settings"]["save"]["money"].ToString().Replace("\"", string.Empty));
						int add_money = int.Parse(jsonBonus["Bonus"]["money"].ToString().Replace("\"", string.Empty));
						// For example, a balance of 500 and a bonus of 200 store 700, and
						// global_money rises by the same 200.
						int money_total = balance + add_money;
						jsonSettings["settings"]["save"].SetField("money", "" + money_total);
						int global_money = int.Parse(jsonSettings["settings"]["save"]["global_money"].ToString().Replace("\"", string.Empty));
						global_money += add_money;
						jsonSettings["settings"]["save"].SetField("global_money", "" + global_money);
						PlayerPrefs.SetString("Settings", jsonSettings.Print());
						// Rebuilt from PlayerPrefs so the static MainMenu.jsonSettings matches
						// what was just saved.
						MainMenu.jsonSettings = new JSONObject(PlayerPrefs.GetString("Settings"));
						GameObject.Find("BalanceText").GetComponent<UnityEngine.UI.Text>().text = jsonSettings["settings"]["save"]["money"].ToString().Replace("\"", string.Empty);

						// SendCode leaves message empty, so the dialog text starts with a line
						// break followed by the credited amount.
						message += "\n"+Lang.mess["you_will_be_credited"]+" " + jsonBonus["Bonus"]["money"] +" "+Lang.mess["money"].ToString().ToLower()+".";

						AndroidMessage.Create (""+Lang.mess["information"]+"!", "" + message);

					}


					if(jsonBonus["Bonus"]["car"] != null){

						string car_id = jsonBonus["Bonus"]["car"].ToString().Replace("\"", string.Empty);

						GameObject.Find("MAIN").GetComponent<Donate>().Unlock(""+car_id, "bonus_activate");

						}


					Achievements.Unlock ("YOUR_ACHIEVEMENT_ID");




				}
				

				} // разибираемся со string



		}

		}// ожидание донвтона

	}
	
}
