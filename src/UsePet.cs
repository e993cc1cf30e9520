/*
 * Click handler on a pet icon in a grid. It reads the pet id from the icon's ItemIco and sends
 * packet 16 with the role id and that pet id. If this role already owns the pet, it sends 0
 * instead. The callback updates ownership through RM_ConfigRole.setRolePet and toggles child 5,
 * the owner sprite, and child 10 on this icon and on the sibling icon of the previous pet. It then
 * asks the Getpetrequirst three levels up to recompute power.
 */
using UnityEngine;
using static RM_Common;
public class UsePet : MonoBehaviour {
	 public byte petid;		//更换的宠物id
     public byte ownerid; 	//更换的人物id
	
	byte saveownerID = new byte();		//换过去的人

	int count;	//计算改变装备png用
	/// <summary>
	/// Static, so every icon shares it; it ends each callback holding the last chosen pet.
	/// </summary>
	static byte saveID = new byte();	//换过去的id，原本null就好。for测试
	public byte OrgID;	//torightside.cs传入
	GameObject petlist;
	
	void Start () {
		UIEventListener.Get(gameObject).onClick = onClick;
		// Cached once, so icons added to the grid after Start are not scanned by the loops in the
		// callback.
		count = transform.parent.transform.childCount;
		// The great-grandparent holds Getpetrequirst, which is notified on click and on unequip.
		petlist = transform.parent.parent.parent.gameObject;
	}
	
	public void GetfirstID(byte firstid)
	{
		OrgID = firstid;
	}
	
	void onClick(GameObject obj)	//发包
	{
		Waiting.instance.StartWaiting();

		//buttonsound
		RM_SoundManager.PlaySound("chongwuxuanze",false);
		
		// The explicit byte cast keeps only the low 8 bits, so an Id of 260 becomes 4.
		petid =(byte) transform.GetComponent<ItemIco>().Id;
		ownerid = RM_Common.RoleProperty.id;
		
		RM_GlobalData.Pet mypet = RM_GlobalData.mypet[petid];
		petlist.GetComponent<Getpetrequirst>().Getpetid(petid);
		

		if(mypet.ownerId != ownerid)
		{
			RM_ByteBuffer sendBuffer = new RM_ByteBuffer(256);
			sendBuffer.writeUInt8(ownerid);
			sendBuffer.writeUInt8(petid);
			NetworkManager.SendPacket(16,sendBuffer.data, callback);
		}
		else
		{
			// A pet id of 0 asks the server to leave this role without a pet.
			RM_ByteBuffer sendBuffer = new RM_ByteBuffer(256);
			sendBuffer.writeUInt8(ownerid);
			sendBuffer.writeUInt8(0);
			NetworkManager.SendPacket(16,sendBuffer.data, callback);
		}
	}
	
	void callback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}
		
		RM_GlobalData.Pet mypet = RM_GlobalData.mypet[petid];
		RM_Config.Pet configpet = RM_PetProperty.GetConfigPet(petid);
		
		if(mypet.ownerId != ownerid)
		{
			if(mypet.ownerId == 0)//原宠物在窝里
			{	
				//此次人物原先有宠物，则改png消掉
				saveID = RM_Common.PetProperty.id;
				if(saveID != 0)
				{
					// Finds the sibling icon showing the previous pet and hides its children 10
					// and 5, clearing its owner marks.
					for(int i = 0; i < count; i++)
					{
						if(transform.parent.transform.GetChild(i).GetComponent<ItemIco>().Id == saveID)
						{
							transform.parent.transform.GetChild(i).GetChild(10).gameObject.SetActive(false);
							transform.parent.transform.GetChild(i).GetChild(5).gameObject.SetActive(false);
						}
					}
					
					RM_GlobalData.Pet savepet = RM_GlobalData.mypet[saveID];
					savepet.ownerId = 0;
				}
				
				//记录此次所选宠物ID
				saveID = petid;
				saveownerID = ownerid;
				
				//宠物更改开始
				RM_ConfigRole.setRolePet(ownerid, mypet.petId, mypet.petLevel);
				mypet.ownerId = ownerid;
				RM_Common.PetProperty.id = mypet.petId;
				
				// The sprite is named from the owner id, so role 2 shows "Role_S2".
				transform.GetChild(5).GetComponent<UISprite>().spriteName = "Role_S" + ownerid;
				transform.GetChild(5).gameObject.SetActive(true);
				transform.GetChild(10).gameObject.SetActive(true);
			}
			else//原宠物在别人身上
			{
				//右边人物已有宠物则复原右边原srpite
				saveID = RM_Common.PetProperty.id;
				
				if(saveID != 0)//右边人物已有宠物则复原右边原srpite
				{
						for(int i = 0; i < count; i++)
						{
							if(transform.parent.transform.GetChild(i).GetComponent<ItemIco>().Id == saveID)
							{
								transform.parent.transform.GetChild(i).GetChild(10).gameObject.SetActive(false);	//复原角色
								transform.parent.transform.GetChild(i).GetChild(5).gameObject.SetActive(false);
							}
						
						}
						
						RM_GlobalData.Pet savepet = RM_GlobalData.mypet[saveID];
						RM_Config.Pet configsavepet = RM_PetProperty.GetConfigPet(saveID);
						// Clears ownerid's pet record before the new pet is assigned to it below.
						RM_ConfigRole.setRolePet(ownerid, 0, 0);
						
						//右边人物已有宠物则取消右边宠物
						savepet.ownerId = 0;	
				}
				
				//记录此次所选宠物ID
				saveID = petid;
				saveownerID = ownerid;
				
				//宠物更改开始
				RM_ConfigRole.setRolePet(saveownerID, mypet.petId, mypet.petLevel);
				RM_ConfigRole.setRolePet(mypet.ownerId,0,0);
				mypet.ownerId = ownerid;
				RM_Common.PetProperty.id = mypet.petId;
				
				// By now mypet.ownerId equals ownerid, so the sprite names the current role.
				transform.GetChild(5).GetComponent<UISprite>().spriteName = "Role_S" + (mypet.ownerId);
				transform.GetChild(10).gameObject.SetActive(true);
				
			}
		}
		else if (mypet.ownerId == RM_Common.RoleProperty.id)
		{
			// Unequip path: clears the pet, the global id and the role record, hides both marks,
			// and tells the list that no pet is selected.
			mypet.ownerId = 0;
			RM_Common.PetProperty.id = 0;
			RM_ConfigRole.setRolePet(RM_Common.RoleProperty.id, 0, 0);
			transform.GetChild(5).gameObject.SetActive(false);
			transform.GetChild(10).gameObject.SetActive(false);
			petlist.GetComponent<Getpetrequirst>().Getpetid(0);
		}
		
		// Power is recomputed after every successful response, whichever branch ran.
		transform.parent.parent.parent.GetComponent<Getpetrequirst>().refreshPop();
		
	}
}
