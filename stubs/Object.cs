// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only the members that the game's and the plug-in's scripts call, run in Unity's order by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Mimics Unity's object model in memory: destroyed objects compare equal to null, clones are
	/// built by reflection, and Engine runs the messages; the members below that act otherwise than
	/// in Unity are noted where they do.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;
		private string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, where Unity also appends the type in brackets, as in "Player
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object o) { if(o) Engine.toDestroy.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if(go) go.kept = true;
		}

		/// <summary>Clones a GameObject with its children at the root, copying public and [SerializeField] fields
		/// as Unity does; references inside the copied hierarchy point at the copies.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach(var pair in map)
				if(pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			Engine.ActivateTree(copy);
			return (Object)map[original];
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false);
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = parent == null ? src.transform.position : src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			foreach(Component c in src.components)
				if(!(c is Transform)) map[c] = go.AddComponentRaw(c.GetType());
			foreach(Transform child in src.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Namespace == "UnityEngine";
			for(Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(f.Name == "gameObject" || !(engineType || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					object v = f.GetValue(from);
					// A copied field that holds a list or an array shares the original's instance
					// unless that instance is in the cloned hierarchy, whereas Unity serialises
					// such fields and gives the clone its own copy.
					f.SetValue(to, v != null && map.TryGetValue(v, out object mapped) ? mapped : v);
				}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool wake)
		{
			this.name = name;
			transform = (Transform)AddComponentRaw(typeof(Transform));
			Engine.objects.Add(this);
			if(wake) Engine.ActivateTree(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if(destroyed || value == activeSelf) return;
			if(value)
			{
				activeSelf = true;
				Engine.ActivateTree(this);
			}
			else
			{
				Engine.DeactivateTree(this);
				activeSelf = false;
			}
		}

		internal Component AddComponentRaw(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		internal Component AddComponent(Type t)
		{
			Component c = AddComponentRaw(t);
			if(activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() where T : class
		{
			foreach(Component c in components)
				if(c is T t && !c.destroyed) return t;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive) where T : class
		{
			if(!includeInactive && !activeInHierarchy) return;
			foreach(Component c in components)
				if(c is T t && !c.destroyed) list.Add(t);
			foreach(Transform child in transform.children)
				child.gameObject.Collect(list, includeInactive);
		}

		/// <summary>Finds an active object by name.</summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Engine.objects)
				if(go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>Calls the method of that name, private ones too, on every behaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour && !c.destroyed && Engine.Send(c, methodName, value)) found = true;
			if(!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if(value == _enabled) return;
				_enabled = value;
				if(gameObject.activeInHierarchy && this is MonoBehaviour)
				{
					if(value) Engine.Enable(this);
					else Engine.Send(this, "OnDisable");
				}
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			Engine.Advance(co);
			if(!co.done) Engine.routines.Add(co);
			return co;
		}
	}

	/// <summary>Position and scale in a hierarchy; nothing in the scripts rotates.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform _parent;
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			// Keeps only the world position: localScale stays as it was, whereas Unity also
			// adjusts it so that the world scale is kept.
			set
			{
				Vector3 world = position;
				bool was = gameObject.activeInHierarchy;
				if(was && value != null && !value.gameObject.activeInHierarchy) Engine.DeactivateTree(gameObject);
				SetParentRaw(value);
				position = world;
				if(!was && gameObject.activeInHierarchy) Engine.ActivateTree(gameObject);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if(_parent != null) _parent.children.Remove(this);
			_parent = value;
			if(value != null) value.children.Add(this);
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + Vector3.Scale(localScale, p);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = (_parent == null ? p : _parent.InverseTransformPoint(p)) - localPosition;
			return new Vector3(Div(d.x, localScale.x), Div(d.y, localScale.y), Div(d.z, localScale.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
	}
}
