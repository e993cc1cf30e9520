// Stand-in for the ShareSDK share plug-in (namespace cn.sharesdk.unity3d: ShareSDK, PlatformType,
// ContentType, ResponseState, ShareResultEvent): not rebuilt. Calls are accepted and nothing is sent;
// the service cannot be reached, so a share answers through the caller's result handler, on the next
// frame, with ResponseState.Fail and an error table holding only "error_msg". The enum values are not
// the SDK's numbers: nothing they would be sent to exists.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum PlatformType
	{
		SinaWeibo,
		WeChatSession,
		WeChatTimeline,
		Any
	}

	public enum ContentType
	{
		Image
	}

	public enum ResponseState
	{
		Success,
		Fail,
		Cancel
	}

	public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public static class ShareSDK
	{
		public static void setCallbackObjectName(string objectName)
		{
		}

		public static void open(string appKey)
		{
		}

		public static void close()
		{
		}

		public static void setPlatformConfig(PlatformType type, Hashtable configInfo)
		{
		}

		public static void showShareView(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
		{
			if (resultHandler == null)
				return;
			var error = new Hashtable();
			error["error_msg"] = "share service not reachable";
			PlayerLoop.Post(() => resultHandler(ResponseState.Fail, type, null, error, true));
		}
	}
}
