/*
 * Wraps AppLovin interstitials: Initialize creates the listener object, starts the SDK and
 * preloads an ad. CanShow reports whether an ad is preloaded and starts a preload when none is,
 * and Show plays it.
 */
using UnityEngine;

public class ApplovinConnector : IConnector {
	public ApplovinListener listener;
	
	public ApplovinConnector(){

	}

	public bool CanShow{
		get{
			// In the Editor this always returns false, so InterstitialManager marks the network as
			// tried and draws from its backups.
			if(Application.isEditor){
				return false;
			}
			bool preloaded = AppLovin.HasPreloadedInterstitial();
			if(!preloaded){
				AppLovin.PreloadInterstitial();
			}
			return preloaded;
		}
	}

	public void Initialize(){
		// The object's name matches the string given to SetUnityAdListener below.
		listener = new GameObject("ApplovinListener").AddComponent<ApplovinListener>();
		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener("ApplovinListener");
		AppLovin.SetVerboseLoggingOn("true");
		AppLovin.PreloadInterstitial();
	}

	public void Show(){
		AppLovin.ShowInterstitial();
	}
}
