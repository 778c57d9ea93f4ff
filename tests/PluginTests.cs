/*
 * Tests drive the InMobi ad agent through EngineHost, with Start building two scenes whose agents
 * auto-load a banner in scene 0. On Android, each native helper call is checked as an "InMobi
 * native ..." line in Debug.lines; on iOS, the native functions write to the process's standard
 * output instead. Every test calls Start first, which resets the engine and the statics the tests
 * share, so no state carries over between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

/// <summary>The InMobi plug-in: the agent, the Android bridge through its native helper, the iOS bridge.</summary>
public class PluginTests
{
	/// <summary>Records what the agent tells its companion.</summary>
	public class Companion : MonoBehaviour
	{
		/// <summary>
		/// Static, so it survives scene loads; Start gives it a new list so each test sees only its
		/// own messages.
		/// </summary>
		public static List<string> heard = new List<string>();
		void OnSAReceiveAd(string[] a) { heard.Add("ReceiveAd " + string.Join(",", a)); }
		void OnSAAdShown(string[] a) { heard.Add("AdShown " + string.Join(",", a)); }
		void OnSAFailedToReceiveAdInterstitial(string[] a) { heard.Add("Failed " + string.Join(",", a)); }
		void OnSAPresentScreen(string[] a) { heard.Add("Present"); }
		void OnSADismissScreen(string[] a) { heard.Add("Dismiss"); }
	}

	/// <summary>
	/// The agent that is kept, found by the name "InmobiAdAgent" even though each scene creates it
	/// as "Agent".
	/// </summary>
	static GameObject agent;

	/// <summary>Scenes "A" (index 0) and "B" (index 1), each with an agent that loads a banner in scene 0.</summary>
	static void Start(string appId = "  ID  ", RuntimePlatform platform = RuntimePlatform.Android, bool companion = false)
	{
		World.Reset();
		EngineHost.SetPlatform(platform);
		Companion.heard = new List<string>();
		foreach(string scene in new[] { "A", "B" })
			EngineHost.RegisterScene(scene, () =>
			{
				if(companion) new GameObject("SmartAdAgent").AddComponent<Companion>();
				InmobiAdAgent a = new GameObject("Agent").AddComponent<InmobiAdAgent>();
				// The padded "  ID  " reaches native as "ID", and an all-blank id makes no init
				// call, as the tests below show.
				a.appIdAndroid = appId;
				a.appIdIOS = appId;
				a.autoLoadBannerAd = true;
				a.autoLoadBannerAdInScenes = new[] { 0 };
			});
		EngineHost.LoadFirstScene("A");
		EngineHost.Step(2);
		agent = GameObject.Find("InmobiAdAgent");
	}

	/// <summary>
	/// Only exact matches count, so a call with other arguments is never counted.
	/// </summary>
	static int Count(string call) { return Debug.lines.FindAll(l => l == "InMobi native " + call).Count; }

	[Fact]
	public void OneAgentIsKeptAndBannersFollowTheListedScenes()
	{
		Start();
		Assert.Equal(1, Count("a(ID, True)"));
		Assert.Equal(1, Count("d(1, 0, False)"));
		// Scene B keeps the first agent and its own new agent is gone; B is not listed for
		// banners, so h() is logged and no new d( call is made.
		Application.LoadLevel("B");
		EngineHost.Step(2);
		Assert.Same(agent, GameObject.Find("InmobiAdAgent"));
		Assert.Null(GameObject.Find("Agent"));
		Assert.True(Count("h()") > 0);
		Assert.Equal(1, Count("d(1, 0, False)"));
		Application.LoadLevel("A");
		EngineHost.Step(2);
		// Returning to scene 0 loads the banner again, while init still happens only once.
		Assert.True(Count("d(1, 0, False)") > 1);
		Assert.Equal(1, Count("a(ID, True)"));
	}

	[Fact]
	public void ThePrivateApiParsesItsTextArguments()
	{
		Start();
		// "TRUE" parses without regard to case and arrives as True.
		agent.SendMessage("LoadBannerAd", new[] { "2", "8", "TRUE" });
		agent.SendMessage("LoadBannerAd", new[] { "3", "1" });
		agent.SendMessage("LoadInterstitialAd", new[] { "false" });
		agent.SendMessage("ShowInterstitialAd");
		agent.SendMessage("HideBannerAd");
		Assert.Equal(1, Count("d(2, 8, True)"));
		Assert.Equal(1, Count("j(False)"));
		Assert.Equal(1, Count("k()"));
		Assert.Equal(1, Count("f()"));
		// The two-argument LoadBannerAd makes no native call and throws nothing, so only the
		// auto-load and the 2, 8 call appear.
		Assert.Equal(2, Debug.lines.FindAll(l => l.StartsWith("InMobi native d(")).Count);
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Exception"));
		// A non-numeric argument throws, and the exception shows up only as a logged line.
		agent.SendMessage("LoadBannerAd", new[] { "x", "1", "true" });
		Assert.Contains(Debug.lines, l => l.StartsWith("Exception: System.FormatException"));
	}

	[Fact]
	public void NativeCallbacksReachTheEventsAndTheCompanion()
	{
		// With a blank id there is no init, so the interstitial load fails with "not initialised";
		// both the static event and the companion get it, with "InmobiAdAgent" as the companion's
		// first argument.
		Start("   ", RuntimePlatform.Android, true);
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("InMobi native a("));
		string failed = null;
		int received = 0;
		InmobiAdAgent.OnFailedToReceiveAdInterstitial += e => failed = e;
		InmobiAdAgent.OnReceiveAd += () => received++;
		InmobiAdAndroid.Instance().LoadInterstitialAd(true);
		EngineHost.Step();
		Assert.Equal("not initialised", failed);
		Assert.Contains("Failed InmobiAdAgent,not initialised", Companion.heard);
		// After a late Init, a banner load raises OnReceiveAd once, and the companion hears both
		// receive and shown.
		InmobiAdAndroid.Instance().Init("LATER", false);
		InmobiAdAndroid.Instance().LoadBannerAd(1, 0, false);
		EngineHost.Step();
		Assert.Equal(1, received);
		Assert.Contains("ReceiveAd InmobiAdAgent", Companion.heard);
		Assert.Contains("AdShown InmobiAdAgent", Companion.heard);
	}

	[Fact]
	public void APresentedScreenHoldsTheTimeScaleAndDismissalRestoresTheGamesOwn()
	{
		Start("ID", RuntimePlatform.Android, true);
		// A scale other than 1 shows that dismissal restores the game's own value.
		Time.timeScale = 0.5f;
		agent.SendMessage("OnScreenPresented");
		Assert.Equal(0, Time.timeScale);
		agent.SendMessage("OnScreenDismissed");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(new List<string> { "Present", "Dismiss" }, Companion.heard.GetRange(Companion.heard.Count - 2, 2));
	}

	[Fact]
	public void TheRefreshIntervalReachesNativeWithItsValue()
	{
		Start();
		InmobiAdAndroid.Instance().SetBannerAdRefreshInterval(30);
		Assert.Equal(1, Count("m(30)"));
	}

	/// <summary>
	/// These redirect file descriptor 1 so the iOS native output lands in a file.
	/// </summary>
	[DllImport("libc")] static extern int dup(int fd);
	[DllImport("libc")] static extern int dup2(int fd, int to);
	[DllImport("libc")] static extern int close(int fd);

	[Fact]
	public void OnIOSTheCallsReachTheNativeFunctions()
	{
		// The native functions print to the process's standard output: it points at a file for their span.
		string file = Path.GetTempFileName();
		// A copy of standard output, which the finally block restores and closes even if Start
		// throws.
		int saved = dup(1);
		using(var output = new FileStream(file, FileMode.Truncate))
		{
			dup2((int)output.SafeFileHandle.DangerousGetHandle(), 1);
			try
			{
				Start("ID", RuntimePlatform.IPhonePlayer);
				agent.SendMessage("LoadInterstitialAd", new[] { "true" });
				agent.SendMessage("ShowBannerAd");
				EngineHost.Quit();
			}
			finally { dup2(saved, 1); close(saved); }
		}
		// Init and the auto banner come from Start, then the two sent messages; booleans appear as
		// 1 and 0.
		Assert.Equal(new[] { "Init(ID, 1)", "LoadBannerAd(1, 0, 0)", "LoadInterstitialAd(1)", "ShowBannerAd()" },
			Array.ConvertAll(File.ReadAllLines(file), l => l.Replace("InMobi iOS ", "")));
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Exception"));
		// On iOS nothing goes through the Android helper.
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("InMobi native"));
	}
}
