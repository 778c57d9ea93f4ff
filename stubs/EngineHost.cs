// The host's controls of the stand-in engine, the only members that Unity itself doesn't have: scenes by name,
// frames, keys and the pointer, pause and quit, the screen, platform and data folder, and what would be drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Registers a scene builder; build indices follow the order of registration.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if(!Engine.sceneOrder.Contains(name)) Engine.sceneOrder.Add(name);
			Engine.scenes[name] = build;
		}

		public static void LoadFirstScene(string name) { Engine.LoadNow(name, true); }

		public static void Step(int frames = 1)
		{
			for(int i = 0; i < frames && !Engine.quitted; i++) Engine.Step();
		}

		/// <summary>Runs as many frames as pass in that many seconds of the device's clock.</summary>
		public static void Run(float seconds) { Step(Math.Max(1, (int)Math.Round(seconds / Time.step))); }

		public static void KeyDown(KeyCode key) { Input.held.Add(key); }
		public static void KeyUp(KeyCode key) { Input.held.Remove(key); }

		public static void MouseDown(Vector2 screenPoint)
		{
			Input.mousePresent = true;
			Input.mousePosition = screenPoint;
			Input.mouseHeld = true;
		}

		public static void MouseUp() { Input.mouseHeld = false; }

		/// <summary>Presses a key for a frame and lets it go the next.</summary>
		public static void Tap(KeyCode key)
		{
			KeyDown(key);
			Step();
			KeyUp(key);
			Step();
		}

		/// <summary>Presses and releases the mouse at a screen point.</summary>
		public static void Click(Vector2 screenPoint)
		{
			MouseDown(screenPoint);
			Step();
			MouseUp();
			Step();
		}

		/// <summary>The screen point over an object's collider, or its position.</summary>
		public static Vector2 ScreenPointOf(GameObject go)
		{
			BoxCollider2D box = go.GetComponent<BoxCollider2D>();
			return Camera.main.WorldToScreenPoint(go.transform.TransformPoint(box != null ? (Vector3)box.center : Vector3.zero));
		}

		public static void Pause() { Engine.Broadcast("OnApplicationPause", true); }
		public static void Resume() { Engine.Broadcast("OnApplicationPause", false); }
		public static void Quit() { Engine.Quit(); }
		public static bool quitted { get { return Engine.quitted; } }

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetPlatform(RuntimePlatform platform, bool isEditor = false) { Application.platform = platform; Application.isEditor = isEditor; }
		public static void SetDataFolder(string path) { Application.persistentDataPath = path; }
		public static void SetInternet(bool reachable)
		{
			Application.internetReachability = reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		}

		/// <summary>What the renderer would draw: each active object with a sprite or a text.</summary>
		public static List<string> Drawn()
		{
			var lines = new List<string>();
			foreach(GameObject go in Engine.objects)
			{
				if(!go.activeInHierarchy) continue;
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				TextMesh tm = go.GetComponent<TextMesh>();
				string where = go.name + " at " + (Vector2)go.transform.position;
				if(sr != null && sr.enabled && sr.sprite != null) lines.Add(where + " sprite " + sr.sprite.name + " " + sr.color);
				if(tm != null && tm.text != "") lines.Add(where + " text \"" + tm.text + "\" " + tm.color);
			}
			return lines;
		}

		/// <summary>Destroys every object and starts the clock, the input and the log anew (for tests).</summary>
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.held.Clear();
			Input.before.Clear();
			Input.mouseHeld = Input.mouseBefore = Input.mousePresent = false;
			Debug.lines.Clear();
		}
	}
}
