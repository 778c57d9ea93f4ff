/*
 * Shows a full-screen cross-promotion banner for another game and keeps its data fresh. Run,
 * started from Start and on each resume, reads the cached config from PlayerPrefs and the cached
 * image from persistentDataPath. If the chosen game is due it shows the banner, and otherwise it
 * puts up an AdMob banner. It then downloads the remote config and, when the promoted game or its
 * date has changed, saves the new image before caching the new text. Click opens the store page,
 * Close hides the promo and restores the AdMob banner, and Update removes the AdMob banner while
 * the promo is visible.
 */
using UnityEngine;
using System;
using System.Collections;

public class CrossPromoVeldabex : BaseClass {
	public static CrossPromoVeldabex instance;
	/// <summary>
	/// InterstitialManager sets this just before it shows an ad, so the next resume skips one Run;
	/// OnApplicationPause clears it on that resume.
	/// </summary>
	public static bool blocked;
	public GameObject blocker;
	public BaseClass banner;
	public BaseClass sprite;
	public bool visible;
	public string link;
	public string bundle;
	public MyButton btnQuit;
	public MyButton btnClose;
	/// <summary>
	/// Both start from empty entries, so game.id is an empty string before any config has been
	/// read.
	/// </summary>
	public CP_Data data = new CP_Data(string.Empty);
	public CP_Game game = new CP_Game(string.Empty);
	/// <summary>
	/// Guards Run, so a call that arrives while another is in progress does nothing.
	/// </summary>
	bool running;
	/// <summary>
	/// The first instance becomes the persistent singleton; a duplicate clears blocked and destroys
	/// its own object.
	/// </summary>
	void Start() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gc);
		}else{
			blocked = false;
			Destroy( gc );
		}
		StartCoroutine( Run() );
	}
	IEnumerator Run() {
		if( !running ){
			running = true;
			yield return 0;
			// With no stored time, a year ago is used, so the first check is always due.
			DateTime lastShown = DateTime.Parse( PlayerPrefs.GetString("last_shown_cp", DateTime.Now.AddYears( -1 ).ToString()) );
			float scale = 4;
			if (!MenuManager.adsDisabledReal) {
				string src = PlayerPrefs.GetString( "CROSSPROMO", string.Empty );
				if( src !=  string.Empty ){
					data = new CP_Data( src );
					game = data.game1;
					// The running app is never promoted: when the first entry is this app's own
					// id, the second entry is used.
					if( game.id == MenuManager.instance.droidAppId ){
						game = data.game2;
					}
					// frequency counts minutes since the last successful show; with 60 and a last
					// show at 10:00, the promo is due from 11:00.
					if( !string.IsNullOrEmpty( game.id ) && DateTime.Now >= lastShown.AddMinutes( data.frequency ) ){
						link = game.url;
						bundle = game.id;
						blocker.SetActive( true );
						visible = true;
						btnQuit.gc.SetActive( false );
						// Loads the image saved by an earlier Run, which exists only after a
						// download succeeded.
						WWW www = new WWW( "file:" + Application.persistentDataPath + "/crosspromo.png" );
						yield return www;
						bool loaded = false;
						// The show time is stored only when the image loaded and no game is
						// running, so a failed attempt does not delay the next one.
						if( www.isDone && string.IsNullOrEmpty(www.error) && !Game.instance.running ){
							PlayerPrefs.SetString("last_shown_cp", DateTime.Now.ToString());
							loaded = true;
							www.texture.filterMode = FilterMode.Point;
							sprite.sc.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f) );
							// The scale is 300 divided by the texture width, e.g. 2 for a
							// 150-pixel texture, so every image ends up the same width.
							Vector3 v = Vector3.one * 300 / www.texture.width;
							v.z = 1;
							sprite.tc.localScale = v;
							v = Vector3.one * scale;
							v.z = 1;
							banner.tc.localScale = v;
							banner.gc.SetActive( true );
						}
						// On failure the promo is undone and game.id is overwritten, so it differs
						// from the new entry's id and the check below downloads the image again.
						if( !loaded ){
							if( !MenuManager.adVisible && !MenuManager.adsDisabledReal ){
								AdMob.createBanner( MenuManager.instance.iOSAdMob, MenuManager.instance.droidAdMob, AdMobBanner.SmartBanner, AdMobLocation.BottomCenter );
							}
							blocker.SetActive( false );
							visible = false;
							btnQuit.gc.SetActive( true );
							game.id = "%%%%%%%";
						}
					}else if( !MenuManager.adVisible && !MenuManager.adsDisabledReal  ){
						AdMob.createBanner( MenuManager.instance.iOSAdMob, MenuManager.instance.droidAdMob, AdMobBanner.SmartBanner, AdMobLocation.BottomCenter );
					}
				}else if( !MenuManager.adVisible && !MenuManager.adsDisabledReal ){
					AdMob.createBanner( MenuManager.instance.iOSAdMob, MenuManager.instance.droidAdMob, AdMobBanner.SmartBanner, AdMobLocation.BottomCenter );
				}
				// The config is refreshed from the server whether or not the cached one was used.
				string url = "http://www.game-publisher.example/cross/android.txt";
				{
					WWW www = new WWW( url );
					yield return www;
					if( string.IsNullOrEmpty( www.error ) ){
						CP_Data newData = new CP_Data( www.text );
						if( src != string.Empty ){
							// A new frequency is written into the first line of the cached text
							// while the cached game lines are kept, so the new interval takes
							// effect before any new image is downloaded; in the Editor this
							// rewrite happens every time.
							if(  newData.frequency != data.frequency || Application.isEditor){
								string[] parts = src.Replace("\r", string.Empty).Split('\n');
								parts[0] = newData.frequency.ToString();
								string ns = string.Empty;
								for(int i = 0; i < parts.Length; i++){
									if( i > 0 ){
										ns += "\n";
									}
									ns += parts[i];
								}
								PlayerPrefs.SetString("CROSSPROMO", ns);
							}
						}
						CP_Game newGame = newData.game1;
						if( newGame.id == MenuManager.instance.droidAppId ){
							newGame = newData.game2;
						}
						if( !string.IsNullOrEmpty(newGame.id) ){
							// The image is fetched only when the promoted game or its date has
							// changed; e.g. the same id with a new date forces a fresh download.
							if( newGame.id != game.id || newGame.date != game.date ){
								WWW www2 = new WWW( newGame.image );
								yield return www2;
								if( string.IsNullOrEmpty(www2.error) ){
									if(System.IO.File.Exists(Application.persistentDataPath + "/crosspromo.png")){
										System.IO.File.Delete(Application.persistentDataPath + "/crosspromo.png");
									}
									System.IO.File.WriteAllBytes(Application.persistentDataPath + "/crosspromo.png", www2.texture.EncodeToPNG());
									// The new config text is cached only after its image is on
									// disk, so the cached text and the cached image refer to the
									// same game.
									PlayerPrefs.SetString("CROSSPROMO", www.text);
								}
							}
						}else{
							// A config with no usable game clears the cache, so the next Run shows
							// no promo.
							PlayerPrefs.SetString("CROSSPROMO", string.Empty);
						}

					}
				}
			}
			running = false;
		}
	}
	/// <summary>
	/// Takes the major number from an operating system string like "iPhone OS 9.3", giving 9; when
	/// that part does not parse, TryParse leaves 0.
	/// </summary>
	public static float iOSVersion {
		get{
			float v = -1;
			string sv = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			float.TryParse( sv.Split('.')[0], out v );
			return v;
		}
	}
	public void Click(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + bundle);
	}	
	/// <summary>
	/// Because visible is now false, Update no longer destroys the AdMob banner restored here.
	/// </summary>
	public void Close(){
		banner.gc.SetActive( false );
		blocker.SetActive( false );
		visible = false;
		if( !MenuManager.adsDisabledReal ){
			AdMob.createBanner( MenuManager.instance.iOSAdMob, MenuManager.instance.droidAdMob, AdMobBanner.SmartBanner, AdMobLocation.BottomCenter );
		}
		btnQuit.gc.SetActive( true );
	}
	/// <summary>
	/// On every resume btnQuit is rebound to Game.instance.btnQuit, and Run restarts unless an
	/// interstitial set blocked.
	/// </summary>
	public void OnApplicationPause(bool paused){
		btnQuit = Game.instance.btnQuit;
		if (!paused) {
			if( !blocked ){
				StartCoroutine (Run());
			}
			blocked = false;
		}
	}
	void Update(){
		// While the promo is up, any AdMob banner is destroyed and adVisible is cleared, so Run or
		// Close can create it again later.
		if (visible && MenuManager.adVisible && !MenuManager.adsDisabledReal) {
			MenuManager.adVisible = false;
			AdMob.destroyBanner();
		}
	}
}


/// <summary>
/// Parsed from newline-separated text: the first line is the frequency in minutes and the second
/// and third lines are game entries. Missing lines keep empty entries, and an unparsable frequency
/// gives 0.
/// </summary>
[Serializable]
public class CP_Data {
	public int frequency;
	public CP_Game game1 = new CP_Game( string.Empty );
	public CP_Game game2 = new CP_Game( string.Empty );
	public CP_Data( string s ){
		string[] p = s.Replace("\r", string.Empty).Split( '\n' );
		if( p.Length > 0 ){
			int.TryParse( p[0], out frequency );
		}
		if( p.Length > 1 ){
			game1 = new CP_Game( p[1] );
		}
		if( p.Length > 2 ){
			game2 = new CP_Game( p[2] );
		}
	}
}

/// <summary>
/// One comma-separated entry in the order id, image, url, date, each trimmed. For example, "a, b,
/// c, d" gives id a, image b, url c and date d, and any missing fields stay null.
/// </summary>
[Serializable]
public class CP_Game {
	public string id;
	public string url;
	public string image;
	public string date;
	public CP_Game( string s ){
		string[] p = s.Split (',');
		if( p.Length > 0 ){
			id = p[ 0 ].Trim();
		}
		if( p.Length > 1 ){
			image = p[ 1 ].Trim();
		}
		if( p.Length > 2 ){
			url = p[ 2 ].Trim();
		}
		if( p.Length > 3 ){
			date = p[ 3 ].Trim();
		}
	}
}
