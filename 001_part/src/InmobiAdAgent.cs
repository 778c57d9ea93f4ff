/*
 * Connects a scene object to the platform ad wrappers. The banner and interstitial methods send
 * each request to InmobiAdAndroid or InmobiAdIOS, depending on Application.platform. On any other
 * platform they do nothing. The native side calls back through the On... methods. Each callback
 * raises the matching static event and, when a SmartAdAgent object was found in Awake, passes the
 * same event on to it through SendMessage. Awake keeps one agent alive across scene loads and
 * gives the Android wrapper its native helper, so on Android it must run before any ad call.
 */
using UnityEngine;

public class InmobiAdAgent : MonoBehaviour {
	/// <summary>
	/// Values are 0 to 8 in declaration order. Start and OnLevelWasLoaded send the int cast as a
	/// string, so reordering these changes the layout number the native side receives.
	/// </summary>
	public enum AdLayout {
		Top_Centered,
		Top_Left,
		Top_Right,
		Bottom_Centered,
		Bottom_Left,
		Bottom_Right,
		Middle_Centered,
		Middle_Left,
		Middle_Right
	};
	
	/// <summary>
	/// The explicit numbers 1 to 5 are what the native side receives as the banner type. For
	/// example, Universal_Banner_320x50 is sent as "1".
	/// </summary>
	public enum BannerAdType {
		Universal_Banner_320x50 = 1,
		Tablets_IAB_MRect_300x250 = 2,
		Tablets_IAB_Banner_468x60 = 3,
		Tablets_IAB_LeaderBoard_728x90 = 4,
		Tablets_IAB_SkyScraper_120x600 = 5
	};

	public delegate void OnReceiveAd_Delegate();
	public delegate void OnFailedToReceiveAd_Delegate(string err);
	public delegate void OnPresentScreen_Delegate();
	public delegate void OnDismissScreen_Delegate();
	public delegate void OnLeaveApplication_Delegate();
	
	public delegate void OnReceiveAdInterstitial_Delegate();
	public delegate void OnFailedToReceiveAdInterstitial_Delegate(string err);
	public delegate void OnPresentScreenInterstitial_Delegate();
	public delegate void OnDismissScreenInterstitial_Delegate();
	public delegate void OnLeaveApplicationInterstitial_Delegate();
	
	public delegate void OnAdShown_Delegate();
	public delegate void OnAdHidden_Delegate();
	
	/// <summary>
	/// The platform wrappers read these ids in their GrabConfigFromAgent, trim them in place, and
	/// call Init only when the result is non-empty. An empty id leaves the native SDK
	/// uninitialised.
	/// </summary>
	public string appIdAndroid = string.Empty;
	public string appIdIOS = string.Empty;
	
	/// <summary>
	/// Passed to the native Init together with the app id.
	/// </summary>
	public bool debugMode = true;
	
	public bool autoLoadBannerAd = false;
	/// <summary>
	/// Scene build indices where the auto banner belongs. An empty array means every scene.
	/// OnLevelWasLoaded also uses this list to decide when to destroy the banner.
	/// </summary>
	public int[] autoLoadBannerAdInScenes = new int[0];
	public BannerAdType autoLoadBannerAdType = BannerAdType.Universal_Banner_320x50;
	public AdLayout autoLoadBannerAdLayout = AdLayout.Top_Centered;
	
	/// <summary>
	/// Static so it outlives scene loads. It becomes true once an agent has been retained, and
	/// every later agent destroys its own GameObject in Awake.
	/// </summary>
	private static bool _instanceFound = false;
	/// <summary>
	/// All handler fields are static, so subscriptions are shared by every agent and survive scene
	/// changes. A subscriber on a destroyed object stays in the list until it removes itself.
	/// </summary>
	private static OnReceiveAd_Delegate OnReceiveAd_Handler;
	private static OnFailedToReceiveAd_Delegate OnFailedToReceiveAd_Handler;
	private static OnPresentScreen_Delegate OnPresentScreen_Handler;
	private static OnDismissScreen_Delegate OnDismissScreen_Handler;
	private static OnLeaveApplication_Delegate OnLeaveApplication_Handler;
	
	private static OnReceiveAdInterstitial_Delegate OnReceiveAdInterstitial_Handler;
	private static OnFailedToReceiveAdInterstitial_Delegate OnFailedToReceiveAdInterstitial_Handler;
	private static OnPresentScreenInterstitial_Delegate OnPresentScreenInterstitial_Handler;
	private static OnDismissScreenInterstitial_Delegate OnDismissScreenInterstitial_Handler;
	private static OnLeaveApplicationInterstitial_Delegate OnLeaveApplicationInterstitial_Handler;
	
	private static OnAdShown_Delegate OnAdShown_Handler;
	private static OnAdHidden_Delegate OnAdHidden_Handler;
	
	/// <summary>
	/// Holds Time.timeScale from before a banner screen was presented, so OnScreenDismissed can
	/// restore it. Before any present it is 1.0.
	/// </summary>
	private float _timeScale = 1.0f;
	/// <summary>
	/// Stays null when no object named SmartAdAgent exists at Awake. In that case the callbacks
	/// only raise the static events.
	/// </summary>
	private GameObject _smartAdAgentObj = null;
	
	/// <summary>
	/// The explicit add/remove store into static delegate fields, so the callbacks can null-check
	/// and invoke them directly.
	/// </summary>
	public static event OnReceiveAd_Delegate OnReceiveAd
	{
		add{ OnReceiveAd_Handler += value; }
		remove{ OnReceiveAd_Handler -= value; }
	}
	
	public static event OnFailedToReceiveAd_Delegate OnFailedToReceiveAd
	{
		add{ OnFailedToReceiveAd_Handler += value; }
		remove{ OnFailedToReceiveAd_Handler -= value; }
	}
	
	public static event OnPresentScreen_Delegate OnPresentScreen
	{
		add{ OnPresentScreen_Handler += value; }
		remove{ OnPresentScreen_Handler -= value; }
	}
	
	public static event OnDismissScreen_Delegate OnDismissScreen
	{
		add{ OnDismissScreen_Handler += value; }
		remove{ OnDismissScreen_Handler -= value; }
	}
	
	public static event OnLeaveApplication_Delegate OnLeaveApplication
	{
		add{ OnLeaveApplication_Handler += value; }
		remove{ OnLeaveApplication_Handler -= value; }
	}
	
	public static event OnReceiveAdInterstitial_Delegate OnReceiveAdInterstitial
	{
		add{ OnReceiveAdInterstitial_Handler += value; }
		remove{ OnReceiveAdInterstitial_Handler -= value; }
	}
	
	public static event OnFailedToReceiveAdInterstitial_Delegate OnFailedToReceiveAdInterstitial
	{
		add{ OnFailedToReceiveAdInterstitial_Handler += value; }
		remove{ OnFailedToReceiveAdInterstitial_Handler -= value; }
	}
	
	public static event OnPresentScreenInterstitial_Delegate OnPresentScreenInterstitial
	{
		add{ OnPresentScreenInterstitial_Handler += value; }
		remove{ OnPresentScreenInterstitial_Handler -= value; }
	}
	
	public static event OnDismissScreenInterstitial_Delegate OnDismissScreenInterstitial
	{
		add{ OnDismissScreenInterstitial_Handler += value; }
		remove{ OnDismissScreenInterstitial_Handler -= value; }
	}
	
	public static event OnLeaveApplicationInterstitial_Delegate OnLeaveApplicationInterstitial
	{
		add{ OnLeaveApplicationInterstitial_Handler += value; }
		remove{ OnLeaveApplicationInterstitial_Handler -= value; }
	}
	
	public static event OnAdShown_Delegate OnAdShown
	{
		add{ OnAdShown_Handler += value; }
		remove{ OnAdShown_Handler -= value; }
	}
	
	public static event OnAdHidden_Delegate OnAdHidden
	{
		add{ OnAdHidden_Handler += value; }
		remove{ OnAdHidden_Handler -= value; }
	}
	
	/// <summary>
	/// Tells the wrapper for the current platform to tear down its native side. Other platforms
	/// skip this.
	/// </summary>
	void OnApplicationQuit()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			InmobiAdAndroid.Instance().onDestroy();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InmobiAdIOS.Instance().onDestroy();
		}
	}
	
	void Awake()
	{
		// Read before RetainGameObject, because that call sets _instanceFound to true.
		bool first = !_instanceFound;
		// The retained object is renamed to the type name "InmobiAdAgent". Both wrappers find the
		// agent by exactly that name with GameObject.Find.
		RetainGameObject(ref _instanceFound, this.gameObject, this.GetType().ToString());
		if(first)
		{
			// Only the first agent hands over a helper. On Android, SetNativeHelper then creates
			// the native instance and runs Init with this agent's appIdAndroid.
			InmobiAdAndroid.Instance().SetNativeHelper(new InmobiAdNativeHelper());
		}
		
		// This also runs on a duplicate agent, since Destroy takes effect only at the end of the
		// frame.
		_smartAdAgentObj = GameObject.Find("SmartAdAgent");
	}
	
	void Start()
	{
		if(autoLoadBannerAd)
		{
			bool match = false;
			if(autoLoadBannerAdInScenes.Length == 0)
			{
				match = true;	//means all scenes
			}
			else
			{
				// Start compares the list only against scene index 0. For example, with {2,3} no
				// banner loads at startup, but with {0,2} one does.
				for(int i = 0; i < autoLoadBannerAdInScenes.Length; i++)
				{
					if(0 == autoLoadBannerAdInScenes[i])
					{
						match = true;
						break;
					}
				}
			}
			
			if(match)
			{
				// With the defaults, Universal_Banner_320x50 (1) and Top_Centered (0) become
				// {"1","0","false"}, so the banner loads visible.
				LoadBannerAd(new string[]{((int)autoLoadBannerAdType).ToString(), ((int)autoLoadBannerAdLayout).ToString(), "false"});
			}
		}
	}
	
	/// <summary>
	/// Unity calls this on the retained agent after each scene load. A scene not in the list
	/// destroys the banner even when autoLoadBannerAd is false; a listed scene reloads it only when
	/// autoLoadBannerAd is true. For example, with {1,2}, loading scene 3 destroys the banner and
	/// loading scene 2 loads it.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		bool match = false;
		if(autoLoadBannerAdInScenes.Length == 0)
		{
			match = true;	//means all scenes
		}
		else
		{
			for(int i = 0; i < autoLoadBannerAdInScenes.Length; i++)
			{
				if(level == autoLoadBannerAdInScenes[i])
				{
					match = true;
					break;
				}
			}
		}
		
		if(match)
		{
			if(autoLoadBannerAd)
			{
				LoadBannerAd(new string[]{((int)autoLoadBannerAdType).ToString(), ((int)autoLoadBannerAdLayout).ToString(), "false"});
			}
		}
		else
		{
			DestroyBannerAd();
		}
	}
	//for native callback
	
	void OnAdReceived()
	{
		// The native side reaches these callbacks by method name, so renaming any of them stops
		// that event from arriving.
		if(OnReceiveAd_Handler != null)
		{
			OnReceiveAd_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			// With RequireReceiver, Unity logs an error if SmartAdAgent has no OnSAReceiveAd
			// method. The first array element is the type name, which identifies the sending
			// agent.
			_smartAdAgentObj.SendMessage("OnSAReceiveAd", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnAdFailedToReceive(string err)
	{
		if(OnFailedToReceiveAd_Handler != null)
		{
			OnFailedToReceiveAd_Handler(err);
		}
		
		if(_smartAdAgentObj != null)
		{
			// The native error text is sent as the second element, after the type name.
			_smartAdAgentObj.SendMessage("OnSAFailedToReceiveAd", new string[]{GetType().ToString(), err}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnScreenPresented()
	{
		// Pauses the game while the ad screen is open, after saving the current scale.
		_timeScale = Time.timeScale;
		Time.timeScale = 0;
		
		if(OnPresentScreen_Handler != null)
		{
			OnPresentScreen_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSAPresentScreen", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnScreenDismissed()
	{
		// Restores the scale saved in OnScreenPresented before notifying listeners.
		Time.timeScale = _timeScale;
		if(OnDismissScreen_Handler != null)
		{
			OnDismissScreen_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSADismissScreen", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnLeaveApplicaion()
	{
		if(OnLeaveApplication_Handler != null)
		{
			OnLeaveApplication_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSALeaveApplication", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnInterstitialAdReceived()
	{
		if(OnReceiveAdInterstitial_Handler != null)
		{
			OnReceiveAdInterstitial_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSAReceiveAdInterstitial", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnInterstitialAdFailedToReceive(string err)
	{
		if(OnFailedToReceiveAdInterstitial_Handler != null)
		{
			OnFailedToReceiveAdInterstitial_Handler(err);
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSAFailedToReceiveAdInterstitial", new string[]{GetType().ToString(), err}, SendMessageOptions.RequireReceiver);
		}
	}
	
	/// <summary>
	/// The interstitial callbacks leave Time.timeScale unchanged, unlike the banner screen
	/// callbacks.
	/// </summary>
	void OnInterstitialScreenPresented()
	{
		if(OnPresentScreenInterstitial_Handler != null)
		{
			OnPresentScreenInterstitial_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSAPresentScreenInterstitial", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnInterstitialScreenDismissed()
	{
		if(OnDismissScreenInterstitial_Handler != null)
		{
			OnDismissScreenInterstitial_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSADismissScreenInterstitial", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnLeaveApplicaionInterstitial()
	{
		if(OnLeaveApplicationInterstitial_Handler != null)
		{
			OnLeaveApplicationInterstitial_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSALeaveApplicationInterstitial", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnAdViewShown()
	{
		if(OnAdShown_Handler != null)
		{
			OnAdShown_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSAAdShown", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnAdViewHidden()
	{
		if(OnAdHidden_Handler != null)
		{
			OnAdHidden_Handler();
		}
		
		if(_smartAdAgentObj != null)
		{
			_smartAdAgentObj.SendMessage("OnSAAdHidden", new string[]{GetType().ToString()}, SendMessageOptions.RequireReceiver);
		}
	}
	
	//Private api
	void LoadBannerAd(string[] parms)				// bannerAdType, layout, hide
	{
		// Needs at least three strings; null or shorter arrays return silently. int.Parse and
		// bool.Parse throw on text they cannot parse, and bool.Parse accepts "true"/"false" in any
		// letter case.
		if(null == parms || parms.Length <= 2)
		{
			return;
		}
		
		int bannerAdType = int.Parse(parms[0]);
		int layout = int.Parse(parms[1]);
		bool hide = bool.Parse(parms[2]);
		
		// In the editor and on other platforms nothing happens.
		if(Application.platform == RuntimePlatform.Android)
		{
			InmobiAdAndroid.Instance().LoadBannerAd(bannerAdType, layout, hide);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InmobiAdIOS.Instance().LoadBannerAd(bannerAdType, layout, hide);
		}
	}

	void HideBannerAd()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			InmobiAdAndroid.Instance().HideBannerAd();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InmobiAdIOS.Instance().HideBannerAd();
		}
	}

	void ShowBannerAd()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			InmobiAdAndroid.Instance().ShowBannerAd();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InmobiAdIOS.Instance().ShowBannerAd();
		}
	}

	void RefreshBannerAd()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			InmobiAdAndroid.Instance().RefreshBannerAd();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InmobiAdIOS.Instance().RefreshBannerAd();
		}
	}

	void DestroyBannerAd()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			InmobiAdAndroid.Instance().DestroyBannerAd();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InmobiAdIOS.Instance().DestroyBannerAd();
		}
	}

	void LoadInterstitialAd(string[] parms)	//hide
	{
		// Needs at least one string, the hide flag.
		if(null == parms || parms.Length <= 0)
		{
			return;
		}
		
		bool hide = bool.Parse(parms[0]);
		
		if(Application.platform == RuntimePlatform.Android)
		{
			InmobiAdAndroid.Instance().LoadInterstitialAd(hide);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InmobiAdIOS.Instance().LoadInterstitialAd(hide);
		}
	}

	void ShowInterstitialAd()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			InmobiAdAndroid.Instance().ShowInterstitialAd();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InmobiAdIOS.Instance().ShowInterstitialAd();
		}
	}
	
	/// <summary>
	/// The first call with a non-null object keeps that object and sets the caller's flag. Every
	/// later call destroys the object it is given. Every ancestor is marked too, so the kept object
	/// is not unloaded along with a parent.
	/// </summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject go, string goName) 
	{
		if(null == go) 
		{
			return;
		}
		
		// Don't destroy on load
		if(instanceFound == true) 
		{
			// Destroy is deferred, so the caller's remaining code in Awake still runs this frame.
			Destroy(go);
			return;
		}
		instanceFound = true;

		// A null goName keeps the object's existing name.
		if(null != goName) 
		{
			go.name = goName;
		}

		for(Transform parent = go.transform.parent; null != parent; parent = parent.parent) 
		{
			GameObject parentGo = parent.gameObject;
			if(null != parentGo) 
			{
				DontDestroyOnLoad(parentGo);
			}
		}
		
		DontDestroyOnLoad(go);
	}
}
