using UnityEngine;

public class Gotopet : MonoBehaviour
{
	GameObject UIroot;
	GameObject controller;
	GameObject mainscene;

	GameObject petlist;
	byte roleid;


	byte presentlevel;

	/// <summary>
	/// The level is read only once here, so a level-up while this object lives does not unlock the
	/// button.
	/// </summary>
	void Start()
	{
		presentlevel = RM_Common.UserProperty.level;

		UIroot = GameObject.FindGameObjectWithTag("UIroot").gameObject;
		controller = UIroot.transform.FindChild("Controller").gameObject;
		mainscene = UIroot.transform.FindChild("_RoleScene_Main(Clone)").gameObject;
	}

	public void getroleid(byte id)
	{
		roleid = id;
	}
	void Update()
	{

	}

	void OnClick()
	{
		RM_SoundManager.PlaySound("ClipButtonClick");

		// The pet system needs player level 3.
		if(presentlevel < 3)
		{
			RM_MessageBoxManager.showTextMessageBox("需要玩家等级达到3级解锁宠物系统，当前等级不足");
			return;
		}

		// The role must be unlocked (level above 0) and also be the selected role. roleid stays 0
		// until getroleid is called.
		if(RM_RoleProperty.getRoleInfo(roleid).roleLevel > 0)
		{
			if(RM_Common.RoleProperty.id == roleid)
			{
				mainscene.SetActive(false);
				RM_SoundManager.PlaySound("ClipButtonClick");
				RM_Request.getRoleListRequest(controller.transform.GetComponent<MainSceneController>()._petSceneGetRoleInfoCallback);
			}
			else
			{
				RM_MessageBoxManager.showTextMessageBox("请点击 选择 按钮选\n定当前角色");
			}
		}
		else
		{
			RM_MessageBoxManager.showTextMessageBox("请先解锁当前角色。");
		}
	}
}
