/*
 * Writes its arguments to the Unity log, joined by single spaces.
 */
using UnityEngine;

/// <summary>
/// 安卓调试日志
/// </summary>
public static class debuglogandroid
{
	public static void Log(params object[] items)
	{
		Debug.Log(string.Join(" ", items));
	}
}
