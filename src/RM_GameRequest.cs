/*
 * Runs one game round against the server. Start sends a one-byte mode packet, and responseStart
 * decodes the reply into RM_Common.GameProperty, resets per-round user counters, charges energy
 * and loads the Loading scene. End packs the runner's results into a second packet, whose reply
 * responseEnd uses to store the experience and the highest score. The static wait flag is set when
 * a request goes out and is cleared by a handler only after it has parsed a reply. Both handlers
 * read fields strictly in sequence, so their read order must match the server layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RM_GameRequest
{
    public static bool wait = false;			//true是UI将被禁绝，通讯过程中将wait置成true，通讯返回时将wait置成false
	/// <summary>
	/// Overwritten from the first uint32 of the End reply and cast to int.
	/// </summary>
	public static int exp = 0;				//这一局获得的经验

	/// <summary>
	/// Read GAMEMODE and isGQmodel before calling, since both the request byte and the energy
	/// charged in responseStart depend on them.
	/// </summary>
	public static void Start()
    {
        RM_GameRequest.wait = true;

        //引导过程中，不会进行网络请求。
        if (RM_GlobalData.tutorialState <= 1)
        {
            // Any state at or below 1 becomes exactly 1, and the run goes straight to the Loading
            // scene with NPC players added. No packet is sent, so wait is not cleared here.
            RM_GlobalData.tutorialState = 1;
            TutoGuaid.addNpcplayer();
            Application.LoadLevel("Loading");
        }
        else
        {
            // responseStart stops this indicator before it checks the reply state, so the
            // indicator also goes away on failure.
            Waiting.instance.StartWaiting();

            RM_ByteBuffer data = new RM_ByteBuffer(0);

            // A GAMEMODE outside these three cases writes nothing, which leaves the packet body
            // empty.
            switch (RM_GlobalData.GAMEMODE)
            {
                case (RM_GlobalData.GameModeEnum.NORMAL):
                    // In NORMAL mode, isGQmodel selects byte 255 instead of 0.
                    if (RM_GlobalData.isGQmodel)
                    {
                        data.writeUInt8(255);
                    }
                    else
                    {
                        data.writeUInt8(0);
                    }
                    break;
                case (RM_GlobalData.GameModeEnum.BATTLEMODEx2):
                    data.writeUInt8(1);
                    break;
                case (RM_GlobalData.GameModeEnum.BATTLEMODEx4):
                    data.writeUInt8(2);
                    break;
            }

            RM_Common.NetworkManager.SendPacket(6, data.data, responseStart);
        }
    }

    private static void responseStart(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content)) { return; }

        // Each read below advances the buffer cursor. Reading one field with the wrong width
        // shifts every later field.
        RM_ByteBuffer info = new RM_ByteBuffer(content.Length);
        info.writeBytes(content, 0, uint.MaxValue);

        RM_GameProperty gameProperty = RM_Common.GameProperty;
        // The first 16 bytes are the game Guid, which End sends back as its first field.
        byte[] gameGuid = new byte[16];
        info.readBytes(gameGuid, 0, uint.MaxValue);
        gameProperty.gameGuid = new System.Guid(gameGuid);
        RM_Common.UserProperty.nextRoleClothId = info.readUInt8();
        RM_Common.UserProperty.nextRolePetId = info.readUInt8();
        RM_Common.UserProperty.nextRoleLevel = info.readUInt8();
        // The car id is not sent by the server. It is looked up from nextRole's role info.
        RM_Common.UserProperty.nextCarId = RM_RoleProperty.getRoleInfo(RM_Common.UserProperty.nextRole).carId;
		// Counters start at zero each round, and End later reports reviveTimes.
		RM_Common.UserProperty.relayTimes = 0;
		RM_Common.UserProperty.reviveTimes = 0;

        // A uint16 count comes before the role records, and a count of 0 gives an empty array.
        int roleCount = info.readUInt16();
        RM_GameProperty.RoleProperty[] roleProperties = new RM_GameProperty.RoleProperty[roleCount];
        for (int i = 0; i < roleCount; ++i)
        {
            roleProperties[i] = new RM_GameProperty.RoleProperty();
            // Most fields arrive as uint16 thousandths, so a raw 1500 becomes 1.5f, and the
            // largest value is 65.535.
            roleProperties[i].scoreAdd = info.readUInt16() * 0.001f;
            roleProperties[i].coinAdd = info.readUInt16() * 0.001f;
            roleProperties[i].expAdd = info.readUInt16() * 0.001f;
            roleProperties[i].shieldTime = info.readUInt16() * 0.001f;
            roleProperties[i].magnetTime = info.readUInt16() * 0.001f;
            roleProperties[i].sprintTime = info.readUInt16() * 0.001f;
            roleProperties[i].dropProtectTime = info.readUInt16() * 0.001f;
            roleProperties[i].goldChangeTime = info.readUInt16() * 0.001f;
            roleProperties[i].largenTime = info.readUInt16() * 0.001f;
            roleProperties[i].destroyEnemyScoreAdd = info.readUInt16() * 0.001f;
            roleProperties[i].flyCoinAppearRate = info.readUInt16() * 0.001f;
            roleProperties[i].flyCoinScoreAdd = info.readUInt16() * 0.001f;
            roleProperties[i].bonusAdd = info.readUInt16() * 0.001f;
            roleProperties[i].feverTimeScore = info.readUInt16() * 0.001f;
            // Unlike its neighbours, this field is kept as a raw integer with no 0.001 scaling.
            roleProperties[i].energyPlus = info.readUInt16();
            roleProperties[i].slowDrainFatigueSpeed = info.readUInt16() * 0.001f;
            roleProperties[i].feverTimeMagnentEffect = info.readUInt16() * 0.001f;
            roleProperties[i].feverTimeBigEffect = info.readUInt16() * 0.001f;
            roleProperties[i].roleScoreAdd = info.readUInt16() * 0.001f;
            roleProperties[i].roleGoldCoinAdd = info.readUInt16() * 0.001f;
            // Each scene list is a uint16 count followed by pairs of a uint8 scene id and a uint16
            // thousandths value.
            int count = info.readUInt16();
            roleProperties[i].sceneScoreAdd = new RM_GameProperty.SceneProperty[count];
            for (int j = 0; j < count; j++)
            {
                roleProperties[i].sceneScoreAdd[j] = new RM_GameProperty.SceneProperty();
                roleProperties[i].sceneScoreAdd[j].id = info.readUInt8();
                roleProperties[i].sceneScoreAdd[j].add = info.readUInt16() * 0.001f;
                // Each pair also goes into the shared sceneScoreDic keyed by scene id.
                // Dictionary.Add throws if that id is already a key.
                RM_Common.GameProperty.sceneScoreDic.Add(roleProperties[i].sceneScoreAdd[j].id, roleProperties[i].sceneScoreAdd[j].add);
            }
            count = info.readUInt16();
            roleProperties[i].sceneGoldCoinAdd = new RM_GameProperty.SceneProperty[count];
            for (int j = 0; j < count; j++)
            {
                roleProperties[i].sceneGoldCoinAdd[j] = new RM_GameProperty.SceneProperty();
                roleProperties[i].sceneGoldCoinAdd[j].id = info.readUInt8();
                roleProperties[i].sceneGoldCoinAdd[j].add = info.readUInt16() * 0.001f;
                // Goes into sceneCoinDic in the same way, with the same throw on an existing id.
                RM_Common.GameProperty.sceneCoinDic.Add(roleProperties[i].sceneGoldCoinAdd[j].id, roleProperties[i].sceneGoldCoinAdd[j].add);
            }
            roleProperties[i].energyItemAddRatio = info.readUInt16() * 0.001f;
            roleProperties[i].energyItemAddPercent = info.readUInt16() * 0.001f;
            // This field, glide, nameBattleArrowReduce and autoShield are single bytes.
            roleProperties[i].multiJumpUpperLimitAdd = info.readUInt8();
            roleProperties[i].glide = info.readUInt8();
            roleProperties[i].damageReduction = info.readUInt16() * 0.001f;
            roleProperties[i].collectPropsScoreAdd = info.readUInt16() * 0.001f;
            roleProperties[i].copperAdd = info.readUInt16() * 0.001f;
            roleProperties[i].silverAdd = info.readUInt16() * 0.001f;
            roleProperties[i].goldAdd = info.readUInt16() * 0.001f;
            roleProperties[i].gemCopper = info.readUInt16() * 0.001f;
            roleProperties[i].gemSilver = info.readUInt16() * 0.001f;
            roleProperties[i].gemGold = info.readUInt16() * 0.001f;
            // openRushTime and openRushDistance are raw uint16 values with no scaling.
            roleProperties[i].openRushTime = info.readUInt16();
            roleProperties[i].openRushDistance = info.readUInt16();
            // Zero stays zero, and any other value gets 120 added, so a raw 30 becomes 150.
            if(roleProperties[i].openRushDistance != 0)
            {
              roleProperties[i].openRushDistance += 120;  
            }
            roleProperties[i].nameBattleArrowReduce = info.readUInt8();
            roleProperties[i].nameBattleTimeAddition = info.readUInt16() * 0.001f;
            roleProperties[i].nameBattleTimeAddPercent = info.readUInt16() * 0.001f;
            roleProperties[i].autoShield = info.readUInt8();
        }
        gameProperty.roleProperties = roleProperties;

        // Three bytes follow the role array. coinAddition is a whole-number byte, and End
        // multiplies the collected coins by it.
        gameProperty.coinAddition = info.readUInt8();
        gameProperty.randomTaskId = info.readUInt8();
        
        gameProperty.nameplateRemains = info.readUInt8();
        


        RM_NpcPlayerProperty npc = RM_Common.NpcPlayerProperty;

        // The NPC list is rebuilt each round from the cached competition and friend data. A source
        // that is null is skipped.
        npc.Clear();
        if (RM_GlobalData.competions != null)
        {
            npc.InsertCompetionList(RM_GlobalData.competions);
        }
        if (RM_GlobalData.friendsInfo != null)
        {
            npc.InsertFriendList(RM_GlobalData.friendsInfo);
        }

        // These values are reset before wait is released, so the usedDiamond that End reports
        // counts only this round.
        RM_Common.UserProperty.IsEndAutoItemUsed = false;
        RM_Common.UserProperty.IsEndManualItemUsed = false;
        RM_Common.UserProperty.usedDiamond = 0;
        RM_GameRequest.wait = false;

        switch (RM_GlobalData.GAMEMODE)
        {
            case (RM_GlobalData.GameModeEnum.NORMAL):
                // Energy is taken only in NORMAL mode without isGQmodel, and never below zero. The
                // isGQmodel branch resets Distance instead.
                if (!RM_GlobalData.isGQmodel)
                {
                    //体力减少
                    if (RM_Common.UserProperty.energy > 0) { RM_Common.UserProperty.energy--; }
                    RM_GlobalData.randomBoxBuff = 0;
                }
                else
                {
                    RM_GlobalData.Distance = 0;
                    break;
                }
                
                break;
           case (RM_GlobalData.GameModeEnum.BATTLEMODEx2):
            // The x2 mode uses nameCardBattles[0] and the x4 mode uses [1]. The cost is deducted
            // only if energy covers it, and the remaining-times counter stops at zero.
            if (RM_Common.UserProperty.energy >= RM_Config.nameCardBattles[0].cost)
            {
                RM_Common.UserProperty.energy -= RM_Config.nameCardBattles[0].cost;
            }
            if (RM_GlobalData.battleModeTimes > 0)
            {
                RM_GlobalData.battleModeTimes--;
            }
            break;
            case (RM_GlobalData.GameModeEnum.BATTLEMODEx4):
            if (RM_Common.UserProperty.energy >= RM_Config.nameCardBattles[1].cost)
            {
                RM_Common.UserProperty.energy -= RM_Config.nameCardBattles[1].cost;
            }
            if (RM_GlobalData.battleModeHardTimes > 0)
            {
                RM_GlobalData.battleModeHardTimes--;
            }
            break;
        }

        // Reached only after all parsing and deductions. A failed CheckState returns earlier and
        // does not change the scene.
        Application.LoadLevel("Loading");
    }

	/// <summary>
	/// Call only after a successful Start, because the first field sent is the gameGuid stored by
	/// responseStart.
	/// </summary>
	public static void End()
    {
        RM_GameRequest.wait = true;

        RM_ByteBuffer data = new RM_ByteBuffer(256);

        RM_Runner_Property runnerProperty = RM_GameManager.instance.runner.runnerProperty;

        // nameplates is a flat array of id and count byte pairs, and length is the number of
        // pairs. For [3,2,5,1], length is 2 and the summed counts are 3.
        byte[] nameplates = runnerProperty.nameplates;
        int length = nameplates.Length / 2;
        int tearTimes = 0;
        for (int i = 0; i < length; ++i)
        {
            tearTimes += nameplates[i * 2 + 1];
        }

        if (runnerProperty.tearTimes - tearTimes > 0)
        {
            tearTimes = (int)(runnerProperty.tearTimes - tearTimes);
        }

        data.writeBytes(RM_Common.GameProperty.gameGuid.ToByteArray(), 0, uint.MaxValue);

        // Scores and coins are scaled by their multipliers and floored: a score of 1234.7 with a
        // multiplier of 1.5 gives 1852.
        data.writeUInt32((uint)Mathf.FloorToInt(runnerProperty.distanceScore * RM_Common.GameProperty.scoreAddtion));
        data.writeUInt32((uint)Mathf.FloorToInt(runnerProperty.coin * RM_Common.GameProperty.coinAddition));
        // Distance is multiplied by Mathf.PI and rounded up, so a distance of 10 is sent as 32.
        data.writeUInt32((uint)Mathf.CeilToInt(runnerProperty.distance * Mathf.PI));
        data.writeUInt8(RM_Common.UserProperty.usedDiamond);
        data.writeUInt8(RM_Common.UserProperty.reviveTimes);
        // Byte and ushort casts wrap in unchecked C#. For example, a count of 300 is sent as 44.
        data.writeUInt8((byte)runnerProperty.feverTimes);
        data.writeUInt8((byte)runnerProperty.tearTimes);
        data.writeUInt32(runnerProperty.jumpTimes);
        data.writeUInt16((ushort)(runnerProperty.npcSmall + runnerProperty.npcBlocker));
        data.writeUInt16((ushort)runnerProperty.npcBig);
        // Written as a uint16 count, then an id byte and a count byte for each item.
        List<RM_ItemProperty.Item> itemList = RM_Common.ItemProperty.usedItemToList();
        data.writeUInt16((ushort)itemList.Count);
        foreach (RM_ItemProperty.Item item in itemList)
        {
            data.writeUInt8(item.itemId);
            data.writeUInt8((byte)item.itemCount);
        }
        data.writeUInt16((ushort)runnerProperty.coinCopper);
        data.writeUInt16((ushort)runnerProperty.coinSilver);
        data.writeUInt16((ushort)runnerProperty.coinGold);
        data.writeUInt16((ushort)runnerProperty.itemShield);
        data.writeUInt16((ushort)runnerProperty.itemLife);
        data.writeUInt16((ushort)runnerProperty.itemMagnet);
        data.writeUInt16((ushort)runnerProperty.itemRush);
        data.writeUInt16((ushort)runnerProperty.itemCloud);
        data.writeUInt16((ushort)runnerProperty.itemGoldCvt);
        data.writeUInt16((ushort)runnerProperty.itemBig);
        data.writeUInt16((ushort)runnerProperty.coinCopperFly);
        data.writeUInt16((ushort)runnerProperty.coinSilverFly);
        data.writeUInt16((ushort)runnerProperty.coinGoldFly);
        data.writeUInt16((ushort)runnerProperty.coinGemCopper);
        data.writeUInt16((ushort)runnerProperty.coinGemSilver);
        data.writeUInt16((ushort)runnerProperty.coinGemGold);
        data.writeUInt8((byte)runnerProperty.randomTaskFinish);

        // The pair count comes before the pairs.
        data.writeUInt16((ushort)length);
        for (int i = 0; i < length; ++i)
        {
            byte id = nameplates[i * 2];
            byte count = nameplates[i * 2 + 1];

            data.writeUInt8(id);
            data.writeUInt8(count);

            // Each nameplate is granted locally as item id+200 before the server answers. The byte
            // cast wraps, so id 60 becomes item 4.
            RM_ItemProperty.addItem((byte)(id + 200), count);
        }

        RM_Common.NetworkManager.SendPacket(7, data.data, responseEnd);
    }

    private static void responseEnd(int state, byte[] content)
    {
        // In this method the waiting indicator is stopped only on the failure path.
        if (!RM_NetworkManager.CheckState(state, content)) { Waiting.instance.StopWaiting(true); return; }

        RM_ByteBuffer info = new RM_ByteBuffer(content.Length);
        info.writeBytes(content, 0, uint.MaxValue);

        // The reply holds exp as a uint32, then the highest score as a uint32, then competition
        // data. RM_Response.ReadCompetions reads that data from the same buffer.
        exp = (int)info.readUInt32();
        RM_GlobalData.highestScore = info.readUInt32();

        RM_Response.ReadCompetions(info);
        // wait clears only after the competition data has been read.
        RM_GameRequest.wait = false;
    }
}
