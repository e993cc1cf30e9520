// Test helpers for the item screens: a save made ready before the guest logs in, and a touch that
// the screens' ray casts find.
using System;
using UnityEngine;

static class ItemPlay
{
	/// <summary>A fresh start whose new save the seed changes before the guest logs in: offline, on the main menu.</summary>
	public static void OnMainMenu(Action<RM_DataManager.UserData> seed)
	{
		Play.Boot();
		RM_DataManager.CheckData();
		seed(RM_DataManager.userData);
		RM_DataManager.Serialize(RM_DataManager.userData);
		Play.Do("click IosLoginBtn/SwitchUserBtn", "frames 5");
	}

	/// <summary>A touch at the object's place on the screen (what ItemIcoClick and EqpDictionaryInfo ray-cast from).</summary>
	public static void Touch(string path)
	{
		Touch(Play.Find(path));
	}

	public static void Touch(GameObject target)
	{
		Input.PressMouseButton(0, target.transform.position);
		Play.Do("frames 3");
	}
}
