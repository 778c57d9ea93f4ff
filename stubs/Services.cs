// Stand-in for the Unity engine's static services: Time, Input, Screen, Application, SystemInfo, Debug,
// PlayerPrefs (kept in a file in persistentDataPath) and Gizmos, with what the host sets through EngineHost.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Mimics Unity's static services with a fixed frame length, the mouse standing in for touch,
	/// and a log and preferences kept in memory and in a JSON file; the ways these differ from
	/// Unity are noted below.
	/// </summary>
	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum KeyCode { Escape, LeftArrow, RightArrow }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		internal const float step = 1 / 60f;
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Each frame lasts exactly 1/60 s times timeScale, whereas in Unity deltaTime follows the
		/// real time of each frame.
		/// </summary>
		internal static void Advance() { deltaTime = step * timeScale; time += deltaTime; }
		internal static void Reset() { timeScale = 1; deltaTime = 0; time = 0; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		internal static bool mouseHeld, mouseBefore, mousePresent;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// A held mouse counts as one touch, unlike Unity, where the mouse adds no touches.
		/// </summary>
		public static int touchCount { get { return mouseHeld ? 1 : 0; } }
		public static bool GetKeyDown(KeyCode k) { return held.Contains(k) && !before.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !held.Contains(k) && before.Contains(k); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseBefore; }
		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(held);
			mouseBefore = mouseHeld;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 960;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Application.platform == RuntimePlatform.IPhonePlayer ? "iPhone OS 8.1" : "Android OS 5.0"; } }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
		public static bool isEditor { get; internal set; }
		/// <summary>
		/// Always true here, whereas in Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		private static string _data;
		public static string persistentDataPath
		{
			get { return _data; }
			internal set { _data = Path.GetFullPath(value); Directory.CreateDirectory(_data); PlayerPrefs.Load(); }
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.Quit(); }

		/// <summary>A renderer is not rebuilt: writes a blank PNG of the screen's size into persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int s = Math.Max(1, superSize);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width * s, Screen.height * s).EncodeToPNG());
			Debug.Log("CaptureScreenshot " + filename);
		}
	}

	public static class Debug
	{
		/// <summary>Every line logged (the console of a device), for the host to print.</summary>
		public static readonly List<string> lines = new List<string>();
		static void Write(string s) { lines.Add(s); }
		public static void Log(object message) { Write(message?.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception e) { Write("Exception: " + e); }
	}

	public static class PlayerPrefs
	{
		// Each value is kept as its type's letter (i, f or s) followed by its text.
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}

		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void SetInt(string key, int value) { values[key] = "i" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { values[key] = "s" + value; }
		static string Get(string key, char type) { return values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null; }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
	}

	/// <summary>Editor drawing: nothing is drawn here.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
