// Stand-in for the Unity engine's player loop: Awake, OnEnable/OnDisable, Start, pointer events on 2D box
// colliders, Update, coroutines, LateUpdate, destroys and level loads, in Unity's order, one frame a Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Action> later = new List<Action>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static bool building;
		static GameObject hover, pressed;
		internal static string pendingLevel;
		internal static int frame;
		internal static bool quitted;

		/// <summary>Runs a native callback on the next frame, as the device's callbacks arrive.</summary>
		internal static void Later(Action a) { later.Add(a); }

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			var key = (type, name, value != null);
			if(methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo none = null, one = null;
			for(Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name != name) continue;
					int n = m.GetParameters().Length;
					if(n == 0 && none == null) none = m;
					if(n == 1 && one == null && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) one = m;
				}
			return methods[key] = one ?? none;
		}

		internal static void Call(Component c, MethodInfo m, object[] args)
		{
			try
			{
				if(m.Invoke(c, args) is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
			}
			catch(TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
			}
		}

		/// <summary>Calls the behaviour's method of that name, if it has one.</summary>
		internal static bool Send(Component c, string name, object value = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name, value);
			if(m != null) Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			return m != null;
		}

		/// <summary>Sends a message to every active, enabled behaviour; started only: Update and the like.</summary>
		internal static void Broadcast(string name, object value = null, bool startedOnly = false)
		{
			foreach(GameObject go in objects.ToArray()) Tell(go, name, value, startedOnly);
		}

		/// <summary>Sends a message to the active, enabled behaviours of one object.</summary>
		static void Tell(GameObject go, string name, object value = null, bool startedOnly = false)
		{
			foreach(Component c in go.components.ToArray())
				if(c is MonoBehaviour b && b.enabled && !b.destroyed && go.activeInHierarchy && (!startedOnly || started.Contains(b)))
					Send(b, name, value);
		}

		internal static void ActivateTree(GameObject go)
		{
			if(building || !go.activeInHierarchy) return;
			foreach(Component c in go.components.ToArray())
				if(go.activeInHierarchy) Wake(c);
			foreach(Transform child in go.transform.children.ToArray())
				if(child.gameObject.activeSelf) ActivateTree(child.gameObject);
		}

		internal static void Wake(Component c)
		{
			if(building || !(c is MonoBehaviour b) || b.destroyed) return;
			if(awoken.Add(b)) Send(b, "Awake");
			if(b.enabled && b.gameObject.activeInHierarchy) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			Send(b, "OnEnable");
			if(!started.Contains(b) && !pendingStart.Contains((MonoBehaviour)b)) pendingStart.Add((MonoBehaviour)b);
		}

		internal static void DeactivateTree(GameObject go)
		{
			if(building || !go.activeInHierarchy) return;
			foreach(Transform child in go.transform.children.ToArray())
				if(child.gameObject.activeSelf) DeactivateTree(child.gameObject);
			foreach(Component c in go.components.ToArray())
				if(c is MonoBehaviour b && awoken.Contains(b))
				{
					if(b.enabled) Send(b, "OnDisable");
					foreach(Coroutine co in routines)
						if(co.owner == b) co.done = true;
				}
		}

		internal static void Advance(Coroutine co)
		{
			co.frame = frame;
			try
			{
				if(!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch(Exception ex)
			{
				Debug.LogException(ex);
				co.done = true;
				return;
			}
			co.wait = co.routine.Current;
			if(co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
		}

		static bool Ready(Coroutine co)
		{
			if(co.wait is WaitForSeconds) return Time.time >= co.until;
			if(co.wait is WWW www) { www.Wait(); return true; }
			if(co.wait is Coroutine inner) return inner.done;
			return true;
		}

		/// <summary>
		/// One Step is one frame with no FixedUpdate or OnGUI, both of which Unity also sends each
		/// frame.
		/// </summary>
		internal static void Step()
		{
			frame++;
			Time.Advance();
			Action[] calls = later.ToArray();
			later.Clear();
			foreach(Action a in calls) a();
			RunStarts();
			Pointer();
			Broadcast("Update", null, true);
			foreach(Coroutine co in routines.ToArray())
			{
				if(!co.done && (!co.owner || !co.owner.gameObject.activeInHierarchy)) co.done = true;
				if(!co.done && co.frame < frame && Ready(co)) Advance(co);
			}
			routines.RemoveAll(co => co.done);
			Broadcast("LateUpdate", null, true);
			EndOfFrame();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			bool ran = true;
			while(ran)
			{
				ran = false;
				foreach(MonoBehaviour b in pendingStart.ToArray())
				{
					if(b.destroyed) pendingStart.Remove(b);
					else if(b.enabled && b.gameObject.activeInHierarchy)
					{
						pendingStart.Remove(b);
						started.Add(b);
						Send(b, "Start");
						ran = true;
					}
				}
			}
		}

		/// <summary>OnMouseOver, OnMouseExit and OnMouseUpAsButton on the enabled box collider under the pointer
		/// that is nearest the camera.</summary>
		static void Pointer()
		{
			// Unity also sends OnMouseEnter, OnMouseDown, OnMouseUp and OnMouseDrag, which no
			// behaviour receives here.
			GameObject hit = null;
			Camera cam = Camera.main;
			if(cam != null && Input.mousePresent)
			{
				Vector3 p = cam.ScreenToWorldPoint(Input.mousePosition);
				foreach(GameObject go in objects)
				{
					BoxCollider2D box = go.GetComponent<BoxCollider2D>();
					if(box == null || !box.enabled || !go.activeInHierarchy) continue;
					Vector3 a = go.transform.TransformPoint(box.center - box.size / 2), b = go.transform.TransformPoint(box.center + box.size / 2);
					if(p.x >= Mathf.Min(a.x, b.x) && p.x <= Mathf.Max(a.x, b.x) && p.y >= Mathf.Min(a.y, b.y) && p.y <= Mathf.Max(a.y, b.y)
						&& (hit == null || go.transform.position.z < hit.transform.position.z))
						hit = go;
				}
			}
			if(hover && hover != hit) Tell(hover, "OnMouseExit");
			if(hit) Tell(hit, "OnMouseOver");
			if(Input.GetMouseButtonDown(0)) pressed = hit;
			if(Input.GetMouseButtonUp(0))
			{
				if(hit && hit == pressed) Tell(hit, "OnMouseUpAsButton");
				pressed = null;
			}
			hover = hit;
		}

		static void EndOfFrame()
		{
			DestroyQueued();
			if(pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		static void DestroyQueued()
		{
			Object[] list = toDestroy.ToArray();
			toDestroy.Clear();
			foreach(Object o in list) DestroyNow(o);
		}

		/// <summary>
		/// No OnDestroy is sent, unlike Unity, which calls it on each destroyed behaviour whose
		/// object had been active.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if(o.destroyed) return;
			if(o is GameObject go)
			{
				DeactivateTree(go);
				foreach(Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach(Component c in go.components) c.destroyed = true;
				go.transform.SetParentRaw(null);
				objects.Remove(go);
			}
			else if(o is Component c)
			{
				if(c is MonoBehaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		/// <summary>Destroys every root that is not kept, builds the named scene through its registered builder,
		/// wakes it and sends OnLevelWasLoaded with its index (not for the first scene, as in Unity); what its Awakes
		/// destroyed is gone before Start.</summary>
		internal static void LoadNow(string name, bool firstScene = false)
		{
			foreach(GameObject go in objects.ToArray())
				if(go.transform.parent == null && !go.kept) DestroyNow(go);
			int first = objects.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			int level = sceneOrder.IndexOf(name);
			foreach(GameObject go in objects.GetRange(first, objects.Count - first))
				if(go.transform.parent == null) ActivateTree(go);
			if(!firstScene) Broadcast("OnLevelWasLoaded", level);
			DestroyQueued();
		}

		internal static void Quit()
		{
			if(quitted) return;
			quitted = true;
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		internal static void Reset()
		{
			foreach(GameObject go in objects.ToArray()) if(go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			routines.Clear();
			later.Clear();
			pendingStart.Clear();
			awoken.Clear();
			started.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			hover = pressed = null;
			pendingLevel = null;
			quitted = false;
		}
	}
}
