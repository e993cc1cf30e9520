// Test helper for the item screens: a save made ready before the guest logs in.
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

}
