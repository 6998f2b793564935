/*
 * Tracks a daily login streak from server time and pays a growing coin award on each consecutive
 * day. Start requests the time, and Update hands the response to Next once, when it arrives
 * without error. Next updates the stored streak and calls ShowBonusWin on a new consecutive day.
 * ShowBonusWin credits the money immediately, and GetAward only closes the window and shows the
 * saved balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayBonus : MonoBehaviour {
	private JSONObject jsonSettings;
	private WWW www_get_time;
	private bool get_time_bool;
	public GameObject[] DaysButton = new GameObject[5];
	void Start () {
		www_get_time = new WWW("http://api.daybonus.example/time.php");
	}
	/// <summary>
	/// Converts the server's seconds to a whole day number by integer division, so 172800 seconds
	/// is day 2. The first run stores the day and a streak of 1, the next day raises the streak and
	/// pays out, and the same day does nothing. Any other gap clears both keys, so the following
	/// run restarts at 1 without a bonus.
	/// </summary>
	private void Next(string curr_time) {
		int curr_time_d = (Mathf.RoundToInt(int.Parse(curr_time) / 60 / 60 / 24));
		if(!PlayerPrefs.HasKey("last_days")) {
			PlayerPrefs.SetInt("last_days", curr_time_d);
			PlayerPrefs.SetInt("days", 1);
		} else {	
			if(curr_time_d - PlayerPrefs.GetInt("last_days") == 1) {
				PlayerPrefs.SetInt("last_days", curr_time_d);
				PlayerPrefs.SetInt("days",  PlayerPrefs.GetInt("days") + 1);
				ShowBonusWin();
			} else if((curr_time_d - PlayerPrefs.GetInt("last_days")) == 0) {
			//новый день наступит менее чем через 24 часа
			} else {
				PlayerPrefs.DeleteKey("last_days");
				PlayerPrefs.DeleteKey("days");
			}
		}
	}
	/// <summary>
	/// Lights day buttons up to index days - 2, so a streak of 3 lights buttons 0 and 1. Awards run
	/// from 3000 at streak 2 to 15000 from streak 6 on.
	/// </summary>
	private void ShowBonusWin() {
		GameObject.Find("MAIN").GetComponent<MainMenu>().page("daybonus");
		var days = PlayerPrefs.GetInt("days");
		for(var i = 0; i < 5; i++) {
			if(i <= days - 2) {
				DaysButton[i].transform.FindChild("content").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			} else {
				DaysButton[i].transform.FindChild("content").GetComponent<Image>().color = new Color32(126, 126, 126, 255);
			}
			if((days - 2) >= 4) {
				DaysButton[4].transform.FindChild("content").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			}
		}
		var award = 0;
		switch(days) {
			case 2:
				award = 3000;
				break;
			case 3:
				award = 7000;
				break;
			case 4:
				award = 9000;
				break;
			case 5:
				award = 12000;
				break;
			case 6:
				award = 15000;
				break;
			default:
				award = 15000;
				break;
		}
		jsonSettings = new JSONObject(PlayerPrefs.GetString("Settings"), -2, false, false);
		var balance = int.Parse(jsonSettings["settings"]["save"]["money"].ToString().Replace("\"", ""));
		balance += award;
		jsonSettings["settings"]["save"].SetField("money", "" + balance);
		PlayerPrefs.SetString("Settings", jsonSettings.Print(false));
	}
	/// <summary>
	/// Relies on jsonSettings having been loaded by ShowBonusWin earlier in this session.
	/// </summary>
	public void GetAward() {
		GameObject.Find("MAIN").GetComponent<MainMenu>().page("main");
		GameObject.Find ("BalanceText").GetComponent<Text>().text = jsonSettings["settings"]["save"]["money"].ToString().Replace("\"", "");
	}
	// Update is called once per frame
	void Update () {
		if(www_get_time.isDone && !get_time_bool && www_get_time.error == null) {
			get_time_bool = true;
			Next(www_get_time.text);
		}
	}
}
