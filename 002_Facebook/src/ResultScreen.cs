/*
 * End-of-game screen. On its first Show it records the score, best and per-day best and counts the
 * day's plays. It then either asks for a rating or tries an interstitial ad, and bumps
 * MenuManager.totalPlays. Later Shows on the same object only reactivate it.
 */
using System;
using UnityEngine;

public class ResultScreen : MenuScreen
{
	public static ResultScreen instance;
	public TextMesh textScore;
	public TextMesh textBest;
	public TextBlink blinkScore;
	public TextBlink blinkBest;
	private bool initialized;

	public override void Show()
	{
		instance = this;
		CrossPromoVeldabex.blocked = false;
		base.Show();

		if(initialized)
			return;

		initialized = true;
		textScore.text = Game.instance.score.ToString();
		// best is read before updating, so on a new record the best text shows the previous best
		// while the score blinks.
		int best = EncryptedPlayerPrefs.GetInt("highscore", 0);
		if(Game.instance.score > best)
		{
			EncryptedPlayerPrefs.SetInt("highscore", Game.instance.score);
			PlayerPrefs.Save();
			blinkScore.enabled = true;
		}


		
		NotificationManager.instance.Schedule();

		// The per-day best is keyed by day of year and year.
		if(Game.instance.score > EncryptedPlayerPrefs.GetInt("highscore_" + DateTime.Now.DayOfYear + "_" + DateTime.Now.Year, 0))
		{
			EncryptedPlayerPrefs.SetInt("highscore_" + DateTime.Now.DayOfYear + "_" + DateTime.Now.Year, Game.instance.score);
		}

		// Defaults to the install stamp from MenuManager.Awake. A prompt needs no opt-out, a day
		// since the last prompt, at least three games today and no rating for this version; for
		// example, the third game of a day at least 24 hours after install qualifies.
		DateTime lastRateShown = DateTime.Parse(PlayerPrefs.GetString("last_shown_rate", PlayerPrefs.GetString("install_data")));
		bool showRate = false;
		int played = PlayerPrefs.GetInt("played_" + DateTime.Now.Year + "_" + DateTime.Now.DayOfYear, 0);
		played ++;
		PlayerPrefs.SetInt("played_" + DateTime.Now.Year + "_" + DateTime.Now.DayOfYear, played);

		if(PlayerPrefs.GetInt("no_more_rate", 0) == 0)
		{
			if(DateTime.Now >= lastRateShown.AddDays(1) && played >= 3 && PlayerPrefs.GetInt("rated_" + MenuManager.instance.version, 0) == 0)
			{
				showRate = true;
			}
		}
		
		if(showRate)
		{
			if(Application.isEditor)
				Debug.Log("RATE");
			
			PlayerPrefs.SetString("last_shown_rate", DateTime.Now.ToString());

			EtceteraAndroid.askForReviewNow("Rate Sidechain", "If you enjoy playing " + MenuManager.instance.gameName +
			                                ", please rate it. Thanks for your support!", false);
			// Removing before adding keeps repeated prompts from subscribing the handlers twice.
			EtceteraAndroidManager.askForReviewDontAskAgainEvent -= NoMoreRate;
			EtceteraAndroidManager.askForReviewDontAskAgainEvent += NoMoreRate;
			
			EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= Rated;
			EtceteraAndroidManager.askForReviewWillOpenMarketEvent += Rated;
		}
		else
		{
			// Also skipped during the temporary ad window; when an interstitial shows, the lose
			// sound stops.
			if(!MenuManager.adsDisabled && InterstitialManager.instance.Show())
			{
				
				Game.instance.lose.Stop();
				CrossPromoVeldabex.blocked = true;
			}
		}

		MenuManager.totalPlays ++;

		textBest.text = best.ToString();
	}

	static void NoMoreRate()
	{
		PlayerPrefs.SetInt("no_more_rate", 1);
	}

	static void Rated()
	{
		PlayerPrefs.SetInt("rated_" + MenuManager.instance.version, 1);
	}
}
