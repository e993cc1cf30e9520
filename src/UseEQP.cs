/*
 * Pet-choice button that asks the server to give pet petid to role ownerid, via packet 16 carrying
 * those two bytes. On success it updates client-side ownership. GetpID sets both ids before a
 * click, and Start must first cache PetList(Clone) and PetLottery(Clone) under the tagged UIroot,
 * because the callback uses them. The callback frees the pet the current role had, moves the
 * chosen pet to ownerid, and clears the previous owner's role record if another role held it. It
 * then swaps the lottery for the pet list, pops the back stack and destroys its parent.
 */
using UnityEngine;
using static RM_Common;
public class UseEQP : MonoBehaviour {
	
	public byte petid;		//被换成的宠物id
	public byte ownerid;	//更换的人物id

	/// <summary>
	/// Static, so one value is shared by every instance; the callback sets it to the current pet id
	/// and then overwrites it with petid.
	/// </summary>
	static byte saveID = new byte();		//换过去的
	int count;	//计算改变装备png用
	byte saveownerID = new byte();		//换过去的人
	GameObject UIroot;
	GameObject petlist;
	GameObject Lottery;
	
	public GameObject Petlottery;
	void Start () {

		count = transform.parent.transform.childCount;
		UIroot = GameObject.FindGameObjectWithTag("UIroot").gameObject;
		petlist = UIroot.transform.FindChild("PetList(Clone)").gameObject;
		Lottery= UIroot.transform.FindChild("PetLottery(Clone)").gameObject;
	}
	
	public void GetpID(byte Pid)		//换过去的宠物id
	{
		petid = Pid;
		ownerid = RM_Common.RoleProperty.id;
	}

	void tutorialOnly()
	{
		OnClick();
	}
	
	public void OnClick()//发包
	{
		//buttonsound
		RM_SoundManager.PlaySound("chongwuxuanze",false);
		
		RM_GlobalData.Pet mypet = RM_GlobalData.mypet[petid];

		// If the pet already belongs to ownerid, no packet is sent and the parent is destroyed
		// with no data change.
		if(mypet.ownerId != ownerid)
		{
			// Waiting starts before sending and is stopped first in the callback, before the state
			// check.
			Waiting.instance.StartWaiting();
			RM_ByteBuffer sendBuffer = new RM_ByteBuffer(256);
			sendBuffer.writeUInt8(ownerid);
			sendBuffer.writeUInt8(petid);
			NetworkManager.SendPacket(16,sendBuffer.data, callback);
		}
		else
		{
			Destroy(transform.parent.gameObject);
		}
	}

	void Update () {		
	}
	
	void callback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		// On a failed state nothing is changed and the parent object stays open.
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}
		
		RM_GlobalData.Pet mypet = RM_GlobalData.mypet[petid];
		RM_Config.Pet configpet = RM_PetProperty.GetConfigPet(petid);
		
		petlist.GetComponent<Getpetrequirst>().Getpetid(petid);
		if(mypet.ownerId != ownerid)
		{
			if(mypet.ownerId == 0)//原宠物在窝里
			{	
				//若此次人物原先也有宠物，则需取消
				saveID = RM_Common.PetProperty.id;
				if(saveID != 0)
				{
					RM_GlobalData.Pet savepet = RM_GlobalData.mypet[saveID];
					savepet.ownerId = 0;
				}
				
				//记录此次所选宠物ID
				saveID = petid;
				saveownerID = ownerid;
				
				//人物更换宠物
				RM_GlobalData.RoleInfo theOwnerRoleInfo = RM_ConfigRole.GetRole(ownerid);
				theOwnerRoleInfo.petId = mypet.petId;
				theOwnerRoleInfo.petLevel = mypet.petLevel;			
				mypet.ownerId = ownerid;

				RM_Common.PetProperty.id = mypet.petId;		
			}
			else//原宠物在别人身上
			{
				//右边人物已有宠物则取消右边宠物
				saveID = RM_Common.PetProperty.id;
				if(saveID != 0)
				{
					RM_GlobalData.Pet savepet = RM_GlobalData.mypet[saveID];
					RM_Config.Pet configsavepet = RM_PetProperty.GetConfigPet(saveID);
					
					savepet.ownerId = 0;	
				}
				
				//记录此次所选宠物ID
				saveID = petid;
				saveownerID = ownerid;
				
				
				//人物更换宠物
				RM_GlobalData.RoleInfo theOwnerRoleInfo = RM_ConfigRole.GetRole(ownerid);
				theOwnerRoleInfo.petId = mypet.petId;
				theOwnerRoleInfo.petLevel = mypet.petLevel;
				
				
				// Must run before mypet.ownerId is overwritten below, since it reads the pet's
				// previous owner to clear that role's pet and level.
				RM_GlobalData.RoleInfo theSaveOwnerRoleInfo = RM_ConfigRole.GetRole(mypet.ownerId);
				theSaveOwnerRoleInfo.petId = 0;
				theSaveOwnerRoleInfo.petLevel = 0;

				mypet.ownerId = ownerid;
				RM_Common.PetProperty.id = mypet.petId;
				
			}
		}
		else if (mypet.ownerId == RM_Common.RoleProperty.id)
		{
			mypet.ownerId = 0;
			RM_Common.PetProperty.id = 0;
		}
		
		// Reached after any successful response, including when no ownership branch ran.
		Lottery.SetActive(false);
		petlist.SetActive(true);
		BackButtonScript.Pop();
		Destroy(transform.parent.gameObject);
	}

}
