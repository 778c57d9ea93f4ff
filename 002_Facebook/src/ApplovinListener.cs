/*
 * Pauses game time and mutes music while an AppLovin interstitial is displayed, then restores
 * time, sets volume to 0.4 and preloads the next ad once it is hidden.
 */
using UnityEngine;

public class ApplovinListener : BaseClass {
	public ApplovinListener(){
		
	}
	void Awake (){
		DontDestroyOnLoad (gc);
	}

	void onAppLovinEventReceived( string ev ){
		if( ev == "DISPLAYEDINTER" ){
			Time.timeScale = 0;
			MusicManager.instance.audio.volume = 0;
		}
		if( ev == "HIDDENINTER" ){
			Time.timeScale = 1f;
			MusicManager.instance.audio.volume = 0.4f;
			AppLovin.PreloadInterstitial();
		}
	}
}
