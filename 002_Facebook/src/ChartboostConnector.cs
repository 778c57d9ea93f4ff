/*
 * Wraps Chartboost interstitials at the default location; CanShow starts caching whenever none is
 * cached, so a later poll can succeed.
 */
using ChartboostSDK;

public class ChartboostConnector : IConnector {
	public ChartboostConnector(){

	}
	
	public bool CanShow{
		get{
			if(Chartboost.hasInterstitial(CBLocation.Default)){
				return true;
			}else{
				Chartboost.cacheInterstitial (CBLocation.Default);
				return false;
			}
		}
	}




	public void Initialize(){
		Chartboost.cacheInterstitial(CBLocation.Default);
		// Chartboost asks this before displaying an ad; returning false while
		// Game.instance.running holds interstitials back during play.
		Chartboost.shouldDisplayInterstitial += (CBLocation arg) => {
			return !Game.instance.running;
		};
	}

	public void Show(){
		Chartboost.showInterstitial (CBLocation.Default);
	}
}
