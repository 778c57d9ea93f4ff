using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>Starts each test from a fresh engine, fresh statics and an empty data folder.</summary>
public static class World
{
	public static string data;

	public static void Reset()
	{
		// The game keeps much in statics: each goes back to its default, then the few with other first values.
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
		data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.SetDataFolder(data);
	}
}
