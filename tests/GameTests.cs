/*
 * Plays the game through the scene Main as a player would. World launches the scene, optionally
 * seeding PlayerPrefs first, and each test drives it with key taps, button clicks, mouse presses
 * and timed runs on EngineHost. Assertions read the current screen, the score, saved prefs and the
 * log lines left by store, ad, sharing and dialog calls. Dialogs are answered through
 * EtceteraAndroid.answer, and store events are raised by reflection with Raise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game's features, driven through the scene "Main" and the host controls.</summary>
public class GameTests
{
	[Fact]
	public void FirstLaunchPlaysTheTutorialThenLaterLaunchesOpenHome()
	{
		World.Launch();
		Assert.True(Game.tutorial);
		Assert.True(World.Shows("TutorialBox0"));
		// Right as the first tap leaves the index at 0. The five taps after it, alternating from
		// left, bring the index to 5.
		World.Tap(KeyCode.RightArrow);
		Assert.Equal(0, Game.instance.tutorialIndex);
		foreach(KeyCode k in new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftArrow })
			World.Tap(k);
		Assert.Equal(5, Game.instance.tutorialIndex);
		Assert.True(World.Shows("TutorialBox5"));
		// Eight seconds after the last box the tutorial hands over to Home and records
		// tutorial_shown, so the relaunch opens Home directly.
		EngineHost.Run(8);
		Assert.Equal("Home", MenuManager.instance.currentScreen);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_shown"));
		World.Relaunch();
		Assert.False(Game.tutorial);
		Assert.Equal("Home", MenuManager.instance.currentScreen);
	}

	[Fact]
	public void RightAnswersScoreAndSpeedUpAWrongOneEndsTheRound()
	{
		World.LaunchHome();
		World.Click("PLAY");
		Assert.True(Game.instance.running);
		Assert.True(World.Shows("LetsGo"));
		World.Answer();
		// The press goes to the left at x 100 when the first item's solution is -1, and to the
		// right at x 540 otherwise. It is held for one frame before release.
		EngineHost.MouseDown(new Vector2(Chain.instance.items[0].solution == -1 ? 100 : 540, 300));
		EngineHost.Step();
		EngineHost.MouseUp();
		EngineHost.Run(0.2f);
		Assert.Equal(2, Game.instance.score);
		Assert.False(World.Shows("LetsGo"));
		Assert.True(Chain.instance.DELAY < 1.5f);
		World.Answer(false);
		Assert.False(Game.instance.running);
		Assert.Equal("Result", MenuManager.instance.currentScreen);
	}

	[Fact]
	public void AMissedItemEndsTheRoundAndAStopItemPassesByItself()
	{
		World.LaunchHome();
		World.Click("PLAY");
		World.Answer();
		ChainItem stop = Chain.instance.items[0];
		// The first item is turned into a STOP and redrawn. Four seconds later the round still
		// runs at score 2; with nothing answered, four more seconds end it.
		stop.type = ChainItem.TYPE.STOP;
		stop.Display();
		EngineHost.Run(4);
		Assert.True(Game.instance.running);
		Assert.Equal(2, Game.instance.score);
		EngineHost.Run(4);
		Assert.False(Game.instance.running);
		Assert.Equal("Result", MenuManager.instance.currentScreen);
	}

	[Fact]
	public void TheResultScreenKeepsBestDayBestAndPlays()
	{
		World.LaunchHome(() => EncryptedPlayerPrefs.SetInt("highscore", 1));
		World.PlayToResult(2);
		Assert.Equal("2", GameObject.Find("Score").GetComponent<TextMesh>().text);
		// Best shows the old record of 1, not this round's 2, while the score blinks. The two
		// saved keys order their parts differently: highscore_day_year but played_year_day.
		Assert.Equal("1", GameObject.Find("Best").GetComponent<TextMesh>().text);
		Assert.True(GameObject.Find("Score").GetComponent<TextBlink>().enabled);
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("highscore"));
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("highscore_" + DateTime.Now.DayOfYear + "_" + DateTime.Now.Year));
		Assert.Equal(1, MenuManager.totalPlays);
		Assert.Equal(1, PlayerPrefs.GetInt("played_" + DateTime.Now.Year + "_" + DateTime.Now.DayOfYear));
		Assert.False(World.Logged("Review prompt"));
	}

	[Theory]
	[InlineData("never", "no_more_rate")]
	[InlineData("rate", "rated_1.0")]
	public void TheRatePromptComesOnTheThirdPlayOfADayAndItsAnswerIsKept(string answer, string kept)
	{
		World.LaunchHome(() =>
		{
			// Installed two days ago with two plays already today, the round played here is the
			// day's third, which brings the prompt.
			PlayerPrefs.SetString("install_data", DateTime.Now.AddDays(-2).ToString());
			PlayerPrefs.SetInt("played_" + DateTime.Now.Year + "_" + DateTime.Now.DayOfYear, 2);
		});
		World.PlayToResult();
		Assert.True(World.Logged("Review prompt"));
		Assert.True(EtceteraAndroid.answer(answer));
		Assert.Equal(1, PlayerPrefs.GetInt(kept));
	}

	[Fact]
	public void ReplayStartsTheNewRoundByItselfAndQuitGoesHome()
	{
		World.LaunchHome();
		World.PlayToResult();
		Game first = Game.instance;
		World.Click("PLAY");
		EngineHost.Run(0.3f);
		// PLAY on the result screen gives a new Game instance, whose round starts within 0.3 s
		// with no further click.
		Assert.NotSame(first, Game.instance);
		Assert.True(Game.instance.running);
		World.Answer(false);
		World.Click("QUIT");
		EngineHost.Run(0.6f);
		Assert.Equal("Home", MenuManager.instance.currentScreen);
		Assert.False(Game.instance.running);
	}

	[Fact]
	public void TheInterstitialShowsEveryRateResults()
	{
		World.LaunchHome();
		World.PlayToResult();
		// At the default rate of 5, the first four results show nothing. The fifth logs the
		// interstitial, which also sets CrossPromoVeldabex.blocked.
		for(int i = 1; i < 5; i++)
		{
			Assert.False(World.Logged("showing "));
			World.Click("PLAY");
			EngineHost.Run(0.3f);
			World.Answer(false);
		}
		Assert.True(World.Logged("showing "));
		Assert.True(CrossPromoVeldabex.blocked);
	}

	[Fact]
	public void PauseHoldsTheChainAndResumeLetsItGo()
	{
		World.LaunchHome();
		World.Click("PLAY");
		World.Answer();
		World.Click("PAUSE");
		Assert.True(Time.timeScale < 0.001f);
		Assert.False(World.Shows("PAUSE"));
		// The chain's y stays put through five seconds of paused time. After RESUME, the
		// unanswered item ends the round.
		float y = Chain.instance.transform.position.y;
		EngineHost.Run(5);
		Assert.Equal(y, Chain.instance.transform.position.y, 2);
		Assert.True(Game.instance.running);
		World.Click("RESUME");
		Assert.Equal(1, Time.timeScale);
		EngineHost.Run(5);
		Assert.False(Game.instance.running);
	}

	[Fact]
	public void GotoAndBackAndTheTutorialScreenMarksTheTutorialShown()
	{
		World.LaunchHome();
		// The flag is cleared after launch, so only the Tutorial screen can set it again.
		PlayerPrefs.SetInt("tutorial_shown", 0);
		World.Click("GOTO_TUTORIAL");
		Assert.Equal("Tutorial", MenuManager.instance.currentScreen);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_shown"));
		World.Click("BACK");
		Assert.Equal("Home", MenuManager.instance.currentScreen);
	}

	[Fact]
	public void MusicAndSoundMuteAreKeptAcrossLaunches()
	{
		World.LaunchHome();
		Assert.True(MusicManager.instance.audio.isPlaying);
		World.Click("MUTE_MUSIC");
		World.Click("MUTE_SFX");
		Assert.False(MusicManager.instance.audio.isPlaying);
		Assert.Equal(0, GameObject.Find("Blip").GetComponent<AudioSource>().volume);
		World.Relaunch();
		Assert.True(MusicManager.muted && SfxManager.muted);
		Assert.False(MusicManager.instance.audio.isPlaying);
		Assert.Equal(0, GameObject.Find("Blip").GetComponent<AudioSource>().volume);
		Assert.False(GameObject.Find("MUTE_MUSIC").GetComponent<MyButton>().check.activeSelf);
	}

	[Fact]
	public void LinksSharesAndPlayGames()
	{
		World.LaunchHome(() => PlayerPrefs.SetInt("very_first_time", 0));
		World.Click("RATE");
		World.Click("MORE_GAMES");
		World.Click("ACHIEVEMENTS");
		World.Click("LEADERBOARDS");
		Assert.True(World.Logged("OpenURL https://play.google.com/store/apps/details?id=com.example.chain"));
		Assert.Equal(1, PlayerPrefs.GetInt("rated_1.0"));
		Assert.True(World.Logged("OpenURL http://games.example/more/?platform=android&game=chain"));
		Assert.True(World.Logged("Play Games achievements"));
		Assert.False(World.Logged("Play Games leaderboard"));
		World.Click("LEADERBOARDS");
		Assert.True(World.Logged("Play Games leaderboard LEADERBOARD_ID"));
		World.PlayToResult(3);
		World.Click("SHARE_SCORE_FB");
		// The caption is URL-encoded, with spaces as +. SHARE and SHARE_SCORE_TW each start one
		// share activity carrying the score text and the screenshot.
		Assert.True(World.Logged("caption=I+just+scored+3+in+Chain"));
		World.Click("SHARE");
		World.Click("SHARE_SCORE_TW");
		Assert.Equal(2, Debug.lines.FindAll(l => l.StartsWith("startActivity") && l.Contains("I got 3 points") && l.Contains("Screenshot.png")).Count);
		Assert.True(File.Exists(Path.Combine(World.data, "Screenshot.png")));
	}

	[Fact]
	public void TheQuitDialogQuitsOnYesAndPlaysOnOnNo()
	{
		World.LaunchHome();
		World.Tap(KeyCode.Escape);
		Assert.True(World.Logged("Alert \"Quit game?\""));
		// No closes the dialog without quitting; QUIT_GAME opens it again, and Yes quits.
		EtceteraAndroid.answer("No");
		Assert.False(EngineHost.quitted);
		World.Click("QUIT_GAME");
		EtceteraAndroid.answer("Yes");
		Assert.True(EngineHost.quitted);
	}

	[Fact]
	public void TheBannerShowsMovesTheChainDropsOfflineAndComesBackOnResume()
	{
		World.LaunchHome();
		Assert.True(AdMob.bannerShown && MenuManager.adVisible);
		World.Click("PLAY");
		EngineHost.Run(1);
		Assert.Equal(11, Chain.instance.transform.position.y, 1);
		EngineHost.SetInternet(false);
		EngineHost.Step();
		Assert.False(AdMob.bannerShown || MenuManager.adVisible);
		EngineHost.SetInternet(true);
		EngineHost.Pause();
		EngineHost.Resume();
		// Back online, a pause and resume followed by two frames bring the banner back.
		EngineHost.Step(2);
		Assert.True(AdMob.bannerShown && MenuManager.adVisible);
	}

	[Fact]
	public void RemoveAdsStaysUnpaidUntilAPurchaseOrTheInventoryHoldsIt()
	{
		World.LaunchHome();
		World.Click("REMOVE_ADS");
		Assert.False(MenuManager.adsDisabledReal);
		Assert.True(World.Shows("REMOVE_ADS"));
		// Paid by code among the tests alone: the purchase event raised as the store would.
		Raise("purchaseSucceededEvent", new GooglePurchase { productId = "remove_ads", purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		EngineHost.Step();
		Assert.True(MenuManager.adsDisabledReal);
		Assert.False(World.Shows("REMOVE_ADS") || World.Shows("RESTORE") || AdMob.bannerShown);
		World.Relaunch();
		Assert.True(MenuManager.adsDisabledReal);
		Assert.False(AdMob.bannerShown);

		World.LaunchHome();
		var owned = new List<GooglePurchase> { new GooglePurchase { productId = "remove_ads", purchaseState = GooglePurchase.GooglePurchaseState.Purchased } };
		// The second route to the same flag is an inventory query that reports remove_ads as
		// purchased.
		Raise("queryInventorySucceededEvent", owned, new List<GoogleSkuInfo>());
		EngineHost.Step();
		Assert.True(MenuManager.adsDisabledReal);
		Assert.False(World.Shows("RESTORE"));
	}

	[Fact]
	public void DisableAdsTempHoldsBackInterstitialsForADay()
	{
		World.LaunchHome();
		MenuManager.instance.DisableAdsTemp();
		Assert.True(MenuManager.adsDisabled);
		Assert.False(MenuManager.adsDisabledReal);
		World.PlayToResult();
		// While ads are held back, the round adds nothing to the interstitial count.
		Assert.Equal(0, InterstitialManager.instance.count);
		World.Relaunch();
		Assert.True(MenuManager.adsDisabled);
	}

	static void Raise(string name, params object[] args)
	{
		// GetValue on the private static field yields the delegate behind the event. DynamicInvoke
		// passes args in order, so they must match the event's parameter types.
		var handler = (Delegate)typeof(GoogleIABManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		handler.DynamicInvoke(args);
	}
}
