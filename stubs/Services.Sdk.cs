// Stand-ins for the other SDKs: Google IAB billing (answers unpaid), Play Games services (a local player signs
// in), Etcetera dialogs (wait for the host's answer), ImmersiveMode. Each logs what a device would show.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased }
	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	internal static void Inventory(List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), skus); }
}

/// <summary>Billing is not to be had here: the inventory holds no purchase and a purchase never succeeds.</summary>
public static class GoogleIAB
{
	public static void init(string publicKey) { Debug.Log("GoogleIAB init"); }

	public static void queryInventory(string[] skus)
	{
		var info = new List<GoogleSkuInfo>();
		foreach(string sku in skus) info.Add(new GoogleSkuInfo { productId = sku });
		Engine.Later(() => GoogleIABManager.Inventory(info));
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB purchase of " + sku + ": not paid");
	}
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	internal static void SignedIn(string playerId) { authenticationSucceededEvent?.Invoke(playerId); }
}

public static class PlayGameServices
{
	static bool signedIn;

	public static void authenticate()
	{
		Debug.Log("Play Games sign-in");
		Engine.Later(() => { signedIn = true; GPGManager.SignedIn("local_player"); });
	}

	public static bool isSignedIn() { return signedIn; }
	public static void showLeaderboard(string leaderboardId) { Debug.Log("Play Games leaderboard " + leaderboardId); }
	public static void showAchievements() { Debug.Log("Play Games achievements"); }
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;
	public static event Action askForReviewDontAskAgainEvent;
	public static event Action askForReviewWillOpenMarketEvent;

	internal static void Alert(string button)
	{
		if(button == null) alertCancelledEvent?.Invoke();
		else alertButtonClickedEvent?.Invoke(button);
	}

	internal static void Review(string button)
	{
		if(button == "never") askForReviewDontAskAgainEvent?.Invoke();
		else if(button == "rate") askForReviewWillOpenMarketEvent?.Invoke();
	}
}

/// <summary>Dialogs log their text and wait for the host's answer.</summary>
public static class EtceteraAndroid
{
	static Action<string> pending;

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("Alert \"" + title + "\" " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		pending = EtceteraAndroidManager.Alert;
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("Review prompt \"" + title + "\" " + message + " [rate] [later] [never]");
		pending = EtceteraAndroidManager.Review;
	}

	/// <summary>The host's answer to the open dialog: a button's text, or null to cancel it.</summary>
	public static bool answer(string button)
	{
		Action<string> open = pending;
		pending = null;
		open?.Invoke(button);
		return open != null;
	}
}

public static class ImmersiveMode
{
	public static void AddCurrentActivity() { Debug.Log("Immersive mode on"); }
}
