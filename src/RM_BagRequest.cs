/*
 * Requests the bag packet (18) and decodes the reply in a fixed order. First comes one byte of
 * equipment limit, then pets, cars, equipment, items and used equipment, each as a 16-bit count
 * followed by that many records. The decoded values replace RM_GlobalData's collections and
 * RM_Common.ItemProperty.items. Unless NetworkManager.OFFLINMODE is set, they are also copied into
 * RM_DataManager.userData, which is then serialized. The show delegate, set through setShow, runs
 * last.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RM_BagRequest {

	public delegate void showFight ();
	public static showFight show = null;

	public static void setShow(showFight s){
		show = s;
	}

	public static void Request (){
		// Waiting stays on after a successful reply; response stops it only when the state check
		// fails.
		Waiting.instance.StartWaiting ();
		
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (256);
		RM_Common.NetworkManager.SendPacket (18, byteBuffer.data, response);
	}
	
	static void response (int state, byte[] content)
	{	
		if (RM_NetworkManager.CheckState (state, content) == false) {
			Waiting.instance.StopWaiting (true);
			return;
		}
		
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (content.Length);
		// The content is copied into a buffer of its own length for bagRequest to read.
		byteBuffer.writeBytes (content, 0, uint.MaxValue);
		
		bagRequest (byteBuffer);
	}
	
	/// <summary>
	/// Each read advances the buffer, so the reads must follow the packet's field order; an added
	/// or dropped read shifts every later field.
	/// </summary>
	public static void bagRequest (RM_ByteBuffer byteBuffer)
	{
		byte equipLimit = byteBuffer.readUInt8 ();
		RM_GlobalData.equipLimit = equipLimit;
		if (!RM_Common.NetworkManager.OFFLINMODE) {
			RM_DataManager.userData.BagLimit = equipLimit;
		}
		RM_GlobalData.mypet = new System.Collections.Generic.Dictionary<byte, RM_GlobalData.Pet> ();
		short petAmount = (short)byteBuffer.readUInt16 ();
		if (!RM_Common.NetworkManager.OFFLINMODE) {
			RM_DataManager.userData.Pets = new RM_DataManager.PetData[petAmount];
		}
		// Each pet is three bytes: id, level and owner id. Dictionary.Add throws on a repeated pet
		// id, which leaves the later data unread.
		for (int i=0; i < petAmount; i++) { 
			RM_GlobalData.Pet _pet = new RM_GlobalData.Pet ();
			_pet.petId = byteBuffer.readUInt8 ();
			_pet.petLevel = byteBuffer.readUInt8 ();
			_pet.ownerId = byteBuffer.readUInt8 ();
			
			RM_GlobalData.mypet.Add (_pet.petId, _pet);
			
			if (!RM_Common.NetworkManager.OFFLINMODE) {
				RM_DataManager.userData.Pets [i] = new RM_DataManager.PetData ();
				RM_DataManager.userData.Pets [i].id = _pet.petId;
				RM_DataManager.userData.Pets [i].level = _pet.petLevel;
				RM_DataManager.userData.Pets [i].ownerId = _pet.ownerId;
			}
		}
		
		short havedCarAmount = (short)byteBuffer.readUInt16 ();
		RM_GlobalData.myCars = new RM_GlobalData.Car[havedCarAmount];
		if (!RM_Common.NetworkManager.OFFLINMODE) {
			RM_DataManager.userData.Cars = new RM_DataManager.CarData[havedCarAmount];
		}
		// Cars use the same three-byte layout as pets but keep their arrival order in an array.
		for (int j=0; j < havedCarAmount; j++) {
			RM_GlobalData.myCars [j] = new RM_GlobalData.Car ();
			RM_GlobalData.myCars [j].carId = byteBuffer.readUInt8 ();
			RM_GlobalData.myCars [j].carLevel = byteBuffer.readUInt8 ();
			RM_GlobalData.myCars [j].ownerId = byteBuffer.readUInt8 ();
			
			if (!RM_Common.NetworkManager.OFFLINMODE) {
				RM_DataManager.userData.Cars [j] = new RM_DataManager.CarData ();
				RM_DataManager.userData.Cars [j].id = RM_GlobalData.myCars [j].carId;
				RM_DataManager.userData.Cars [j].level = RM_GlobalData.myCars [j].carLevel;
				RM_DataManager.userData.Cars [j].ownerId = RM_GlobalData.myCars [j].ownerId;
			}
		}
		
		RM_GlobalData.myequipments = new System.Collections.Generic.Dictionary<System.Guid, RM_GlobalData.Equip> ();
		
		short equipAmount = (short)byteBuffer.readUInt16 ();
		if (!RM_Common.NetworkManager.OFFLINMODE) {
			RM_DataManager.userData.Equipments = new RM_DataManager.EquipmentData[equipAmount];
		}
		
		// One 16-byte array is reused for every equipment id; new Guid copies its bytes, so
		// earlier ids are unaffected.
		byte[] bts = new byte[16];
		for (int k=0; k < equipAmount; k++) {
			RM_GlobalData.Equip _equip = new RM_GlobalData.Equip ();
			// The record layout is template byte, level byte, 16-byte id, dressed byte, position
			// byte.
			_equip.templageId = byteBuffer.readUInt8 ();
			_equip.equipLevel = byteBuffer.readUInt8 ();
			byteBuffer.readBytes (bts, 0, uint.MaxValue);
			_equip.equipId = new System.Guid (bts);
			
			RM_GlobalData.myequipments.Add (_equip.equipId, _equip);
			
			_equip.dressed = byteBuffer.readUInt8 ();
			_equip.equipPosition = byteBuffer.readUInt8 ();
			
			if (!RM_Common.NetworkManager.OFFLINMODE) {
				RM_DataManager.userData.Equipments [k] = new RM_DataManager.EquipmentData ();
				RM_DataManager.userData.Equipments [k].tampleId = _equip.templageId;
				RM_DataManager.userData.Equipments [k].level = _equip.equipLevel;
				RM_DataManager.userData.Equipments [k].guid = _equip.equipId;
				// The dressed byte is stored as the equipment's ownerId.
				RM_DataManager.userData.Equipments [k].ownerId = _equip.dressed;
				RM_DataManager.userData.Equipments [k].position = _equip.equipPosition;
			}
		}
		
		short itemAmount = (short)byteBuffer.readUInt16 ();
		if (!RM_Common.NetworkManager.OFFLINMODE) {
			RM_DataManager.userData.Items = new RM_DataManager.ItemData[itemAmount];
		}

		RM_ItemProperty.Item[] temItems = new RM_ItemProperty.Item[itemAmount];
		for (int l=0; l < itemAmount; l++) {
			temItems [l] = new RM_ItemProperty.Item ();
			temItems [l].itemId = byteBuffer.readUInt8 ();
			// Item 11 keeps its 32-bit value in randomBoxBuff, cut to one byte, and counts as 1
			// when that value is non-zero. For example, a value of 3 gives randomBoxBuff 3,
			// itemCount 1 and a saved amount of 3, while a value of 0 leaves itemCount at its
			// default.
			if (temItems [l].itemId == 11) {
				RM_GlobalData.randomBoxBuff = (byte)byteBuffer.readUInt32 ();
				if(RM_GlobalData.randomBoxBuff != 0){
					temItems [l].itemCount = 1;
				}
			} else {
				temItems [l].itemCount = (int)byteBuffer.readUInt32 ();
			}
			
			if (!RM_Common.NetworkManager.OFFLINMODE) {
				RM_DataManager.userData.Items [l] = new RM_DataManager.ItemData ();
				RM_DataManager.userData.Items [l].id = temItems [l].itemId;
				RM_DataManager.userData.Items [l].amount = temItems [l].itemId == 11 ? RM_GlobalData.randomBoxBuff : (uint)temItems [l].itemCount;
			}
		}

		// The items replace the previous list all at once, after the loop.
		RM_Common.ItemProperty.items = temItems;
		
		short usedEquipAmount = (short)byteBuffer.readUInt16 ();
		
		if (!RM_Common.NetworkManager.OFFLINMODE) {
			RM_DataManager.userData.OwnedEquipments = new RM_DataManager.EquipmentData[usedEquipAmount];
		}
		RM_GlobalData.myequipused = new RM_GlobalData.EquipUsed[usedEquipAmount];
		for (int m=0; m < usedEquipAmount; m++) {
			// Each used-equipment record is a single template byte.
			RM_GlobalData.myequipused [m].templageId = byteBuffer.readUInt8 ();
			
			if (!RM_Common.NetworkManager.OFFLINMODE) {
				RM_DataManager.userData.OwnedEquipments [m] = new RM_DataManager.EquipmentData ();
				RM_DataManager.userData.OwnedEquipments [m].tampleId = RM_GlobalData.myequipused [m].templageId;
			}
		}
		
		if (!RM_Common.NetworkManager.OFFLINMODE) {
			RM_DataManager.Serialize (RM_DataManager.userData);
		}

		// This runs in offline mode too, after all the data is stored.
		if (show != null) {
			show();
		}
	}
}
