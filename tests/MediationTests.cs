/*
 * Checks how InterstitialManager picks an interstitial network and how each connector behaves on
 * the engine. A config text holds the rate on its first line, the main networks on the second and
 * the backups on the third; GetNetworks parses it into rate, networks and backups. Tests swap Fake
 * connectors into the manager's connectors map by name to control which network can show. They
 * then read the show counts and the manager's count to see when Show acts.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using Xunit;

/// <summary>Interstitial mediation over the five networks, and each connector over its stand-in.</summary>
public class MediationTests
{
	/// <summary>
	/// A connector whose readiness the test sets and whose shows it counts.
	/// </summary>
	class Fake : IConnector
	{
		public bool canShow;
		public int shown;
		public void Initialize() { }
		public bool CanShow { get { return canShow; } }
		public void Show() { shown++; }
	}

	static InterstitialManager Manager()
	{
		World.Reset();
		return new GameObject("IM").AddComponent<InterstitialManager>();
	}

	[Fact]
	public void GetNetworksReadsNamesAndKeepsTheListsOnABadConfig()
	{
		InterstitialManager im = Manager();
		// Names match regardless of case and are mapped, so Unity becomes unityads; unknown names
		// are dropped. The raw text is stored under ad_networks_mediation.
		im.GetNetworks("3\r\nUnity,foo,InMobi\r\nadmob,bar");
		Assert.Equal(3, im.rate);
		Assert.Equal(new List<string> { "unityads", "inmobi" }, im.networks);
		Assert.Equal(new List<string> { "admob" }, im.backups);
		Assert.Equal("3\r\nUnity,foo,InMobi\r\nadmob,bar", PlayerPrefs.GetString("ad_networks_mediation"));
		// Each bad config is refused and leaves the rate and lists as they were.
		foreach(string bad in new[] { "4\nadmob\nfoo", "x\nadmob\nadmob", "4\nadmob" })
		{
			im.GetNetworks(bad);
			Assert.Equal(3, im.rate);
			Assert.Equal(new List<string> { "unityads", "inmobi" }, im.networks);
		}
		// With no known main network, the known backups become the networks.
		im.GetNetworks("2\nfoo\nchartboost,applovin");
		Assert.Equal(new List<string> { "chartboost", "applovin" }, im.networks);
	}

	[Fact]
	public void TheConfigComesFromTheDefaultThenTheCache()
	{
		World.LaunchHome();
		EngineHost.Run(0.5f);
		Assert.Equal(5, InterstitialManager.instance.rate);
		Assert.Equal(new List<string> { "inmobi" }, InterstitialManager.instance.networks);
		World.LaunchHome(() => PlayerPrefs.SetString("ad_networks_mediation", "2\nadmob\nchartboost"));
		EngineHost.Run(0.5f);
		Assert.Equal(2, InterstitialManager.instance.rate);
		Assert.Equal(new List<string> { "admob" }, InterstitialManager.instance.networks);
		Assert.Equal(new List<string> { "chartboost" }, InterstitialManager.instance.backups);
	}

	[Fact]
	public void ShowActsOnEveryRatethCallAndFallsBackToUntriedBackups()
	{
		World.LaunchHome();
		EngineHost.Run(0.5f);
		InterstitialManager im = InterstitialManager.instance;
		Fake main = new Fake(), backup = new Fake { canShow = true };
		im.connectors = new Dictionary<string, IConnector> { { "main", main }, { "backup", backup } };
		im.GetNetworks("3\nmain\nmain,backup");
		// At rate 3, only the third Show acts. The main network cannot show and is already tried,
		// so backup shows once, which also blocks the cross promotion.
		Assert.False(im.Show());
		Assert.False(im.Show());
		Assert.True(im.Show());
		Assert.Equal(0, main.shown);
		Assert.Equal(1, backup.shown);
		Assert.True(CrossPromoVeldabex.blocked);
		backup.canShow = false;
		// Count 2 makes the next call act. With no network able to show, Show returns false and
		// count goes back to 0.
		im.count = 2;
		Assert.False(im.Show());
		Assert.Equal(0, im.count);
		main.canShow = true;
		Assert.True(im.ChooseNetwork(false));
		Assert.Equal(1, main.shown);
	}

	[Fact]
	public void TheInMobiConnectorLoadsShowsReloadsAndRetriesAfterAFailure()
	{
		World.LaunchHome();
		EngineHost.Run(0.5f);
		IConnector inmobi = InterstitialManager.instance.connectors["inmobi"];
		Assert.True(inmobi.CanShow);
		inmobi.Show();
		Assert.False(inmobi.CanShow);
		EngineHost.Step(3);
		Assert.True(inmobi.CanShow);
		// A failure makes the connector request another load at once, adding one native load line,
		// and it is ready again a frame later.
		GameObject.Find("InmobiAdAgent").SendMessage("OnInterstitialAdFailedToReceive", "no fill");
		int loads = Debug.lines.FindAll(l => l == "InMobi native j(True)").Count;
		Assert.False(inmobi.CanShow);
		Assert.Equal(loads + 1, Debug.lines.FindAll(l => l == "InMobi native j(True)").Count);
		EngineHost.Step();
		Assert.True(inmobi.CanShow);
	}

	[Fact]
	public void TheOtherConnectorsOverTheirStandIns()
	{
		World.LaunchHome();
		EngineHost.Run(0.5f);
		Dictionary<string, IConnector> c = InterstitialManager.instance.connectors;

		EngineHost.SetInternet(false);
		var admob = new AdmobConnector();
		admob.Initialize();
		EngineHost.Step();
		EngineHost.SetInternet(true);
		Assert.False(admob.CanShow);
		EngineHost.Step();
		Assert.True(admob.CanShow);
		admob.Show();
		Assert.False(admob.CanShow);
		EngineHost.Step();
		Assert.True(admob.CanShow);

		Assert.True(c["applovin"].CanShow);
		c["applovin"].Show();
		// Applovin's show freezes time and silences the music for a frame; after that, time is
		// back to 1 and the music to 0.4.
		EngineHost.Step();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, MusicManager.instance.audio.volume);
		EngineHost.Step();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.4f, MusicManager.instance.audio.volume);

		Assert.True(c["chartboost"].CanShow);
		Game.instance.running = true;
		c["chartboost"].Show();
		Assert.True(World.Logged("Chartboost interstitial held back"));
		Game.instance.running = false;
		c["chartboost"].Show();
		Assert.True(World.Logged("Chartboost interstitial shown"));
		Assert.False(Chartboost.hasInterstitial(CBLocation.Default));

		Assert.True(c["unityads"].CanShow);
		c["unityads"].Show();
		Assert.True(World.Logged("Unity Ads shown in defaultVideoAndPictureZone"));
	}
}
