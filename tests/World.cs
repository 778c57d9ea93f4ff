using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Starts each test from a fresh engine and fresh statics, and launches the scene "Main" as a device would.</summary>
public static class World
{
	public static string data;

	/// <summary>The game keeps much in statics: each goes back to its default, then the few with other first values.</summary>
	public static void Reset(bool keepData = false)
	{
		foreach(Assembly a in new[] { typeof(Game).Assembly, typeof(GameObject).Assembly })
			foreach(Type t in a.GetTypes())
				if(t != typeof(EncryptedPlayerPrefs) && !t.ContainsGenericParameters)
					foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if(!f.IsInitOnly && !f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		MenuManager.firstTime = true;
		typeof(MenuManager).GetField("_totalPlays", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		EngineHost.Reset();
		EngineHost.SetScreen(640, 960);
		EngineHost.SetPlatform(RuntimePlatform.Android);
		EngineHost.SetInternet(true);
		if(!keepData) data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.SetDataFolder(data);
	}

	/// <summary>Launches "Main" and runs its first second; seed sets prefs or files before the scene loads.</summary>
	public static void Launch(bool keepData = false, Action seed = null)
	{
		Reset(keepData);
		seed?.Invoke();
		EngineHost.RegisterScene("Main", MainScene.Build);
		EngineHost.LoadFirstScene("Main");
		EngineHost.Run(1);
	}

	/// <summary>A later launch: the app quits (prefs saved) and starts again on the same data.</summary>
	public static void Relaunch()
	{
		EngineHost.Quit();
		Launch(true);
	}

	public static void Tap(KeyCode key)
	{
		EngineHost.Tap(key);
		EngineHost.Run(0.2f);
	}

	public static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go, name + " is showing");
		EngineHost.Click(EngineHost.ScreenPointOf(go));
		EngineHost.Run(0.2f);
	}

	public static bool Shows(string name) { return GameObject.Find(name); }

	public static bool Logged(string text) { return Debug.lines.Any(l => l.Contains(text)); }

	/// <summary>Answers the item that waits, rightly or wrongly.</summary>
	public static void Answer(bool right = true)
	{
		bool left = Chain.instance.items[0].solution == -1;
		Tap(left == right ? KeyCode.LeftArrow : KeyCode.RightArrow);
	}

	/// <summary>Home, the tutorial already shown.</summary>
	public static void LaunchHome(Action seed = null)
	{
		Launch(false, () => { PlayerPrefs.SetInt("tutorial_shown", 1); seed?.Invoke(); });
	}

	/// <summary>A round played from Home to its result screen.</summary>
	public static void PlayToResult(int rightAnswers = 0)
	{
		Click("PLAY");
		EngineHost.Run(0.3f);
		for(int i = 0; i < rightAnswers; i++) Answer();
		Answer(false);
	}
}
