/*
 * Rotates interstitial ads across several networks. Start keeps one persistent instance,
 * initializes the connectors one frame apart, applies a built-in network list and then a cached
 * one, and fetches the remote list again every 6000 seconds. Show lets only every rate-th call
 * through, and ChooseNetwork picks a random network from the main list and falls back to untried
 * backups for up to ten picks. GetNetworks parses and validates the three-line list and caches
 * only text it accepts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterstitialManager : BaseClass {
	#region Variables
	public static InterstitialManager instance;
	/// <summary>
	/// The number of Show calls needed per ad attempt; only GetNetworks sets it.
	/// </summary>
	public int rate;
	public List<string> networks;
	public List<string> backups;
	/// <summary>
	/// Its keys are the only network names that GetNetworks accepts.
	/// </summary>
	public Dictionary<string, IConnector> connectors;
	bool initialized;
	public int count;
	/// <summary>
	/// Networks that failed during the current Show; they are left out of backup picks.
	/// </summary>
	List<string> tried;
	int tries;
	#endregion

	#region Initialization
	public InterstitialManager(){
		networks = new List<string>();
		backups = new List<string>();
		connectors = new Dictionary<string, IConnector>()
		{
			{"unityads", new UnityAdsConnector()},
			{"applovin", new ApplovinConnector()},
			{"inmobi", new InMobiConnector()},
			{"chartboost", new ChartboostConnector()},
			{"admob", new AdmobConnector()},
		};
		tried = new List<string>();
	}

	IEnumerator Start() {
		if (instance != null) {
			// A second instance removes only this component, not its GameObject.
			Destroy( this );
			yield break;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		yield return 0;
		foreach (KeyValuePair<string, IConnector> entry in connectors) { 
			if( entry.Value != null ) {
				yield return 0;
				entry.Value.Initialize();
			}
		}
		initialized = true;
		// Built-in list: rate 5, inmobi as the main network, and backups in which applovin appears
		// three times, giving it a 3-in-6 chance on the first backup draw.
		string s = "5" + "\n" + "inmobi" + "\n" + "applovin,applovin,applovin,unityads,chartboost,admob";
		string cached = PlayerPrefs.GetString( "ad_networks_mediation", s );
		// The default is applied first, so a cached list that GetNetworks rejects leaves the
		// default in place.
		GetNetworks( s );
		if( PlayerPrefs.HasKey("ad_networks_mediation") ){
			 s = cached;
			 GetNetworks( s );
		}
		while (true) {
			WWW request = new WWW("http://www.game-publisher.example/ads/sidechain_android.txt");
			request.threadPriority = ThreadPriority.Low;
			yield return request;
			
			if (string.IsNullOrEmpty(request.error)) {
				GetNetworks( request.text );
			}
			yield return new WaitForSeconds(6000);
		}
	}
	#endregion

	#region Displays Ad
	/// <summary>
	/// With rate 5, calls 1 to 4 return false and the fifth resets count and tries a network; until
	/// Start has initialized the connectors, calls return false without counting.
	/// </summary>
	public bool Show(){
		if( !initialized ){
			return false;
		}
		count++;
		if( count < rate ){
			return false;
		}
		count = 0;
		tried.Clear();
		tries = 0;
		return ChooseNetwork(false);
	}
	#endregion

	#region Chooses ad to show
	/// <summary>
	/// Chooses ad to show from MAIN or BACKUP list.
	/// </summary>
	/// <returns><c>true</c> if ad chosen, <c>false</c> if no ad chosen.</returns>
	/// <param name="backups">If set to <c>true</c> then use backup list.</param>
	public bool ChooseNetwork( bool backups ){
		List<string> available = new List<string>();
		if(!backups){
			for( int i = 0; i < networks.Count; i++ ){
				available.Add( networks[ i ] );
			}
		}else{
			for( int i = 0; i < this.backups.Count; i++ ){
				if(!tried.Contains(this.backups[ i ])){
					available.Add( this.backups[ i ] );
				}
			}
		}
		if( available.Count == 0 ){
			return false;
		}
		string chosen = available[ Random.Range(0, available.Count) ];
		// An unknown name, or a network that cannot show, is marked tried, and another network is
		// drawn from the backups.
		if( connectors.ContainsKey( chosen ) ){
			if( connectors[ chosen ] != null ){
				if( connectors[ chosen ].CanShow ){
					// Makes the next app resume skip the cross-promo run.
					CrossPromoVeldabex.blocked = true;
					Debug.Log( "showing " + chosen );
					connectors[ chosen ].Show();
					return true;
				}else{
					tried.Add(chosen);
					Debug.Log( "can't show " + chosen); 
				}
			}			
		}else{
			tried.Add(chosen);
		}
		// tries caps the picks at ten per Show, while the backup choices shrink as names are
		// marked tried.
		tries++;
		if( tries < 10 ){
			return ChooseNetwork( true );
		}else{
			return false;
		}
	}
	#endregion

	#region Successful set up
	/// <summary>
	/// Expects exactly three lines: the rate, the comma-separated main networks and the
	/// comma-separated backups. Names are lower-cased, "unity" becomes "unityads", and unknown
	/// names are dropped. For example, "3\nfoo\nadmob" gives rate 3 and admob as both the main and
	/// the backup list, since an empty main list takes the backups. Any other shape, an unparsable
	/// rate or no valid backups leaves the current settings and the cache unchanged.
	/// </summary>
	public void GetNetworks( string s ){
		int r = 5;
		string[] l = s.Replace("\r", string.Empty).Split('\n');					
		if(l.Length != 3){
			return;
		}
		if(!int.TryParse( l[ 0 ], out r )){
			return;
		}
		string[] n = l[ 1 ].Split( ',' );
		List<string> nets = new List<string>();
		for(int j = 0; j < n.Length; j++ ){
			n[ j ] = n[ j ].ToLower();
			if( n[ j ] == "unity" ){
				n[ j ] = "unityads";
			}
			if(ValidateNetwork( n[ j ] )){
				nets.Add( n[ j ] );
			}
		}
		n = l[ 2 ].Split( ',' );
		List<string> backups = new List<string>();
		for(int j = 0; j < n.Length; j++ ){
			n[ j ] = n[ j ].ToLower();
			if( n[ j ] == "unity" ){
				n[ j ] = "unityads";
			}
			if(ValidateNetwork( n[ j ] )){
				backups.Add( n[ j ] );
			}
		}
		if( backups.Count == 0 ){
			return;
		}
		if( nets.Count == 0 ){
			for( int j = 0; j < backups.Count; j++ ){
				nets.Add( backups[ j ] );
			}
		}
		rate = r;
		networks = nets;
		this.backups = backups;
		PlayerPrefs.SetString("ad_networks_mediation", s);
	}
	#endregion

	#region Validation
	public bool ValidateNetwork( string s ){
		return connectors.ContainsKey( s );		
	}
	#endregion
}
