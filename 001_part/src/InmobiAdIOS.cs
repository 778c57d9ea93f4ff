/*
 * iOS wrapper that forwards ad commands to native functions linked into the player through
 * DllImport("__Internal"). Each method calls its native function only when running as
 * IPhonePlayer, so the editor and other platforms never bind these symbols. The first Instance()
 * call initialises the native SDK from the agent object named InmobiAdAgent, so that object must
 * already exist by then.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class InmobiAdIOS : System.Object
{
	[DllImport("__Internal")]
	private static extern void _em_InmobiAd_Init(string appId, bool debugMode);
	
	[DllImport("__Internal")]
	private static extern void _em_InmobiAd_LoadBannerAd(int adType, int layout, bool hide);
	[DllImport("__Internal")]
	private static extern void _em_InmobiAd_RefreshBannerAd();
	[DllImport("__Internal")]
	private static extern void _em_InmobiAd_ShowBannerAd();
	[DllImport("__Internal")]
	private static extern void _em_InmobiAd_HideBannerAd();
	[DllImport("__Internal")]
	private static extern void _em_InmobiAd_DestroyBannerAd();

	[DllImport("__Internal")]
	private static extern void _em_InmobiAd_LoadInterstitialAd(bool hide);
	[DllImport("__Internal")]
	private static extern void _em_InmobiAd_ShowInterstitialAd();

	InmobiAdIOS() { }
	
	////////////////
	#region Properties
	
	private static InmobiAdIOS _instance = null;
	
	#endregion
	////////////////
	#region Private

	private void GrabConfigFromAgent()
	{
		GameObject agentObj = GameObject.Find("InmobiAdAgent");
		if(agentObj != null)
		{
			InmobiAdAgent agent = agentObj.GetComponent<InmobiAdAgent>();
			if(agent != null)
			{
				// Trims in place, then calls Init only for a non-empty id, so a whitespace-only id
				// skips Init.
				if(agent.appIdIOS != null)
				{
					agent.appIdIOS = agent.appIdIOS.Trim();
				}
				if(agent.appIdIOS != null && agent.appIdIOS.Length > 0)
				{
					Init (agent.appIdIOS, agent.debugMode);
				}
			}
		}
	}
		
	#endregion
	////////////////
	#region Public methods
	
	public static InmobiAdIOS Instance()
	{
		// Init happens here, on the first Instance() call, such as the first banner load from the
		// agent's Start. If no agent is found at that moment, Init is never retried, because this
		// branch runs only once.
		if(_instance == null)
		{
			_instance = new InmobiAdIOS();
			_instance.GrabConfigFromAgent();
		}
		return _instance;
	}
	
	public void Init(string appId, bool debugMode)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer && appId != null)
		{
			_em_InmobiAd_Init(appId, debugMode);
		}
	}
	
	//Banner calls
	
	public void LoadBannerAd(int adType, int layout, bool hide = false)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_em_InmobiAd_LoadBannerAd(adType, layout, hide);
		}
	}
	
	public void RefreshBannerAd()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_em_InmobiAd_RefreshBannerAd();
		}
	}
	
	public void ShowBannerAd()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_em_InmobiAd_ShowBannerAd();
		}
	}
	
	public void HideBannerAd()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_em_InmobiAd_HideBannerAd();
		}
	}
	
	public void DestroyBannerAd()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_em_InmobiAd_DestroyBannerAd();
		}
	}

	//Interstitial calls

	public void LoadInterstitialAd(bool hide = false)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_em_InmobiAd_LoadInterstitialAd(hide);
		}
	}
	
	public void ShowInterstitialAd()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_em_InmobiAd_ShowInterstitialAd();
		}
	}
	
	public void onDestroy()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	#endregion
	////////////////
}
