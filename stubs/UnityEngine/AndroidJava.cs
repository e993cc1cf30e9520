// Stand-in for Unity's engine (AndroidJavaClass / AndroidJavaObject): the Android side of the channel
// SDK (sign-in and billing) is not rebuilt. A login answers with a failed login, a payment with an
// unpaid one, a location request with no fix and the exit dialog with "exit" (which 2), through the
// UnitySendMessage route the code sets with setCallbackModule (the callback object's name; its method
// OnSdkCallback). Other calls keep properties or return defaults.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// Not Unity's: the error code a payment answers with. "-1" (cancelled, unpaid) unless a
		/// test's own call sets it.
		/// </summary>
		public static string tradeErrorCode = "-1";

		/// <summary>Not Unity's: each method called on the Android side, in order.</summary>
		public static readonly List<string> calls = new List<string>();

		static readonly Dictionary<string, object> props = new Dictionary<string, object>();
		static string callbackObject = "RM_SdkCallback";

		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
			calls.Add(methodName);
			switch (methodName)
			{
				case "setCallbackModule":
					callbackObject = (string)args[0];
					break;
				case "setPropStr":
				case "setPropInt":
				case "setPropBool":
					props[(string)args[0]] = args[1];
					break;
				case "clearProp":
					props.Remove((string)args[0]);
					break;
				case "clearAllProp":
					props.Clear();
					break;
				case "doLogin":
				case "relogin":
				case "doSwitchAccount":
					Answer("{\"tag\":\"onLogin\",\"errno\":\"-1\",\"error_code\":\"-1\"}");
					break;
				case "doTrade":
					Answer("{\"tag\":\"onTrade\",\"error_code\":\"" + tradeErrorCode + "\"}");
					break;
				case "doGetLocation":
					Answer("{\"tag\":\"onGetLocation\",\"errcode\":\"167\"}");
					break;
				case "doExit":
					Answer("{\"tag\":\"onExit\",\"which\":\"2\"}");
					break;
			}
		}

		public T Call<T>(string methodName, params object[] args)
		{
			calls.Add(methodName);
			if (methodName.StartsWith("getProp") && args.Length > 0 && props.TryGetValue((string)args[0], out object value))
				return (T)Convert.ChangeType(value is bool b ? (b ? 1 : 0) : value, typeof(T));
			if (args.Length > 1 && args[1] is T defaultValue)
				return defaultValue;
			return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
		}

		public T Get<T>(string fieldName)
		{
			return default(T);
		}

		static void Answer(string json)
		{
			string target = callbackObject;
			PlayerLoop.Post(() =>
			{
				GameObject go = GameObject.Find(target);
				if (go != null)
					go.SendMessage("OnSdkCallback", json, SendMessageOptions.DontRequireReceiver);
			});
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(fieldName);
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Call(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Call<T>(methodName, args);
		}
	}
}
