using System;
using UnityEngine;

public class TimeCalculator : MonoBehaviour {
	public TimeCalculator() { }

	/// <summary>
	/// Returns midnight of the day before dt. The result's Kind is Unspecified, whatever dt's Kind
	/// was.
	/// </summary>
	public static DateTime getYestodayZeroTime(DateTime dt) {
		return new DateTime(dt.Year, dt.Month, dt.Day).AddDays(-1);
	}
	public static DateTime getTodayZeroTime(DateTime dt) {
		return new DateTime(dt.Year, dt.Month, dt.Day);
	}
	public static DateTime getTomorrowZeroTime(DateTime dt) {
		return new DateTime(dt.Year, dt.Month, dt.Day).AddDays(1);
	}

	public static void getDateDiff(UILabel label, DateTime dt1, DateTime dt2)
	{
		string str = null;
		TimeSpan ts1 = new TimeSpan(dt1.Ticks);
		TimeSpan ts2 = new TimeSpan(dt2.Ticks);
		// Duration makes the order of dt1 and dt2 irrelevant. Whole days are dropped from the
		// label, so a gap of 26 h 5 min shows hours 2 and minutes 5.
		TimeSpan ts3 = ts1.Subtract(ts2).Duration(); 
		
		// 简易格式
		str = ts3.Hours.ToString() + RM_Config.charStrings[7].characterString + ts3.Minutes.ToString() + RM_Config.charStrings[8].characterString;
		
		label.text = RM_Config.charStrings[67].characterString + ":" + str;
	}

	/// <summary>
	/// 125 gives "02:05". Minutes are not capped at 59, so 65535 gives "1092:15".
	/// </summary>
	public static string timeFormat(ushort seconds)
	{
		int min = seconds / 60;
		int sec = seconds % 60;
		
		string strTime;
		
		strTime = min < 10 ? "0" + min : string.Empty + min;
		
		strTime += ":";
		
		strTime += sec < 10 ? "0" + sec : string.Empty + sec;
		return strTime;
	}

}
