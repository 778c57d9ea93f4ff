/*
 * Build creates every object of the scene Main and fills the fields that the game's components
 * read. The static helpers below do the repeated steps of naming, placing, drawing and wiring an
 * object. The engine calls Build while it is building a scene, which holds back Awake and OnEnable
 * until Build returns. After that, each active root and its active children are woken, and objects
 * set inactive here wait until something activates them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene "Main" that Unity would load, built in code: what the game's code reaches, wired the way the code
/// reads it. Art is blank placeholder sprites named for what they show.
/// </summary>
public static class MainScene
{
	/// <summary>
	/// Fields can be set after AddComponent in any order because no Awake runs during Build. What
	/// counts is each object's parent and active state once Build returns, since LoadNow only wakes
	/// roots that are active and their active children.
	/// </summary>
	public static void Build()
	{
		// Camera, sized by CameraSizer, with the background colour.
		GameObject camGo = Obj("Main Camera", null, 0, 5, -10);
		Camera cam = camGo.AddComponent<Camera>();
		CameraSizer sizer = camGo.AddComponent<CameraSizer>();
		sizer.cameras = new[] { cam };
		sizer.minSizePortrait = new Vector2(320, 480);
		sizer.maxSizePortrait = new Vector2(640, 960);
		sizer.minSizeLandscape = new Vector2(480, 320);
		sizer.maxSizeLandscape = new Vector2(960, 640);
		sizer.scale = 1 / 32f;
		Follower(camGo, 0, 0, 1);

		GameObject colors = Obj("ColorManager", null, 0, 0);
		ColorManager cm = colors.AddComponent<ColorManager>();
		cm.colors = new[] { Palette(0.9f, 0.3f, 0.3f, 0.2f, 0.4f, 0.9f), Palette(0.9f, 0.8f, 0.2f, 0.3f, 0.8f, 0.4f), Palette(0.8f, 0.4f, 0.9f, 0.3f, 0.9f, 0.9f) };
		cm.current = new ColorManager.Colors();

		// The halves of the screen, lit by the chain as they are answered.
		ColorFollower left = Follower(Art(Obj("Left", null, -5, 5, 5), "half_left", 10, 30), 1, 0, 0);
		ColorFollower right = Follower(Art(Obj("Right", null, 5, 5, 5), "half_right", 10, 30), 0, 1, 0);

		GameObject sounds = Obj("Sounds", null, 0, 0);
		sounds.AddComponent<SfxManager>();
		AudioSource click = Sound("Click", sounds), blip = Sound("Blip", sounds), lose = Sound("Lose", sounds);
		GameObject music = Obj("Music", null, 0, 0);
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicManager>();

		// The menu and its screens.
		GameObject menuGo = Obj("MenuManager", null, 0, 0);
		MenuManager menu = menuGo.AddComponent<MenuManager>();
		menu.gameName = "Chain";
		menu.version = "1.0";
		menu.internalName = "chain";
		menu.droidAppId = "com.example.chain";
		menu.droidAdMob = "ADMOB_BANNER_ID";
		menu.droidUnityAds = "UNITY_ADS_GAME_ID";
		menu.droidLeaderboard = "LEADERBOARD_ID";
		menu.droidProducts = new[] { "remove_ads" };
		menu.droidHashtagsTwitter = "";
		menu.fbId = "FACEBOOK_APP_ID";

		// Each screen is a child of the MenuManager object and carries the name the code asks for.
		// Game.GameOver calls ShowScreen with "Result", and the GOTO button below passes
		// "Tutorial" as its parameter.
		GameObject home = Obj("Home", menuGo.transform, 0, 0);
		home.AddComponent<MenuScreen>();
		Text(Obj("Title", home.transform, 0, 16), "Chain");
		// Buttons sit in two columns at x -5 and 5, three units apart in y. Each collider is 4 by
		// 2 units, so a left button spans x -7 to -3 and a right one 3 to 7, and neither rows nor
		// columns overlap.
		Button("PLAY", home, 0, 11, click, MyButton.Actions.PLAY);
		Button("TUTORIAL", home, -5, 7, click, MyButton.Actions.TUTORIAL);
		Button("GOTO_TUTORIAL", home, 5, 7, click, MyButton.Actions.GOTO, "Tutorial");
		Button("RATE", home, -5, 4, click, MyButton.Actions.RATE);
		Button("MORE_GAMES", home, 5, 4, click, MyButton.Actions.MORE_GAMES);
		Button("LEADERBOARDS", home, -5, 1, click, MyButton.Actions.LEADERBOARDS);
		Button("ACHIEVEMENTS", home, 5, 1, click, MyButton.Actions.ACHIEVEMENTS);
		Button("REMOVE_ADS", home, -5, -2, click, MyButton.Actions.REMOVE_ADS);
		Button("RESTORE", home, 5, -2, click, MyButton.Actions.RESTORE);
		CheckBox(Button("MUTE_MUSIC", home, -5, -5, click, MyButton.Actions.MUTE_MUSIC));
		CheckBox(Button("MUTE_SFX", home, 5, -5, click, MyButton.Actions.MUTE_SFX));
		MyButton quitGame = Button("QUIT_GAME", home, 0, -8, click, MyButton.Actions.QUIT_GAME);
		quitGame.useShortcut = true;
		quitGame.shortcut = KeyCode.Escape;

		GameObject result = Obj("Result", menuGo.transform, 0, 0);
		ResultScreen rs = result.AddComponent<ResultScreen>();
		rs.textScore = Text(Obj("Score", result.transform, 0, 15), "");
		rs.textBest = Text(Obj("Best", result.transform, 0, 12), "");
		rs.blinkScore = Blink(rs.textScore);
		rs.blinkBest = Blink(rs.textBest);
		Button("PLAY", result, 0, 8, click, MyButton.Actions.PLAY);
		Button("QUIT", result, 0, 4, click, MyButton.Actions.QUIT);
		Button("SHARE", result, -5, 0, click, MyButton.Actions.SHARE);
		Button("SHARE_SCORE_FB", result, 5, 0, click, MyButton.Actions.SHARE_SCORE_FB);
		Button("SHARE_SCORE_TW", result, -5, -4, click, MyButton.Actions.SHARE_SCORE_TW);
		Button("LEADERBOARDS", result, 5, -4, click, MyButton.Actions.LEADERBOARDS);

		GameObject howTo = Obj("Tutorial", menuGo.transform, 0, 0);
		howTo.AddComponent<Tutorial>();
		Art(Obj("HowToPlay", howTo.transform, 0, 8), "how_to_play", 16, 16);
		Button("BACK", howTo, 0, -6, click, MyButton.Actions.BACK);

		// The pause menu and its button.
		MyButton pause = Button("PAUSE", null, 8, 18, click, MyButton.Actions.PAUSE);
		GameObject pauseGo = Obj("PauseMenu", null, 0, 5, -1);
		pauseGo.SetActive(false);
		pauseGo.AddComponent<Animator>();
		PauseMenu pm = pauseGo.AddComponent<PauseMenu>();
		pm.btnPause = pause.gameObject;
		menu.pauseMenu = pm;
		Button("RESUME", pauseGo, 0, 3, click, MyButton.Actions.RESUME);
		Button("QUIT", pauseGo, 0, -1, click, MyButton.Actions.QUIT);

		// The game: the chain, inactive until Play, and the tutorial's boxes.
		GameObject gameGo = Obj("Game", null, 0, 0);
		Game game = gameGo.AddComponent<Game>();
		game.lose = lose;
		game.btnQuit = quitGame;
		game.letsGo = Hidden(Art(Obj("LetsGo", gameGo.transform, 0, 16), "lets_go", 8, 2));
		game.fingerLeft = Hidden(Art(Obj("FingerLeft", gameGo.transform, -5, 0), "finger", 2, 2));
		game.fingerRight = Hidden(Art(Obj("FingerRight", gameGo.transform, 5, 0), "finger", 2, 2));

		BaseClass limit = Obj("Limit", null, 0, 9).AddComponent<BaseClass>();
		BaseClass bottom = Obj("Bottom", null, 0, 0).AddComponent<BaseClass>();
		GameObject chainGo = Obj("Chain", null, 0, 9);
		// Game.Play activates the chain, and only then are Chain and its items woken.
		chainGo.SetActive(false);
		Chain chain = chainGo.AddComponent<Chain>();
		chain.limit = limit;
		chain.blip = blip;
		chain.cfLeft = left;
		chain.cfRight = right;
		chain.items = new List<ChainItem>();
		Sprite[] icons = { Blank("arrow_left"), Blank("arrow_right"), Blank("opposite"), Blank("stop") };
		// Six items are spaced 6 units apart at local y 0 to 30, which is world y 9 to 39 since
		// the chain sits at y 9.
		for(int i = 0; i < 6; i++)
		{
			GameObject itemGo = Art(Obj("Item" + i, chainGo.transform, 0, 6 * i), "item", 1, 1);
			ChainItem item = itemGo.AddComponent<ChainItem>();
			Follower(itemGo, 0, 0, 0);
			item.icons = icons;
			item.icon = Obj("Icon", itemGo.transform, 0, 0, -0.1f).AddComponent<BaseClass>();
			item.icon.gameObject.AddComponent<SpriteRenderer>();
			item.bottom = bottom;
			// Only the first item starts with active set. This is the item's own field, not the
			// object's active state.
			item.active = i == 0;
			chain.items.Add(item);
		}
		game.chain = chain;

		// The three arrays line up by index. Box 0 marks left only and box 1 right only, and the
		// two arrow boxes repeat that pattern. The opposite box marks left only, and the stop box
		// marks neither.
		string[] boxes = { "tutorial_color_left", "tutorial_color_right", "tutorial_arrow_left", "tutorial_arrow_right", "tutorial_opposite", "tutorial_stop" };
		bool[] lefts = { true, false, true, false, true, false }, rights = { false, true, false, true, false, false };
		game.tutorials = new TutorialBox[boxes.Length];
		for(int i = 0; i < boxes.Length; i++)
		{
			GameObject box = Art(Obj("TutorialBox" + i, gameGo.transform, 0, 14), boxes[i], 1, 1);
			box.SetActive(false);
			game.tutorials[i] = box.AddComponent<TutorialBox>();
			game.tutorials[i].left = lefts[i];
			game.tutorials[i].right = rights[i];
		}

		// Ads, cross promotion and notifications.
		Obj("InterstitialManager", null, 0, 0).AddComponent<InterstitialManager>();
		Obj("NotificationManager", null, 0, 0).AddComponent<NotificationManager>();
		InmobiAdAgent agent = Obj("InmobiAdAgent", null, 0, 0).AddComponent<InmobiAdAgent>();
		agent.appIdAndroid = "INMOBI_ANDROID_APP_ID";
		agent.appIdIOS = "INMOBI_IOS_APP_ID";

		GameObject cpGo = Obj("CrossPromo", null, 0, 5, -2);
		CrossPromoVeldabex cp = cpGo.AddComponent<CrossPromoVeldabex>();
		// The blocker's 1 by 1 collider is scaled to 20 by 30 units, and its local z of 0.5 puts
		// it at world z -1.5. That is nearer than the screens' buttons at -1, so while the blocker
		// is active the pointer's nearest-hit rule gives it the clicks over them.
		cp.blocker = Art(Obj("Blocker", cpGo.transform, 0, 0, 0.5f), "blocker", 20, 30);
		cp.blocker.AddComponent<BoxCollider2D>();
		cp.blocker.SetActive(false);
		MyButton banner = Button("CLICK_BANNER", cpGo, 0, 0, click, MyButton.Actions.CLICK_BANNER);
		banner.gameObject.SetActive(false);
		cp.banner = banner;
		cp.sprite = Art(Obj("BannerImage", banner.transform, 0, 0, -0.1f), "banner_image", 1, 1).AddComponent<BaseClass>();
		cp.btnClose = Button("CLOSE_BANNER", banner.gameObject, 2, 2, click, MyButton.Actions.CLOSE_BANNER);
		// A quarter scale shrinks the close button's 4 by 2 collider to 1 by 0.5 units. Its offset
		// of (2, 2) under the unscaled banner puts it up and to the right of the banner's centre.
		cp.btnClose.transform.localScale = Vector3.one / 4;
		cp.btnQuit = quitGame;
	}

	/// <summary>
	/// The position is set after the parent, so x, y and z are relative to the parent, or world
	/// coordinates when parent is null.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Only the texture's name carries the art name, because the Sprite.Create of this program
	/// copies that name and ignores the rect and pivot.
	/// </summary>
	public static Sprite Blank(string name)
	{
		return Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
	}

	static GameObject Art(GameObject go, string art, float width, float height)
	{
		go.AddComponent<SpriteRenderer>().sprite = Blank(art);
		go.transform.localScale = new Vector3(width, height, 1);
		return go;
	}

	static BaseClass Hidden(GameObject go)
	{
		go.SetActive(false);
		return go.AddComponent<BaseClass>();
	}

	static TextMesh Text(GameObject go, string text)
	{
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	static TextBlink Blink(TextMesh text)
	{
		TextBlink b = text.gameObject.AddComponent<TextBlink>();
		b.text = text;
		b.enabled = false;
		return b;
	}

	static AudioSource Sound(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent.transform, 0, 0);
		AudioSource a = go.AddComponent<AudioSource>();
		go.AddComponent<Sfx>();
		return a;
	}

	static ColorFollower Follower(GameObject go, float l, float r, float c)
	{
		ColorFollower f = go.AddComponent<ColorFollower>();
		f.color = new ColorFollower.ColorInfo { left = l, right = r, center = c };
		f.colorOver = new ColorFollower.ColorInfo { left = l, right = r, center = c, white = 0.3f };
		return f;
	}

	static ColorManager.Colors Palette(float lr, float lg, float lb, float rr, float rg, float rb)
	{
		return new ColorManager.Colors { colorLeft = new Color(lr, lg, lb), colorRight = new Color(rr, rg, rb), colorCenter = new Color(0.1f, 0.1f, 0.1f) };
	}

	static MyButton Button(string name, GameObject parent, float x, float y, AudioSource click, MyButton.Actions action, string parameter = null)
	{
		// Buttons sit at local z -1, so Pointer, which takes the nearest hit, prefers them over
		// objects at z 0. The art name comes from the button's name, as "button_play" for "PLAY".
		GameObject go = Art(Obj(name, parent == null ? null : parent.transform, x, y, -1), "button_" + name.ToLower(), 1, 1);
		go.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
		MyButton b = go.AddComponent<MyButton>();
		// Each button gets exactly one action. Its parameter stays null unless a caller passes
		// one, as the GOTO button does.
		b.actions = new[] { new MyButton.ActionInfo { action = action, parameter = parameter } };
		b.click = click;
		return b;
	}

	static void CheckBox(MyButton b)
	{
		b.isCheckBox = true;
		b.check = Art(Obj("Check", b.transform, 0, 0, -0.1f), "check", 1, 1);
	}
}
