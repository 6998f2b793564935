// Stand-in for the Android native plug-in: singletons, Play Games sign-in and achievements,
// dialogs and toasts, and in-app billing. Nothing reaches a device or Google's services: what a
// player would see is printed. Results come on a later frame, as the plug-in's do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
	static T _instance;
	public static T instance => Instance;
	public static T Instance => _instance ? _instance : (_instance = new GameObject(typeof(T).Name).AddComponent<T>());
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnectionResult {
	public bool IsSuccess;
}

public class GooglePlayerTemplate { }

/// <summary>Connect signs in a local player; the result comes on the next frame.</summary>
public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	bool connecting;

	public void Connect () { connecting = true; }
	public void Disconnect () {
		State = GPConnectionState.STATE_DISCONNECTED;
		SA_Singleton<GooglePlayManager>.Instance.player = null;
	}
	void Update () {
		if (!connecting) return;
		connecting = false;
		// Sign-in here always succeeds and IsSuccess is always true. With the real plug-in, the
		// connection result can also report a failure, for example when the player cancels
		// sign-in.
		State = GPConnectionState.STATE_CONNECTED;
		SA_Singleton<GooglePlayManager>.Instance.player = new GooglePlayerTemplate();
		Console.WriteLine("Play Games: signed in");
		ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public GooglePlayerTemplate player;
	public void UnlockAchievementById (string id) { Console.WriteLine("achievement unlocked: " + id); }
	public void IncrementAchievementById (string id, int steps) { Console.WriteLine("achievement " + id + " +" + steps + " steps"); }
	public void ResetAchievement (string id) { Console.WriteLine("achievement reset: " + id); }
	public void ResetAllAchievements () { Console.WriteLine("achievements reset: all"); }
	public void ShowAchievementsUI () { Console.WriteLine("achievements UI shown"); }
}

public static class AndroidMessage {
	public static void Create (string title, string message, string button = "Ok") {
		Console.WriteLine("dialog: " + title + " | " + message + " [" + button + "]");
	}
}

public static class AndroidToast {
	public static void ShowToastNotification (string text) { Console.WriteLine("toast: " + text); }
}

public class GooglePurchaseTemplate {
	public string SKU;
}

public class BillingResult {
	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
}

public class AndroidInventory {
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
}

/// <summary>
/// A purchase answers unpaid (response 1, user canceled) unless a test's own call to
/// PayForTests has made purchases paid. Consuming an item not owned fails (response 8).
/// </summary>
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased, ActionProductConsumed;
	static bool paid;
	public AndroidInventory inventory = new AndroidInventory();
	List<string> products = new List<string>();
	List<Action> later = new List<Action>();

	public static void PayForTests () { paid = true; }
	static BillingResult Result (int response, string message, GooglePurchaseTemplate purchase = null) =>
		new BillingResult { isSuccess = response == 0, response = response, message = message, purchase = purchase };

	public void addProduct (string sku) {
		if (!products.Contains(sku)) products.Add(sku);
	}
	public void loadStore () { later.Add(() => ActionBillingSetupFinished?.Invoke(Result(0, "Setup successful."))); }
	public void retrieveProducDetails () { later.Add(() => ActionRetrieveProducsFinished?.Invoke(Result(0, products.Count + " products"))); }
	public void Purchase (string sku) {
		later.Add(() => {
			if (!paid) {
				ActionProductPurchased?.Invoke(Result(1, "not paid"));
				return;
			}
			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = sku };
			inventory.purchases.Add(purchase);
			Console.WriteLine("billing: paid for " + sku);
			ActionProductPurchased?.Invoke(Result(0, "paid", purchase));
		});
	}
	public void consume (string sku) {
		later.Add(() => {
			GooglePurchaseTemplate purchase = inventory.purchases.Find(p => p.SKU == sku);
			if (purchase == null) {
				ActionProductConsumed?.Invoke(Result(8, "item not owned"));
				return;
			}
			inventory.purchases.Remove(purchase);
			Console.WriteLine("billing: consumed " + sku);
			ActionProductConsumed?.Invoke(Result(0, "consumed", purchase));
		});
	}
	void Update () {
		List<Action> now = new List<Action>(later);
		later.Clear();
		foreach (Action result in now) result();
	}
}
