/*
 * Parses the owned-role block of a reply into RM_GlobalData.roleInfos and, when online, into the
 * save data. Each role is read field by field in wire order into a new RoleInfo. That RoleInfo
 * replaces the entry with the same roleId, or grows the array by one. Online, the same values are
 * also copied into a fresh RM_DataManager.RoleList sized to the count. Offline, that saved list is
 * left untouched.
 */
using UnityEngine;
using System;

public partial class RM_Response : MonoBehaviour
{
	/// <summary>
	/// The owned roles of the login reply (op 2) and the role list reply (op 32): u16 count, then per
	/// role id, clothLevel, level, maxLevel, clothId, u32 extra popularity, petId, petLevel, carId,
	/// carLevel and u16 count of worn equipment (templateId, level, 16-byte guid, position).
	/// Each role updates its roleInfos entry (roleState 1 = owned), or is appended.
	/// </summary>
	public static void ReadRoleInfoBuffer(RM_ByteBuffer byteBuffer)
	{
		short num = (short)byteBuffer.readUInt16();
		// Only online is the saved role list replaced, sized to the count just read.
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.userData.RoleList = new RM_DataManager.RoleData[num];
		}
		for (int i = 0 ; i < num ; i++)
		{
			RM_GlobalData.RoleInfo roleInfo = new RM_GlobalData.RoleInfo();
			roleInfo.roleId = byteBuffer.readUInt8();
			// Every role in this block is owned, so the state is set here rather than read from
			// the buffer.
			roleInfo.roleState = 1;
			roleInfo.clothLevel = byteBuffer.readUInt8();
			roleInfo.roleLevel = byteBuffer.readUInt8();
			roleInfo.maxLevel = byteBuffer.readUInt8();
			roleInfo.clothId = byteBuffer.readUInt8();
			roleInfo.extraPopulationValue = (int)byteBuffer.readUInt32();
			roleInfo.petId = byteBuffer.readUInt8();
			roleInfo.petLevel = byteBuffer.readUInt8();
			roleInfo.carId = byteBuffer.readUInt8();
			roleInfo.carLevel = byteBuffer.readUInt8();

			short eqpNum = (short)byteBuffer.readUInt16();
			roleInfo.equipments = new RM_GlobalData.Equip[eqpNum];
			for (int j = 0 ; j < eqpNum ; j++)
			{
				roleInfo.equipments[j] = new RM_GlobalData.Equip();
				roleInfo.equipments[j].templageId = byteBuffer.readUInt8();
				roleInfo.equipments[j].equipLevel = byteBuffer.readUInt8();
				// Each equipment id takes 16 bytes of the buffer and becomes a Guid.
				byte[] guid = new byte[16];
				byteBuffer.readBytes(guid, 0, uint.MaxValue);
				roleInfo.equipments[j].equipId = new Guid(guid);
				roleInfo.equipments[j].equipPosition = byteBuffer.readUInt8();
				// Marks the equipment as worn by the role being read.
				roleInfo.equipments[j].dressed = roleInfo.roleId;
			}

			// Matching by roleId keeps one entry per role. For example, with entries for roles 1
			// and 3, a reply carrying role 3 overwrites index 1, while role 5 is appended at index
			// 2.
			int index = Array.FindIndex(RM_GlobalData.roleInfos, r => r.roleId == roleInfo.roleId);
			if(index < 0)
			{
				index = RM_GlobalData.roleInfos.Length;
				Array.Resize<RM_GlobalData.RoleInfo>(ref RM_GlobalData.roleInfos, index + 1);
			}
			RM_GlobalData.roleInfos[index] = roleInfo;

			if(!RM_Common.NetworkManager.OFFLINMODE)
			{
				// Copies the parsed role into save form; extraPop goes back to uint, and some
				// field names differ.
				RM_DataManager.RoleData role = new RM_DataManager.RoleData();
				role.id = roleInfo.roleId;
				role.clothLevel = roleInfo.clothLevel;
				role.level = roleInfo.roleLevel;
				role.maxLevel = roleInfo.maxLevel;
				role.clothId = roleInfo.clothId;
				role.extraPop = (uint)roleInfo.extraPopulationValue;
				role.petId = roleInfo.petId;
				role.petLevel = roleInfo.petLevel;
				role.carId = roleInfo.carId;
				role.carLevel = roleInfo.carLevel;
				role.equipments = new RM_DataManager.EquipmentData[eqpNum];
				for (int j = 0 ; j < eqpNum ; j++)
				{
					role.equipments[j] = new RM_DataManager.EquipmentData();
					role.equipments[j].tampleId = roleInfo.equipments[j].templageId;
					role.equipments[j].level = roleInfo.equipments[j].equipLevel;
					role.equipments[j].guid = roleInfo.equipments[j].equipId;
					role.equipments[j].ownerId = roleInfo.roleId;
					role.equipments[j].position = roleInfo.equipments[j].equipPosition;
				}
				// Stored at the read position i, which fits the array sized from the same count.
				RM_DataManager.userData.RoleList[i] = role;
			}
		}
	}
}
