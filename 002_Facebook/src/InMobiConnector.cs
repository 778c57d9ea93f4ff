/*
 * Wraps InMobi Android interstitials: Initialize starts the SDK, loads an ad and hooks the
 * receive, fail and dismiss events that keep the loaded and error flags. CanShow reloads once per
 * failure, Show clears loaded, and dismissing the ad starts the next load.
 */
using UnityEngine;


public class InMobiConnector : IConnector {

	private bool loaded;
	private bool error;
	public InMobiConnector(){

	}
	
	public bool CanShow {
		get {
			if(error && !loaded){
				error = false;
				InmobiAdAndroid.Instance().LoadInterstitialAd(true);
			}
			return loaded;
		}
	}
	
	public void Initialize () {
		InmobiAdAndroid.Instance().Init("INMOBI_APP_ID", false);
		InmobiAdAndroid.Instance().LoadInterstitialAd(true);
		InmobiAdAgent.OnReceiveAdInterstitial += delegate { 
			loaded = true; 
			error = false;
		};
		InmobiAdAgent.OnFailedToReceiveAdInterstitial += delegate(string err) {
			loaded = false;
			error = true;
		};
		InmobiAdAgent.OnDismissScreenInterstitial += delegate {
			loaded = false;
			error = false;
			InmobiAdAndroid.Instance().LoadInterstitialAd(true);
		};				
	}

	public void Show(){
		InmobiAdAndroid.Instance().ShowInterstitialAd();
		loaded = false;
	}
}
