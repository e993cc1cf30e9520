/*
 * Schedules JPush local notifications when the app pauses or quits, and clears them all when it
 * starts or resumes. Three notifications use RM_Config.pushs entries 0 to 2: energy full, a
 * comeback after a configured delay, and 20:00 on the next day. Each delay goes through
 * clampPushTime so that it fires within the allowed hours. The expected fire time of the energy
 * notification is kept in PlayerPrefs as ticks, so it is not scheduled again later on a day when
 * it has already gone off.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(JPush.JPushBinding))]
public class JPushService : MonoBehaviour {

	private bool B_MESSAGE;
	private static string str_message = string.Empty;
	private string str_unity = string.Empty;

    private const string PrefsEnergyKey = "energyfull";
    public int startPushHour = 8;
    public int endPushHour = 22;

    /// <summary>
    /// Moves a delay that would fire outside the startPushHour to endPushHour window to
    /// the next startPushHour. For example, at 21:00 a 3 h delay lands at 00:00, so
    /// it is changed to 08:00 that same morning.
    /// </summary>
    public long clampPushTime(long notifyMSeconds)
    {
        DateTime pushTime = DateTime.Now.AddMilliseconds(notifyMSeconds);
        if ((pushTime.Hour < startPushHour) || (pushTime.Hour >= endPushHour))
        {
            DateTime pushDate = new DateTime(pushTime.Year, pushTime.Month, pushTime.Day, startPushHour, 0, 0);
            // Past the end hour, the next start hour falls on the following day; before the start
            // hour it falls on the same day, as in the summary's example.
            if (pushTime.Hour >= endPushHour) pushDate = pushDate.AddDays(1);
            return (long)(pushDate - DateTime.Now).TotalMilliseconds;
        }
        return notifyMSeconds;
    }

    void pushEnergyFullNotification()
    {
        if (RM_Common.UserProperty.energy < RM_GlobalData.MAX_ENERGY && !isEnergyFullHapped())
        {
            // This is the energy still to regain after the current point, times RECOVERY_TIME,
            // plus the time left on the current point, in seconds. For example, with max 100,
            // energy 95, RECOVERY_TIME 300 and energyRecoveryTime 120: (100-96)*300+120 = 1320 s,
            // which is 1,320,000 ms.
            long notifyMSeconds = ((RM_GlobalData.MAX_ENERGY - (RM_Common.UserProperty.energy + 1)) * RM_GlobalData.RECOVERY_TIME + RM_Common.UserProperty.energyRecoveryTime) * 1000;
            if (notifyMSeconds > 0)
            {
                notifyMSeconds = clampPushTime(notifyMSeconds);
                JPush.JPushBinding.SetLocalNotify(RM_Config.pushs[0].Id, RM_Config.pushs[0].title, RM_Config.pushs[0].desc, notifyMSeconds);

                DateTime pushTime = DateTime.Now.AddMilliseconds(notifyMSeconds);
                PlayerPrefs.SetString(PrefsEnergyKey, pushTime.Ticks.ToString());
            }
        }
    }

    bool isEnergyFullHapped()
    {
        if (PlayerPrefs.HasKey(PrefsEnergyKey))
        {
            string pushedTimeStr = PlayerPrefs.GetString(PrefsEnergyKey);
            DateTime pushedTime = new DateTime(long.Parse(pushedTimeStr));
            if (pushedTime.DayOfYear == DateTime.Now.DayOfYear)
            {
                // Returns true only when the stored time falls on today's day of year and has
                // already passed, meaning the energy push has fired today.
                return pushedTime.Ticks < DateTime.Now.Ticks;
            }
        }
        return false;
    }

    void clearEnergyFull()
    {
        // The key survives a resume only after its notification has fired today, which makes
        // pushEnergyFullNotification skip a second one.
        if (!isEnergyFullHapped())
        {
            PlayerPrefs.DeleteKey(PrefsEnergyKey);
        }
    }

    void pushComebackNotification()
    {
        // A non-positive configured delay schedules nothing and only logs a warning.
        if (RM_Config.pushs[1].time <= 0)
        {
            Debug.LogWarning("RM_Config.pushs[1] push notification got time: " + RM_Config.pushs[1].time);
            return;
        }
        long notifyMSeconds = clampPushTime(RM_Config.pushs[1].time * 1000);
        JPush.JPushBinding.SetLocalNotify(RM_Config.pushs[1].Id, RM_Config.pushs[1].title, RM_Config.pushs[1].desc, notifyMSeconds);
    }

    void push2ndDayComebackNotification()
    {
        DateTime now = DateTime.Now;
        DateTime pushDate = new DateTime(now.Year, now.Month, now.Day, 20, 0, 0);
        pushDate = pushDate.AddDays(1);
        long notifyMSeconds = clampPushTime((long)(pushDate - now).TotalMilliseconds);
        JPush.JPushBinding.SetLocalNotify(RM_Config.pushs[2].Id, RM_Config.pushs[2].title, RM_Config.pushs[2].desc, notifyMSeconds);
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            //player leave the game
            pushEnergyFullNotification();
            pushComebackNotification();
            push2ndDayComebackNotification();
        }
        else
        {
            //player enter the game
            JPush.JPushBinding.ClearAllLocalNotify();
            clearEnergyFull();
        }
    }

	void Start()
	{
        JPush.JPushBinding.setDebug(false);
        JPush.JPushBinding.initJPush(gameObject.name, string.Empty);
        JPush.JPushBinding.ClearAllLocalNotify();
	}

    void OnApplicationQuit()
    {
        // Quitting schedules the same notifications as going to the background.
        OnApplicationPause(true);
        JPush.JPushBinding.isQuit();
    }

	void recvMessage(string str)
	{
		Debug.Log ("recv----message-----" + str);
		B_MESSAGE = true;
		str_message = str;
		str_unity = "有新消息";
	}

	void openNotification(string str)
	{
		Debug.Log ("recv --- openNotification---" + str);
		str_unity = str;
	}

}
