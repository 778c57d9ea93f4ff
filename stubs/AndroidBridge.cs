// Stand-in for Unity's Android bridge: AndroidJavaClass and AndroidJavaObject find the C# class in stubs/ whose
// full name is the Java class name and call its members by name, unwrapping and wrapping bridge objects.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly Type type;
		internal readonly object target;

		internal AndroidJavaObject(Type type, object target) { this.type = type; this.target = target; }

		public AndroidJavaObject(string className, params object[] args) : this(Find(className), null)
		{
			target = Activator.CreateInstance(type, Unwrap(args));
		}

		/// <summary>
		/// The Java class name is looked up as a C# type in this assembly. An unknown name throws a
		/// plain Exception whose message names ClassNotFoundException, where Unity throws
		/// AndroidJavaException.
		/// </summary>
		internal static Type Find(string className)
		{
			Type t = typeof(AndroidJavaObject).Assembly.GetType(className);
			if(t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		static object[] Unwrap(object[] args)
		{
			return (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
		}

		static object Wrap<T>(object result)
		{
			if(typeof(T) == typeof(AndroidJavaObject) || typeof(T) == typeof(AndroidJavaClass))
				return result == null ? null : new AndroidJavaObject(result.GetType(), result);
			return result;
		}

		object Invoke(string name, object[] args, BindingFlags scope)
		{
			object[] a = Unwrap(args);
			foreach(MethodInfo m in type.GetMethods(BindingFlags.Public | scope))
			{
				ParameterInfo[] p = m.GetParameters();
				// The first public method with that name and count of parameters that accepts the
				// arguments is called, and a null argument matches any parameter. No JNI signature
				// is built from the arguments, as Unity does.
				if(m.Name == name && p.Length == a.Length && p.Select((q, i) => a[i] == null || q.ParameterType.IsInstanceOfType(a[i])).All(ok => ok))
					return m.Invoke(scope == BindingFlags.Static ? null : target, a);
			}
			throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + name);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args, BindingFlags.Instance); }
		public T Call<T>(string methodName, params object[] args) { return (T)Wrap<T>(Invoke(methodName, args, BindingFlags.Instance)); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Wrap<T>(Invoke(methodName, args, BindingFlags.Static)); }

		public T GetStatic<T>(string fieldName)
		{
			MemberInfo m = type.GetMember(fieldName, BindingFlags.Public | BindingFlags.Static).First();
			return (T)Wrap<T>(m is FieldInfo f ? f.GetValue(null) : ((PropertyInfo)m).GetValue(null));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(Find(className), null) { }
	}
}

namespace android.content
{
	/// <summary>Stand-in for android.content.Intent: what the share actions put in it.</summary>
	public class Intent
	{
		public static readonly string ACTION_SEND = "android.intent.action.SEND";
		public static readonly string EXTRA_TEXT = "android.intent.extra.TEXT";
		public static readonly string EXTRA_STREAM = "android.intent.extra.STREAM";
		public string action, package, type;
		public readonly System.Collections.Generic.Dictionary<string, object> extras = new System.Collections.Generic.Dictionary<string, object>();
		public Intent setAction(string a) { action = a; return this; }
		public Intent setPackage(string p) { package = p; return this; }
		public Intent setType(string t) { type = t; return this; }
		public Intent putExtra(string name, object value) { extras[name] = value; return this; }
		public override string ToString()
		{
			return "Intent " + action + " package " + package + " type " + type + string.Concat(extras.Select(e => " " + e.Key + "=" + e.Value));
		}
	}
}

namespace android.net
{
	/// <summary>Stand-in for android.net.Uri.</summary>
	public class Uri
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri parse(string s) { return new Uri(s); }
		public override string ToString() { return text; }
	}
}

namespace android.app
{
	/// <summary>Stand-in for the game's Android activity: logs the intents it is asked to start.</summary>
	public class Activity
	{
		public void startActivity(android.content.Intent intent) { UnityEngine.Debug.Log("startActivity " + intent); }
	}
}

namespace com.unity3d.player
{
	/// <summary>Stand-in for Unity's Android player class.</summary>
	public class UnityPlayer
	{
		public static readonly android.app.Activity currentActivity = new android.app.Activity();

		/// <summary>Delivers to the named object on the next frame, as Android's callbacks do.</summary>
		public static void UnitySendMessage(string gameObject, string methodName, string message)
		{
			UnityEngine.Engine.Later(() =>
			{
				UnityEngine.GameObject go = UnityEngine.GameObject.Find(gameObject);
				if(go) go.SendMessage(methodName, message, UnityEngine.SendMessageOptions.DontRequireReceiver);
			});
		}
	}
}
