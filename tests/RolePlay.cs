// Test helper for the role, outfit and car screens: a save that owns more roles and cars, made
// through RM_DataManager before the guest login reads it.
using System;

static class RolePlay
{
	public const string RoleScene = "UI Root/_RoleScene_Main(Clone)";

	/// <summary>A fresh start whose save also owns the given roles (level 1), then the guest login.</summary>
	public static void GuestOwning(params byte[] roles)
	{
		Play.GuestWithSave(data => Own(data, roles));
	}

	public static void Own(RM_DataManager.UserData data, params byte[] roles)
	{
		foreach (byte id in roles)
		{
			Array.Resize(ref data.RoleList, data.RoleList.Length + 1);
			data.RoleList[data.RoleList.Length - 1] = new RM_DataManager.RoleData
			{
				id = id, level = 1, maxLevel = 50, clothLevel = 1, equipments = new RM_DataManager.EquipmentData[0]
			};
			Array.Find(data.OpenRoles, r => r.id == id).lockState = 1;
		}
	}

	/// <summary>Opens the role screen from the main menu's role button.</summary>
	public static void OpenRoleScene()
	{
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/roleButton", "frames 10");
	}
}
