// Stand-ins for the ad SDKs: AdMob (banner and interstitial), AppLovin, Chartboost and Unity Ads. They log what
// a device would show; requested ads load, and callbacks arrive on a later frame as native ones do.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdMobBanner { SmartBanner }
public enum AdMobLocation { TopCenter, BottomCenter }

public static class AdMob
{
	public static event Action receivedAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static bool bannerShown { get; private set; }

	public static void createBanner(string iosAdUnitId, string androidAdUnitId, AdMobBanner type, AdMobLocation location)
	{
		Debug.Log("AdMob banner " + type + " at " + location);
		bannerShown = true;
		Engine.Later(() => receivedAdEvent?.Invoke());
	}

	public static void destroyBanner()
	{
		if(bannerShown) Debug.Log("AdMob banner destroyed");
		bannerShown = false;
	}

	public static void requestInterstital(string iosAdUnitId, string androidAdUnitId)
	{
		Engine.Later(() =>
		{
			if(Application.internetReachability == NetworkReachability.NotReachable) interstitialFailedToReceiveAdEvent?.Invoke("No fill");
			else interstitialReceivedAdEvent?.Invoke();
		});
	}

	public static void displayInterstital() { Debug.Log("AdMob interstitial shown"); }
}

public static class AppLovin
{
	static bool preloaded;
	static string listener;

	public static void InitializeSdk() { Debug.Log("AppLovin initialized"); }
	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }
	/// <summary>
	/// The flag is ignored here, while the AppLovin SDK turns verbose logging on or off with it.
	/// </summary>
	public static void SetVerboseLoggingOn(string on) { }
	public static bool HasPreloadedInterstitial() { return preloaded; }
	public static void PreloadInterstitial() { Engine.Later(() => preloaded = true); }

	/// <summary>The listener gets DISPLAYEDINTER, then HIDDENINTER when the ad is closed a frame later.</summary>
	public static void ShowInterstitial()
	{
		if(!preloaded) return;
		preloaded = false;
		Debug.Log("AppLovin interstitial shown");
		com.unity3d.player.UnityPlayer.UnitySendMessage(listener, "onAppLovinEventReceived", "DISPLAYEDINTER");
		Engine.Later(() => com.unity3d.player.UnityPlayer.UnitySendMessage(listener, "onAppLovinEventReceived", "HIDDENINTER"));
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;

		public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }
		public static void cacheInterstitial(CBLocation location) { Engine.Later(() => cached.Add(location)); }

		/// <summary>Asks shouldDisplayInterstitial first, as the SDK does.</summary>
		public static void showInterstitial(CBLocation location)
		{
			if(!cached.Contains(location)) return;
			if(shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
			{
				Debug.Log("Chartboost interstitial held back");
				return;
			}
			cached.Remove(location);
			Debug.Log("Chartboost interstitial shown at " + location);
		}
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>
	/// Empty here, while the Unity Ads ShowOptions carries a result callback, so no callback ever
	/// reports a finished ad.
	/// </summary>
	public class ShowOptions { }

	public static class Advertisement
	{
		static bool ready;

		public static void Initialize(string appId, bool testMode)
		{
			Debug.Log("Unity Ads initialized for " + appId);
			Engine.Later(() => ready = true);
		}

		/// <summary>
		/// zoneId is ignored and one flag answers for every zone, where Unity Ads reports readiness
		/// per zone.
		/// </summary>
		public static bool isReady(string zoneId) { return ready; }

		public static void Show(string zoneId, ShowOptions options)
		{
			if(!ready) return;
			Debug.Log("Unity Ads shown in " + zoneId);
			ready = false;
			Engine.Later(() => ready = true);
		}
	}
}
