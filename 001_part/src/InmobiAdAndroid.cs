/*
 * Android wrapper that sends ad commands through an IInmobiAdNativeHelper to a native plugin
 * instance. The singleton does nothing useful until InmobiAdAgent.Awake passes a helper to
 * SetNativeHelper. That call creates the native instance and immediately initialises it from the
 * agent's appIdAndroid and debugMode. Every public command returns without effect unless it runs
 * on Android with a helper set, so calls made before that are dropped, not queued.
 */
using UnityEngine;
using System;

//////////
//Runtime Manager
public interface IInmobiAdNativeHelper
{
	/// <summary>
	/// Receives a class name and the name of the method that returns its instance. Later Call
	/// invocations target that instance.
	/// </summary>
	void CreateInstance(string className, string instanceMethod);
	void Call(string methodName, params object[] args);
	void Call(string methodName, string signature, object arg);
}
////////// 

public class InmobiAdAndroid : System.Object
{
	/// <summary>
	/// Private, so Instance() is the only way to get an object.
	/// </summary>
	private InmobiAdAndroid() { }

	////////////////
	#region Properties

	private static InmobiAdAndroid _instance = null;

	/// <summary>
	/// Method names on the native side, passed to the helper as is. Each must match the native name
	/// exactly.
	/// </summary>
	private const string RM_CLASS = "c";
	private const string RM_INSTANCE = "i";
	private const string RM_INIT = "a";
	private const string RM_SET_TEST_MODE = "b";
	private const string RM_LOAD_BANNER_AD = "d";
	private const string RM_SHOW_BANNER_AD = "e";
	private const string RM_HIDE_BANNER_AD = "f";
	private const string RM_REFRESH_BANNER_AD = "g";
	private const string RM_DESTROY_BANNER_AD = "h";
	private const string RM_LOAD_INTERSTITIAL_AD = "j";
	private const string RM_SHOW_INTERSTITIAL_AD = "k";
	private const string RM_ON_DESTROY = "l";
	private const string RM_SET_BANNER_REFRESH_INTERVAL = "m";

	private IInmobiAdNativeHelper _nativeHelper = null;

	#endregion
	////////////////
	#region Private

	private void GrabConfigFromAgent()
	{
		// Init goes through this singleton, so it does nothing before Instance() has run.
		if(_instance == null)
			return;

		GameObject agentObj = GameObject.Find("InmobiAdAgent");
		if(agentObj != null)
		{
			InmobiAdAgent agent = agentObj.GetComponent<InmobiAdAgent>();
			if(agent != null)
			{
				// Trimming and then checking again treats a whitespace-only id as empty. For
				// example, "  " becomes "" and Init is skipped.
				if(agent.appIdAndroid != string.Empty)
				{
					agent.appIdAndroid = agent.appIdAndroid.Trim();
				}

				if(agent.appIdAndroid != string.Empty)
				{
					Init (agent.appIdAndroid, agent.debugMode);
				}
			}
		}
	}

	#endregion
	////////////////
	#region Public methods

	public static InmobiAdAndroid Instance()
	{
		// Created lazily and reused on every call. Unlike the iOS wrapper, creating it does not
		// run Init.
		if(_instance == null)
		{
			_instance = new InmobiAdAndroid();
		}
		return _instance;
	}
	
	public void SetNativeHelper(IInmobiAdNativeHelper helper)
	{
		_nativeHelper = helper;
		
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			// Must come before GrabConfigFromAgent, because the Init call inside it goes to the
			// instance created here.
			_nativeHelper.CreateInstance("com.welsavo.u3d.plugins.inmobi.c", RM_INSTANCE);
			
			GrabConfigFromAgent();
		}
	}

	public void Init(string appId, bool debugMode)
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null && appId != null)
		{
			// The array is passed directly as the params array, so the native side receives two
			// arguments.
			_nativeHelper.Call(RM_INIT, new object[]{appId, debugMode});
		}
	}
	
	public void LoadBannerAd(int adType, int layout, bool hide)
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_LOAD_BANNER_AD, adType, layout, hide);
		}
	}

	public void LoadBannerAd(int adType, int top, int left, bool hide)
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			// Sends four arguments under the same native method name as the three-argument layout
			// overload.
			_nativeHelper.Call(RM_LOAD_BANNER_AD, adType, top, left, hide);
		}
	}

	public void RefreshBannerAd()
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_REFRESH_BANNER_AD);
		}
	}

	public void ShowBannerAd()
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_SHOW_BANNER_AD);
		}
	}

	public void HideBannerAd()
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_HIDE_BANNER_AD);
		}
	}

	public void DestroyBannerAd()
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_DESTROY_BANNER_AD);
		}
	}

	public void LoadInterstitialAd(bool hide)
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_LOAD_INTERSTITIAL_AD, hide);
		}
	}

	public void ShowInterstitialAd()
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_SHOW_INTERSTITIAL_AD);
		}
	}

	public void SetBannerAdRefreshInterval(int interval)
	{
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_SET_BANNER_REFRESH_INTERVAL, interval);
		}
	}

	public void onDestroy()
	{
		if(Application.platform == RuntimePlatform.Android && _nativeHelper != null)
		{
			_nativeHelper.Call(RM_ON_DESTROY);
		}
	}

	#endregion
	////////////////
}
