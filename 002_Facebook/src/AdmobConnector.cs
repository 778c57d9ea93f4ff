/*
 * Wraps AdMob interstitials: events from the request started in Initialize set loaded or failed.
 * CanShow issues a new request only after a failure, and Show displays the ad, clears loaded and
 * requests the next one.
 */
using UnityEngine;

public class AdmobConnector : IConnector {
	private bool loaded;
	private bool failed;
	public AdmobConnector(){
	}

	public bool CanShow {
		get {
			if(!loaded && failed){
				// Clearing failed first limits this to one retry per failure event rather than one
				// per CanShow poll.
				failed = false;
				AdMob.requestInterstital("IOS_ADMOB_INTERSTITIAL_UNIT_ID", "ANDROID_ADMOB_INTERSTITIAL_UNIT_ID");
			}
			return loaded;
		}
	}
	
	public void Initialize () {
		AdMob.requestInterstital("IOS_ADMOB_INTERSTITIAL_UNIT_ID", "ANDROID_ADMOB_INTERSTITIAL_UNIT_ID");
		AdMob.interstitialFailedToReceiveAdEvent+= (obj) => {
			loaded = false;
			failed = true;
		};
		AdMob.interstitialReceivedAdEvent+= () => {
			loaded = true;
			failed = false;
		};
	}

	public void Show(){
		AdMob.displayInterstital();
		loaded = false;
		AdMob.requestInterstital("IOS_ADMOB_INTERSTITIAL_UNIT_ID", "ANDROID_ADMOB_INTERSTITIAL_UNIT_ID");
	}
}
