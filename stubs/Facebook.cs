// Stand-in for the Facebook SDK: FB (whose Feed logs) and, in namespace Facebook, the loader that hands its
// platform implementation to FB, that implementation's interface, and the factory that makes it.
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class FB
{
	public static Facebook.IFacebook FacebookImpl { get; internal set; }

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Action<object> callback)
	{
		Debug.Log("FB.Feed " + linkName + ": " + linkDescription + " " + link);
	}
}

namespace Facebook
{
	public interface IFacebook { }

	public class IOSFacebook : MonoBehaviour, IFacebook { }

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		void Start()
		{
			FB.FacebookImpl = fb;
			Destroy(this);
		}
	}

	public static class FBComponentFactory
	{
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			GameObject go = GameObject.Find("UnityFacebookSDKPlugin") ?? new GameObject("UnityFacebookSDKPlugin");
			UnityEngine.Object.DontDestroyOnLoad(go);
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}
	}
}
