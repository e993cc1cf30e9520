/*
 * Drives a role picker for the role used on the next game entry. OnEnable first highlights the
 * child of an inner grid whose numeric name matches selectedId, then gathers every role with
 * roleState 1 other than the current role. It shows that many children of the Grid field, names
 * each by role id and marks the one equal to nextRole. A click sends the chosen id to the server;
 * selectResponse then moves the markers, stores nextRole and closes the panel. SetRoleId must run
 * before enabling for the first highlight pass to happen.
 */
using UnityEngine;
using System.Collections.Generic;

public class RMJLController : MonoBehaviour {
	
	public GameObject Grid;
	GameObject[] items ;
	private byte roleId;

	private int selectedId ;
	
	private List<byte> currentRoles ;
	private GameObject preSelectButton;//当前使用
	private GameObject selectedButton;//选择的
	private int preselectpersonid = 0;
	GameObject grid;
	int itemid;

	void OnEnable () {
		
		grid = transform.GetChild(0).GetChild(0).gameObject;
		
		currentRoles = new List<byte>();

        // preselectpersonid starts at 0 and is later set to the id chosen in selectResponse, so
        // roleId is copied into selectedId only when the current role id equals that value.
        if(RM_Common.RoleProperty.id == preselectpersonid)
		 {selectedId = roleId;}

		if(roleId != 0)
		{
			// Runs only after SetRoleId gave a non-zero id, and stops one short of roleInfos, so
			// the grid needs at least that many children; ones without numeric names are skipped.
			for(int i = 0 ;i<RM_GlobalData.roleInfos.Length - 1; i ++)
			{	
				if (!int.TryParse(grid.transform.GetChild(i).gameObject.name, out itemid))
					{continue;}

				// Children 0 and 2 of each grid item act as the selection markers; both are
				// cleared first, and only the matching item turns them back on.
				grid.transform.GetChild(i).GetChild (0).gameObject.SetActive (false);
				grid.transform.GetChild(i).GetChild (2).gameObject.SetActive (false);

				if(itemid == selectedId)
				{
					grid.transform.GetChild(i).GetChild (0).gameObject.SetActive (true);
					grid.transform.GetChild(i).GetChild (2).gameObject.SetActive (true);
				}
			}

		}

		// Role ids must be unique in roleInfos, or one id could fill several slots in the naming
		// loop below.
		foreach(RM_GlobalData.RoleInfo role in RM_GlobalData.roleInfos)
		{
            if (role.roleState == 1 && RM_Common.RoleProperty.id != role.roleId) 
				{currentRoles.Add(role.roleId);}


		}
		
		items = new GameObject[currentRoles.Count];
		
		for (int j = 0 ;j< currentRoles.Count; j ++)
		{
			items[j]= Grid.transform.GetChild(j).gameObject;
			
			items[j].SetActive(true);
			
			UIEventListener.Get(items[j]).onClick = selectRole;
			
		}
		int i2 = 0 ;
		foreach(byte id in currentRoles)
		{
			
			foreach(RM_GlobalData.RoleInfo rolei in RM_GlobalData.roleInfos)
			{
                // i2 moves forward once per matched role, keeping items in currentRoles order; for
                // example, with currentRoles [2,5] and nextRole 5, items[0] becomes "2" with
                // sprite Role_S2, and items[1] becomes "5" with its markers shown and is kept as
                // preSelectButton.
                if (id == rolei.roleId && RM_Common.UserProperty.nextRole == id && RM_Common.RoleProperty.id != id) {
                    preSelectButton = items [i2];
                    items [i2].name = id.ToString ();

                    items [i2].transform.GetChild (0).gameObject.SetActive (true);

                    items [i2].GetComponent<UISprite> ().spriteName = "Role_S" + id;

                    items [i2++].transform.GetChild (2).gameObject.SetActive (true);//鉴定信
                }

                if (id == rolei.roleId && RM_Common.UserProperty.nextRole != id && RM_Common.RoleProperty.id != id) {
                    items [i2].name = id.ToString ();

                    items [i2].GetComponent<UISprite> ().spriteName = "Role_S" + id;

                    i2++;
                }
						
			}
			
			
		}
		
	}
	
	public void SetRoleId(byte id)
	{
		this.roleId = id;
	}
	
	/// <summary>
	/// 选择角色
	/// </summary>
    public void selectRole(GameObject obj) {
        // Button names are the role ids written in OnEnable; clicking the role that is already
        // nextRole sends nothing.
        selectedId = int.Parse (obj.name);

        if (selectedId != RM_Common.UserProperty.nextRole) {
            selectedButton = obj;

            // The waiting indicator is stopped in selectResponse, before the state check, so it
            // also clears when the server reports an error.
            Waiting.instance.StartWaiting();
		
	        byte param0 = (byte) selectedId;
			
			// The packet body is a single byte, so the id is cast down to fit.
			RM_ByteBuffer bytebuffer = new RM_ByteBuffer(1);
			
		    bytebuffer.writeUInt8(param0);
			
		RM_Common.NetworkManager.SendPacket((int)ClientPackEvent.CPE_SET_NEXT_ROLE, bytebuffer.data, selectResponse);
        }

		
	}
	
	//角色发送回执
	private void selectResponse(int state, byte[] content) {
		
		Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content)) 
			{return;}

        for(int i = 0 ;i<grid.transform.childCount; i ++)
		{	
            // Children still named "item" are skipped; every other name must parse as an int, or
            // int.Parse throws.
            if (!grid.transform.GetChild(i).gameObject.name.Equals("item")) {
				itemid = int.Parse(grid.transform.GetChild(i).gameObject.name);
				
				grid.transform.GetChild(i).GetChild (0).gameObject.SetActive (false);
				grid.transform.GetChild(i).GetChild (2).gameObject.SetActive (false);
				
				if(itemid == selectedId)
				{
					grid.transform.GetChild(i).GetChild (0).gameObject.SetActive (true);
					grid.transform.GetChild(i).GetChild (2).gameObject.SetActive (true);
				}
			}
			
		}

		// The old selection's markers are cleared before the new button is marked, so only one
		// item shows them.
		if (preSelectButton != null) {
			preSelectButton.transform.GetChild (0).gameObject.SetActive (false);
			preSelectButton.transform.GetChild (2).gameObject.SetActive (false);
		}

		selectedButton.transform.GetChild (0).gameObject.SetActive (true);
		selectedButton.transform.GetChild (2).gameObject.SetActive (true);

		preSelectButton = selectedButton;
		
		// Together with preselectpersonid below, this lets the next OnEnable restore the highlight
		// only while the current role is unchanged.
		roleId = RM_Common.RoleProperty.id;
		
        RM_Common.UserProperty.nextRole = (byte) selectedId;//下次进入游戏的角色由这个用户数据决定

		preselectpersonid = selectedId ;


		// The message is config string 70 followed by the chosen role's configured name.
		RM_MessageBoxManager.showTextMessageBox(RM_Config.charStrings[70].characterString + RM_ConfigRole.GetConfigRole((byte)selectedId).name);
		gameObject.SetActive(false);
		
	}
	
}
