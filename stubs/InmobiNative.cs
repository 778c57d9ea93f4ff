// Stand-in for the InMobi plug-in's native Android class, reached through the Android bridge by the name that
// InmobiAdAndroid gives it; its one-letter members keep the names the code calls. A plain ad service: after init
// with an app id, loads succeed, before it they fail; it answers "InmobiAdAgent" through UnitySendMessage.
using UnityEngine;
using com.unity3d.player;

namespace com.welsavo.u3d.plugins.inmobi
{
	public class c
	{
		static c instance;
		string appId;
		bool banner, interstitial;

		public static c i() { return instance ?? (instance = new c()); }

		static void Send(string method, string message = "") { UnityPlayer.UnitySendMessage("InmobiAdAgent", method, message); }
		static void Log(string call) { Debug.Log("InMobi native " + call); }

		/// <summary>init</summary>
		public void a(string appId, bool debugMode) { Log("a(" + appId + ", " + debugMode + ")"); this.appId = appId; }
		/// <summary>load banner, at a layout or at a place</summary>
		public void d(int adType, int layout, bool hide) { Log("d(" + adType + ", " + layout + ", " + hide + ")"); LoadBanner(hide); }
		public void d(int adType, int top, int left, bool hide) { Log("d(" + adType + ", " + top + ", " + left + ", " + hide + ")"); LoadBanner(hide); }

		void LoadBanner(bool hide)
		{
			if(appId == null)
			{
				Send("OnAdFailedToReceive", "not initialised");
				return;
			}
			banner = true;
			Send("OnAdReceived");
			if(!hide) Send("OnAdViewShown");
		}

		/// <summary>show, hide, refresh and destroy the banner</summary>
		public void e() { Log("e()"); if(banner) Send("OnAdViewShown"); }
		public void f() { Log("f()"); if(banner) Send("OnAdViewHidden"); }
		public void g() { Log("g()"); if(banner) Send("OnAdReceived"); }
		public void h() { Log("h()"); banner = false; }

		/// <summary>load and show an interstitial</summary>
		public void j(bool hide)
		{
			Log("j(" + hide + ")");
			interstitial = appId != null;
			if(interstitial) Send("OnInterstitialAdReceived");
			else Send("OnInterstitialAdFailedToReceive", "not initialised");
		}

		public void k()
		{
			Log("k()");
			if(!interstitial) return;
			interstitial = false;
			Send("OnInterstitialScreenPresented");
			Engine.Later(() => Send("OnInterstitialScreenDismissed"));
		}

		/// <summary>on destroy, and the banner's refresh interval</summary>
		public void l() { Log("l()"); }
		public void m(int interval) { Log("m(" + interval + ")"); }
	}
}
