/*
 * When clicked, sends a pet upgrade request for the id set on this component. On reply it raises
 * that pet's local level by one and recomputes its pop and first parameter.
 */
using UnityEngine;

public class UpdateRequirst : MonoBehaviour {
	public byte id;
	
	void OnClick(){
		RM_ByteBuffer bytebuffer = new RM_ByteBuffer(256);
		bytebuffer.writeUInt8(id);
		RM_Common.NetworkManager.SendPacket((int)RM_MessageType.UpgradePet, bytebuffer.data, callback);
	
	}
	void callback(int state, byte[] content)
	{
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}
		RM_ByteBuffer readByte = new RM_ByteBuffer(content.Length);
		readByte.writeBytes(content);
		byte tempid = readByte.readUInt8();
		byte updatelevel = readByte.readUInt8();

		if (tempid != 0)
		{
			RM_GlobalData.Pet p = RM_GlobalData.mypet[tempid];
			if (p != null)
			{
				byte tempLevel = p.petLevel;			// 宠物等级
				p.petLevel++;							// 宠物等级加一
				RM_Config.Pet pet = RM_PetProperty.GetConfigPet(tempid);
				if(pet!=null)
				{
					// Both values use the level from before the increment. For example,
					// popPerLevel 5 at level 3 gives pop 15 while the pet becomes level 4.
					p.pop = (byte)(pet.popPerLevel * tempLevel);
					p.param1 = (float)(pet.paramOne_1 + pet.paramOnePerLevel_1 * tempLevel);
				}
			}
			
		}
		else
		{
			Debug.Log("lsjfklsjdfklsdj");
		}
		
		
	
	}
}
