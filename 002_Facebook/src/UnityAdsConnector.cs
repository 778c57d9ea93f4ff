/*
 * Wraps Unity Ads: Initialize starts it with the app id from MenuManager and test mode off,
 * CanShow asks isReady with a null zone, and Show plays the named zone.
 */
using UnityEngine.Advertisements;

public class UnityAdsConnector : IConnector {
	public UnityAdsConnector(){

	}

	public bool CanShow {
		get {
			return Advertisement.isReady(null);
		}
	}

	public void Initialize() {
		Advertisement.Initialize (MenuManager.instance.droidUnityAds, false);
	}

	public void Show() {
		Advertisement.Show("defaultVideoAndPictureZone", new ShowOptions());
	}
}
