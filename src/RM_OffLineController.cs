/*
 * Builds binary replies to numbered requests from the locally stored profile in
 * RM_DataManager.userData. response finds a public method named ResponseForOpCode plus the opcode
 * by reflection and runs it with the raw request bytes and the reply callback. Each handler clears
 * the one shared RM_ByteBuffer, parses the request by copying content into a fresh RM_ByteBuffer
 * and reading fields in wire order, updates userData, saves it with RM_DataManager.Serialize and
 * passes a status code plus buffer.data to the callback. Replies use fixed-width unsigned
 * integers, 16-byte GUIDs from Guid.ToByteArray and lists prefixed by a UInt16 count, so any
 * change to a write order must match the reader on the other side. Many handlers answer status
 * 1000 with an empty payload when RM_Common.NetworkManager.OFFLINMODE is set, before changing
 * userData.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// Component that holds every reply handler; code elsewhere reaches it through the static instance,
/// and all handlers write into the same reply buffer field.
/// </summary>
public class RM_OffLineController : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it stays null until some instance has awakened, and a later instance
    /// replaces an earlier one.
    /// </summary>
    public static RM_OffLineController instance;

    /// <summary>
    /// Reply buffer shared by every handler and created with 256 as its constructor argument; each
    /// handler calls clear before its first write, and the callback receives its data property.
    /// </summary>
    private RM_ByteBuffer buffer = new RM_ByteBuffer(256);
	// Use this for initialization
  
	void Awake ()
	{
	    // Registers this component as the one the static field points to.
	    instance = this;
    }

    /// <summary>
    /// Dispatches by name: opcode 27 runs ResponseForOpCode27 with content and callback as its two
    /// arguments. Type.GetMethod with a plain name finds only public members, so every handler must
    /// stay public and keep this naming pattern.
    /// </summary>
    public void response(short opcode, byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        Type type = this.GetType();
        // An opcode with no matching handler, such as 4, 8 or 19, yields a null MethodInfo here,
        // and the Invoke call below then throws before the waiting indicator is stopped.
        MethodInfo method = type.GetMethod("ResponseForOpCode" + opcode);
        // Exceptions thrown inside a handler come out of MethodInfo.Invoke wrapped in a
        // TargetInvocationException.
        method.Invoke(this, new object[] { content, callback });    
		// Runs only after the handler returns, so the waiting indicator is dismissed whether or
		// not the handler invoked the callback.
		Waiting.instance.StopWaiting(true);
    }


    /// <summary>
    /// Serializes the whole profile as one reply and ignores content. The section order (user
    /// fields, current equipment, cooldowns, bag, campaigns, roles, clothes, store, tasks, tutorial
    /// strings) is the wire format. The bag, campaign, role and cloth sections are repeated byte
    /// for byte by ResponseForOpCode18, 47, 32 and 46, so a layout change here must be made there
    /// too.
    /// </summary>
    public void ResponseForOpCode2(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        // Runs before the buffer is cleared and before any userData field is read for the
        // snapshot.
        RM_DataManager.CheckData(null);
        buffer.clear();

        //用户主体数据
        buffer.writeUInt8(RM_DataManager.userData.VipLevel);
        buffer.writeUInt32(RM_DataManager.userData.UserExp);
        buffer.writeUInt8(RM_DataManager.userData.UserLevel);
        buffer.writeUInt8(RM_DataManager.userData.Energy);
        buffer.writeUInt16(RM_DataManager.userData.EnergyCooldownTime);
        buffer.writeUInt32(RM_DataManager.userData.Coin);
        buffer.writeUInt32(RM_DataManager.userData.Diamond);
        buffer.writeUInt8(RM_DataManager.userData.ContinueDay);
        buffer.writeUInt8(RM_DataManager.userData.DailyTaskStep);
        buffer.writeUInt8(RM_DataManager.userData.DailyTaskId);
        buffer.writeUInt32(RM_DataManager.userData.DailyTaskProgress);
        buffer.writeUInt8(RM_DataManager.userData.MapId);
        buffer.writeUInt8(RM_DataManager.userData.LevelId);
        // Five fixed slots follow the level id: two UInt16 zeros, a UInt8 zero, the UInt8 value 30
        // and a UInt32 zero, 10 bytes that the reader still expects at these widths.
        buffer.writeUInt16(0);
        buffer.writeUInt16(0);
        buffer.writeUInt8(0);
        buffer.writeUInt8(30);
        buffer.writeUInt32(0);
        buffer.writeUInt8(RM_DataManager.userData.RelayRoleId);
        buffer.writeUInt8(RM_DataManager.userData.CurrentRoleId);
        buffer.writeUInt8(RM_DataManager.userData.CurrentRoleClothLevel);
        buffer.writeUInt8(RM_DataManager.userData.CurrentRoleLevel);
        buffer.writeUInt8(RM_DataManager.userData.CurrentRoleMaxLevel);
        buffer.writeUInt8(RM_DataManager.userData.CurrentRoleClothId);
        buffer.writeUInt32(RM_DataManager.userData.CurrentRoleExtraPop);
        buffer.writeUInt8(RM_DataManager.userData.CurrentPetId);
        buffer.writeUInt8(RM_DataManager.userData.CurrentPetLevel);
        buffer.writeUInt8(RM_DataManager.userData.CurrentCarId);
        buffer.writeUInt8(RM_DataManager.userData.CurrentCarLevel);

        //当前用户身上装备
        buffer.writeUInt16((ushort)RM_DataManager.userData.CurrentRoleEquipment.Length);
        // Each equipped item is 19 bytes: template id, level, the 16-byte GUID and the slot
        // position. The count before the loop is Length cast to ushort and tells the reader how
        // many records follow.
        for (int i = 0; i < RM_DataManager.userData.CurrentRoleEquipment.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.CurrentRoleEquipment[i].tampleId);
            buffer.writeUInt8(RM_DataManager.userData.CurrentRoleEquipment[i].level);
            buffer.writeBytes(RM_DataManager.userData.CurrentRoleEquipment[i].guid.ToByteArray());
            buffer.writeUInt8(RM_DataManager.userData.CurrentRoleEquipment[i].position);
        }
        // Between the equipment list and the tutorial state sit a UInt8 zero, the UInt16 payment
        // progress and another UInt8 zero, in that order.
        buffer.writeUInt8(0);
        buffer.writeUInt16(RM_DataManager.userData.Payment.progress);
        buffer.writeUInt8(0);
        buffer.writeUInt16(RM_DataManager.userData.TutorialState);
        //当前冷却时间
        buffer.writeUInt16((ushort)RM_DataManager.userData.CurrentCoolDownTime.Count);
        // Cooldowns go out in the dictionary's enumeration order, six bytes each (UInt16 key,
        // UInt32 time), after a UInt16 count taken from Count.
        foreach (KeyValuePair<ushort, RM_DataManager.CoolDownTimeData> item in RM_DataManager.userData.CurrentCoolDownTime)
        {
            buffer.writeUInt16(item.Key);
            buffer.writeUInt32(item.Value.time);
        }

        buffer.writeUInt8(RM_DataManager.userData.BagLimit);

        //Pet
        buffer.writeUInt16((ushort)RM_DataManager.userData.Pets.Length);
        // Pets are three bytes each: id, level and the owning role id.
        for (int i = 0; i < RM_DataManager.userData.Pets.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.Pets[i].id);
            buffer.writeUInt8(RM_DataManager.userData.Pets[i].level);
            buffer.writeUInt8(RM_DataManager.userData.Pets[i].ownerId);
        }


        //Car
        buffer.writeUInt16((ushort)RM_DataManager.userData.Cars.Length);
        // Cars use the same three-byte record as pets: id, level, owner.
        for (int i = 0; i < RM_DataManager.userData.Cars.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.Cars[i].id);
            buffer.writeUInt8(RM_DataManager.userData.Cars[i].level);
            buffer.writeUInt8(RM_DataManager.userData.Cars[i].ownerId);
        }


        //Equipment 装备
        buffer.writeUInt16((ushort)RM_DataManager.userData.Equipments.Length);
        // Bag equipment records are 20 bytes, one more than the equipped records above, because
        // ownerId sits between the GUID and the position.
        for (int i = 0; i < RM_DataManager.userData.Equipments.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.Equipments[i].tampleId);
            buffer.writeUInt8(RM_DataManager.userData.Equipments[i].level);

            buffer.writeBytes(RM_DataManager.userData.Equipments[i].guid.ToByteArray());
            buffer.writeUInt8(RM_DataManager.userData.Equipments[i].ownerId);

            buffer.writeUInt8(RM_DataManager.userData.Equipments[i].position);
        }
        //Item 道具
        buffer.writeUInt16((ushort)RM_DataManager.userData.Items.Length);
        // Items are five bytes each: a byte id and a UInt32 amount.
        for (int i = 0; i < RM_DataManager.userData.Items.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.Items[i].id);
            buffer.writeUInt32(RM_DataManager.userData.Items[i].amount);
        }

        buffer.writeUInt16((ushort)RM_DataManager.userData.OwnedEquipments.Length);
        // Owned equipment is only a list of template ids, one byte each.
        for (int i = 0; i < RM_DataManager.userData.OwnedEquipments.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.OwnedEquipments[i].tampleId);
        }

        //活动
        buffer.writeUInt16((ushort)RM_DataManager.userData.Campaigns.Count);
        // Campaigns nest three counted levels, each with its own UInt16 count: campaigns, their
        // detail steps and each step's awards. Titles and descriptions go through writeString, so
        // these records have no fixed size.
        foreach (KeyValuePair<byte, RM_DataManager.CampaignData> item in RM_DataManager.userData.Campaigns)
        {
            // The campaign id is narrowed to one byte on the wire.
            buffer.writeUInt8((byte)item.Value.id);
            buffer.writeUInt8(item.Value.type);
            buffer.writeUInt32(item.Value.startTime);
            buffer.writeUInt32(item.Value.endTime);
            buffer.writeUInt8(item.Value.step);
            buffer.writeUInt32(item.Value.progress);
            buffer.writeString(item.Value.title);
            buffer.writeString(item.Value.desc);
            buffer.writeUInt16((ushort)item.Value.details.Length);

            for (int i = 0; i < item.Value.details.Length; i++)
            {
                buffer.writeUInt8(item.Value.details[i].type);
                buffer.writeUInt8(item.Value.details[i].isAccumulate);
                buffer.writeUInt32(item.Value.details[i].param1);
                buffer.writeUInt32(item.Value.details[i].param2);
                buffer.writeString(item.Value.details[i].title);
                buffer.writeUInt16((ushort)item.Value.details[i].awards.Length);

                // Each award is 10 bytes: type, UInt32 amount, UInt32 param and an icon byte.
                for (int j = 0;j < item.Value.details[i].awards.Length; j++)
                {
                    buffer.writeUInt8(item.Value.details[i].awards[j].awardType);
                    buffer.writeUInt32(item.Value.details[i].awards[j].amount);
                    buffer.writeUInt32(item.Value.details[i].awards[j].param);
                    buffer.writeUInt8(item.Value.details[i].awards[j].icon);
                }
            }
        }

        //用户最高分
        buffer.writeUInt32(RM_DataManager.userData.HighestScore);

        //用户开启的角色
        buffer.writeUInt16((ushort)RM_DataManager.userData.OpenRoles.Length);
        // Open roles are two bytes each: id and lock state.
        for (int i = 0; i < RM_DataManager.userData.OpenRoles.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.OpenRoles[i].id);
            buffer.writeUInt8(RM_DataManager.userData.OpenRoles[i].lockState);
        }

        //用户拥有角色
        buffer.writeUInt16((ushort)RM_DataManager.userData.RoleList.Length);
        // Each owned role is a 13-byte header (id, cloth level, level, max level, cloth id, UInt32
        // extra popularity, pet id, pet level, car id, car level) followed by its own counted list
        // of 19-byte equipment records.
        for (int i = 0; i < RM_DataManager.userData.RoleList.Length; i++)
		{
			buffer.writeUInt8(RM_DataManager.userData.RoleList[i].id);
			buffer.writeUInt8(RM_DataManager.userData.RoleList[i].clothLevel);
			buffer.writeUInt8(RM_DataManager.userData.RoleList[i].level);
			buffer.writeUInt8(RM_DataManager.userData.RoleList[i].maxLevel);
			buffer.writeUInt8(RM_DataManager.userData.RoleList[i].clothId);
			buffer.writeUInt32(RM_DataManager.userData.RoleList[i].extraPop);

			buffer.writeUInt8(RM_DataManager.userData.RoleList[i].petId);
			buffer.writeUInt8(RM_DataManager.userData.RoleList[i].petLevel);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].carId);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].carLevel);
            //Equipment 装备
            buffer.writeUInt16((ushort)RM_DataManager.userData.RoleList[i].equipments.Length);
            for (int j = 0; j < RM_DataManager.userData.RoleList[i].equipments.Length; j++)
            {
                buffer.writeUInt8(RM_DataManager.userData.RoleList[i].equipments[j].tampleId);
                buffer.writeUInt8(RM_DataManager.userData.RoleList[i].equipments[j].level);

                buffer.writeBytes(RM_DataManager.userData.RoleList[i].equipments[j].guid.ToByteArray());
                buffer.writeUInt8(RM_DataManager.userData.RoleList[i].equipments[j].position);
            }
		}

		//用户拥有的炫装
		buffer.writeUInt16((ushort)RM_DataManager.userData.LockedClothes.Length);
		// Unlocked clothes are two bytes each: id and level.
		for (int i = 0; i < RM_DataManager.userData.LockedClothes.Length; i++)
		{
			buffer.writeUInt8(RM_DataManager.userData.LockedClothes[i].id);
			buffer.writeUInt8(RM_DataManager.userData.LockedClothes[i].level);
		}

		//Store
		buffer.writeUInt8(RM_DataManager.userData.StarStoreRefreshTime);
		buffer.writeUInt8(RM_DataManager.userData.BuyStaminaTimes);
        buffer.writeUInt8(RM_DataManager.userData.WeekCardDays);
        buffer.writeUInt8(RM_DataManager.userData.WeekCardRecived);

        //FreeLotteryTime
        buffer.writeUInt8(0);

		//MainTask
		buffer.writeUInt16((ushort)RM_DataManager.userData.MainTasks.Length);
		// Main tasks are seven bytes each: UInt16 id, UInt32 progress and the received state byte.
		for (int i = 0; i < RM_DataManager.userData.MainTasks.Length; i++)
		{
			buffer.writeUInt16(RM_DataManager.userData.MainTasks[i].id);
			buffer.writeUInt32(RM_DataManager.userData.MainTasks[i].progress);
			buffer.writeUInt8(RM_DataManager.userData.MainTasks[i].recivedState);
		}

        buffer.writeUInt8(RM_DataManager.userData.EquipChipLotteryTimes);
        buffer.writeUInt8(RM_DataManager.userData.PetChipLotteryTimes);


		//教学支付标记
		buffer.writeUInt16((ushort)RM_DataManager.userData.PaymentTutorialParam.Length);
		// Tutorial payment parameters are string pairs, id then value, after a UInt16 count.
		for (int i = 0; i < RM_DataManager.userData.PaymentTutorialParam.Length; i++)
		{
			buffer.writeString(RM_DataManager.userData.PaymentTutorialParam[i].id);
			buffer.writeString(RM_DataManager.userData.PaymentTutorialParam[i].value);
		}

        // The reply ends with the card-mode time byte and the fixed byte 2.
        buffer.writeUInt8(RM_DataManager.userData.CardModeLeftTime);
        //是否绑定用户
        buffer.writeUInt8(2);
        // Sent with status 0; this handler has no OFFLINMODE check, so the snapshot is always
        // delivered.
        callback.Invoke(0, buffer.data);
        return;
    }

    /// <summary>
    /// With OFFLINMODE set the reply is status 1000 and an empty payload, and no data is read or
    /// changed.
    /// </summary>
    public void ResponseForOpCode3(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
        
    }

    /// <summary>
    /// Replies with a fixed payload that ignores content: a zero role byte, a zero level byte and
    /// two empty strings, with status 0 regardless of OFFLINMODE.
    /// </summary>
    public void ResponseForOpCode5(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();

		//玩家拥有的角色
		buffer.writeUInt8(0);

		//当前尝试的关卡
		buffer.writeUInt8(0);

		//发布网址
		buffer.writeString(string.Empty);
		//手机号码
		buffer.writeString(string.Empty);

		callback.Invoke(0, buffer.data);
		return;
    }

    /// <summary>
    /// Builds the per-run stats reply. The first request byte is a role id; in offline mode any
    /// value other than 255 gets status 1000 before anything is written, so only 255 reaches the
    /// stats code there. The reply holds a 16-byte session, the relay role's cloth, pet and level,
    /// one or two stats blocks, and three fixed bytes.
    /// </summary>
    public void ResponseForOpCode6(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
		// The request is copied into a fresh buffer sized to content so the typed readers can
		// parse it; the same pattern is used by every handler that reads its request this way.
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte theRoleId = tempBuffer.readUInt8();
		if (theRoleId != 255)
		{
			if (RM_Common.NetworkManager.OFFLINMODE)
			{
				//验证返回的数据
				callback.Invoke(1000, buffer.data);
				return;
			}
		}

        
        //session
        buffer.writeBytes(System.Guid.Empty.ToByteArray());
        // The reply speaks for the relay role: its cloth, pet and level follow the session bytes,
        // and its id decides whether a second stats block is sent.
        RM_DataManager.RoleData currentRole = RM_DataManager.GetRole(RM_DataManager.userData.RelayRoleId);
        buffer.writeUInt8(currentRole.clothId);
        buffer.writeUInt8(currentRole.petId);
        buffer.writeUInt8(currentRole.level);

        //位置
        ushort tempCount = (ushort)(currentRole.id == 0 ? 1 : 2);
        // tempCount is 1 when the relay role's id is 0 and 2 otherwise; the reader uses this
        // UInt16 to know how many blocks follow.
        buffer.writeUInt16(tempCount);

        // Block 0 always describes CurrentRoleId and block 1 the relay role. GetGameProperty
        // returns a map from property key to a double array; every key has a fixed slot and a
        // missing key writes zeros, so a block's size varies only with the two pair lists.
        for (int i = 0; i < tempCount; i++)
        {
            Dictionary<byte, double[]> tempData;
            if (i == 0)
            {
                tempData = RM_DataManager.GetGameProperty(RM_DataManager.userData.CurrentRoleId);
            }
            else
            {
                tempData = RM_DataManager.GetGameProperty(currentRole.id);
            }

            // Keys 1 to 14 are fractions sent as thousandths: a value of 0.25 goes out as 250,
            // with the ushort cast dropping any fractional part.
            for (byte j = 1; j < 15; j++)
            {
                buffer.writeUInt16((ushort)(!tempData.ContainsKey(j) ? 0 : tempData[j][0] * 1000));
            }
            // Key 15 is sent unscaled, while key 16 is scaled by 1000 like the keys before it.
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(15) ? 0 : tempData[15][0]));
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(16) ? 0 : tempData[16][0] * 1000));

            // Key 17 always fills two UInt16 slots, one for type 1 and one for type 2; its array
            // holds one (type, value) pair or, at length 4, two. For [2, 0.3, 1, 0.5] the type-1
            // slot gets 500 and the type-2 slot 300; a type found in neither pair writes 0.
            if (!tempData.ContainsKey(17))
            {
                buffer.writeUInt16(0);
                buffer.writeUInt16(0);
            }
            else
            {
                if (tempData[17][0] == 1)
                {
                    buffer.writeUInt16((ushort)(tempData[17][1] * 1000));
                }
                else if (tempData[17].Length == 4 && tempData[17][2] == 1)
                {
                    buffer.writeUInt16((ushort)(tempData[17][3] * 1000));
                }
                else
                {
                    buffer.writeUInt16(0);
                }

                if (tempData[17][0] == 2)
                {
                    buffer.writeUInt16((ushort)(tempData[17][1] * 1000));
                }
                else if (tempData[17].Length == 4 && tempData[17][2] == 2)
                {
                    buffer.writeUInt16((ushort)(tempData[17][3] * 1000));
                }
                else
                {
                    buffer.writeUInt16(0);
                }
            }

            buffer.writeUInt16((ushort)(!tempData.ContainsKey(18) ? 0 : tempData[18][0] * 1000));
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(19) ? 0 : tempData[19][0] * 1000));

            // Keys 20 and 21 are flat arrays of (id, value) pairs, so the count is Length / 2: six
            // doubles give three entries, each a byte id and a scaled UInt16, and an odd trailing
            // element is dropped by the integer division.
            ushort count = (ushort)(!tempData.ContainsKey(20) ? 0 : tempData[20].Length / 2);
            buffer.writeUInt16(count);
            for (int j = 0; j < count * 2; j += 2)
            {
                buffer.writeUInt8((byte)tempData[20][j]);
                buffer.writeUInt16((ushort)(tempData[20][j + 1] * 1000));
            }

            count = (ushort)(!tempData.ContainsKey(21) ? 0 : tempData[21].Length / 2);
            buffer.writeUInt16(count);
            for (int j = 0; j < count * 2; j += 2)
            {
                buffer.writeUInt8((byte)tempData[21][j]);
                buffer.writeUInt16((ushort)(tempData[21][j + 1] * 1000));
            }

            // Key 22 supplies two scaled values; keys 23 and 24 are single bytes.
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(22) ? 0D : tempData[22][0] * 1000.0D));
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(22) ? 0D : tempData[22][1] * 1000.0D));
            buffer.writeUInt8((byte)(!tempData.ContainsKey(23) ? 0 : tempData[23][0]));
            buffer.writeUInt8((byte)(!tempData.ContainsKey(24) ? 0 : tempData[24][0]));
            // Keys 25 to 32 are eight more scaled values; the loop stops before 33 because key 33
            // carries two unscaled values.
            for (byte j = 25; j < 33; j++)
            {
                buffer.writeUInt16((ushort)(!tempData.ContainsKey(j) ? 0D : tempData[j][0] * 1000.0D));
            }
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(33) ? 0D : tempData[33][0]));
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(33) ? 0D : tempData[33][1]));
            buffer.writeUInt8((byte)(!tempData.ContainsKey(34) ? 0 : tempData[34][0]));
            // Key 35 gives two scaled values and key 36 a final byte, closing the block.
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(35) ? 0D : tempData[35][0] * 1000.0D));
            buffer.writeUInt16((ushort)(!tempData.ContainsKey(35) ? 0D : tempData[35][1] * 1000.0D));
            buffer.writeUInt8((byte)(!tempData.ContainsKey(36) ? 0 : tempData[36][0]));
        }

		//是否开赛
		buffer.writeUInt8(1);

        //特殊地形id
        buffer.writeUInt8(0);
        //当前关卡倍率
        buffer.writeUInt8(10);

        // The three bytes before this call are the fixed values 1, 0 and 10. The callback runs
        // without an OFFLINMODE check.
        callback.Invoke(0, buffer.data);
    }

    /// <summary>
    /// Applies a finished run to the profile. Request in order: 16-byte session, UInt32 score, coin
    /// and diamond, then bytes for consume type, win flag, loser and combo, UInt32 base coin, three
    /// UInt16 counters, the used-item list, sixteen UInt16 values, a byte and the returned-item
    /// list.
    /// </summary>
    public void ResponseForOpCode7(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		// Every field below is read even when its value is unused, because each read moves the
		// cursor to the next field.
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
        //session
        byte[] tempSession = new byte[16];
		tempBuffer.readBytes(tempSession);
        //分数
        uint score = tempBuffer.readUInt32();
        // HighestScore only rises: an equal or lower score leaves it unchanged, and the reply
        // echoes the stored best.
        if (score > RM_DataManager.userData.HighestScore)
        {
            RM_DataManager.userData.HighestScore = score;
        }
        // Coins from the run are added straight to the balance; the diamond field is read only to
        // get past it.
        uint coin = tempBuffer.readUInt32();
        RM_DataManager.userData.Coin += coin;
        //积分
        uint diamond = tempBuffer.readUInt32();
        //消费类型
        byte consumeType = tempBuffer.readUInt8();
        RM_DataManager.userData.Diamond -= consumeType;

        //成功失败	
        byte ifWin = tempBuffer.readUInt8();
        //庄家
        byte whoLost = tempBuffer.readUInt8();
        //持续最大连击
        byte combo = tempBuffer.readUInt8();
        //基础金币
        uint baseCoin = tempBuffer.readUInt32();
        //暴击次数
        ushort critiCount = tempBuffer.readUInt16();
        //伤害总次数
        ushort attackCount = tempBuffer.readUInt16();
        //道具使用次数
        ushort itemCount = tempBuffer.readUInt16();

        // For each used item, templates with startUse 1 are left alone; others lose the used
        // amount, clamped at zero, so 5 in stock minus 3 leaves 2 and 3 minus 5 leaves 0.
        for (int i = 0; i < itemCount; i++)
        {
            byte itemID = tempBuffer.readUInt8();
            byte itemCount2 = tempBuffer.readUInt8();
            if (RM_ConfigItem.GetConfigItem(itemID).startUse != 1)
            {
                if (RM_DataManager.GetItem(itemID).amount > itemCount2)
                {
                    RM_DataManager.GetItem(itemID).amount -= itemCount2;
                }
                else
                {
                    RM_DataManager.GetItem(itemID).amount = 0;
                }
            }
        }

        //失败构成
        for (int i = 0; i < 16; i++)
        {
            // These sixteen values are consumed only to move the cursor to the fields that follow.
            tempBuffer.readUInt16();
        }


		// The byte read here is not used further in this handler; the list after it adds each
		// returned amount to item 200 + id.
		byte hisMaxPop = tempBuffer.readUInt8();
		itemCount = tempBuffer.readUInt16();
		byte curRestScore = 0;
		for (int i = 0; i < itemCount; i++)
		{
			byte id = tempBuffer.readUInt8();
			byte amount = tempBuffer.readUInt8();
			// curRestScore is a byte, so the summed amounts wrap past 255; item 161 then grows by
			// combo minus this sum.
			curRestScore += amount;
			RM_DataManager.GetItem((byte)(200 + id)).amount += amount;
		}
		//种子
		RM_DataManager.GetItem((byte)161).amount += (uint)(combo - curRestScore);
		//种子转换成明牌
		while (RM_DataManager.GetItem(161).amount >= RM_Config.initializeUsers[0].mingpaiConvertNum)
		{
			// Item 161 is exchanged for item 19 in batches of mingpaiConvertNum: with a batch of
			// 10 and 23 in stock the loop runs twice, leaving 3 and adding 2. A batch size of 0
			// would keep the condition true forever, so the config must keep it above zero.
			RM_DataManager.GetItem((byte)19).amount++;
			RM_DataManager.GetItem(161).amount -= RM_Config.initializeUsers[0].mingpaiConvertNum;
		}

        // Saved before the reply is built, so the stored profile already holds the new score,
        // coins and items.
        RM_DataManager.Serialize(RM_DataManager.userData);

        // Reply: a UInt32 zero, the best score, a UInt16 zero and a UInt8 zero, 11 bytes.
        buffer.writeUInt32(0);
        buffer.writeUInt32(RM_DataManager.userData.HighestScore);
        buffer.writeUInt16(0);
        buffer.writeUInt8(0);

        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Buys store entry id: its price is charged through Consumption in the entry's currency type,
    /// then goodsType picks the reward: 1 coins, 2 diamonds, 4 energy plus one counted stamina
    /// purchase, 5 goodsAmount of item param. Any other goodsType is charged but grants nothing
    /// here. The reply is empty.
    /// </summary>
    public void ResponseForOpCode9(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();
		RM_Config.Store store = RM_GoodsProperty.GetConfigStore(id);
		RM_DataManager.Consumption(store.currencyType, store.price);
		switch (store.goodsType)
		{
			case 1:
				RM_DataManager.userData.Coin += store.goodsAmount;
				break;
			case 2:
				RM_DataManager.userData.Diamond += store.goodsAmount;
				break;
			case 4:
				// goodsAmount is narrowed to a byte before the add, and the byte Energy field
				// wraps past 255.
				RM_DataManager.userData.Energy += (byte)store.goodsAmount;
				RM_DataManager.userData.BuyStaminaTimes++;
				break;
			case 5:
				RM_DataManager.GetItem(store.param).amount += (uint)store.goodsAmount;
				break;
		}
		RM_DataManager.Serialize(RM_DataManager.userData);

		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Raises role id by one level. The cost row comes from getRoleLevelUp at the current level: a
    /// zero tagPrice means paying coinPrice in currency 1, otherwise tagPrice units of item 200 +
    /// id are taken. TotalPop then grows by the new level's popularity minus the old one's, e.g.
    /// 120 - 100 adds 20.
    /// </summary>
    public void ResponseForOpCode10(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();
		// CurrentRoleLevel is a cached copy of the current role's level, so it is bumped
		// separately when the upgraded role is the current one.
		if (id == RM_DataManager.userData.CurrentRoleId)
		{
			RM_DataManager.userData.CurrentRoleLevel++;
		}
		for (int i = 0; i < RM_DataManager.userData.RoleList.Length; i++)
		{
			if (RM_DataManager.userData.RoleList[i].id == id)
			{
            
                RM_Config.RoleLevelUp levelUpInfo = RM_RoleProperty.getRoleLevelUp(id, RM_DataManager.userData.RoleList[i].level);
                RM_DataManager.Consumption(levelUpInfo.tagPrice == 0 ? (byte)1 : (byte)(200 + id), levelUpInfo.tagPrice == 0 ? levelUpInfo.coinPrice : levelUpInfo.tagPrice);
				RM_DataManager.userData.RoleList[i].level++;
                // The first lookup used the old level for the cost; this one uses the level just
                // reached. The break leaves later RoleList entries with the same id untouched.
                RM_DataManager.userData.TotalPop += ((uint)RM_RoleProperty.getRoleLevelUp(id, RM_DataManager.userData.RoleList[i].level).popularity - (uint)levelUpInfo.popularity);
                break;
			}
		}

		RM_DataManager.Serialize(RM_DataManager.userData);
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Sets role id's cloth to clothId without charging. When that role is current, the cached
    /// cloth id and cloth level are refreshed from the same RoleList entry so the snapshot in
    /// ResponseForOpCode2 matches. An id not in RoleList changes nothing, but the data is still
    /// saved.
    /// </summary>
    public void ResponseForOpCode11(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();
		byte clothId = tempBuffer.readUInt8();
		for (int i = 0; i < RM_DataManager.userData.RoleList.Length; i++)
		{
			if (RM_DataManager.userData.RoleList[i].id == id)
			{
				RM_DataManager.userData.RoleList[i].clothId = clothId;
				if (id == RM_DataManager.userData.CurrentRoleId)
				{
					RM_DataManager.userData.CurrentRoleClothId = clothId;
					RM_DataManager.userData.CurrentRoleClothLevel = RM_DataManager.userData.RoleList[i].clothLevel;
				}
				break;
			}
		}
		RM_DataManager.Serialize(RM_DataManager.userData);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Unlocks clothId at level 1 and consumes its three component equipments. For each of the
    /// config fields eqpId1 to eqpId3, the first bag equipment with that template is removed, taken
    /// off its owner first, and its GUID written to the reply, so the reply holds 0 to 48 bytes.
    /// </summary>
    public void ResponseForOpCode12(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);
        byte clothId = tempBuffer.readUInt8();

        RM_Config.Cloth clothInfo = RM_ConfigCloth.GetConfigCloth(clothId);

        // Array.Resize allocates a new array, so the grown array must be stored back into
        // LockedClothes; the new entry goes last.
        RM_DataManager.LockedClothData[] tempLockedCloth = RM_DataManager.userData.LockedClothes;
        RM_DataManager.LockedClothData tempLockedClothInfo = new RM_DataManager.LockedClothData();
        tempLockedClothInfo.id = clothId;
        tempLockedClothInfo.level = 1;
        Array.Resize(ref tempLockedCloth, tempLockedCloth.Length + 1);
        tempLockedCloth[tempLockedCloth.Length - 1] = tempLockedClothInfo;
        RM_DataManager.userData.LockedClothes = tempLockedCloth;

        for (int i = 1; i < 4; i++)
        {
            // The slot is read by reflection as eqpId1, eqpId2, eqpId3; the (byte) unboxing
            // requires those fields to be declared byte, and a missing field makes GetField return
            // null so the next call throws.
            System.Type classType = clothInfo.GetType();
            FieldInfo classField = classType.GetField("eqpId" + i);

            byte eqpID = (byte)classField.GetValue(clothInfo);
            RM_DataManager.EquipmentData[] tempEqps = RM_DataManager.userData.Equipments;
            for (int j = 0; j < tempEqps.Length; j++)
            {
                if (tempEqps[j].tampleId == eqpID)
                {
                    buffer.writeBytes(tempEqps[j].guid.ToByteArray());
                    // An equipped item also has an entry in its owner's equipments array, found
                    // there by template id and removed the same way as the bag entry.
                    if (tempEqps[j].ownerId != 0)
                    {
                        RM_DataManager.EquipmentData[] role = RM_DataManager.GetRole(tempEqps[j].ownerId).equipments;
                        for (int k = 0; k < role.Length; k++)
                        {
                            if (role[k].tampleId == eqpID)
                            {
                                // Removal swaps the match with the last element and shrinks by
                                // one, so order is not kept: removing index 1 of [A, B, C] leaves
                                // [A, C], removing index 0 leaves [C, B].
                                if (k != role.Length - 1)
                                {
                                    RM_DataManager.EquipmentData tempEquipment = role[role.Length - 1];
                                    role[role.Length - 1] = role[k];
                                    role[k] = tempEquipment;
                                }
                                Array.Resize(ref role, role.Length - 1);
                                // Stored back through GetRole because Array.Resize gave role a new
                                // array.
                                RM_DataManager.GetRole(tempEqps[j].ownerId).equipments = role;
                                break;
                            }
                        }
                    }
                    if (j != tempEqps.Length - 1)
                    {
                        RM_DataManager.EquipmentData tempEquipment = tempEqps[tempEqps.Length - 1];
                        tempEqps[tempEqps.Length - 1] = tempEqps[j];
                        tempEqps[j] = tempEquipment;
                    }
                    Array.Resize(ref tempEqps, tempEqps.Length - 1);
                    // Equipments gets the shrunk array for the same reason.
                    RM_DataManager.userData.Equipments = tempEqps;
                    break;
                }
            }
            RM_Config.Equipment configEqp = RM_EqpProperty.GetConfigEqp(eqpID);

            // TotalPop gains the component's popularity at its maximum level: base pop plus (max
            // level - 1) times popPerLevel, so pop 10, max level 5 and 3 per level add 22.
            RM_DataManager.userData.TotalPop += configEqp.pop + (uint)(RM_EqpProperty.getEqpMaxLevel(eqpID).maxLevel - 1) * configEqp.popPerLevel;
        }
        RM_DataManager.Serialize(RM_DataManager.userData);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Draws one lottery prize for cost entry id. If no lotteryCosts entry matches, costInfo keeps
    /// the values of a newly constructed LotteryCost. Pet lotteries (type 1) create a pet; other
    /// types create equipment.
    /// </summary>
    public void ResponseForOpCode13(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();
		RM_Config.LotteryCost costInfo = new RM_Config.LotteryCost();
		for (int i = 0; i < RM_Config.lotteryCosts.Length; i++)
		{
			if (RM_Config.lotteryCosts[i].id == id)
			{
				costInfo = RM_Config.lotteryCosts[i];
				break;
			}
		}

		// A ticket is spent when ticketId is non-zero and at least one is held; otherwise amount
		// is charged in priceType.
		if (costInfo.ticketId != 0 && RM_DataManager.GetItem(costInfo.ticketId).amount > 0)
		{
			RM_DataManager.Consumption(costInfo.ticketId, 1);
		}
		else
		{
			RM_DataManager.Consumption(costInfo.priceType, costInfo.amount);
		}

        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            int lottoryResult = 0;
            byte tempId = 1;
            byte tempType = 1;//1 PET 2 EQ
            Guid tempGUID = Guid.Empty;

            // The generator is reseeded from the timestamp on every draw, so draws with the same
            // timestamp value roll the same number. The int overload of Range excludes its upper
            // bound, giving a roll in [maxweight[0], maxweight[1]).
            UnityEngine.Random.seed = (int)(RM_Common.UserProperty.GetTimeStamp());
            int[] maxweight = RM_DataManager.GetLotteryMaxWeight(costInfo.type, costInfo.id);
            lottoryResult = UnityEngine.Random.Range(maxweight[0], maxweight[1]);
            if (costInfo.type == 1)
            {
                // The prize is the last entry of this lottery, in array order, whose weight is
                // below the roll; if none is, tempId stays 1. With weights 0, 40, 80 and a roll of
                // 50, the entries at 0 and 40 both qualify and the later one wins.
                for (int i = 0; i < RM_Config.petLotteries.Length; i++)
                {
                    if (RM_Config.petLotteries[i].id == costInfo.id)
                    {
                        if (RM_Config.petLotteries[i].weight < lottoryResult)
                        {
                            tempId = RM_Config.petLotteries[i].petID;
                        }
                    }
                }
                // tempType is 2 when GetPet already finds the drawn pet; the check runs before
                // NewPet.
                if (RM_DataManager.GetPet(tempId) != null) { tempType = 2; }
                RM_DataManager.NewPet(tempId);
            }
            else
            {
                for (int i = 0; i < RM_Config.equipmentLotteries.Length; i++)
                {
                    if (RM_Config.equipmentLotteries[i].id == costInfo.id)
                    {
                        if (RM_Config.equipmentLotteries[i].weight < lottoryResult)
                        {
                            tempId = RM_Config.equipmentLotteries[i].eqpID;
                        }
                    }
                }
                // Equipment prizes report the GUID of the newly created item; pet prizes leave
                // Guid.Empty.
                tempGUID = RM_DataManager.NewEquipment(tempId).guid;
            }
            // Reply: prize id, type, a zero byte, two UInt32 zeros and a 16-byte GUID, 27 bytes.
            buffer.writeUInt8(tempId);
            buffer.writeUInt8(tempType);
            buffer.writeUInt8(0);
            buffer.writeUInt32(0);
            buffer.writeUInt32(0);
            buffer.writeBytes(tempGUID.ToByteArray());
        }
        RM_DataManager.Serialize(RM_DataManager.userData);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Upgrades pet id by one level. The cost row is the first petUpgradeCosts entry whose level
    /// equals the pet's current level; with no match, a newly constructed row is used.
    /// </summary>
    public void ResponseForOpCode14(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();
		RM_DataManager.PetData pet = RM_DataManager.GetPet(id);
		RM_Config.Pet petConfig = RM_ConfigPet.GetConfigPet(id);
		RM_Config.PetUpgradeCost petUpgradeCost = new RM_Config.PetUpgradeCost();
		for (int i = 0; i < RM_Config.petUpgradeCosts.Length; i++)
		{
			if (RM_Config.petUpgradeCosts[i].level == pet.level)
			{
				petUpgradeCost = RM_Config.petUpgradeCosts[i];
				break;
			}
		}
		System.Type classType = petUpgradeCost.GetType();
		// The pet's quality selects columns by name: quality 3 reads coinPrice3 and diamondPrice3.
		// The unboxing casts need those fields declared uint and ushort respectively.
		uint coin = (uint)classType.GetField("coinPrice" + petConfig.quality).GetValue(petUpgradeCost);
		ushort cash = (ushort)classType.GetField("diamondPrice" + petConfig.quality).GetValue(petUpgradeCost);

		// A zero diamond price means paying coins (currency 1); otherwise only the diamond price
		// is charged (currency 2).
		RM_DataManager.Consumption(cash == 0 ? (byte)1 : (byte)2, cash == 0 ? coin : cash);
        // Only equipped pets count toward TotalPop, so for an owned pet the difference between the
        // next and current level's pop is added, computed before the level changes.
        if (pet.ownerId != 0)
        {
            RM_DataManager.userData.TotalPop += (uint)RM_PetProperty.getPetPop((byte)(pet.level + 1),petConfig.quality) - (uint)RM_PetProperty.getPetPop(pet.level, petConfig.quality);
        }
		RM_DataManager.GetPet(id).level++;

		RM_DataManager.Serialize(RM_DataManager.userData);

		// Reply: a zero byte and the 16 bytes of Guid.Empty.
		buffer.writeUInt8(0);
		buffer.writeBytes(Guid.Empty.ToByteArray());
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Upgrades the bag equipment with the request's 16-byte GUID; a payment type byte follows. The
    /// cost row is the first with eqpLevel equal to the current level, and quality picks the
    /// columns coinPriceN, diamondPriceN and successRateN; successRateN must be stored as double
    /// for the (double) unbox.
    /// </summary>
    public void ResponseForOpCode15(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
        
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);
        byte[] tempID = new byte[16];
        tempBuffer.readBytes(tempID);
        Guid Id = new Guid(tempID);
        byte type = tempBuffer.readUInt8();
        //定义升级操作结果 1.成功 2.失败
        byte result;

        RM_DataManager.EquipmentData equipmentInfo = RM_DataManager.GetEquipment(Id);
        RM_Config.Equipment configInfo = RM_EqpProperty.GetConfigEqp(equipmentInfo.tampleId);
        RM_Config.EquipmentUpgradeCost equipmentUpgradeCost = new RM_Config.EquipmentUpgradeCost();
        for (int i = 0; i < RM_Config.equipmentUpgradeCosts.Length; i++)
        {
            if (RM_Config.equipmentUpgradeCosts[i].eqpLevel == equipmentInfo.level)
            {
                equipmentUpgradeCost = RM_Config.equipmentUpgradeCosts[i];
                break;
            }
        }
        System.Type classType = equipmentUpgradeCost.GetType();
        uint coin = (uint)classType.GetField("coinPrice" + configInfo.quality).GetValue(equipmentUpgradeCost);
        uint cash = (uint)classType.GetField("diamondPrice" + configInfo.quality).GetValue(equipmentUpgradeCost);
        float successRate = (float)(double)classType.GetField("successRate" + configInfo.quality).GetValue(equipmentUpgradeCost);
        //扣除钱和钻 1为金 2为钻
        RM_DataManager.Consumption(type, type == 1 ? coin : cash);
        // Type 1 pays the coin price in currency 1; any other type pays the diamond price with
        // type as the currency code. Only type 2 skips the roll. The float Range can return 1, and
        // success means a roll at most successRate: a rate of 0.7 succeeds on 0.65 and fails on
        // 0.71. The charge stays taken on failure.
        if (type != 2)
        {
            UnityEngine.Random.seed = (int)(RM_Common.UserProperty.GetTimeStamp());
            float tempResult = UnityEngine.Random.Range(0f, 1f);
            if (tempResult <= successRate)
            {
                RM_DataManager.GetEquipment(Id).level += 1;
                // Popularity counts only equipped items, so the per-level gain is added just when
                // ownerId is non-zero.
                if(RM_DataManager.GetEquipment(Id).ownerId != 0)
                {
                    RM_DataManager.userData.TotalPop += configInfo.popPerLevel;
                }
                result = 1;
            }
            else
            {
                result = 2;
            }
        }
        else
        {
            RM_DataManager.GetEquipment(Id).level += 1;
            if (RM_DataManager.GetEquipment(Id).ownerId != 0)
            {
                RM_DataManager.userData.TotalPop += configInfo.popPerLevel;
            }
            result = 1;
        }
        RM_DataManager.Serialize(RM_DataManager.userData);
        // Reply is one byte: 1 for an upgrade, 2 for a failed roll.
        buffer.writeUInt8(result);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Puts pet petId on role roleId, first detaching whatever each side was linked to. Request:
    /// role byte then pet byte. When GetPet finds no pet, petData is null, so the role ends with
    /// that petId and level 0 and no pet gains an owner.
    /// </summary>
    public void ResponseForOpCode16(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);
        byte roleId = tempBuffer.readUInt8();
        byte petId = tempBuffer.readUInt8();
        RM_DataManager.RoleData roleData = RM_DataManager.GetRole(roleId);
        RM_DataManager.PetData petData = RM_DataManager.GetPet(petId);

        // The role's old pet loses its owner and its popularity leaves TotalPop.
        if (roleData != null && roleData.petId != 0)
        {
            RM_DataManager.userData.TotalPop -= (uint)RM_PetProperty.getPetPop(roleData.petLevel, RM_ConfigPet.GetConfigPet(roleData.petId).quality);
            RM_DataManager.GetPet(roleData.petId).ownerId = 0;
        }
        // If the new pet sits on another role, that role's pet fields are cleared and the pet's
        // popularity subtracted, so it can be added once below.
        if (petData != null && petData.ownerId != 0)
        {
            RM_DataManager.userData.TotalPop -= (uint)RM_PetProperty.getPetPop(petData.level, RM_ConfigPet.GetConfigPet(petData.id).quality);
            RM_DataManager.GetRole(petData.ownerId).petId = 0;
            RM_DataManager.GetRole(petData.ownerId).petLevel = 0;
        }

        RM_DataManager.GetRole(roleId).petId = petId;
        RM_DataManager.GetRole(roleId).petLevel = petData == null ? (byte)0 : petData.level;

        // CurrentPetId is set to petId for any roleId, while CurrentPetLevel changes only when the
        // pet exists.
        RM_DataManager.userData.CurrentPetId = petId;
        if (petData != null)
        {
            RM_DataManager.GetPet(petId).ownerId = roleId;
            RM_DataManager.userData.CurrentPetLevel = petData.level;
            RM_DataManager.userData.TotalPop += (uint)RM_PetProperty.getPetPop(petData.level, RM_ConfigPet.GetConfigPet(petData.id).quality);
        }
        RM_DataManager.Serialize(RM_DataManager.userData);
        // This handler has no OFFLINMODE early return; the empty reply is sent only when the flag
        // is set.
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Equips or unequips one bag equipment on a role. Request: role byte, 16-byte GUID, type (2
    /// removes, anything else equips) and slot position. The bag entry records owner and position,
    /// and the role holds its own EquipmentData entries in equipments.
    /// </summary>
    public void ResponseForOpCode17(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);
        byte roleId = tempBuffer.readUInt8();
        byte[] tempByte = new byte[16];
        tempBuffer.readBytes(tempByte);
        Guid Guid = new Guid(tempByte);
        byte type = tempBuffer.readUInt8();//1为装备 2为脱
        byte place = tempBuffer.readUInt8();
        RM_DataManager.RoleData roleData = RM_DataManager.GetRole(roleId);
        RM_DataManager.EquipmentData equipmentData = RM_DataManager.GetEquipment(Guid);
        // Unequipping clears owner and position on the bag entry, swaps the role's entry with the
        // same GUID to the end and shrinks the array, then subtracts pop + popPerLevel x (level -
        // 1): level 4 with pop 10 and 3 per level removes 19.
        if (type == 2)
        {
            RM_DataManager.GetEquipment(Guid).ownerId = 0;
            RM_DataManager.GetEquipment(Guid).position = 0;
            for (int i = 0; i < roleData.equipments.Length; i++)
            {
                if (roleData.equipments[i].guid == Guid)
                {
                    RM_DataManager.EquipmentData[] role = roleData.equipments;
                    if (i != roleData.equipments.Length - 1)
                    {
                        RM_DataManager.EquipmentData tempEquipment = role[i];
                        role[i] = role[role.Length - 1];
                        role[role.Length - 1] = tempEquipment;
                    }
                    Array.Resize(ref role, role.Length - 1);
                    RM_DataManager.GetRole(roleId).equipments = role;
                    break;
                }
            }
            RM_Config.Equipment configInfo = RM_EqpProperty.GetConfigEqp(equipmentData.tampleId);
            RM_DataManager.userData.TotalPop -= (configInfo.pop + configInfo.popPerLevel * (equipmentData.level - 1u));
        }
        else
        {
            // Equipping appends a new EquipmentData built from the bag entry's fields to the
            // role's array, then adds the same popularity that unequipping removes.
            RM_DataManager.GetEquipment(Guid).ownerId = roleId;
            RM_DataManager.GetEquipment(Guid).position = place;
            RM_DataManager.EquipmentData[] tempEquipments = roleData.equipments;
            Array.Resize(ref tempEquipments, tempEquipments.Length + 1);
            RM_DataManager.EquipmentData tempEquipment = new RM_DataManager.EquipmentData();
            tempEquipment.guid = Guid;
            tempEquipment.level = equipmentData.level;
            tempEquipment.ownerId = roleId;
            tempEquipment.position = place;
            tempEquipment.tampleId = equipmentData.tampleId;
            tempEquipments[tempEquipments.Length - 1] = tempEquipment;
            RM_DataManager.GetRole(roleId).equipments = tempEquipments;
            RM_Config.Equipment configInfo = RM_EqpProperty.GetConfigEqp(equipmentData.tampleId);
            RM_DataManager.userData.TotalPop += (configInfo.pop + configInfo.popPerLevel * (equipmentData.level - 1u));
        }
        RM_DataManager.Serialize(RM_DataManager.userData);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Sends the bag section alone, ignoring content, in the same order and record sizes as the bag
    /// part of ResponseForOpCode2: BagLimit, pets, cars, equipment, items, owned templates.
    /// </summary>
    public void ResponseForOpCode18(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
		buffer.clear();
		buffer.writeUInt8(RM_DataManager.userData.BagLimit);

		//Pet
		buffer.writeUInt16((ushort)RM_DataManager.userData.Pets.Length);
		for (int i = 0; i < RM_DataManager.userData.Pets.Length; i++)
		{
			buffer.writeUInt8(RM_DataManager.userData.Pets[i].id);
			buffer.writeUInt8(RM_DataManager.userData.Pets[i].level);
			buffer.writeUInt8(RM_DataManager.userData.Pets[i].ownerId);
		}

        //Car
        buffer.writeUInt16((ushort)RM_DataManager.userData.Cars.Length);
        for (int i = 0; i < RM_DataManager.userData.Cars.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.Cars[i].id);
            buffer.writeUInt8(RM_DataManager.userData.Cars[i].level);
            buffer.writeUInt8(RM_DataManager.userData.Cars[i].ownerId);
        }
        //Equipment 装备
        buffer.writeUInt16((ushort)RM_DataManager.userData.Equipments.Length);
		for (int i = 0; i < RM_DataManager.userData.Equipments.Length; i++)
		{
			buffer.writeUInt8(RM_DataManager.userData.Equipments[i].tampleId);
			buffer.writeUInt8(RM_DataManager.userData.Equipments[i].level);

			buffer.writeBytes(RM_DataManager.userData.Equipments[i].guid.ToByteArray());
			buffer.writeUInt8(RM_DataManager.userData.Equipments[i].ownerId);

			buffer.writeUInt8(RM_DataManager.userData.Equipments[i].position);
		}
		//Item 道具
		buffer.writeUInt16((ushort)RM_DataManager.userData.Items.Length);
		for (int i = 0; i < RM_DataManager.userData.Items.Length; i++)
		{
			buffer.writeUInt8(RM_DataManager.userData.Items[i].id);
			buffer.writeUInt32(RM_DataManager.userData.Items[i].amount);
		}

        buffer.writeUInt16((ushort)RM_DataManager.userData.OwnedEquipments.Length);
        for (int i = 0; i < RM_DataManager.userData.OwnedEquipments.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.OwnedEquipments[i].tampleId);
        }
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Like the other handlers that end after the OFFLINMODE check, this opcode gets status 1000
    /// and an empty payload in offline mode and changes no data.
    /// </summary>
    public void ResponseForOpCode20(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
        
    }

    public void ResponseForOpCode21(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
    }

    public void ResponseForOpCode22(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
    }

    public void ResponseForOpCode23(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
    }

    public void ResponseForOpCode24(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

    }

    public void ResponseForOpCode25(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

    }

    public void ResponseForOpCode26(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

    }
    
    /// <summary>
    /// Claims a reward chosen by the type byte, saves, and replies with daily task step, id and
    /// progress (6 bytes), the same layout ResponseForOpCode41 sends.
    /// </summary>
    public void ResponseForOpCode27(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte type = tempBuffer.readUInt8();
		switch (type)
		{
			// Type 2 grants every type-2 award whose param equals ContinueDay; the reset to 0
			// comes after the loop because the loop compares against the old value.
			case 2:
				foreach (RM_Config.Award award in RM_Config.awards)
				{
					if (award.type == 2 && award.param == RM_DataManager.userData.ContinueDay)
						RM_DataManager.GetAward(award.id);
				}
				RM_DataManager.userData.ContinueDay = 0;
				break;
			// Type 3 grants awards for the current DailyTaskStep before the step advances, draws a
			// new task id and resets progress. Past step 5 the UTC time is stored and
			// DailyTaskContinueTimes rises, capped at 7.
			case 3:
				foreach (RM_Config.Award award in RM_Config.awards)
				{
					if (award.type == 3 && award.param == RM_DataManager.userData.DailyTaskStep)
						RM_DataManager.GetAward(award.id);
				}
				RM_DataManager.userData.DailyTaskId = RM_DataManager.GetDailyTaskId();
				RM_DataManager.userData.DailyTaskProgress = 0;
				RM_DataManager.userData.DailyTaskStep++;
				if (RM_DataManager.userData.DailyTaskStep > 5)
				{
					RM_DataManager.userData.DailyTaskContinueDays = DateTime.UtcNow;
					if (RM_DataManager.userData.DailyTaskContinueTimes < 7)
						RM_DataManager.userData.DailyTaskContinueTimes++;
				}
				break;
			// Type 5 and any unlisted type change nothing but are still saved and answered.
			case 5:
                
                break;
            case 12:
                // Week card: diamonds gain the VIP bonus plus rewardAmount1 of the first type-12
                // award, or 50 when none exists; one card day is used and WeekCardRecived is set
                // to 1.
                uint tempNum = 50;
                foreach (RM_Config.Award item in RM_Config.awards)
		        {
                    if (item.type == 12)
                    {
                        tempNum = item.rewardAmount1;
                        break;
                    }
                }
                RM_DataManager.userData.Diamond += RM_VIPAddition.getWeekCardGemPlus() + tempNum;
                RM_DataManager.userData.WeekCardDays--;
                RM_DataManager.userData.WeekCardRecived = 1;
                break;
		}
		
		RM_DataManager.Serialize(RM_DataManager.userData);

		buffer.writeUInt8(RM_DataManager.userData.DailyTaskStep);
		buffer.writeUInt8(RM_DataManager.userData.DailyTaskId);
		buffer.writeUInt32(RM_DataManager.userData.DailyTaskProgress);

		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }
    
    public void ResponseForOpCode28(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
    }

    /// <summary>
    /// Runs a concert at the requested level: GetConcertCost, GetConcertAward and GetConcertPop are
    /// called in that order, then the data is saved.
    /// </summary>
    public void ResponseForOpCode29(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte level = tempBuffer.readUInt8();
		RM_DataManager.GetConcertCost(level);
		short awardCoin = RM_DataManager.GetConcertAward(level);
		int[] newPop = RM_DataManager.GetConcertPop(level);

		RM_DataManager.Serialize(RM_DataManager.userData);

        // Reply: award coin as UInt16, newPop[0] as a byte, newPop[1] and newPop[2] as UInt32, so
        // GetConcertPop must return at least three values.
        buffer.writeUInt16((ushort)awardCoin);
        buffer.writeUInt8((byte)newPop[0]);
		buffer.writeUInt32((uint)newPop[1]);
        buffer.writeUInt32((uint)newPop[2]);
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Makes the requested role current and copies its fields into the cached Current* fields of
    /// userData. If that role was the relay role, the old current role becomes the relay, so the
    /// two swap.
    /// </summary>
    public void ResponseForOpCode30(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte currentRoleId = tempBuffer.readUInt8();
		// Must run before CurrentRoleId is overwritten below, because it reads the old value.
		if (currentRoleId == RM_DataManager.userData.RelayRoleId)
		{
			RM_DataManager.userData.RelayRoleId = RM_DataManager.userData.CurrentRoleId;
		}
        RM_DataManager.RoleData newCurrentRole = RM_DataManager.GetRole(currentRoleId);
        RM_DataManager.userData.CurrentPetId = newCurrentRole.petId;
        RM_DataManager.userData.CurrentPetLevel = newCurrentRole.petLevel;
		RM_DataManager.userData.CurrentRoleId = currentRoleId;
		RM_DataManager.userData.CurrentRoleLevel = newCurrentRole.level;
        
        RM_DataManager.userData.CurrentRoleClothId = newCurrentRole.clothId;
		RM_DataManager.userData.CurrentRoleClothLevel = newCurrentRole.clothLevel;
		// Stores the role's array reference, so both fields point at the same array object until
		// one of them is replaced.
		RM_DataManager.userData.CurrentRoleEquipment = newCurrentRole.equipments;
		RM_DataManager.userData.CurrentRoleExtraPop = newCurrentRole.extraPop;
		// The max level comes from the role config's levelCap rather than from the RoleList entry.
		RM_DataManager.userData.CurrentRoleMaxLevel = RM_ConfigRole.GetConfigRole(currentRoleId).levelCap;
		RM_DataManager.userData.CurrentCarId = newCurrentRole.carId;
		RM_DataManager.userData.CurrentCarLevel = newCurrentRole.carLevel;

		RM_DataManager.Serialize(RM_DataManager.userData);


        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Buys item id for its coin price, or its diamond price when that is non-zero. Item 11 has its
    /// amount overwritten with a randomly drawn buff id, which is also the only reply byte; other
    /// items gain one unit and reply empty.
    /// </summary>
    public void ResponseForOpCode31(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();
		RM_Config.Item item = RM_ItemProperty.GetItemConfig(id);
		RM_DataManager.Consumption(item.diamondPrice == 0 ? (byte)1 : (byte)2, item.diamondPrice == 0 ? item.coinPrice : item.diamondPrice);
        if (id == 11)
        {
            // The seed mixes the timestamp with a draw taken from the generator's previous state.
            UnityEngine.Random.seed = (int)(RM_Common.UserProperty.GetTimeStamp()) + UnityEngine.Random.Range(0, 1024);
            // The last randomBuffs weight is the exclusive upper bound of the roll.
            int maxValue = (int)RM_Config.randomBuffs[RM_Config.randomBuffs.Length - 1].weight;
            int tempNum = UnityEngine.Random.Range(0, maxValue);
            byte tempId = 1;
            // Walking backward and overwriting on each hit leaves the lowest index whose weight
            // exceeds the roll: weights 10, 30, 60 with a roll of 25 hit 60 then 30, so the second
            // entry's id wins. If nothing exceeds the roll, tempId stays 1.
            for (int i = RM_Config.randomBuffs.Length - 1; i >= 0; i--)
            {
                if(tempNum < RM_Config.randomBuffs[i].weight)
                {
                    tempId = RM_Config.randomBuffs[i].id;
                }
            }
            RM_DataManager.GetItem(id).amount = tempId;
            buffer.writeUInt8(tempId);
        }
        else
        {
            RM_DataManager.GetItem(id).amount++;
        }
		RM_DataManager.Serialize(RM_DataManager.userData);

        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Sends the RoleList section alone, ignoring content, with the same 13-byte header and counted
    /// equipment list per role as ResponseForOpCode2.
    /// </summary>
    public void ResponseForOpCode32(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        buffer.writeUInt16((ushort)RM_DataManager.userData.RoleList.Length);
        for (int i = 0; i < RM_DataManager.userData.RoleList.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].id);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].clothLevel);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].level);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].maxLevel);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].clothId);
            buffer.writeUInt32(RM_DataManager.userData.RoleList[i].extraPop);

            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].petId);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].petLevel);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].carId);
            buffer.writeUInt8(RM_DataManager.userData.RoleList[i].carLevel);

            //Equipment 装备
            buffer.writeUInt16((ushort)RM_DataManager.userData.RoleList[i].equipments.Length);
            for (int j = 0; j < RM_DataManager.userData.RoleList[i].equipments.Length; j++)
            {
                buffer.writeUInt8(RM_DataManager.userData.RoleList[i].equipments[j].tampleId);
                buffer.writeUInt8(RM_DataManager.userData.RoleList[i].equipments[j].level);

                buffer.writeBytes(RM_DataManager.userData.RoleList[i].equipments[j].guid.ToByteArray());
                buffer.writeUInt8(RM_DataManager.userData.RoleList[i].equipments[j].position);
            }
        }
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Expands the bag: the bagUnlockPrices row whose slotCount equals the current BagLimit sets a
    /// diamond cost (currency 2), and the limit then grows by 5. With no matching row nothing is
    /// charged or added, but the data is still saved.
    /// </summary>
    public void ResponseForOpCode33(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
       
        for (int i = 0; i < RM_Config.bagUnlockPrices.Length; i++)
		{
			if (RM_Config.bagUnlockPrices[i].slotCount == RM_DataManager.userData.BagLimit)
			{
                RM_DataManager.Consumption(2, RM_Config.bagUnlockPrices[i].unlockPrice);
                RM_DataManager.userData.BagLimit += 5;
				break;
			}
		}
        RM_DataManager.Serialize(RM_DataManager.userData);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Sells the bag equipment with the request's 16-byte GUID: coins rise by getReinforceCost for
    /// its level and quality, GetSingleAward runs with 7, the config's sellPart and 5, and the bag
    /// entry is removed. Reply: the new coin total as UInt32 and sellPart as one byte.
    /// </summary>
    public void ResponseForOpCode34(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte[] tempID = new byte[16];
		tempBuffer.readBytes(tempID);
		System.Guid Id = new Guid(tempID);

		RM_DataManager.EquipmentData equipmentInfo= RM_DataManager.GetEquipment(Id);
		RM_Config.Equipment configInfo = RM_EqpProperty.GetConfigEqp(equipmentInfo.tampleId);
		RM_DataManager.userData.Coin += RM_EqpProperty.getReinforceCost(equipmentInfo.level, configInfo.quality);

        RM_DataManager.GetSingleAward(7, configInfo.sellPart,5);

		// Only the bag array is searched, matching by GUID rather than by template id as
		// ResponseForOpCode12 does; the swap-and-shrink leaves the other entries in a new order.
		RM_DataManager.EquipmentData[] tempEqps = RM_DataManager.userData.Equipments;
		for (int j = 0; j < tempEqps.Length; j++)
		{
			if (tempEqps[j].guid == Id)
			{
				if (j != tempEqps.Length - 1)
				{
					RM_DataManager.EquipmentData tempEquipment = tempEqps[j];
					tempEqps[j] = tempEqps[tempEqps.Length - 1];
					tempEqps[tempEqps.Length - 1] = tempEquipment;
				}
				Array.Resize(ref tempEqps, tempEqps.Length - 1);
				RM_DataManager.userData.Equipments = tempEqps;
				break;
			}
		}

		RM_DataManager.Serialize(RM_DataManager.userData);
		buffer.writeUInt32(RM_DataManager.userData.Coin);
		buffer.writeUInt8((byte)configInfo.sellPart);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Unlocks role id: tagPrice units of item 200 + id are consumed and a RoleData appended at
    /// level 1, cloth level 1, no cloth, pet or equipment, maxLevel from levelCap and car fields at
    /// their defaults. TotalPop gains the level-1 popularity, the base that ResponseForOpCode10
    /// later adds per-level deltas to.
    /// </summary>
    public void ResponseForOpCode35(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();

		RM_DataManager.Consumption((byte)(200 + id), RM_ConfigRole.GetConfigRole(id).tagPrice);
		
		RM_DataManager.RoleData[] tempData = RM_DataManager.userData.RoleList;
		RM_DataManager.RoleData tempRoleData = new RM_DataManager.RoleData();
		tempRoleData.clothId = 0;
		tempRoleData.clothLevel = 1;
		tempRoleData.equipments = new RM_DataManager.EquipmentData[0];
		tempRoleData.extraPop = 0;
		tempRoleData.id = id;
		tempRoleData.level = 1;
		tempRoleData.maxLevel = RM_ConfigRole.GetConfigRole(id).levelCap;
		tempRoleData.petId = 0;
		tempRoleData.petLevel = 0;
		Array.Resize(ref tempData, tempData.Length + 1);
		tempData[tempData.Length - 1] = tempRoleData;

		RM_DataManager.userData.RoleList = tempData;
        RM_DataManager.userData.TotalPop += RM_RoleProperty.getRoleLevelUp(id, 1).popularity;
        RM_DataManager.Serialize(RM_DataManager.userData);

        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Stores the first request byte as RelayRoleId and saves; ResponseForOpCode6 builds its reply
    /// around this role.
    /// </summary>
    public void ResponseForOpCode37(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();
		RM_DataManager.userData.RelayRoleId = id;
		RM_DataManager.Serialize(RM_DataManager.userData);
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Ranking summary: TotalPop, fixed zero fields and three claim counters. Widths in order:
    /// UInt32, UInt32, UInt16, three UInt8 counters, UInt8, UInt16 and three UInt8, 19 bytes.
    /// </summary>
    public void ResponseForOpCode38(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
        //totalPop
        buffer.writeUInt32(RM_DataManager.userData.TotalPop);
        //美力
        buffer.writeUInt32(0);
        //荣耀等级 强度值 品质 名声等级
        buffer.writeUInt16(0);
        //地域领奖
        buffer.writeUInt8(RM_DataManager.userData.AreaTimes);
        //国家领奖
        buffer.writeUInt8(RM_DataManager.userData.CountryTimes);
        //世界领奖
        buffer.writeUInt8(RM_DataManager.userData.WorldTimes);
        //商店刷新次数
        buffer.writeUInt8(0);
        //美丽度
        buffer.writeUInt16(0);
        //地域名次
        buffer.writeUInt8(0);
        //国家名次
        buffer.writeUInt8(0);
        //世界名次
        buffer.writeUInt8(0);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }
    #region ElseToDeal

    /// <summary>
    /// Daily task status in the same 6-byte layout ResponseForOpCode27 ends with; sent only when
    /// OFFLINMODE is set.
    /// </summary>
    public void ResponseForOpCode41(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        buffer.writeUInt8(RM_DataManager.userData.DailyTaskStep);
        buffer.writeUInt8(RM_DataManager.userData.DailyTaskId);
        buffer.writeUInt32(RM_DataManager.userData.DailyTaskProgress);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Tutorial progress only moves forward: a request of 5 against a stored 7 is ignored, and
    /// saving happens only when the value changes.
    /// </summary>
    public void ResponseForOpCode42(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);

		ushort state = tempBuffer.readUInt16();

		if (RM_DataManager.userData.TutorialState < state)
		{
			RM_DataManager.userData.TutorialState = state;
			RM_DataManager.Serialize(RM_DataManager.userData);
		}

		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Stores the request string as NickName and saves; the reply is empty.
    /// </summary>
    public void ResponseForOpCode43(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
		buffer.clear();
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		string userName = tempBuffer.readString();
		RM_DataManager.userData.NickName = userName;
		RM_DataManager.Serialize(RM_DataManager.userData); 
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Sends the unlocked cloth list alone, two bytes per cloth, as in ResponseForOpCode2.
    /// </summary>
    public void ResponseForOpCode46(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        buffer.writeUInt16((ushort)RM_DataManager.userData.LockedClothes.Length);
        for (int i = 0; i < RM_DataManager.userData.LockedClothes.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.userData.LockedClothes[i].id);
            buffer.writeUInt8(RM_DataManager.userData.LockedClothes[i].level);
        }
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Sends the campaign list alone in exactly the nested layout ResponseForOpCode2 uses for it.
    /// </summary>
    public void ResponseForOpCode47(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();

        //活动
        buffer.writeUInt16((ushort)RM_DataManager.userData.Campaigns.Count);
        foreach (KeyValuePair<byte, RM_DataManager.CampaignData> item in RM_DataManager.userData.Campaigns)
        {
            buffer.writeUInt8((byte)item.Value.id);
            buffer.writeUInt8(item.Value.type);
            buffer.writeUInt32(item.Value.startTime);
            buffer.writeUInt32(item.Value.endTime);
            buffer.writeUInt8(item.Value.step);
            buffer.writeUInt32(item.Value.progress);
            buffer.writeString(item.Value.title);
            buffer.writeString(item.Value.desc);
            buffer.writeUInt16((ushort)item.Value.details.Length);

            for (int i = 0; i < item.Value.details.Length; i++)
            {
                buffer.writeUInt8(item.Value.details[i].type);
                buffer.writeUInt8(item.Value.details[i].isAccumulate);
                buffer.writeUInt32(item.Value.details[i].param1);
                buffer.writeUInt32(item.Value.details[i].param2);
                buffer.writeString(item.Value.details[i].title);
                buffer.writeUInt16((ushort)item.Value.details[i].awards.Length);

                for (int j = 0; j < item.Value.details[i].awards.Length; j++)
                {
                    buffer.writeUInt8(item.Value.details[i].awards[j].awardType);
                    buffer.writeUInt32(item.Value.details[i].awards[j].amount);
                    buffer.writeUInt32(item.Value.details[i].awards[j].param);
                    buffer.writeUInt8(item.Value.details[i].awards[j].icon);
                }
            }
        }
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Claims the awards of a campaign's current step. step is 1-based: step 1 pays details[0], so
    /// step must be at least 1.
    /// </summary>
    public void ResponseForOpCode50(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if(RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		// The id arrives as UInt16 but is narrowed to a byte for the lookup, so 257 and 1 find the
		// same campaign.
		ushort id = tempBuffer.readUInt16();
		RM_DataManager.CampaignData campainghInfo = RM_DataManager.GetCampaingn((byte)id);

		for (int i = 0; i < campainghInfo.details[campainghInfo.step - 1].awards.Length;i++ )
		{
			RM_DataManager.GetSingleAward(campainghInfo.details[campainghInfo.step - 1].awards[i].awardType, campainghInfo.details[campainghInfo.step - 1].awards[i].amount, (short)campainghInfo.details[campainghInfo.step - 1].awards[i].param);
		}

        // The step advances only while it is below the number of details, so a campaign on its
        // last step stays there; progress resets on advance unless the campaign type is 7.
        if (campainghInfo.step < campainghInfo.details.Length)
        {
            if(campainghInfo.type != 7)
            {
                RM_DataManager.GetCampaingn((byte)id).progress = 0;
            }
			RM_DataManager.GetCampaingn((byte)id).step++;
        }
		RM_DataManager.Serialize(RM_DataManager.userData);
        
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Sends the star store; type 1 first counts a refresh and regenerates the list.
    /// </summary>
    public void ResponseForOpCode51(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte type = tempBuffer.readUInt8();
		if (type == 1)
		{
			RM_DataManager.userData.StarStoreRefreshTime++;
			RM_DataManager.NewStarStoreList();
		}

		// The reply always claims six entries and reads indexes 0 to 5, so StarStoreList must hold
		// at least six. Each entry is 17 bytes: number, type, UInt16 id, UInt32 amount, UInt32
		// coin price, UInt32 diamond price and the purchased flag.
		buffer.writeUInt16(6);
		RM_DataManager.StarStoreGoods[] tempData = RM_DataManager.userData.StarStoreList;
		for (int i = 0; i < 6; i++)
		{
			buffer.writeUInt8(tempData[i].number);
			buffer.writeUInt8(tempData[i].type);
			buffer.writeUInt16(tempData[i].id);
			buffer.writeUInt32(tempData[i].amount);
			buffer.writeUInt32(tempData[i].coinPrice);
			buffer.writeUInt32(tempData[i].diamondPrice);
			buffer.writeUInt8(tempData[i].purchased);
		}
		RM_DataManager.Serialize(RM_DataManager.userData);

		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Buys the star store entry at the request index: pays diamonds when its diamond price is
    /// non-zero, else coins, grants its reward through GetSingleAward and marks it purchased.
    /// </summary>
    public void ResponseForOpCode52(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte id = tempBuffer.readUInt8();
		RM_DataManager.StarStoreGoods tempInfo = RM_DataManager.userData.StarStoreList[id];
		RM_DataManager.Consumption(tempInfo.diamondPrice == 0 ? (byte)1 : (byte)2, tempInfo.diamondPrice == 0 ? tempInfo.coinPrice : tempInfo.diamondPrice);
        // Reset to an empty array before granting so the check below sees only entries placed
        // there while the award runs; the reply carries the first one's template and GUID, or 0
        // and Guid.Empty.
        RM_DataManager.tempEquipments = new RM_DataManager.EquipmentData[0];
		RM_DataManager.GetSingleAward(tempInfo.type, tempInfo.amount, (short)tempInfo.id);
		RM_DataManager.userData.StarStoreList[id].purchased = 1;
		RM_DataManager.Serialize(RM_DataManager.userData);
		if (RM_DataManager.tempEquipments.Length > 0)
		{
			buffer.writeUInt8(RM_DataManager.tempEquipments[0].tampleId);
			buffer.writeBytes(RM_DataManager.tempEquipments[0].guid.ToByteArray());
		}
		else
		{
			buffer.writeUInt8(0);
			buffer.writeBytes(Guid.Empty.ToByteArray());
		}
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Claims main task id: grants its reward, drops the task, then tries one user level-up. Reply:
    /// a UInt16 count of equipment from the level reward, each as template byte and GUID, then the
    /// counted task list of 7-byte records, then a UInt32 zero.
    /// </summary>
    public void ResponseForOpCode53(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);

        ushort id = tempBuffer.readUInt16();
        RM_Config.MainTask mainTask = RM_DataManager.GetMainTaskConfig((short)id);
        RM_DataManager.GetAward(mainTask.rewardId);

        // tempTasks starts as the stored array; the swap below reorders that stored array in
        // place, while Array.Resize yields new arrays that reach MainTasks only when assigned back
        // at the end.
        RM_DataManager.MainTaskData[] tempTasks = RM_DataManager.userData.MainTasks;
        for (int i = 0; i < tempTasks.Length; i++)
        {
            if (tempTasks[i].id == id)
            {
                if (i != tempTasks.Length - 1)
                {
                    RM_DataManager.MainTaskData tempTask = tempTasks[tempTasks.Length - 1];
                    tempTasks[tempTasks.Length - 1] = tempTasks[i];
                    tempTasks[i] = tempTask;
                }
                Array.Resize(ref tempTasks, tempTasks.Length - 1);
                break;
            }
        }

        // The level table is indexed by the current level: at level 3 the check uses
        // userLevelUps[3], and after the increment the reward comes from userLevelUps[UserLevel -
        // 1], the same row. Both branches end in break, so at most one level is gained per call
        // and exactly one equipment count is written.
        int rtemp = RM_DataManager.userData.UserLevel;
        while (true)
        {
            if (rtemp < RM_Config.userLevelUps.Length && RM_Config.userLevelUps[rtemp].reqEXP <= RM_DataManager.userData.UserExp)
            {
                // The required experience is spent and the rest carries over: 130 against a
                // requirement of 100 leaves 30.
                RM_DataManager.userData.UserExp -= RM_Config.userLevelUps[rtemp].reqEXP;
                RM_DataManager.userData.UserLevel += 1;
                RM_DataManager.tempEquipments = new RM_DataManager.EquipmentData[0];
                RM_DataManager.GetAward(RM_Config.userLevelUps[RM_DataManager.userData.UserLevel - 1].levelReward);

                // Every main task whose levelRequire equals the new level is appended with state
                // 0, and its progress is seeded from current data by questType, so goals already
                // met start partly or fully complete.
                foreach (RM_Config.MainTask mainTaskInfo in RM_Config.mainTasks)
                {
                    if (mainTaskInfo.levelRequire != RM_DataManager.userData.UserLevel)
                    {
                        continue;
                    }
                    Array.Resize(ref tempTasks, tempTasks.Length + 1);
                    tempTasks[tempTasks.Length - 1] = new RM_DataManager.MainTaskData();
                    tempTasks[tempTasks.Length - 1].id = (ushort)mainTaskInfo.id;
                    tempTasks[tempTasks.Length - 1].progress = 0;
                    tempTasks[tempTasks.Length - 1].recivedState = 0;

                    // Type 18: with param2 set, progress is that role's level, or 0 when it is not
                    // owned; without it, the sum of all role levels.
                    if (mainTaskInfo.questType == 18)
                    {
                        if (mainTaskInfo.param2 != 0)
                        {
                            tempTasks[tempTasks.Length - 1].progress = (uint)(RM_DataManager.GetRole((byte)mainTaskInfo.param2) == null ? 0 : RM_DataManager.GetRole((byte)mainTaskInfo.param2).level);
                        }
                        else
                        {

                            foreach (RM_DataManager.RoleData role in RM_DataManager.userData.RoleList)
                            {
                                tempTasks[tempTasks.Length - 1].progress += role.level;
                            }
                        }
                    }
                    else if (mainTaskInfo.questType == 20)
                    {
                        // Types 20, 23 and 25 to 29 copy one counter each: pet count, TotalPop,
                        // coins, diamonds and money spent, total days, payment count.
                        tempTasks[tempTasks.Length - 1].progress = (uint)RM_DataManager.userData.Pets.Length;
                    }
                    else if (mainTaskInfo.questType == 23)
                    {
                        tempTasks[tempTasks.Length - 1].progress = RM_DataManager.userData.TotalPop;
                    }
                    else if (mainTaskInfo.questType == 25)
                    {
                        tempTasks[tempTasks.Length - 1].progress = RM_DataManager.userData.CoinCost;
                    }
                    else if (mainTaskInfo.questType == 26)
                    {
                        tempTasks[tempTasks.Length - 1].progress = RM_DataManager.userData.DiamondCost;
                    }
                    else if (mainTaskInfo.questType == 27)
                    {
                        tempTasks[tempTasks.Length - 1].progress = RM_DataManager.userData.RMBCost;
                    }
                    else if (mainTaskInfo.questType == 28)
                    {
                        tempTasks[tempTasks.Length - 1].progress = RM_DataManager.userData.TotalDays;
                    }
                    else if (mainTaskInfo.questType == 29)
                    {
                        tempTasks[tempTasks.Length - 1].progress = RM_DataManager.userData.PaymentTimes;
                    }
                    else if (mainTaskInfo.questType == 31)
                    {
                        // Types 31 and 33 are flags: progress 1 when the param2 role is owned or
                        // the param2 cloth is unlocked.
                        if (RM_DataManager.GetRole((byte)mainTaskInfo.param2) != null)
                        {
                            tempTasks[tempTasks.Length - 1].progress = 1;
                        }
                    }
                    else if (mainTaskInfo.questType == 32)
                    {
						tempTasks[tempTasks.Length - 1].progress = (uint)RM_DataManager.userData.RoleList.Length;
                    }
                    else if (mainTaskInfo.questType == 33)
                    {
                        foreach (RM_DataManager.LockedClothData cloth in RM_DataManager.userData.LockedClothes)
                        {
                            if (cloth.id == mainTaskInfo.param2)
                            {
                                tempTasks[tempTasks.Length - 1].progress = 1;
                                break;
                            }
                        }
                    }
                    else if (mainTaskInfo.questType == 34)
                    {
                        // Type 34: level of pet param2, or the highest pet level when param2 is 0.
                        if (mainTaskInfo.param2 != 0)
                        {
                            tempTasks[tempTasks.Length - 1].progress = (uint)(RM_DataManager.GetPet((byte)mainTaskInfo.param2) == null ? 0 : RM_DataManager.GetPet((byte)mainTaskInfo.param2).level);

                        }
                        else
                        {
                            uint maxLevel = 0;
                            foreach (RM_DataManager.PetData pet in RM_DataManager.userData.Pets)
                            {
                                if (pet.level > maxLevel)
                                {
                                    maxLevel = pet.level;
                                }
                            }
                            tempTasks[tempTasks.Length - 1].progress = maxLevel;
                        }
                    }
                    else if (mainTaskInfo.questType == 35)
                    {
                        // Type 35 counts bag equipment, all of it or only template param2; type 36
                        // takes the highest equipment level, optionally limited to template
                        // param2.
                        if (mainTaskInfo.param2 == 0)
                        {
                            tempTasks[tempTasks.Length - 1].progress = (uint)RM_DataManager.userData.Equipments.Length;
                        }
                        else
                        {
                            foreach (RM_DataManager.EquipmentData equip in RM_DataManager.userData.Equipments)
                            {
                                if (equip.tampleId == (byte)mainTaskInfo.param2)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                    }
                    else if (mainTaskInfo.questType == 36)
                    {
                        if (mainTaskInfo.param2 != 0)
                        {
                            uint tempMaxLevel = 0;
                            foreach (RM_DataManager.EquipmentData equip in RM_DataManager.userData.Equipments)
                            {
                                if (equip.tampleId == (byte)mainTaskInfo.param2 && equip.level > tempMaxLevel)
                                {
                                    tempMaxLevel = equip.level;
                                }
                            }
                            tempTasks[tempTasks.Length - 1].progress = tempMaxLevel;
                        }
                        else
                        {
                            uint tempMaxLevel = 0;
                            foreach (RM_DataManager.EquipmentData equip in RM_DataManager.userData.Equipments)
                            {
                                if (equip.level > tempMaxLevel)
                                {
                                    tempMaxLevel = equip.level;
                                }
                            }
                            tempTasks[tempTasks.Length - 1].progress = tempMaxLevel;
                        }
                    }
                    else if (mainTaskInfo.questType == 44)
                    {
                        // Type 44 counts bag equipment already at its template's max level,
                        // optionally only of quality param2.
                        if (mainTaskInfo.param2 == 0)
                        {
                            foreach (RM_DataManager.EquipmentData equip in RM_DataManager.userData.Equipments)
                            {
                                if (equip.level == RM_EqpProperty.getEqpMaxLevel(equip.tampleId).maxLevel)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                        else
                        {
                            foreach (RM_DataManager.EquipmentData equip in RM_DataManager.userData.Equipments)
                            {
                                if (equip.level == RM_EqpProperty.getEqpMaxLevel(equip.tampleId).maxLevel && RM_EqpProperty.GetConfigEqp(equip.tampleId).quality == mainTaskInfo.param2)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                    }
                    else if (mainTaskInfo.questType == 45)
                    {
                        // Types 45 and 46 count pets or equipment with quality at least param2,
                        // while 49 and 50 need quality exactly param2; a zero param2 counts
                        // everything.
                        if (mainTaskInfo.param2 != 0)
                        {
                            foreach (RM_DataManager.PetData pet in RM_DataManager.userData.Pets)
                            {
                                if (RM_ConfigPet.GetConfigPet(pet.id).quality >= mainTaskInfo.param2)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                        else
                        {
                            tempTasks[tempTasks.Length - 1].progress = (uint)RM_DataManager.userData.Pets.Length;
                        }
                    }
                    else if (mainTaskInfo.questType == 46)
                    {
                        if (mainTaskInfo.param2 != 0)
                        {
                            foreach (RM_DataManager.EquipmentData equip in RM_DataManager.userData.Equipments)
                            {
                                if (RM_EqpProperty.GetConfigEqp(equip.tampleId).quality >= mainTaskInfo.param2)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                        else
                        {
                            tempTasks[tempTasks.Length - 1].progress = (uint)RM_DataManager.userData.Equipments.Length;
                        }
                    }
                    else if (mainTaskInfo.questType == 49)
                    {
                        if (mainTaskInfo.param2 != 0)
                        {
                            foreach (RM_DataManager.PetData pet in RM_DataManager.userData.Pets)
                            {
                                if (RM_ConfigPet.GetConfigPet(pet.id).quality == mainTaskInfo.param2)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                        else
                        {
                            tempTasks[tempTasks.Length - 1].progress = (uint)RM_DataManager.userData.Pets.Length;
                        }
                    }
                    else if (mainTaskInfo.questType == 50)
                    {
                        if (mainTaskInfo.param2 != 0)
                        {
                            foreach (RM_DataManager.EquipmentData equip in RM_DataManager.userData.Equipments)
                            {
                                if (RM_EqpProperty.GetConfigEqp(equip.tampleId).quality == mainTaskInfo.param2)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                        else
                        {
                            tempTasks[tempTasks.Length - 1].progress = (uint)RM_DataManager.userData.Equipments.Length;
                        }
                    }
                    else if (mainTaskInfo.questType == 51)
                    {
                        if (mainTaskInfo.param2 != 0)
                        {
                            foreach (RM_DataManager.PetData pet in RM_DataManager.userData.Pets)
                            {
                                // A pet counts as maxed when its level equals quality x 5 + 5, so
                                // a quality-2 pet must be level 15.
                                if (pet.level == RM_ConfigPet.GetConfigPet(pet.id).quality * 5 + 5 && RM_ConfigPet.GetConfigPet(pet.id).quality == mainTaskInfo.param2)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                        else
                        {
                            foreach (RM_DataManager.PetData pet in RM_DataManager.userData.Pets)
                            {
                                if (pet.level == RM_ConfigPet.GetConfigPet(pet.id).quality * 5 + 5)
                                {
                                    tempTasks[tempTasks.Length - 1].progress += 1;
                                }
                            }
                        }
                    }

                }
                // Reports the equipment recorded in tempEquipments while the level reward was
                // granted, then sets the field to null.
                buffer.writeUInt16((ushort)RM_DataManager.tempEquipments.Length);
                for (int i = 0; i < RM_DataManager.tempEquipments.Length; i++)
                {
                    buffer.writeUInt8(RM_DataManager.tempEquipments[i].tampleId);
                    buffer.writeBytes(RM_DataManager.tempEquipments[i].guid.ToByteArray());
                }
                RM_DataManager.tempEquipments = null;
                break;
            }
            else
            {
                // Without a level-up a zero count is still written so the reply layout stays the
                // same.
                buffer.writeUInt16(0);
                break;
            }
        }
        
        buffer.writeUInt16((ushort)tempTasks.Length);
        for (int i = 0; i < tempTasks.Length; i++)
        {
            buffer.writeUInt16(tempTasks[i].id);
            buffer.writeUInt32(tempTasks[i].progress);
            buffer.writeUInt8(tempTasks[i].recivedState);
        }
        // The rebuilt array is stored only here, after it has been written to the reply.
        RM_DataManager.userData.MainTasks = tempTasks;
        RM_DataManager.Serialize(RM_DataManager.userData);
        buffer.writeUInt32(0);

        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }

    }

    /// <summary>
    /// Sends payment state and the products on sale: UInt16 progress, UInt16 received-state bits,
    /// then a counted product list.
    /// </summary>
    public void ResponseForOpCode54(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        buffer.writeUInt16(RM_DataManager.userData.Payment.progress);
        buffer.writeUInt16(RM_DataManager.userData.Payment.recivedState);

        ushort tempLength = (ushort)RM_Config.pricePools.Length;
        // Products whose id splits into more than two parts on '_' are left out: an id with one
        // underscore is sent, one with two is not. The count is taken in a separate first pass so
        // the UInt16 prefix matches the entries the second pass writes.
        for (int i = 0; i < RM_Config.pricePools.Length; i++)
        {
            if (RM_Config.pricePools[i].id.Split('_').Length > 2)
            {
                tempLength--;
            }
        }
        buffer.writeUInt16(tempLength);
        for (int i = 0; i < RM_Config.pricePools.Length; i++)
        {
            if (RM_Config.pricePools[i].id.Split('_').Length > 2)
            {
                continue;
            }

            buffer.writeString(RM_Config.pricePools[i].id);
            buffer.writeString(RM_Config.pricePools[i].name);
            buffer.writeUInt16((ushort)RM_Config.pricePools[i].price);
            // Each product carries this count followed by that many key/value string pairs; seven
            // pairs are written, so the number must change with them.
            buffer.writeUInt16(7);
            buffer.writeString("goodinputid");
            buffer.writeString(RM_Config.pricePools[i].goodinputid);
            buffer.writeString("liantong");
            buffer.writeString(RM_Config.pricePools[i].liantong);
            buffer.writeString("mm");
            buffer.writeString(RM_Config.pricePools[i].mm);
            buffer.writeString("ydjd");
            buffer.writeString(RM_Config.pricePools[i].ydjd);
            buffer.writeString("ios");
            buffer.writeString(RM_Config.pricePools[i].ios);
            buffer.writeString("lenovo");
            buffer.writeString(RM_Config.pricePools[i].lenovo);
            buffer.writeString("kupai");
            buffer.writeString(RM_Config.pricePools[i].kupai);

        }
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Claims the VIP reward for the requested level: the level's award is granted and 2 to the
    /// power vipLv is added to recivedState, so level 3 adds 8. The reply lists equipment recorded
    /// during the award as template byte plus GUID.
    /// </summary>
    public void ResponseForOpCode55(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);
        byte vipLv = tempBuffer.readUInt8();
        RM_Config.UserVIP configInfo = RM_VIPAddition.getUserVip(vipLv);
        // Reset before granting so the count written below covers only equipment recorded during
        // this award.
        RM_DataManager.tempEquipments = new RM_DataManager.EquipmentData[0];
        RM_DataManager.GetAward(configInfo.awardId);
        RM_DataManager.userData.Payment.recivedState += (ushort)(Mathf.Pow(2,vipLv));
        RM_DataManager.Serialize(RM_DataManager.userData);
        buffer.writeUInt16((ushort)RM_DataManager.tempEquipments.Length);
        for (int i = 0; i < RM_DataManager.tempEquipments.Length; i++)
        {
            buffer.writeUInt8(RM_DataManager.tempEquipments[i].tampleId);
            buffer.writeBytes(RM_DataManager.tempEquipments[i].guid.ToByteArray());
        }
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Creates a purchase order. Request: product id string, then an operator byte kept in
    /// tempData. Status 1000 with an empty payload is returned for one client SDK type, and in
    /// offline mode for operator 2 or for a product priced above 30.
    /// </summary>
    public void ResponseForOpCode56(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
		if (SdkChoice.instance.clientType == SdkType.KUNLUN)
		{
			callback.Invoke(1000, buffer.data);
			return;
		}
		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);
        string purchaseId = tempBuffer.readString();
		RM_DataManager.tempData.simOperator = tempBuffer.readUInt8();
		if (RM_DataManager.tempData.simOperator == 2 && RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(1000, buffer.data);
			return;
		}
        foreach (RM_Config.PricePool tempPool in RM_Config.pricePools)
        {
            if(tempPool.id.Equals(purchaseId))
            {
                if(tempPool.price > 30 && RM_Common.NetworkManager.OFFLINMODE)
                {
                    callback.Invoke(1000, buffer.data);
                    return;
                }
                break;
            }
        }

		// The order is remembered with its product id in tempData.order, where ResponseForOpCode57
		// and 58 look it up.
		string tempOrder = RM_DataManager.CreateOrder(RM_DataManager.tempData.simOperator);
		RM_DataManager.tempData.order.Add(tempOrder, purchaseId);
		buffer.writeString(tempOrder);
		// The reply is the order string and an operator byte, with operator 1 sent as 4 and any
		// other value echoed.
		if (RM_DataManager.tempData.simOperator != 1)
		{
			buffer.writeUInt8(RM_DataManager.tempData.simOperator);
		}
		else
		{
			buffer.writeUInt8(4);
		}

        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Completes an order created by ResponseForOpCode56. A known order grants its product by id
    /// pattern, appends an OffLineOrder record and adds the product's price to Payment.progress; an
    /// unknown order changes nothing, yet the data is saved and a reply sent. Reply: VipLevel as a
    /// byte, then Diamond as UInt32.
    /// </summary>
    public void ResponseForOpCode57(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);
        string orders = tempBuffer.readString();
		if (RM_DataManager.tempData.order.ContainsKey(orders))
		{
			string tempPID = RM_DataManager.tempData.order[orders];
			if (tempPID.Contains("diamondPack"))
			{
				// For diamond packs the store id is the single character at index 12 of the
				// product id, parsed as a number; a non-digit there makes Int32.Parse throw.
				RM_Config.Store storeInfo = RM_GoodsProperty.GetConfigStore((byte)Int32.Parse(tempPID.Substring(12, 1)));
				RM_DataManager.userData.Diamond += (uint)storeInfo.goodsAmount;
			}
			else if (tempPID.Contains("giftPack"))
			{
				// Gift packs take the character at index 9, plus the one at index 10 when the id
				// is longer than 10 characters and its last '_' is at index 8 or earlier, giving
				// two-digit ids. The first brotherGift detail whose param2 equals that number
				// supplies the awards.
				string theId = tempPID.Substring(9, 1);
				if (tempPID.Length > 10 && tempPID.LastIndexOf("_") <= 8)
					theId += tempPID.Substring(10, 1);
				for (int j = 0; j < RM_GlobalData.brotherGift.details.Length; j++)
				{
					if (RM_GlobalData.brotherGift.details[j].param2 == UInt32.Parse(theId))
					{
						for (int k = 0; k < RM_GlobalData.brotherGift.details[j].awards.Length; k++)
						{
							RM_DataManager.GetSingleAward(RM_GlobalData.brotherGift.details[j].awards[k].awardType, RM_GlobalData.brotherGift.details[j].awards[k].amount, (short)RM_GlobalData.brotherGift.details[j].awards[k].param);
						}
						break;
					}
				}
			}
			else if (tempPID.Equals("weekCard"))
			{
				RM_DataManager.userData.WeekCardDays += 7;
			}
			else if (tempPID.Equals("item_201"))
			{
				RM_DataManager.GetItem(100).amount += 6;
			}
            else if (tempPID.Equals("revive"))
            {
                RM_DataManager.GetItem(100).amount += 1;
            }

			// Each completed order is appended to OffLineOrders with its order string and product
			// id.
			RM_DataManager.OffLineOrder[] Orders = RM_DataManager.userData.OffLineOrders;
			Array.Resize(ref Orders, Orders.Length + 1);
			Orders[Orders.Length - 1] = new RM_DataManager.OffLineOrder();
			Orders[Orders.Length - 1].order = orders;
			Orders[Orders.Length - 1].product = tempPID;
			RM_DataManager.userData.OffLineOrders = Orders;

			foreach (RM_Config.PricePool pricePool in RM_Config.pricePools)
			{
				if (pricePool.id.Equals(tempPID))
				{
					// The sum is narrowed to 16 bits. VipLevel becomes the vipLv of the last
					// userVIPs entry, in array order, whose total is strictly below progress: with
					// totals 0, 50, 200 and progress 100, the 50 entry wins.
					RM_DataManager.userData.Payment.progress = (ushort)(RM_DataManager.userData.Payment.progress + pricePool.price);
					foreach (RM_Config.UserVIP userVip in RM_Config.userVIPs)
					{
						if (RM_DataManager.userData.Payment.progress > userVip.total)
							RM_DataManager.userData.VipLevel = userVip.vipLv;
					}

					break;
				}
			}
		}
		RM_DataManager.Serialize(RM_DataManager.userData);
		buffer.writeUInt8(RM_DataManager.userData.VipLevel);
		buffer.writeUInt32(RM_DataManager.userData.Diamond);
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Same order handling as ResponseForOpCode57, but the reply puts Diamond (UInt32) before
    /// VipLevel (byte); a change to the grants in one handler must be copied to the other.
    /// </summary>
    public void ResponseForOpCode58(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
        tempBuffer.writeBytes(content);
        string orders = tempBuffer.readString();
		if (RM_DataManager.tempData.order.ContainsKey(orders))
		{
			string tempPID = RM_DataManager.tempData.order[orders];
			if (tempPID.Contains("diamondPack"))
			{
				RM_Config.Store storeInfo = RM_GoodsProperty.GetConfigStore((byte)Int32.Parse(tempPID.Substring(12, 1)));
				RM_DataManager.userData.Diamond += (uint)storeInfo.goodsAmount;
			}
			else if (tempPID.Contains("giftPack"))
			{
				string theId = tempPID.Substring(9, 1);
				if (tempPID.Length > 10 && tempPID.LastIndexOf("_") <= 8)
					theId += tempPID.Substring(10, 1);
				for (int j = 0; j < RM_GlobalData.brotherGift.details.Length; j++)
				{
					if (RM_GlobalData.brotherGift.details[j].param2 == UInt32.Parse(theId))
					{
						for (int k = 0; k < RM_GlobalData.brotherGift.details[j].awards.Length; k++)
						{
							RM_DataManager.GetSingleAward(RM_GlobalData.brotherGift.details[j].awards[k].awardType, RM_GlobalData.brotherGift.details[j].awards[k].amount, (short)RM_GlobalData.brotherGift.details[j].awards[k].param);
						}
						break;
					}
				}
			}
            else if (tempPID.Equals("weekCard"))
            {
                RM_DataManager.userData.WeekCardDays += 7;
            }
            else if (tempPID.Equals("item_201"))
			{
				RM_DataManager.GetItem(100).amount += 6;
			}
            else if (tempPID.Equals("revive"))
            {
                RM_DataManager.GetItem(100).amount += 1;
            }

			RM_DataManager.OffLineOrder[] Orders = RM_DataManager.userData.OffLineOrders;
			Array.Resize(ref Orders, Orders.Length + 1);
			Orders[Orders.Length - 1] = new RM_DataManager.OffLineOrder();
			Orders[Orders.Length - 1].order = orders;
			Orders[Orders.Length - 1].product = tempPID;
			RM_DataManager.userData.OffLineOrders = Orders;

			foreach (RM_Config.PricePool pricePool in RM_Config.pricePools)
			{
				if (pricePool.id.Equals(tempPID))
				{
					RM_DataManager.userData.Payment.progress = (ushort)(RM_DataManager.userData.Payment.progress + pricePool.price);
					foreach (RM_Config.UserVIP userVip in RM_Config.userVIPs)
					{
						if (RM_DataManager.userData.Payment.progress > userVip.total)
							RM_DataManager.userData.VipLevel = userVip.vipLv;
					}

					break;
				}
			}
		}
		RM_DataManager.Serialize(RM_DataManager.userData);
		buffer.writeUInt32(RM_DataManager.userData.Diamond);
		buffer.writeUInt8(RM_DataManager.userData.VipLevel);
		
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }

    /// <summary>
    /// Upgrades a role's name card when clothId is 0, or cloth clothId otherwise, paying
    /// nameCardCost units of item 200 + id.
    /// </summary>
    public void ResponseForOpCode59(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
        //目标角色
		byte id = tempBuffer.readUInt8();
		//0升级角色名片，其他升级衣服
		byte clothId = tempBuffer.readUInt8();
		if (clothId == 0)
		{
			// The cached CurrentRoleClothLevel is raised first, when the role is current, so it
			// stays equal to the RoleList clothLevel raised below.
			if (id == RM_DataManager.userData.CurrentRoleId)
			{
				RM_DataManager.userData.CurrentRoleClothLevel++;
			}

			
			// The cost row is looked up with the level before the increment that follows.
			RM_DataManager.Consumption((byte)(200 + id), RM_ConfigCloth.GetClothUpdate(id, clothId, RM_DataManager.GetRole(id).clothLevel).nameCardCost);
            RM_DataManager.GetRole(id).clothLevel += 1;
        }
		else
		{
			RM_DataManager.Consumption((byte)(200 + id), RM_ConfigCloth.GetClothUpdate(id, clothId, RM_DataManager.GetCloth(clothId).level).nameCardCost);
			RM_DataManager.GetCloth(clothId).level++;
		}

		RM_DataManager.Serialize(RM_DataManager.userData);

		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    public void ResponseForOpCode60(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }


    }

    public void ResponseForOpCode63(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }


    }

    public void ResponseForOpCode64(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }


    }

    /// <summary>
    /// Settles a session: after a 16-byte session, a counted list of (id, amount) byte pairs is
    /// charged through Consumption, a second counted list adds amounts to items 200 + id, and a
    /// final byte feeds item 161.
    /// </summary>
    public void ResponseForOpCode65(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
        //战斗升级session
        byte[] session = new byte[16];
        tempBuffer.readBytes(session);
        //消耗数量
        ushort count = tempBuffer.readUInt16();
        //逐一计算消耗
        for (int i = 0; i < count; i++)
        {
			byte id = tempBuffer.readUInt8();
			byte amount = tempBuffer.readUInt8();
			RM_DataManager.Consumption(id, amount);
        }
        //返回数量
        count = tempBuffer.readUInt16();
        byte curRestScore = 0;
        for (int i = 0; i < count; i++)
        {
            byte id = tempBuffer.readUInt8();
            byte amount = tempBuffer.readUInt8();
            curRestScore += amount;
            RM_DataManager.GetItem((byte)(200 + id)).amount += amount;
        }
		//种子
		byte hisMaxPop = tempBuffer.readUInt8();
		// Item 161 grows by the final byte minus the returned amounts summed in curRestScore;
		// ResponseForOpCode7 uses combo in this place.
		RM_DataManager.GetItem((byte)161).amount += (uint)(hisMaxPop - curRestScore);
		//种子转换成明牌
		while (RM_DataManager.GetItem(161).amount >= RM_Config.initializeUsers[0].mingpaiConvertNum)
		{
			// Same exchange as ResponseForOpCode7: one item 19 for each full batch of
			// mingpaiConvertNum units of item 161.
			RM_DataManager.GetItem((byte)19).amount++;
			RM_DataManager.GetItem(161).amount -= RM_Config.initializeUsers[0].mingpaiConvertNum;
		}

		RM_DataManager.Serialize(RM_DataManager.userData);
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }

    /// <summary>
    /// Records a cleared stage and moves the stored map and level to the stage after it, replying
    /// with the resulting map and level bytes.
    /// </summary>
    public void ResponseForOpCode66(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();

		RM_ByteBuffer tempBuffer = new RM_ByteBuffer(content.Length);
		tempBuffer.writeBytes(content);
		byte mapId = 0;
		byte levelId = 0;
		// Offline requests carry map and level as two bytes; otherwise one byte encodes both in
		// tens: 25 gives map 3, level 5, and 10 gives map 1, level 10.
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			mapId = tempBuffer.readUInt8();
			levelId = tempBuffer.readUInt8();
		}
		else
		{
			byte tempLevelId = tempBuffer.readUInt8();
			mapId = (byte)(tempLevelId % 10 == 0 ? tempLevelId / 10 : tempLevelId / 10 + 1);
			levelId = (byte)(tempLevelId - (mapId - 1) * 10);
		}

		// Only a clear at or beyond the stored position advances it; mapId 0 or an earlier stage
		// just echoes the stored map and level. The cleared stage's reward is granted in the same
		// pass that finds the map's highest level.
		if (mapId > 0 && (mapId > RM_DataManager.userData.MapId || (mapId == RM_DataManager.userData.MapId && levelId >= RM_DataManager.userData.LevelId)))
		{
            byte maxLevel = 0;
            foreach (RM_Config.mapLevle levelInfo in RM_Config.mapLevels)
            {
                if (levelInfo.mapId == mapId && levelInfo.levelId > maxLevel)
                    maxLevel = levelInfo.levelId;
                if (levelInfo.mapId == mapId && levelInfo.levelId == levelId)
                    RM_DataManager.GetAward((short)levelInfo.rewardId);
            }
            // Past the map's last level the pointer moves to level 1 of the next map: on a
            // 10-level map, clearing map 2 level 10 gives map 3 level 1, and clearing map 2 level
            // 4 gives map 2 level 5.
            if (levelId < maxLevel)
            {
                levelId = (byte)(levelId + 1);
            }
            else
            {
                mapId = (byte)(mapId + 1);
                levelId = 1;
            }
            RM_DataManager.userData.MapId = mapId;
            RM_DataManager.userData.LevelId = levelId;
            RM_DataManager.Serialize(RM_DataManager.userData);
            buffer.writeUInt8(mapId);
            buffer.writeUInt8(levelId);
        }
        else
        {
            buffer.writeUInt8(RM_DataManager.userData.MapId);
            buffer.writeUInt8(RM_DataManager.userData.LevelId);
        }
        
		if (RM_Common.NetworkManager.OFFLINMODE)
		{
			callback.Invoke(0, buffer.data);
		}
    }
   
    public void ResponseForOpCode69(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }


    }

    public void ResponseForOpCode70(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }


    }

    public void ResponseForOpCode71(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }


    }

    public void ResponseForOpCode72(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }


    }

    public void ResponseForOpCode73(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(1000, buffer.data);
            return;
        }


    }

    /// <summary>
    /// Assigns car carId to role roleId in the way ResponseForOpCode16 does for pets, reading both
    /// ids straight from content[0] and content[1], so the request needs at least two bytes.
    /// TotalPop is not touched for cars.
    /// </summary>
    public void ResponseForOpCode74(byte[] content, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        byte roleId = content[0];
        byte carId = content[1];
        RM_DataManager.RoleData roleData = RM_DataManager.GetRole(roleId);
        RM_DataManager.CarData carData = RM_DataManager.GetCar(carId);
        // Detaching both sides first keeps one car per role and one owner per car.
        if (roleData != null && roleData.carId != 0)
        {
            RM_DataManager.GetCar(roleData.carId).ownerId = 0;
        }
        // A car taken from another role leaves that role with car id 0 and level 0.
        if (carData != null && carData.ownerId != 0)
        {
            RM_DataManager.GetRole(carData.ownerId).carId = 0;
            RM_DataManager.GetRole(carData.ownerId).carLevel = 0;
        }

        RM_DataManager.GetRole(roleId).carId = carId;
        RM_DataManager.GetRole(roleId).carLevel = carData == null ? (byte)0 : carData.level;

        // The client also hands another role the car it leaves; only the current role's car is current.
        if (roleId == RM_DataManager.userData.CurrentRoleId)
        {
            RM_DataManager.userData.CurrentCarId = carId;
            RM_DataManager.userData.CurrentCarLevel = RM_DataManager.GetRole(roleId).carLevel;
        }
        if (carData != null)
        {
            RM_DataManager.GetCar(carId).ownerId = roleId;
        }
        RM_DataManager.Serialize(RM_DataManager.userData);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            callback.Invoke(0, buffer.data);
        }
    }
    #endregion
}
