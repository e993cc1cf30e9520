// Stand-in for the JPush push-notification plug-in (JPush.JPushBinding): not rebuilt. Every call is
// accepted; no notification is registered, scheduled or sent, and no message arrives.
using UnityEngine;

namespace JPush
{
	public class JPushBinding : MonoBehaviour
	{
		public static void setDebug(bool enable)
		{
		}

		public static void initJPush(string gameObjectName, string param)
		{
		}

		public static void SetLocalNotify(int notificationId, string title, string content, long delayMilliseconds)
		{
		}

		public static void ClearAllLocalNotify()
		{
		}

		public static void isQuit()
		{
		}
	}
}
