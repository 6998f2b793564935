/*
 * Wraps Google Play achievement calls. Unlock and UnlockSteps act only when the connection is
 * connected and a player object exists; otherwise they do nothing. ShowAchievementWindow opens the
 * achievements UI under the same checks. When a check fails, it subscribes
 * ActionConnectionResultReceived and starts a connect, for at most two attempts per component
 * instance, and after that shows a localized no-account message. A successful result unsubscribes
 * the handler and calls ShowAchievementWindow again.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {

	/// <summary>
	/// Counts failed attempts to open the window and is never reset. The first two failures retry
	/// the connection; the third and any later one only show the message.
	/// </summary>
	private int count_enter;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	
	
	public static void Unlock (string achievement_id)
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {

			GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.player;
			
			if(player != null) {
				SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(achievement_id);
			} 
		}


	}


	
	public static void UnlockSteps (string achievement_id)
	{
		
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			
			GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.player;
			
			if(player != null) {
				// Each call adds a fixed step of one to the achievement's progress.
				SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(achievement_id,1);
			} 
		}			
	}

	public static void Check ()
	{


	}


	/// <summary>
	/// The literal string "null", not a null reference, selects resetting all achievements; any
	/// other id resets just that one.
	/// </summary>
	public void Reset (string achievement_id = "null") {
		if (achievement_id != "null") {
			SA_Singleton<GooglePlayManager>.Instance.ResetAchievement(achievement_id);
		} else {
			SA_Singleton<GooglePlayManager>.Instance.ResetAllAchievements();
		}
	}
	


	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------
	
	public void ShowAchievementWindow() {
		bool IsConnected = false;

		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {

			GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.player;
			
			if(player != null) {
				IsConnected = true;
				SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();

			} else {
				IsConnected = false;
			}
		} else {
			IsConnected = false;
		}

		if (IsConnected == false) {
			count_enter++;
			if (count_enter <= 2) {

				// Here the state was connected but no player object exists, so the session is
				// dropped before connecting again.
				if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
					SA_Singleton<GooglePlayConnection>.Instance.Disconnect ();
					// Subscribing before Connect lets the handler receive the result of this
					// connect; the handler removes itself when it runs.
					GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
					SA_Singleton<GooglePlayConnection>.Instance.Connect ();
				} else {
					GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
					SA_Singleton<GooglePlayConnection>.Instance.Connect ();
				}
			} else {
					AndroidMessage.Create (""+Lang.mess["error3_no_account_title"], ""+Lang.mess["error3_no_account_text"], ""+Lang.mess["i_understand"]);
				}
		}

	}
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		// Removing the handler first makes each subscription fire once, so repeated failures never
		// stack duplicate handlers.
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		
		if(result.IsSuccess) {

			GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.player;

			if(player != null) {
					
					ShowAchievementWindow();
			}
		}
	}
}
