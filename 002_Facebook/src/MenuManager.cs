/*
 * Keeps itself in the static instance and runs a one-time setup on the first scene load only. That
 * setup stamps the install date, restores the ad state, signs in to Play Games, queries billing
 * and creates the AdMob banner. On every load it then collects the child MenuScreen objects by
 * name and hides them. After that, Start either replays, runs the tutorial or shows the Home
 * screen. Ad state lives in statics shared with MyButton and ResultScreen: _adsDisabled is the
 * persisted purchase flag, and adsDisabled also honours a 24-hour temporary window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : BaseClass
{
	public static MenuManager instance;
	public static bool autoStart;
	public bool premium;
	public string gameName;
	public string gameNamePremium;
	public string version;
	public string startAppDevId;
	public string iOSLeaderboard;
	public string iOSLeaderboardPremium;
	public string iOSAppId;
	public string iOSAppIdPremium;
	public string iOSUnityAds;
	public string iOSAdMob;
	public string iOSAdBuddiz;
	public string iOSRevMob;
	public string iOSStartApp;
	public string iOSAppLovin;
	public string[] iOSProducts;
	public string iOSHashtagsTwitter;
	public string iosHashtagsFacebook;
	public ScoreAchievement[] iOSScoreAchievements;
	public string droidLeaderboard;
	public string droidAppId;
	public string droidUnityAds;
	public string droidAdMob;
	public string droidAdBuddiz;
	public string droidRevMob;
	public string droidStartApp;
	public string[] droidProducts;
	public string droidHashtagsTwitter;
	public string droidHashtagsFacebook;
	public ScoreAchievement[] droidScoreAchievements;
	public string fbId;
	public string internalName;
	public static bool adVisible;
	public Texture2D iOSShareTexture;
	public Texture2D droidShareTexture;
	public Dictionary<string, MenuScreen> screens = new Dictionary<string, MenuScreen>();
	public string currentScreen;
	public string prevScreen;
	public PauseMenu pauseMenu;
	public static bool firstTime = true;
	public float bannerDelay = 1;
	private static bool _adsDisabled;
	private static DateTime disabledTime;

	/// <summary>
	/// -1 means not yet loaded: the getter reads the stored value on first use and caches it.
	/// </summary>
	private static int _totalPlays = -1;

	static void PlayerConnected()
	{
		PlayerPrefs.SetInt("use_play", 1);
	}

	
	public static void ReceivedAd()
	{
	}

	public static int totalPlays
	{
		get
		{
			if(_totalPlays == -1)
			{
				_totalPlays = EncryptedPlayerPrefs.GetInt("total_plays", 0);
			}
			
			return _totalPlays;
		}
		set
		{
			// Writes through to storage and saves at once, so an increment such as ResultScreen's
			// totalPlays++ persists immediately.
			_totalPlays = value;
			EncryptedPlayerPrefs.SetInt("total_plays", value);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Only the purchase flag, ignoring the temporary window. It hides the purchase buttons and
	/// decides whether a banner is recreated on resume.
	/// </summary>
	public static bool adsDisabledReal { get { return _adsDisabled; } }
	public static bool adsDisabled
	{
		get
		{
			// True while the purchase flag is set, or for 86400 seconds after disabledTime; for
			// example, DisableAdsTemp at 10:00 keeps this true until 10:00 the next day.
			return _adsDisabled || ((DateTime.Now - disabledTime).TotalSeconds) <= 86400;
		}
		set
		{
			// Turning ads off also removes any banner on screen. Setting false creates no banner
			// and leaves the temporary window alone.
			if(value)
			{
				AdMob.destroyBanner();
				adVisible = false;
			}
			_adsDisabled = value;
		}
	}

	public void DisableAdsTemp()
	{
		// Stored as text and parsed back with TryParse in Awake, so the temporary window survives
		// restarts.
		disabledTime = DateTime.Now;
		EncryptedPlayerPrefs.SetString("ads_disabled_temp", disabledTime.ToString());
		PlayerPrefs.Save();
	}

	static void OnProductPurchased(GooglePurchase p)
	{
		// Runs on every purchase success event; the product id is not checked here.
		adsDisabled = true;
		EncryptedPlayerPrefs.SetInt("removed_ads", 1);
		adVisible = false;
	}

	void Awake()
	{
		instance = this;

		EncryptedPlayerPrefs.Init();

		// firstTime is static, so this block runs once per process even though Reload reloads the
		// scene and Awake runs again.
		if(firstTime)
		{
			if(!PlayerPrefs.HasKey("install_data"))
				PlayerPrefs.SetString("install_data", DateTime.Now.ToString());

			// If nothing valid is stored, disabledTime falls back to a fixed past date, so the
			// 24-hour window has long expired.
			string _disabled = EncryptedPlayerPrefs.GetString("ads_disabled_temp", "09/21/2010 00:00:00");
			if(!DateTime.TryParse(_disabled, out disabledTime))
				disabledTime = new DateTime(2010, 9, 21);
			
			if(Application.isEditor)
				adsDisabled = true;
			
			// Remembers a successful sign-in so that later launches sign in automatically.
			GPGManager.authenticationSucceededEvent += delegate(string s) {
				PlayerPrefs.SetInt("use_play", 1);
			};
			
			adsDisabled = EncryptedPlayerPrefs.GetInt("removed_ads", 0) == 1;
			
			// The very first launch always tries to sign in; after that, only launches that follow
			// a successful sign-in do.
			if(PlayerPrefs.GetInt("very_first_time", 1) == 1)
			{
				PlayGameServices.authenticate();
				PlayerPrefs.SetInt("very_first_time", 0);
			}
			else if(PlayerPrefs.GetInt("use_play", 0) == 1)
				PlayGameServices.authenticate();



			/* START IN APP PURCHASE */
			GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
			// Lets an earlier purchase of droidProducts[0] turn ads off again; droidProducts needs
			// at least one entry or this indexing throws.
			GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
			GoogleIAB.queryInventory(new string[]{droidProducts[0]});
			GoogleIABManager.purchaseSucceededEvent += OnProductPurchased;
			/* END IN APP PURCHASE */
			
			
			
			/* ADMOB */
			if(!_adsDisabled)
			{
				// When ads were not bought, a top banner is created; HandleReceivedAdEvent marks
				// it visible once an ad arrives.
				AdMob.receivedAdEvent += ReceivedAd;
				
				AdMob.createBanner(string.Empty, instance.droidAdMob, AdMobBanner.SmartBanner, AdMobLocation.TopCenter);
				
				AdMob.receivedAdEvent += HandleReceivedAdEvent;
			}
			/* ADMOB */

			firstTime = false;
		}

		
		// Cleared so the first ShowScreen has no screen to hide, whatever value was serialized.
		currentScreen = null;

		MenuScreen[] lst = GetComponentsInChildren<MenuScreen>(true);
		for(int i = 0; i < lst.Length; i ++)
		{
			// Screens are keyed by GameObject name, which ShowScreen and GOTO parameters must
			// match; a later screen with the same name replaces an earlier one.
			screens[lst[i].name] = lst[i];
			lst[i].Init();
			lst[i].gc.SetActive(false);
		}
	}

	static void HandleReceivedAdEvent()
	{
		adVisible = true;
	}

	IEnumerator Start()
	{
		// autoStart is static and survives a scene reload; clearing it here limits it to one
		// automatic Play.
		if(autoStart)
		{
			autoStart = false;
			yield return new WaitForSeconds(0.2f);
			Game.instance.Play();
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			if(PlayerPrefs.GetInt("tutorial_shown", 0) == 0)
			{
				Game.tutorial = true;
				Game.instance.Play();
			}
			else
				ShowScreen("Home");
		}
	}

	
	/// <summary>
	/// name must be a key of screens or the lookup throws; the screen being left is hidden and
	/// remembered in prevScreen.
	/// </summary>
	public void ShowScreen(string name)
	{
		if(currentScreen != null)
		{
			prevScreen = currentScreen;
			screens[currentScreen].gc.SetActive(false);
		}
		currentScreen = name;
		screens[currentScreen].Show();
	}

	/// <summary>
	/// Because ShowScreen records the screen being left, two Back calls in a row alternate between
	/// the same two screens.
	/// </summary>
	public void Back()
	{
		ShowScreen(prevScreen);
	}

	public void Reload()
	{
		Application.LoadLevel("Main");
	}

	private IEnumerator CoGameCenter()
	{
		yield return new WaitForSeconds(0.1f);
	}
	
	public void Update()
	{
		// A banner is torn down when connectivity is lost and is recreated only on the next
		// resume.
		if(adVisible && Application.internetReachability == NetworkReachability.NotReachable)
		{
			adVisible = false;
			AdMob.destroyBanner();
		}

		if(bannerDelay > 0)
			bannerDelay -= Time.deltaTime;
	}

	public void OnApplicationPause(bool paused)
	{
		// On resume, any visible banner is destroyed and, unless ads were bought, a new one is
		// created at the bottom.
		if(!paused)
		{
			if(adVisible)
			{
				AdMob.destroyBanner();
			}

			if(!adsDisabledReal)
			{
				AdMob.createBanner(instance.iOSAdMob, instance.droidAdMob, AdMobBanner.SmartBanner, AdMobLocation.BottomCenter);
			}
		}
	}



	private static void QueryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
	{
		// Any record of droidProducts[0] in the Purchased state turns ads off and persists the
		// flag; other products and states are ignored.
		for(int i = 0; i < arg1.Count; i ++)
		{
			if(arg1[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased && arg1[i].productId == instance.droidProducts[0])
			{
				adsDisabled = true;
				EncryptedPlayerPrefs.SetInt("removed_ads", 1);
			}
		}
	}
}

/// <summary>
/// Pairs a score with an achievement id; being Serializable lets arrays of it be edited in the
/// inspector.
/// </summary>
[Serializable]
public class ScoreAchievement
{
	public int score;
	public string id;
}
