using UnityEngine;

/// <summary>
/// Reaches the native plug-in through Unity's Android bridge. InmobiAdAgent hands one to
/// InmobiAdAndroid.SetNativeHelper.
/// </summary>
public class InmobiAdNativeHelper : IInmobiAdNativeHelper
{
	private AndroidJavaObject _native = null;

	public void CreateInstance(string className, string instanceMethod)
	{
		AndroidJavaClass nativeClass = new AndroidJavaClass(className);
		_native = nativeClass.CallStatic<AndroidJavaObject>(instanceMethod);
	}

	public void Call(string methodName, params object[] args)
	{
		_native.Call(methodName, args);
	}

	public void Call(string methodName, string signature, object arg)
	{
		_native.Call(methodName, arg);
	}
}
