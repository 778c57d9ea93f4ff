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
				InmobiAd.Instance().LoadInterstitialAd(true);
			}
			return loaded;
		}
	}
	
	public void Initialize () {
		InmobiAd.Instance().Init("INMOBI_APP_ID", false);
		InmobiAd.Instance().LoadInterstitialAd(true);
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
			InmobiAd.Instance().LoadInterstitialAd(true);
		};				
	}

	public void Show(){
		InmobiAd.Instance().ShowInterstitialAd();
		loaded = false;
	}
}
