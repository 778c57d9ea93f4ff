/*
 * Runs both cross promotions from state written before launch: the promo list or reply seeded into
 * PlayerPrefs, and an image saved as a real PNG in World.data. CrossPromoVeldabex comes up with
 * the scene and is read through its static instance. The older CrossPromo is built by hand, wired
 * to the game's quit button and given a second to act. Each test then checks what the promo shows,
 * what it hides meanwhile and what clicks and closes do.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Both cross promotions, from seeded prefs and cached images, with no network.</summary>
public class CrossPromoTests
{
	/// <summary>
	/// The first line is the frequency in minutes; each further line gives a bundle, an image, a
	/// link and a number. The first bundle is the game's own, which the banner skips.
	/// </summary>
	const string List = "{0}\ncom.example.chain, http://x/a.png, https://a, 1\ncom.example.othergame, http://x/b.png, https://b, 1";

	static void Cache(string file) { File.WriteAllBytes(Path.Combine(World.data, file), new Texture2D(4, 4).EncodeToPNG()); }

	static void Launch(int frequency, string lastShown = null)
	{
		World.LaunchHome(() =>
		{
			PlayerPrefs.SetString("CROSSPROMO", string.Format(List, frequency));
			if(lastShown != null) PlayerPrefs.SetString("last_shown_cp", lastShown);
			Cache("crosspromo.png");
		});
	}

	[Fact]
	public void TheCachedBannerShowsSkippingTheGamesOwnIdAndClickAndCloseWork()
	{
		Launch(0);
		CrossPromoVeldabex cp = CrossPromoVeldabex.instance;
		Assert.True(cp.visible && World.Shows("CLICK_BANNER") && World.Shows("Blocker"));
		Assert.False(World.Shows("QUIT_GAME"));
		Assert.Equal("com.example.othergame", cp.bundle);
		Assert.False(AdMob.bannerShown);
		World.Click("CLICK_BANNER");
		Assert.True(World.Logged("OpenURL https://play.google.com/store/apps/details?id=com.example.othergame"));
		World.Click("CLOSE_BANNER");
		Assert.False(cp.visible || World.Shows("CLICK_BANNER") || World.Shows("Blocker"));
		Assert.True(World.Shows("QUIT_GAME") && AdMob.bannerShown);

		// After an interstitial the next resume does not run it, a later one does.
		CrossPromoVeldabex.blocked = true;
		EngineHost.Resume();
		EngineHost.Run(0.5f);
		Assert.False(cp.visible);
		EngineHost.Resume();
		EngineHost.Run(0.5f);
		Assert.True(cp.visible);
	}

	[Fact]
	public void TheBannerKeepsToItsFrequency()
	{
		// Last shown 30 minutes ago, with a frequency of 60, the banner is not yet due; last shown
		// 61 minutes ago, it is.
		Launch(60, DateTime.Now.AddMinutes(-30).ToString());
		Assert.False(CrossPromoVeldabex.instance.visible || World.Shows("CLICK_BANNER"));
		Assert.True(World.Shows("QUIT_GAME"));
		Launch(60, DateTime.Now.AddMinutes(-61).ToString());
		Assert.True(CrossPromoVeldabex.instance.visible);
		// Due, but its image is missing: the quit button comes back.
		World.LaunchHome(() => PlayerPrefs.SetString("CROSSPROMO", string.Format(List, 0)));
		Assert.False(CrossPromoVeldabex.instance.visible || World.Shows("Blocker"));
		Assert.True(World.Shows("QUIT_GAME"));
	}

	static CrossPromo OlderPromo(string reply)
	{
		World.LaunchHome(() =>
		{
			PlayerPrefs.SetString("CROSSPROMO", reply);
			Cache("promo1.png");
		});
		CrossPromo cp = new GameObject("OlderPromo").AddComponent<CrossPromo>();
		cp.blocker = new GameObject("OlderBlocker");
		cp.blocker.SetActive(false);
		cp.banner = new GameObject("OlderBanner").AddComponent<BaseClass>();
		cp.banner.gameObject.AddComponent<SpriteRenderer>();
		cp.banner.gameObject.SetActive(false);
		cp.btnQuit = Game.instance.btnQuit;
		EngineHost.Run(1);
		return cp;
	}

	[Fact]
	public void TheOlderPromoShowsACachedOkReplyAndAFailedFetchLeavesTheCache()
	{
		CrossPromo cp = OlderPromo("OK\nhttps://promo.example/game\npromo1");
		Assert.True(cp.visible && World.Shows("OlderBanner") && World.Shows("OlderBlocker"));
		Assert.False(World.Shows("QUIT_GAME"));
		Assert.NotNull(cp.banner.sc.sprite);
		Assert.Equal("OK\nhttps://promo.example/game\npromo1", PlayerPrefs.GetString("CROSSPROMO"));
		cp.Click();
		Assert.True(World.Logged("OpenURL https://promo.example/game"));
		Assert.False(cp.visible);
		Assert.True(World.Shows("QUIT_GAME"));
	}

	[Fact]
	public void TheOlderPromoRefusesAnIdThatWouldLeaveTheDataFolder()
	{
		// The id ../promo1 would name the cached image by a path outside the data folder, so
		// nothing shows. Close hides the promo and brings back the quit button.
		CrossPromo cp = OlderPromo("OK\nhttps://promo.example/game\n../promo1");
		Assert.False(cp.visible || World.Shows("OlderBanner"));
		cp.Close();
		Assert.False(World.Shows("OlderPromo"));
		Assert.True(World.Shows("QUIT_GAME"));
		// No promo2 image was cached, so the promo stays hidden.
		cp = OlderPromo("OK\nhttps://promo.example/game\npromo2");
		Assert.False(cp.visible || World.Shows("OlderBlocker"));
		Assert.True(World.Shows("QUIT_GAME"));
	}
}
