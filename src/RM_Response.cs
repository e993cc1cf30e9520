/*
 * Decodes binary server responses into the game's static client state. Each public handler copies
 * its payload into an RM_ByteBuffer and reads fields strictly in wire order, so any added, removed
 * or reordered read shifts every field after it. LoadingResponse is the main login decode and
 * hands the same buffer to ReadCompetions, ReadRoleInfoBuffer, RM_BagRequest.bagRequest and
 * readCampaign in turn. When the network manager is not in offline mode, most decoded values are
 * also mirrored into RM_DataManager.userData and serialized. The static newAwards array is a
 * scratch result that the award readers fill and the activity loop collects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class RM_Response : MonoBehaviour
{
	/// <summary>
	/// Scratch output of readCampaign and readCampaignOff. The online reader appends to it, so a
	/// caller must reset it to an empty array before each call and copy the reference out
	/// afterwards.
	/// </summary>
	public static RM_Activity.actAward[] newAwards;

	#region email
	
	/// <summary>
	/// Rebuilds the email list in the RM_EmailProperty singleton from a 16-bit count followed by
	/// one fixed-order record per email. The previous array is replaced, not merged.
	/// </summary>
	public static void EmailListResponse(byte[] content)
	{
		// The payload is written into a new buffer so the read calls below can consume it from the
		// start.
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
		byteBuffer.writeBytes(content);
		
		short emailNum = (short)byteBuffer.readUInt16();
		RM_EmailProperty.getInstance().emailPropertys = new RM_EmailProperty.EmailProperty[emailNum];
		for (int i = 0 ; i < emailNum ; i++)
		{
			RM_EmailProperty.getInstance().emailPropertys[i] = new RM_EmailProperty.EmailProperty();
			byte[] guid = new byte[16];
			// Each email id arrives as 16 raw bytes and is turned into a Guid by the .NET
			// byte-array constructor.
			byteBuffer.readBytes(guid, 0, uint.MaxValue);
			RM_EmailProperty.getInstance().emailPropertys[i].emailId = new Guid(guid);		
			RM_EmailProperty.getInstance().emailPropertys[i].emailType = byteBuffer.readUInt8();
			RM_EmailProperty.getInstance().emailPropertys[i].emailState = byteBuffer.readUInt8();
			RM_EmailProperty.getInstance().emailPropertys[i].emailAppendixState = byteBuffer.readUInt8();
			RM_EmailProperty.getInstance().emailPropertys[i].emailAppendixNum = (int)byteBuffer.readUInt32();
			RM_EmailProperty.getInstance().emailPropertys[i].emailContent = byteBuffer.readString();
			RM_EmailProperty.getInstance().emailPropertys[i].emailDliveryTime = (int)byteBuffer.readUInt32();
		}
	}
	#endregion
	
	#region friendList
	
	/// <summary>
	/// Rebuilds RM_GlobalData.friendsInfo from the server list, then appends the player's own entry
	/// so rankings can include the player. For example, 3 friends give an array of 4, with the
	/// player at index 3.
	/// </summary>
	public static void FriendListResponse(byte[] content)
	{
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
		byteBuffer.writeBytes(content);
		
		short num = (short)byteBuffer.readUInt16();
		RM_GlobalData.friendsInfo = new RM_GlobalData.FriendInfo[num];
		for (short i = 0 ; i < num ; i++)
		{
			RM_GlobalData.friendsInfo[i] = new RM_GlobalData.FriendInfo();
			RM_GlobalData.friendsInfo[i].id = (int)byteBuffer.readUInt32();
			RM_GlobalData.friendsInfo[i].name = byteBuffer.readString();
			// time is a 16-bit field here. The player's own entry and every entry in the other
			// ranking list use -1 instead.
			RM_GlobalData.friendsInfo[i].time = (short)byteBuffer.readUInt16();
			RM_GlobalData.friendsInfo[i].score = (int)byteBuffer.readUInt32();
			RM_GlobalData.friendsInfo[i].roleId = byteBuffer.readUInt8();
			RM_GlobalData.friendsInfo[i].petId = byteBuffer.readUInt8();
			RM_GlobalData.friendsInfo[i].clothId = byteBuffer.readUInt8();
			RM_GlobalData.friendsInfo[i].level = byteBuffer.readUInt8();
			RM_GlobalData.friendsInfo[i].vip = byteBuffer.readUInt8();
		}

		// The resize keeps the decoded friends and adds one empty slot at the end, which the
		// player's entry fills.
		Array.Resize<RM_GlobalData.FriendInfo>(ref RM_GlobalData.friendsInfo, RM_GlobalData.friendsInfo.Length+1);
		RM_GlobalData.CompetionList selfInfo = RM_RoleProperty.getMineInfo();
		RM_GlobalData.FriendInfo friend;
		friend = new RM_GlobalData.FriendInfo();
		friend.id = selfInfo.userId;
		friend.name = selfInfo.roleNickName;
		// The player's own entry has no server time field, so -1 marks it.
		friend.time = -1;
		friend.score = selfInfo.score;
		friend.roleId = selfInfo.roleId;
		friend.petId = selfInfo.petId;
		friend.clothId = selfInfo.clothId;
		friend.level = selfInfo.LEVEL;
		friend.vip = selfInfo.vipLevel;
		RM_GlobalData.friendsInfo[RM_GlobalData.friendsInfo.Length-1] = friend;
	}
	#endregion

	#region wangzhe
	
	/// <summary>
	/// Uses the same record layout as the friend list but without the 16-bit time field, so time is
	/// set to -1 for every entry. No player entry is appended.
	/// </summary>
	public static void WangzheListResponse(byte[] content)
	{
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
		byteBuffer.writeBytes(content);
		
		short num = (short)byteBuffer.readUInt16();
		RM_GlobalData.wangzheInfo = new RM_GlobalData.FriendInfo[num];
		for (short i = 0 ; i < num ; i++)
		{
			RM_GlobalData.wangzheInfo[i] = new RM_GlobalData.FriendInfo();
			RM_GlobalData.wangzheInfo[i].id = (int)byteBuffer.readUInt32();
			RM_GlobalData.wangzheInfo[i].name = byteBuffer.readString();
			RM_GlobalData.wangzheInfo[i].time = -1;
			RM_GlobalData.wangzheInfo[i].score = (int)byteBuffer.readUInt32();
			RM_GlobalData.wangzheInfo[i].roleId = byteBuffer.readUInt8();
			RM_GlobalData.wangzheInfo[i].petId = byteBuffer.readUInt8();
			RM_GlobalData.wangzheInfo[i].clothId = byteBuffer.readUInt8();
			RM_GlobalData.wangzheInfo[i].level = byteBuffer.readUInt8();
			RM_GlobalData.wangzheInfo[i].vip = byteBuffer.readUInt8();
		}
	}
	#endregion

	#region user info

	/// <summary>
	/// Decodes the full login snapshot in one fixed order: user stats, task, skills, competitions,
	/// role, pet, car, equipment, cooldowns, bag, activities, unlocked roles and clothes, shop
	/// counters, achievements, lottery counts, tutorial payment parameters, battle counters and
	/// level progress. Two parts of the layout depend on the mode. In offline mode, map and level
	/// bytes follow the task fields. Online, a single progress byte near the end is read instead,
	/// plus a 32-bit account id unless guestMode is set or the client type is excluded.
	/// </summary>
	public static void LoadingResponse(byte[] content)
	{
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
		byteBuffer.writeBytes(content);
		
		// vipLevel
		RM_GlobalData.vipLevel = byteBuffer.readUInt8 (); 

		// uge coin
		RM_UserProperty getInstance = RM_Common.UserProperty;
		getInstance.exp = byteBuffer.readUInt32();
		getInstance.level = byteBuffer.readUInt8();
		getInstance.energy = byteBuffer.readUInt8();
		getInstance.energyRecoveryTime = byteBuffer.readUInt16();
		// recovertyTime starts equal to the energy recovery time just read.
		getInstance.recovertyTime = getInstance.energyRecoveryTime;
		getInstance.coin = byteBuffer.readUInt32();
		getInstance.diamond = byteBuffer.readUInt32();
		getInstance.continueDayTime = byteBuffer.readUInt8();
		// task
		getInstance.tasksStep = byteBuffer.readUInt8();
		getInstance.tasksId = byteBuffer.readUInt8();
		getInstance.tasksCourse = byteBuffer.readUInt32();


		// In online mode the user-data mirror is refreshed and its offline bookkeeping is reset:
		// OfflineState becomes 0, ChunGeBiCost becomes 0 and OffLineOrders is emptied.
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.userData.VipLevel = RM_GlobalData.vipLevel;
			RM_DataManager.userData.UserId = RM_Common.NetworkManager.guid;
			RM_DataManager.userData.UserExp = getInstance.exp;
			RM_DataManager.userData.UserLevel = getInstance.level;
			RM_DataManager.userData.Coin = getInstance.coin;
			RM_DataManager.userData.Diamond = getInstance.diamond;

			RM_DataManager.userData.OfflineState = 0;
			RM_DataManager.userData.ChunGeBiCost = 0;
			RM_DataManager.userData.OffLineOrders = new RM_DataManager.OffLineOrder[0];
		}

		// myTask must be set here because the activity loop below checks myTask.taskStep for
		// type-10 activities.
		RM_GlobalData.myTask = new RM_GlobalData.Task();
		RM_GlobalData.myTask.taskId = getInstance.tasksId;
		RM_GlobalData.myTask.taskStep = getInstance.tasksStep;
		RM_GlobalData.myTask.taskCourse = getInstance.tasksCourse;

		// mapId and levelId
		if(RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_GlobalData.MapId = byteBuffer.readUInt8();
			RM_GlobalData.LevelId = byteBuffer.readUInt8();
		}

		// Skills			
		short num = (short)byteBuffer.readUInt16();
		RM_GlobalData.skills = new RM_GlobalData.Skill[num];
		for (int i = 0 ; i < num ; i++)
		{
			RM_GlobalData.skills[i] = new RM_GlobalData.Skill();
			RM_GlobalData.skills[i].skilId = byteBuffer.readUInt8();
			RM_GlobalData.skills[i].skillLevel = byteBuffer.readUInt8();
		}
		
		// Competions
		ReadCompetions(byteBuffer);
		
		// roleGroup
		RM_GlobalData.groupId = byteBuffer.readUInt8();
		RM_GlobalData.yesterdayRanking = byteBuffer.readUInt8();
		RM_GlobalData.preHighScore = byteBuffer.readUInt32();

		// Next Role when last dead
		RM_Common.UserProperty.nextRole = byteBuffer.readUInt8();
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.userData.RelayRoleId = getInstance.nextRole;
		}

		// Role
		RM_Common.RoleProperty.id = byteBuffer.readUInt8();
		// This byte is read and discarded to keep the buffer position aligned.
		byteBuffer.readUInt8();
		RM_Common.RoleProperty.level = byteBuffer.readUInt8();
		RM_Common.RoleProperty.maxLevel = byteBuffer.readUInt8();
		RM_Common.RoleProperty.clothId = byteBuffer.readUInt8();
		// The 32-bit value is cast to int, so values above int.MaxValue become negative.
		RM_Common.RoleProperty.extraPopulationValue =  (int)byteBuffer.readUInt32();
		// Pet
		RM_Common.PetProperty.id = byteBuffer.readUInt8();
		RM_Common.PetProperty.level = byteBuffer.readUInt8();
		// Car
		RM_Common.RoleProperty.carId = byteBuffer.readUInt8();
		RM_Common.RoleProperty.carLevel = byteBuffer.readUInt8();

		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.userData.CurrentRoleId = RM_Common.RoleProperty.id;
			RM_DataManager.userData.CurrentRoleLevel = RM_Common.RoleProperty.level;
			RM_DataManager.userData.CurrentRoleMaxLevel = RM_Common.RoleProperty.maxLevel;
			RM_DataManager.userData.CurrentRoleClothId = RM_Common.RoleProperty.clothId;
			RM_DataManager.userData.CurrentPetId = RM_Common.PetProperty.id;
			RM_DataManager.userData.CurrentPetLevel = RM_Common.PetProperty.level;
			RM_DataManager.userData.CurrentCarId = RM_Common.RoleProperty.carId;
			RM_DataManager.userData.CurrentCarLevel = RM_Common.RoleProperty.carLevel;
		}

		// Equipments
		num = (short)byteBuffer.readUInt16();
		RM_GlobalData.equipments = new RM_GlobalData.Equip[num];
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			// The equipment mirror array is allocated with the same count, so index i lines up in
			// both arrays inside the loop.
			RM_DataManager.userData.CurrentRoleEquipment = new RM_DataManager.EquipmentData[num];
		}
		for (int i = 0 ; i < num ; i++)
		{
			RM_GlobalData.equipments[i] = new RM_GlobalData.Equip();
			RM_GlobalData.equipments[i].templageId = byteBuffer.readUInt8();
			RM_GlobalData.equipments[i].equipLevel = byteBuffer.readUInt8();
			byte[] guid = new byte[16];
			byteBuffer.readBytes(guid, 0, uint.MaxValue);
			RM_GlobalData.equipments[i].equipId = new Guid(guid);
			RM_GlobalData.equipments[i].equipPosition = byteBuffer.readUInt8();

			if(!RM_Common.NetworkManager.OFFLINMODE)
			{
				RM_DataManager.userData.CurrentRoleEquipment[i] = new RM_DataManager.EquipmentData();
				RM_DataManager.userData.CurrentRoleEquipment[i].tampleId = RM_GlobalData.equipments[i].templageId;
				RM_DataManager.userData.CurrentRoleEquipment[i].level = RM_GlobalData.equipments[i].equipLevel;
				RM_DataManager.userData.CurrentRoleEquipment[i].guid = RM_GlobalData.equipments[i].equipId;
				RM_DataManager.userData.CurrentRoleEquipment[i].position = RM_GlobalData.equipments[i].equipPosition;
			}
		}
		RM_GlobalData.newEmails = byteBuffer.readUInt8();

		// vip progress
		RM_GlobalData.vipProgress = byteBuffer.readUInt16();

		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.userData.Payment.progress = (ushort)RM_GlobalData.vipProgress;
		}

		// uGet Reward Activity
		RM_GlobalData.uGetRewardActivity = byteBuffer.readUInt8 ();
		
		// Teach
		RM_GlobalData.tutorialState = byteBuffer.readUInt16();
		
		// Cooldown
		num = (short)byteBuffer.readUInt16();
		// Both dictionaries are recreated on each login decode. Dictionary.Add throws if the
		// payload repeats an itemId.
		RM_GlobalData.itemCooldowns = new Dictionary<ushort, RM_GlobalData.ItemCooldown>();
		RM_GlobalData.itemCooldownsBegin = new Dictionary<ushort, RM_GlobalData.ItemCooldown>();
		for (int i = 0 ; i < num ; i++)
		{
			RM_GlobalData.ItemCooldown itemCooldown = new RM_GlobalData.ItemCooldown();
			itemCooldown.itemId = byteBuffer.readUInt16();
			itemCooldown.cooldownTime = byteBuffer.readUInt32();
			// A remaining time of 0 means the item is not cooling.
			itemCooldown.isCooling = itemCooldown.cooldownTime == 0 ? false : true;
			
			// itemCooldownsBegin is added while endTime still holds the remaining seconds reported
			// by the server.
			itemCooldown.endTime = itemCooldown.cooldownTime;
			RM_GlobalData.itemCooldownsBegin.Add(itemCooldown.itemId, itemCooldown);
			
			// The remaining seconds are turned into an absolute end time in Unix seconds. For
			// example, 300 seconds remaining at now = 1,000,000 gives 1,000,300 for both
			// cooldownTime and endTime.
			itemCooldown.cooldownTime = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) + itemCooldown.cooldownTime;			
			itemCooldown.endTime = itemCooldown.cooldownTime;
			RM_GlobalData.itemCooldowns.Add(itemCooldown.itemId, itemCooldown);
		}
		
		// Items
		RM_BagRequest.bagRequest(byteBuffer);
		
		// activities		
		num = (short)byteBuffer.readUInt16();
		RM_GlobalData.myActivities = new RM_Activity.campaign[num];		
		for (int i = 0 ; i < num ; i++)
		{
			RM_GlobalData.myActivities[i] = new RM_Activity.campaign();
			RM_GlobalData.myActivities[i].id = byteBuffer.readUInt8();
			RM_GlobalData.myActivities[i].type = byteBuffer.readUInt8();
			// Two 32-bit fields and, below, a second string are read and discarded, which keeps
			// each activity record aligned.
			byteBuffer.readUInt32();
			byteBuffer.readUInt32();
			RM_GlobalData.myActivities[i].step = byteBuffer.readUInt8();
			RM_GlobalData.myActivities[i].progress = byteBuffer.readUInt32();
			string name = byteBuffer.readString(); // activity name
			byteBuffer.readString();
			
			// details
			ushort detailNum = byteBuffer.readUInt16();
			RM_Activity.actDetail[] detail = new RM_Activity.actDetail[detailNum];
			for(int j = 0; j < detailNum; j++)
			{
				detail[j] = new RM_Activity.actDetail();
				detail[j].type = byteBuffer.readUInt8();
				detail[j].isAccumulate = byteBuffer.readUInt8();
				detail[j].param1 = byteBuffer.readUInt32();
				detail[j].param2 = byteBuffer.readUInt32();
				detail[j].title = byteBuffer.readString();
				// award
				newAwards = new RM_Activity.actAward[0];
				readCampaign(byteBuffer);
				detail[j].awards = newAwards;
			}
			
			RM_GlobalData.myActivities[i].details = detail;	
			// A type-2 activity becomes brotherGift, and its progress is copied into the saved
			// campaign only if that id already exists there.
			if(RM_GlobalData.myActivities[i].type == 2)
			{
				RM_GlobalData.brotherGift = RM_GlobalData.myActivities[i];
				if(!RM_Common.NetworkManager.OFFLINMODE && RM_DataManager.userData.Campaigns != null && RM_DataManager.userData.Campaigns.ContainsKey(RM_GlobalData.myActivities[i].id))
				{
					RM_DataManager.userData.Campaigns[RM_GlobalData.myActivities[i].id].progress = RM_GlobalData.myActivities[i].progress;
				}

			}
			else if (RM_GlobalData.myActivities[i].type == 10)
			{
				// activity task
				if(RM_GlobalData.myTask.taskStep > 5 && RM_GlobalData.myActivities[i].progress == 0 )
				{
					RM_GlobalData.actTaskFinished = true;
				}
			}
		}

		RM_GlobalData.highestScore = byteBuffer.readUInt32();
		
		// Unlocked Roles
		num = (short)byteBuffer.readUInt16();
		RM_Common.UserProperty.unlockRoleId = new byte[num];
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.userData.OpenRoles = new RM_DataManager.OpenRoleData[num];
		}
		// roleInfos starts empty and grows by one for each unlocked role whose second byte is
		// nonzero. unlockRoleId and OpenRoles still get an entry for every role.
		RM_GlobalData.roleInfos = new RM_GlobalData.RoleInfo[0];
		for (int i = 0 ; i < num ; i++)
		{
			RM_Common.UserProperty.unlockRoleId[i] = byteBuffer.readUInt8();
			byte canPut = byteBuffer.readUInt8();
			if(canPut != 0)
			{
				RM_GlobalData.RoleInfo roleinfo = new RM_GlobalData.RoleInfo();
				roleinfo.roleId = RM_Common.UserProperty.unlockRoleId[i];
				Array.Resize<RM_GlobalData.RoleInfo>(ref RM_GlobalData.roleInfos, RM_GlobalData.roleInfos.Length + 1);
				RM_GlobalData.roleInfos[RM_GlobalData.roleInfos.Length - 1] = roleinfo;
			}

			if(!RM_Common.NetworkManager.OFFLINMODE)
			{
				RM_DataManager.userData.OpenRoles[i] = new RM_DataManager.OpenRoleData();
				RM_DataManager.userData.OpenRoles[i].id = RM_Common.UserProperty.unlockRoleId[i];
			}
		}
		// The role-info section follows directly in the same buffer.
		ReadRoleInfoBuffer(byteBuffer);

		// Unlocked Closthes & Room Clothes
		num = (short)byteBuffer.readUInt16();
		RM_GlobalData.clothesULock = new RM_GlobalData.ClothULock[num];
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.userData.LockedClothes = new RM_DataManager.LockedClothData[num];
		}
		for (int i = 0 ; i < num ; i++)
		{
			RM_GlobalData.clothesULock[i] = new RM_GlobalData.ClothULock();
			RM_GlobalData.clothesULock[i].clothId = byteBuffer.readUInt8();
			RM_GlobalData.clothesULock[i].clothLevel = byteBuffer.readUInt8();
			// Every listed cloth is marked with state 1.
			RM_GlobalData.clothesULock[i].clothState = 1;

			if(!RM_Common.NetworkManager.OFFLINMODE)
			{
				RM_DataManager.userData.LockedClothes[i] = new RM_DataManager.LockedClothData();
				RM_DataManager.userData.LockedClothes[i].id = RM_GlobalData.clothesULock[i].clothId;
				RM_DataManager.userData.LockedClothes[i].level = RM_GlobalData.clothesULock[i].clothLevel;
			}
		}

		// Both counters are the VIP allowance minus the used count sent by the server. For
		// example, an allowance of 5 with 2 used leaves 3.
		RM_GlobalData.randomShopNum = (byte)(RM_VIPAddition.getRandomShopNum() - byteBuffer.readUInt8());
		RM_GlobalData.buyStaminaNum = (byte)(RM_VIPAddition.getBuyStaminaNum() - byteBuffer.readUInt8());
		RM_GlobalData.weekCardResidue = (byte)byteBuffer.readUInt8();
		RM_GlobalData.weekCardGot = (byte)byteBuffer.readUInt8();
		RM_GlobalData.preGroup = (byte)byteBuffer.readUInt8();
		
		num = (short)byteBuffer.readUInt16();
		RM_GlobalData.myMainAchivements = new List<RM_GlobalData.MainAchivement> ();
		for (int i = 0; i < num; i++) 
		{
			RM_GlobalData.MainAchivement coll = new RM_GlobalData.MainAchivement();
			coll.id   = byteBuffer.readUInt16();
			coll.process = (uint)byteBuffer.readUInt32();
			RM_GlobalData.myMainAchivements.Add(coll);
			// The finished flag of each achievement is read and discarded.
			byteBuffer.readUInt8(); // finished
		}
		
		RM_GlobalData.eqpChipLotteryTimes = byteBuffer.readUInt8();
		// The server sends used draws, and the stored value is what remains out of 9, floored at
		// 0. For example, 3 used leaves 6, and 12 used leaves 0.
		RM_GlobalData.eqpChipLotteryTimes = 9 - RM_GlobalData.eqpChipLotteryTimes >= 0 ? (byte)(9 - RM_GlobalData.eqpChipLotteryTimes) : (byte)0;
		RM_GlobalData.petChipLotteryTimes = (byte)byteBuffer.readUInt8();
		RM_GlobalData.petChipLotteryTimes = 9 - RM_GlobalData.petChipLotteryTimes >= 0 ? (byte)(9 - RM_GlobalData.petChipLotteryTimes) : (byte)0;
		
		num = (short)byteBuffer.readUInt16();
		RM_GlobalData.TutorialPaymentParams = new Dictionary<string, string>();
		for (int i = 0 ; i < num ; i++)
		{
			string key = byteBuffer.readString();
			string value = byteBuffer.readString();
			// Dictionary.Add throws if a key is repeated in the payload.
			RM_GlobalData.TutorialPaymentParams.Add(key, value);
		}
		RM_GlobalData.battleModeTimes = (byte)byteBuffer.readUInt8();
		RM_GlobalData.battleModeHardTimes = (byte)byteBuffer.readUInt8();
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			// Online progress is a single byte, numbered from 0 and split into maps of ten levels
			// each. For example, a byte of 14 gives gqId 15, then MapId 2 and LevelId 5. A byte of
			// 9 gives gqId 10, then MapId 1 and LevelId 10.
			byte gqId = (byte)(byteBuffer.readUInt8()+1);
			byte MapId = (byte)(gqId%10 == 0 ? gqId/10 : gqId/10 + 1);
			byte LevelId = (byte)(gqId - (MapId-1)*10);
			RM_GlobalData.MapId = MapId;
			RM_GlobalData.LevelId = LevelId;
			RM_DataManager.userData.MapId = MapId;
			RM_DataManager.userData.LevelId = LevelId;
			
		}

		if(!RM_Common.NetworkManager.OFFLINMODE && !RM_GlobalData.guestMode)
		{
			// The 32-bit account id is present in the payload only for the client types that pass
			// this check. Reading it for any other type would shift nothing here only because it
			// is the last field read.
			if(SdkChoice.instance.clientType != SdkType.KUNLUN)
				RM_Common.UserProperty.account360Id = (int)byteBuffer.readUInt32();
			
			// The channel SDK component on the common object receives the account id and fixed
			// user name and id properties for these client types only.
			if(SdkChoice.instance.clientType == SdkType.SDK360 || SdkChoice.instance.clientType == SdkType.YIDONGMM)
			{
				RM_Common.instance.gameObject.GetComponent<ChannelSDK.RM_SdkInvoker>().setPropStr(ChannelSDK.ConstProp.QIHOO_USER_ID, RM_Common.UserProperty.account360Id.ToString());
				RM_Common.instance.gameObject.GetComponent<ChannelSDK.RM_SdkInvoker>().setPropStr(ChannelSDK.ConstProp.APP_USER_NAME, "Runningman");
				RM_Common.instance.gameObject.GetComponent<ChannelSDK.RM_SdkInvoker>().setPropStr(ChannelSDK.ConstProp.APP_USER_ID, "test01");
			}
			else if(SdkChoice.instance.clientType == SdkType.SMS_SDK360)
			{
				RM_Common.instance.gameObject.GetComponent<ChannelSDK.RM_SdkInvoker>().setPropStr(ChannelSDK.ConstProp.APP_USER_NAME, "Runningman");
				RM_Common.instance.gameObject.GetComponent<ChannelSDK.RM_SdkInvoker>().setPropStr(ChannelSDK.ConstProp.APP_USER_ID, "test01");
			}
		}

		// User data is saved in both modes. Offline mode first sets isGQmodel and marks
		// OfflineState as 1.
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.Serialize(RM_DataManager.userData);
		}
		else
		{
			RM_GlobalData.isGQmodel = true;
			RM_DataManager.userData.OfflineState = 1;
			RM_DataManager.Serialize(RM_DataManager.userData);
		}
	}


	/// <summary>
	/// Reads a 16-bit count and that many ranking records into RM_GlobalData.competions, replacing
	/// the previous array. It advances the caller's buffer, so callers must invoke it at the
	/// matching point in the layout.
	/// </summary>
	public static void ReadCompetions(RM_ByteBuffer byteBuffer)
	{
		short num = (short)byteBuffer.readUInt16();
		RM_GlobalData.competions = new RM_GlobalData.CompetionList[num];
		for (int i = 0 ; i < num ; i++)
		{
			RM_GlobalData.competions[i] = new RM_GlobalData.CompetionList();
			RM_GlobalData.competions[i].userId = (int)byteBuffer.readUInt32();
			RM_GlobalData.competions[i].roleNickName = byteBuffer.readString();
			RM_GlobalData.competions[i].score = (int)byteBuffer.readUInt32();
			RM_GlobalData.competions[i].roleId = byteBuffer.readUInt8();
			RM_GlobalData.competions[i].petId = byteBuffer.readUInt8();
			RM_GlobalData.competions[i].clothId = byteBuffer.readUInt8();		
			RM_GlobalData.competions[i].LEVEL = byteBuffer.readUInt8();
			RM_GlobalData.competions[i].vipLevel = byteBuffer.readUInt8();	
		}
	}
	#endregion
	
	#region roles
	
	/// <summary>
	/// Decodes a standalone role-info payload with the same reader that LoadingResponse uses for
	/// its role-info section.
	/// </summary>
	public static void RoleInfoResponse(byte[] content)
	{
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
		byteBuffer.writeBytes(content);
		
		ReadRoleInfoBuffer(byteBuffer);
	}
	#endregion
	
	#region closth
	
	/// <summary>
	/// Uses the same cloth layout and mirroring as the cloth section of LoadingResponse. It also
	/// saves user data when online, which replaces the whole unlocked-cloth list.
	/// </summary>
	public static void ClothListResponse(byte[] content)
	{
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
		byteBuffer.writeBytes(content);
		
		short num = (short)byteBuffer.readUInt16();
		RM_GlobalData.clothesULock = new RM_GlobalData.ClothULock[num];
		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.userData.LockedClothes = new RM_DataManager.LockedClothData[num];
		}
		for (short i = 0 ; i < num ; i++)
		{
			RM_GlobalData.clothesULock[i] = new RM_GlobalData.ClothULock();
			RM_GlobalData.clothesULock[i].clothId = byteBuffer.readUInt8();
			RM_GlobalData.clothesULock[i].clothLevel = byteBuffer.readUInt8();
			RM_GlobalData.clothesULock[i].clothState = 1;

			if(!RM_Common.NetworkManager.OFFLINMODE)
			{
				RM_DataManager.userData.LockedClothes[i] = new RM_DataManager.LockedClothData();
				RM_DataManager.userData.LockedClothes[i].id = RM_GlobalData.clothesULock[i].clothId;
				RM_DataManager.userData.LockedClothes[i].level = RM_GlobalData.clothesULock[i].clothLevel;
			}
		}

		if(!RM_Common.NetworkManager.OFFLINMODE)
		{
			RM_DataManager.Serialize(RM_DataManager.userData);
		}
	}
	#endregion

	#region campaign
	
	/// <summary>
	/// Online, awards form a tree written depth first: each award is followed by its child count,
	/// and its children come immediately after. The stack holds the remaining count at each open
	/// level, and a popped count of zero closes that level. award.parent records depth, starting at
	/// parent + 1. For example, with a top count of 2, where A has 1 child B and C has none, the
	/// result is A at 0, B at 1 and C at 0. Offline, the parent argument is ignored.
	/// </summary>
	public static void readCampaign(RM_ByteBuffer byteBuffer, int parent = -1)
	{
		if(RM_Common.NetworkManager.OFFLINMODE)
		{
			readCampaignOff(byteBuffer);
			return;
		}
		// With the default of -1 this makes top-level awards depth 0.
		parent++;
		Stack<int> pending = new Stack<int>();
		pending.Push(byteBuffer.readUInt16());
		while (pending.Count > 0)
		{
			int left = pending.Pop();
			if (left <= 0)
			{
				continue;
			}
			// The decremented sibling count is pushed back before reading, so pending.Count - 1
			// equals the current award's depth below the root.
			pending.Push(left - 1);

			RM_Activity.actAward award = new RM_Activity.actAward();
			award.awardType = byteBuffer.readUInt8();
			award.amount = byteBuffer.readUInt32();
			award.param = byteBuffer.readUInt32();
			award.icon = byteBuffer.readUInt8();
			award.parent = parent + pending.Count - 1;
			
			// Awards are appended to whatever newAwards already holds, and newAwards must be
			// non-null.
			Array.Resize<RM_Activity.actAward>(ref newAwards, newAwards.Length + 1);
			newAwards[newAwards.Length - 1] = award;
			// The child count of this award is pushed last, so its children are read before its
			// remaining siblings.
			pending.Push(byteBuffer.readUInt16());
		}
	}
	
	/// <summary>
	/// The offline layout is a flat list without per-award child counts. This reader clears
	/// newAwards itself and copies each award's icon byte into parent.
	/// </summary>
	public static void readCampaignOff(RM_ByteBuffer byteBuffer)
	{
		newAwards = new RM_Activity.actAward[0];
		ushort awardNum = byteBuffer.readUInt16();
		for (int i = 0; i < awardNum; i++)
		{
			RM_Activity.actAward award = new RM_Activity.actAward();
			award.awardType = byteBuffer.readUInt8();
			award.amount = byteBuffer.readUInt32();
			award.param = byteBuffer.readUInt32();
			award.icon = byteBuffer.readUInt8();
			award.parent = award.icon;
				
			Array.Resize<RM_Activity.actAward>(ref newAwards, newAwards.Length + 1);
			newAwards[newAwards.Length - 1] = award;
		}
	}
	#endregion
}
