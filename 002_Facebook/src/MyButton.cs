/*
 * Clickable sprite button that swaps sprite and colour on hover and can act as the tick box for
 * the music and sound toggles. On release it runs each entry of actions in order. A ButtonHandler
 * may consume an entry first; otherwise a click sound plays and Execute dispatches on the enum to
 * screens, Game, the pause menu, Play Games, billing, sharing or the quit dialog. Hover is ignored
 * until one Update has run after enabling, and a key shortcut can fire the same path as a click.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

public class MyButton : BaseClass
{
	public enum Actions
	{
		GOTO,
		PLAY,
		PAUSE,
		QUIT,
		RESUME,
		LEADERBOARDS_ACHIEVEMENTS,
		LEADERBOARDS,
		ACHIEVEMENTS,
		RATE,
		SHARE_SCORE_FB,
		SHARE_SCORE_TW,
		REMOVE_ADS,
		EVERYPLAY_OPEN,
		EVERYPLAY_VIDEO,
		MORE_GAMES,
		BACK,
		RESTORE,
		MUTE_MUSIC,
		MUTE_SFX,
		GIFT,
		QUIT_GAME,
		RECORD_GAMEPLAY,
		CLICK_BANNER,
		CLOSE_BANNER,
		TUTORIAL,
		SHARE,
	}
	/// <summary>
	/// parameter is read only by GOTO, as a screen name; of the platform flags, only android is
	/// checked on release.
	/// </summary>
	[Serializable]
	public class ActionInfo
	{
		public Actions action;
		public string parameter;
		[HideInInspector] public bool ios = true;
		[HideInInspector] public bool android = true;
		[HideInInspector] public bool web = true;
	}


	private Sprite normalState;
	public bool isOver;
	public Color normalColor = Color.white;
	public Sprite overState;
	public Color overColor = Color.white;
	public bool isCheckBox;
	public GameObject check;
	public AudioSource click;
	public ActionInfo[] actions = new ActionInfo[1];

	public ButtonHandler buttonHandler;

	public bool useShortcut;
	public KeyCode shortcut = KeyCode.Escape;
	public Sprite[] giftSprites;

	private bool inputEnabled;
	public TextBlink blink;

	[DllImport ("__Internal")]
     private static extern float ShareScreenshot(int score);

	void Awake()
	{
		// Captures the inspector sprite and colour so that the hover look can be undone.
		normalState = sc.sprite;
		normalColor = sc.color;
	}

	void OnEnable()
	{
		// The tick shows when the matching sound is not muted, re-synced each time the button is
		// enabled.
		if(isCheckBox)
		{
			for(int i = 0; i < actions.Length; i ++)
			{
				if(actions[i].action == Actions.MUTE_MUSIC)
					check.SetActive(!MusicManager.muted);
				
				if(actions[i].action == Actions.MUTE_SFX)
					check.SetActive(!SfxManager.muted);
			}
		}

		isOver = false;
		// Set back to true at the end of Update, so hover events are ignored until one Update has
		// run.
		inputEnabled = false;
	}

	void OnMouseOver()
	{
		if(!inputEnabled)
			return;

		isOver = true;
		
		if(overState != null)
			sc.sprite = overState;
		
		// The colour changes only when a distinct hover colour is set.
		if(overColor != normalColor)
			sc.color = overColor;

		// The hover hooks always receive the first action.
		if(buttonHandler != null)
			buttonHandler.HandleOver(actions[0]);
	}

	void OnMouseExit()
	{
		if(!inputEnabled)
			return;

		isOver = false;

		if(normalState != null)
			sc.sprite = normalState;

		if(overColor != normalColor)
			sc.color = normalColor;
		
		if(buttonHandler != null)
			buttonHandler.HandleOut(actions[0]);
	}

	void Update()
	{
		if(!Input.GetMouseButton(0))
			isOver = false;

		// Purchase buttons hide themselves once ads are bought; the temporary window does not hide
		// them.
		if(actions[0].action == Actions.REMOVE_ADS && MenuManager.adsDisabledReal)
		{
			gc.SetActive(false);
		}
		
		if(actions[0].action == Actions.RESTORE && MenuManager.adsDisabledReal)
		{
			gc.SetActive(false);
		}

		// Outside the editor, the hover look is reverted whenever no pointer is held down.
		if(!Input.GetMouseButton(0) && !Application.isEditor)
		{
			if(sc.sprite == overState && normalState != null)
				sc.sprite = normalState;
			
			if(sc.color == overColor && overColor != normalColor)
				sc.color = normalColor;
		}
		
		// The shortcut (Escape by default) runs the same path as a click, but only while cc2d is
		// enabled.
		if(useShortcut && cc2d.enabled && Input.GetKeyUp(shortcut))
			OnMouseUpAsButton();

		inputEnabled = true;
	}

	void OnMouseUpAsButton()
	{
		OnMouseExit();

		isOver = false;

		// The tick is toggled before the actions run, so MUTE_MUSIC and MUTE_SFX read the new
		// state; for example, a ticked box (sound on) becomes unticked and sets muted to true.
		if(isCheckBox)
			check.SetActive(!check.activeSelf);
		
		for(int i = 0; i < actions.Length; i ++)
		{
			bool exec = false;

			if(actions[i].android)
				exec = true;

			if(exec)
			{
				// A handler returning true consumes this entry, so there is no click sound and no
				// Execute; later entries still run.
				if(buttonHandler != null && buttonHandler.Handle(actions[i]))
					continue;

				if(click != null)
					click.Play();

				Execute(actions[i].action, actions[i].parameter);
			}
		}
	}

	/// <summary>
	/// A chain of independent checks, each matching one action value.
	/// </summary>
	void Execute(Actions action, string param)
	{
		if(action == Actions.GOTO)
		{
			MenuManager.instance.ShowScreen(param);
		}
		
		if(action == Actions.PLAY)
		{
			Game.instance.Play();
		}
		
		if(action == Actions.TUTORIAL)
		{
			Game.tutorial = true;
			Game.instance.Play();
		}
		
		if(action == Actions.PAUSE)
		{
			MenuManager.instance.pauseMenu.Show();
		}
		
		if(action == Actions.RESUME)
		{
			MenuManager.instance.pauseMenu.Hide();
		}
		
		if(action == Actions.QUIT)
		{
			// Restores normal time, since the pause menu slows it almost to zero, before reloading
			// the scene.
			Time.timeScale = 1;
			MenuManager.instance.Reload();
		}
		
		if(action == Actions.LEADERBOARDS)
		{
			if(PlayGameServices.isSignedIn())
				PlayGameServices.showLeaderboard(MenuManager.instance.droidLeaderboard);
			else
			{
				// Removing before adding keeps repeated taps from stacking duplicate log
				// subscriptions; when not signed in, this requests sign-in instead of showing the
				// board.
				GPGManager.authenticationFailedEvent -= Debug.Log;
				GPGManager.authenticationFailedEvent += Debug.Log;
				PlayGameServices.authenticate();
			}
		}

		if(action == Actions.ACHIEVEMENTS)
		{
			PlayGameServices.showAchievements();
		}
		
		if(action == Actions.RATE)
		{
			// Marks this version as rated, which stops ResultScreen from prompting again for it.
			PlayerPrefs.SetInt("rated_" + MenuManager.instance.version, 1);

			Application.OpenURL("https://play.google.com/store/apps/details?id=" + MenuManager.instance.droidAppId);
		}
		
		if(action == Actions.SHARE_SCORE_FB)
		{
			
			#region share link
			// The hashtag text is appended with a leading space only when it is non-empty; message
			// and link are URL-escaped for the feed dialog query string.
			string message = "I just scored " + Game.instance.score + " in " + MenuManager.instance.gameName +
					(MenuManager.instance.droidHashtagsTwitter != string.Empty ? " " + MenuManager.instance.droidHashtagsTwitter : string.Empty);
			
			string link = "https://play.google.com/store/apps/details?id=" + MenuManager.instance.droidAppId;
			
			Application.OpenURL("https://www.facebook.com/dialog/feed?app_id=" + MenuManager.instance.fbId +
			                    "&display=popup" +
			                    "&caption=" + WWW.EscapeURL(message) +
			                    "&link=" + WWW.EscapeURL(link) +
			                    "&redirect_uri=https://www.facebook.com");

			#endregion			
		}
		
		if(action == Actions.SHARE_SCORE_TW)
		{
			#region share image
			// Builds an Android send intent aimed at the Twitter app, carrying the score text and
			// a file URI for Screenshot.png under persistentDataPath, and starts it from the
			// current Unity activity.
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setPackage", "com.twitter.android");

			AndroidJavaClass uriClassImage = new AndroidJavaClass("android.net.Uri");
			Application.CaptureScreenshot("Screenshot.png", 1);

			Debug.Log("SHARE PATH");
			Debug.Log(Application.persistentDataPath + "/share.png");
			Debug.Log("file://" + Application.persistentDataPath + "/Screenshot.png");

			AndroidJavaObject uriObjectFile = uriClassImage.CallStatic<AndroidJavaObject>("parse", "file://" + Application.persistentDataPath + "/Screenshot.png");

			intentObject.Call<AndroidJavaObject>("setType", "*/*");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "OMG! I got " + Game.instance.score + " points in #Sidechain! You'll never beat me! http://www.game.example/");
			intentObject.Call <AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObjectFile);

			AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
			#endregion
		}
		
		if(action == Actions.REMOVE_ADS)
		{
			// Only starts the purchase; MenuManager's purchase event turns ads off when it
			// succeeds.
			GoogleIAB.purchaseProduct(MenuManager.instance.droidProducts[0]);
		}

		if(action == Actions.SHARE)
		{
			// Builds the same intent as SHARE_SCORE_TW.
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setPackage", "com.twitter.android");
			
			AndroidJavaClass uriClassImage = new AndroidJavaClass("android.net.Uri");
			Application.CaptureScreenshot("Screenshot.png", 1);
			
			Debug.Log("SHARE PATH");
			Debug.Log(Application.persistentDataPath + "/share.png");
			Debug.Log("file://" + Application.persistentDataPath + "/Screenshot.png");
			
			AndroidJavaObject uriObjectFile = uriClassImage.CallStatic<AndroidJavaObject>("parse", "file://" + Application.persistentDataPath + "/Screenshot.png");
			
			intentObject.Call<AndroidJavaObject>("setType", "*/*");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "OMG! I got " + Game.instance.score + " points in #Sidechain! You'll never beat me! http://www.game.example/");
			intentObject.Call <AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObjectFile);
			
			AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
		}
		
		if(action == Actions.BACK)
		{
			MenuManager.instance.Back();
		}
		
		if(action == Actions.MUTE_MUSIC)
		{
			// check was already toggled on release, so an inactive tick means muted.
			MusicManager.muted = !check.activeSelf;
		}
		
		if(action == Actions.MUTE_SFX)
		{
			SfxManager.muted = !check.activeSelf;
		}

		if(action == Actions.MORE_GAMES)
		{
			Application.OpenURL("http://games.example/more/?platform=android&game=" + MenuManager.instance.internalName);
		}

		if(action == Actions.QUIT_GAME)
		{
			// No prompt appears while the cross-promotion instance is visible; the handlers added
			// here are removed in OnDialogCancelled.
			if(!CrossPromoVeldabex.instance.visible)
			{
				EtceteraAndroidManager.alertButtonClickedEvent += OnDialog;
				EtceteraAndroidManager.alertCancelledEvent += OnDialogCancelled;
				
				EtceteraAndroid.showAlert("Quit game?", "Are you sure you want to quit?", "Yes", "No");
			}
		}

		if(action == Actions.CLICK_BANNER)
		{
			CrossPromoVeldabex.instance.Click();
		}

		if(action == Actions.CLOSE_BANNER)
		{
			CrossPromoVeldabex.instance.Close();
		}
	}
	
	void OnDialog(string s)
	{
		// Only the "Yes" label quits; every answer then unsubscribes both handlers so that later
		// prompts do not stack them.
		if(s == "Yes")
			Application.Quit();
		
		OnDialogCancelled();
	}
	
	void OnDialogCancelled()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= OnDialog;
		EtceteraAndroidManager.alertCancelledEvent -= OnDialogCancelled;
	}

	void DoFBPost()
	{
		FB.Feed(string.Empty, "https://play.google.com/store/apps/details?id=" + MenuManager.instance.droidAppId, "Got Dumped", string.Empty, "I just scored " + Game.instance.score + " in " + MenuManager.instance.gameName +
		        (MenuManager.instance.droidHashtagsTwitter != string.Empty ? " " + MenuManager.instance.droidHashtagsTwitter : string.Empty), "https://files.example/share.png", string.Empty, string.Empty, string.Empty, string.Empty, null, null);
	}

	IEnumerator CoShare()
	{

		bool blinkEnabled = blink.enabled;
		blink.enabled = false;
		
		Color c = blink.text.color;
		c.a = 1;
		blink.text.color = c;

		yield return 0;

		ShareScreenshot(Game.instance.score);

		yield return new WaitForSeconds(0.1f);
		
		blink.enabled = blinkEnabled;
	}
}
