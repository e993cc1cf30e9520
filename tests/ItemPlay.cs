// Test helpers for the item screens: a save made ready before the guest logs in, and the data panel.
using System;
using System.Reflection;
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

	/// <summary>
	/// The data panel (RM_DataConfig), added to the main menu as a scene would hold it: a button that
	/// shows its panel of inputs, popup lists and buttons. Nothing in the game's code opens it.
	/// </summary>
	public static RM_DataConfig DataPanel()
	{
		GameObject button = SceneKit.Root("DataConfig", typeof(BoxCollider), typeof(RM_DataConfig));
		button.transform.SetParent(Play.Find("UI Root").transform, false);
		var config = button.GetComponent<RM_DataConfig>();
		config.panel = SceneKit.Child(button, "panel");
		foreach (FieldInfo field in typeof(RM_DataConfig).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			if (field.Name != "panel")
			{
				GameObject part = SceneKit.Child(config.panel, field.Name, typeof(BoxCollider));
				field.SetValue(config, field.FieldType == typeof(GameObject) ? part : part.AddComponent(field.FieldType));
			}
		config.panel.SetActive(false);
		SceneKit.Activate(button);
		return config;
	}

}
