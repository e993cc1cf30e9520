/*
 * Shows the player's level panel: a list of main achievements with claim buttons, a row of star
 * slots showing experience toward the next level, current and next level bonuses, and the next
 * level's reward. Awake builds the star row and the list from the global achievement data. A claim
 * click sends a request, and the reply rebuilds the equipment and achievement data and adds the
 * reward experience. A coroutine then flies one star per experience point into the row and, on
 * level-up, grants the level reward and opens a level-up panel. Both the list refresh and the
 * level-up step call showUserInfo to redraw the labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ChannelSDK;

public class CreatAchieve : MonoBehaviour
{
    public GameObject closeBtn;

    /// <summary>
    /// 显示数据标签
    /// </summary>
    public UILabel userName;                        // 玩家名称
    public UILabel Level;                           // 玩家等级
    public UILabel nextLevelCost;                   // 玩家升级所需经验
    public UILabel ScoreAdd;                        // 玩家当前分数加成
    public UILabel GoldAdd;                         // 玩家当前金币加成
    public UILabel SkillLimit;                      // 玩家技能上限
    public UILabel NextScoreAdd;                    // 玩家下一级分数加成
    public UILabel NextGlodAdd;                     // 玩家下一级金币加成
    public UILabel NextSkillLimit;                  // 玩家下一级技能上限
    public UILabel Desc;                            // 玩家当前等级描述
    public UILabel Desc2;                           // 玩家当前等级描述2

    public Transform blackStars;                    // 黑色星星
    /// <summary>
    /// Star slots under blackStars in child order, with their sprites cached alongside; a lit
    /// sprite marks an earned experience point.
    /// </summary>
    GameObject[] mStars;
	UISprite[] mStarSprites;
    public Transform grid;                          // TASK_ITEM
    public Transform award;                         // TASK_AWARD

    public UIScrollView scroll;                     // TASK_SC

    public UIAtlas allMeterial;
    public UIAtlas Equipments;
    public UIAtlas Pet;

    // 前制体
    public GameObject preAchieveItem;               // prefab_task_item      (预制体：经验成就对象)
    public GameObject preStar;                      // prefab_task_Stars     (预制体：可获得的经验)
    public GameObject PreLevelUpPanel;              // prefab_LevelUp        (预制体：玩家升级提示面板)

    /// <summary>
    /// Reward id of the achievement being claimed, set by getReward(GameObject) and read back in
    /// rewardCallBack, so only one claim can be in flight at a time.
    /// </summary>
    short rewardId;
    /// <summary>
    /// Button of the pending claim; the callback uses its name as the achievement id and its
    /// position as the start point of the star animation.
    /// </summary>
    GameObject lastBtn;
    /// <summary>
    /// Set by rewardCallBack when the claim raised the level; it keeps showUserInfo from updating
    /// the level label until playStarAnim reaches the level-up step and clears it.
    /// </summary>
    bool isLevelUp = false;
    uint totalGameNums;
    /// <summary>
    /// True while playStarAnim runs; getReward(GameObject) ignores clicks during that time.
    /// </summary>
    bool isInAnimation = false;
    /// <summary>
    /// Text built up by getReward(short id) from each reward it grants; it is never cleared here,
    /// so it grows across grants.
    /// </summary>
    string info = string.Empty;
    /// <summary>
    /// Index of the next star slot to light; resetBlackStars sets it and playStarAnim advances it
    /// one slot per star.
    /// </summary>
    int nextStar = 0;

    void Awake()
    {

        // The click handler on the star row does nothing, so clicks on the stars are absorbed
        // there.
        UIEventListener.Get(closeBtn).onClick = close;
        UIEventListener.Get(blackStars.gameObject).onClick = doNothing;

        // 可拥有的星星数量（黑色）
        mStars = new GameObject[blackStars.childCount];
		mStarSprites = new UISprite[mStars.Length];
        for(int i = 0;i<blackStars.childCount;i++)
        {
            mStars[i] = blackStars.GetChild(i).gameObject;
			mStarSprites[i] = mStars[i].GetComponent<UISprite>();
        }
        // resetBlackStars needs the cached arrays, so it must run after the loop; resetItems comes
        // last because it ends in showUserInfo.
        resetBlackStars();

        resetItems();
    }

	/// <summary>
	/// Fills one list item from the task config: description, "progress/target" text, button state,
	/// icon "Achieve_"+icon and the star badge "s"+N, where N comes from getStarsFromTable. The
	/// button is renamed to the id so that getReward can parse the id back from the name. For id 7
	/// the button is named "7" and the item root "mTask7".
	/// </summary>
	void setAchivementInfo(Transform mAchivement,ushort achivementId, uint process, bool enable)
	{
        RM_Config.MainTask achivement = TaskTool.getMainTaskConfig((short)achivementId);

		mAchivement.GetChild(0).FindChild("DescribeL").GetComponent<UILabel>().text = achivement.desc;
		mAchivement.GetChild(0).FindChild("Amounts").GetComponent<UILabel>().text = process + "/" + achivement.param1;
		mAchivement.GetChild(0).FindChild("Button").GetComponent<UIButton>().isEnabled = enable;
		mAchivement.GetChild(0).FindChild ("DW").FindChild ("Logo").GetComponent<UISprite>().spriteName = "Achieve_" + achivement.icon;
		mAchivement.GetChild(0).FindChild ("Button").FindChild ("Star").FindChild ("s" + getStarsFromTable (achivement.rewardId)).gameObject.SetActive (true);
        UIEventListener.Get(mAchivement.GetChild(0).FindChild("Button").gameObject).onClick = getReward;
        mAchivement.GetChild(0).FindChild("Button").gameObject.name = achivementId.ToString();

        mAchivement.gameObject.name = "mTask" + achivementId;
	}

    /// <summary>
    /// Ignored while the star animation runs. Otherwise it stores the button and the reward id,
    /// writes the achievement id as a uint16 into a buffer and sends packet 53, with rewardCallBack
    /// handling the reply.
    /// </summary>
    void getReward(GameObject btn)
    {
        if (!isInAnimation)
        {
            RM_SoundManager.PlaySound("finsh", false);
            Waiting.instance.StartWaiting();

            lastBtn = btn;
            RM_ByteBuffer data = new RM_ByteBuffer(256);
            rewardId = TaskTool.getMainTaskConfig(short.Parse(btn.name)).rewardId;
            data.writeUInt16((ushort)short.Parse(btn.name));
            RM_Common.TalkingDataGA.MissionCompleted (btn.name.ToString ());
            RM_Common.NetworkManager.SendPacket(53, data.data, rewardCallBack);
        }
    }

    /// <summary>
    /// The reply holds, in order: a uint16 equipment count, then per item a byte template id and a
    /// GUID; a uint16 achievement count, then per entry a uint16 id, a uint32 progress and one
    /// skipped byte; and finally a uint32 game count.
    /// </summary>
    void rewardCallBack(int state, byte[] content)
    {
        // The waiting indicator is stopped before the state check, so it is cleared even when the
        // reply fails.
        Waiting.instance.StopWaiting(true);

        if (!RM_NetworkManager.CheckState(state, content))
            return;

        RM_ByteBuffer data = new RM_ByteBuffer(content.Length);
        data.writeBytes(content);
        ushort len = data.readUInt16();
        string awards = string.Empty;
        for (int i = 0; i < len; i++)
        {
            byte tId = data.readUInt8();
            byte[] btemp = new byte[RM_NetworkManager.GUID_BYTE_LENGTH];
            data.readBytes(btemp);
            Guid id = new Guid(btemp);
            RM_GlobalData.Equip equipment = new RM_GlobalData.Equip();
            equipment.equipId = id;
            equipment.templageId = tId;
            equipment.equipLevel = 1;
            // Each new piece of equipment enters the player's collection at level 1, and its name
            // is added to the awards text.
            awards += "   " + RM_EqpProperty.GetConfigEqp(equipment.templageId).name + "x1";
            RM_GlobalData.myequipments.Add(id, equipment);

            TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpAmount, 1, tId);
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpLevel, 1, tId);
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.OverStarsEqps, 1, RM_EqpProperty.GetConfigEqp(equipment.templageId).quality);
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.LimitedStarEqpAmount, 1, RM_EqpProperty.GetConfigEqp(equipment.templageId).quality);

            AccessoryMethod.checkForEquipDictionary(tId);
        }

        len = data.readUInt16();

        // The achievement list is replaced as a whole by the server's list, not merged.
        RM_GlobalData.myMainAchivements = new List<RM_GlobalData.MainAchivement>();
        for (int i = 0; i < len; i++)
        {
            RM_GlobalData.MainAchivement achi = new RM_GlobalData.MainAchivement();
            achi.id = data.readUInt16();
            achi.process = data.readUInt32();
            data.readUInt8();

            RM_GlobalData.myMainAchivements.Add(achi);
        }

        totalGameNums = data.readUInt32();
        byte lastLevel = RM_Common.UserProperty.level;
        // Only the third field of the reward config's first entry is added to experience, and
        // level is read again afterwards. If the level went up, for example from 3 to 4, the
        // level-up flag is set for the animation.
        RM_Common.UserProperty.exp += AccessoryMethod.findRewardConfig(rewardId)[0][2];
        byte level = RM_Common.UserProperty.level;

        if (level > lastLevel)
            isLevelUp = true;
        
        // StartCoroutine runs playStarAnim up to its first yield at once, so the button position
        // is read before the Destroy below.
        StartCoroutine(playStarAnim(lastBtn.transform, AccessoryMethod.findRewardConfig(rewardId)[0][2]));

        // Destroy takes effect at the end of the frame, so lastBtn.name is still readable in the
        // lines that follow.
        Destroy(lastBtn.transform.parent.gameObject);

        // 从数据中清除
        RM_GlobalData.myMainAchivements.Remove(TaskTool.getMainTaskData(short.Parse(lastBtn.name)));
        if (lastBtn.name.Equals("2") && RM_GlobalData.tutorialState == 5) 
            AccessoryMethod.returnTutorialStateRequest(6);

		TaskTool.checkAllMainAchivement ();
        // len now holds the achievement count, so the grid is rebuilt only when the server
        // returned at least one achievement.
        if (len > 0)
            clearGrid();

        grid.GetComponent<UIGrid>().enabled = true;
        
    }

    void doNothing(GameObject g)
    {
    }

    /// <summary>
    /// Redraws the labels. Current bonuses come from userLevelUps[level - 1] and next-level values
    /// from userLevelUps[level]. At level 3 these are entries 2 and 3; at the last level the
    /// next-level fields show "--" and the award box is hidden. Current percentages are cast to int
    /// and next ones are not, so a bonus of 0.155 shows as "15%" now and "15.5%" as the next value.
    /// </summary>
    void showUserInfo()
    {
        userName.text = RM_GlobalData.me;

        if (!isLevelUp)
            Level.text = RM_Common.UserProperty.level.ToString();

        RM_Config.UserLevelUp thisLevelUp = RM_Config.userLevelUps[RM_Common.UserProperty.level - 1];

        ScoreAdd.text = RM_Config.roleSkills[2].name + "+" + (int)(thisLevelUp.scoreAdd * 100) + "%";
        GoldAdd.text = RM_Config.roleSkills[5].name + "+" + (int)(thisLevelUp.coinAdd * 100) + "%";
        SkillLimit.text = RM_Config.charStrings[98].characterString + thisLevelUp.commonSkillLimit;
        Desc2.text = thisLevelUp.nestDesc;
        Desc.text = thisLevelUp.desc_2;

        if (RM_Common.UserProperty.level < RM_Config.userLevelUps.Length)
        {
            RM_Config.UserLevelUp nextLevelUp = RM_Config.userLevelUps[RM_Common.UserProperty.level];
            // The shown cost is that level's reqEXP minus the current exp.
            nextLevelCost.text = (nextLevelUp.reqEXP - RM_Common.UserProperty.exp).ToString();
            NextScoreAdd.text = (nextLevelUp.scoreAdd * 100) + "%";
            NextGlodAdd.text = (nextLevelUp.coinAdd * 100) + "%";
            NextSkillLimit.text = nextLevelUp.commonSkillLimit.ToString();
            showAward(AccessoryMethod.findRewardConfig(nextLevelUp.levelReward));

        }
        else
        {
            nextLevelCost.text = "--";
            NextScoreAdd.text = "--";
            NextGlodAdd.text = "--";
            NextSkillLimit.text = "--";
            showAward(new List<uint[]>());
        }

        // With fewer than four items in the grid, scrolling is turned off.
        if (grid.childCount < 4)
        {
            scroll.enabled = false;

        }
        else
            scroll.enabled = true;
            
    }

    /// <summary>
    /// Flies one star per experience point from the button to the next free slot, taking 0.5 s
    /// each. When the lit count reaches the current level entry's reqEXP after a level-up, it plays
    /// the burst on each slot 0.1 s apart. It then grants the level reward, resets the row with
    /// nextStar at 0, opens the level-up panel and redraws the labels.
    /// </summary>
    IEnumerator playStarAnim(Transform t, uint amout)
    {
        isInAnimation = true;
        Vector3 startPos = t.position;

        for (int i = 0; i < amout; i++)
        {
            GameObject star = initObject(preStar, transform.FindChild("Panel"));
            star.transform.position = startPos;
            star.transform.localScale = new Vector3(0.3f, 0.3f, 0);

            int temp = nextStar;
            nextStar++;

            iTween.MoveTo(star, iTween.Hash("position", mStars[temp].transform.position, "time", 0.5f));

            yield return new WaitForSeconds(0.5f);

            Destroy(star);
            mStars[temp].transform.GetChild(1).GetComponent<ParticleSystem>().Play();

			mStarSprites[temp].enabled = true;

			// Both conditions are needed: isLevelUp limits this step to one run per claim, and
			// nextStar must reach the current entry's reqEXP.
			if(RM_Common.UserProperty.level > 1 && isLevelUp && nextStar >= RM_Config.userLevelUps[RM_Common.UserProperty.level - 1].reqEXP)
            {
                isLevelUp = false;
                
                for (int j = 0; j < RM_Config.userLevelUps[RM_Common.UserProperty.level - 1].reqEXP; j++)
                {
                    mStars[j].transform.GetChild(2).GetComponent<ParticleSystem>().Play();
                    yield return new WaitForSeconds(0.1f);

                }

                RM_SoundManager.PlaySound("wanjiashengji", false);

                RM_Invest.instance.checkRedPoint();

                getReward(RM_Config.userLevelUps[RM_Common.UserProperty.level - 1].levelReward);

                // With levelup true, nextStar stays 0, so any remaining stars from this claim
                // start filling from the first slot.
                resetBlackStars(true);

                Transform mPanel = initObject(PreLevelUpPanel, transform).transform;
                RM_UserLevelUp LevelUp = mPanel.GetComponent<RM_UserLevelUp>();
                LevelUp.awardId = RM_Config.userLevelUps[RM_Common.UserProperty.level - 1].levelReward;
                mPanel.FindChild("DescLabel").GetComponent<UILabel>().text = RM_Config.userLevelUps[RM_Common.UserProperty.level - 1].unlockDesc;
                mPanel.FindChild("LastLabel").GetComponent<UILabel>().text = "Lv" + (RM_Common.UserProperty.level - 1);
                mPanel.FindChild("NowLabel").GetComponent<UILabel>().text = "Lv" + RM_Common.UserProperty.level;

                showUserInfo();

                byte m_level = RM_Common.UserProperty.level;
                // Three consecutive ids are reported for the new level: at level 4 they are "10",
                // "11" and "12".
                RM_Common.TalkingDataGA.MissionBegin ((3 * (m_level - 1) + 1).ToString ());
                RM_Common.TalkingDataGA.MissionBegin ((3 * (m_level - 1) + 2).ToString ());
                RM_Common.TalkingDataGA.MissionBegin ((3 * (m_level - 1) + 3).ToString ());
            }
            
        }

        isInAnimation = false;
    }
// play StarAnim End


    void showLevelUp(string names)
    {
        RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.YouGot) + ":" + names);
    }

    /// <summary>
    /// Refreshes achievement checks and two main-scene components, which are found by their clone
    /// names, before the panel destroys itself.
    /// </summary>
    void close(GameObject btn)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        TaskTool.checkAllMainAchivement();

        GameObject.Find("_MainScene_RankList(Clone)").GetComponent<RankListComponent>().showRedpointOnMainTask();
        GameObject.Find("_MainScene_RightMenu(Clone)").GetComponent<MainRightMenuComponent>().checkLockState();

        Destroy(gameObject);
    }

    /// <summary>
    /// In tutorial state 3, the tutorial is completed once main task 1 is gone from the task data.
    /// If no tutorial dialog is running, the tutorial state is updated.
    /// </summary>
    void OnDestroy()
    {
        if (RM_GlobalData.tutorialState == 3 && TaskTool.getMainTaskData(1) == null)
        {
            TutorialDialogController.Instance.completeTutorial();
        }

        if (!TutorialDialogController.Instance.ongoing)
        {
            TutorialDialogController.Instance.UpdateTutorialState();
        }
    }


    void clearGrid()
    {
        // Destroy is deferred, so childCount stays the same during the loop and every child is
        // destroyed.
        for (int i = 0; i < grid.childCount; i++)
        {
            Destroy(grid.GetChild(grid.childCount - 1 - i).gameObject);
        }

		resetItems();
    }

	/// <summary>
	/// Finished achievements are placed first with their buttons enabled, and unfinished ones
	/// follow with their buttons disabled. showUserInfo then sets the labels and decides whether to
	/// scroll based on grid.childCount.
	/// </summary>
	void resetItems()
	{
		List<RM_GlobalData.MainAchivement> hasReached = new List<RM_GlobalData.MainAchivement>();
		List<RM_GlobalData.MainAchivement> notReached = new List<RM_GlobalData.MainAchivement>();
		for(int i = 0;i < RM_GlobalData.myMainAchivements.Count;i++)
		{
			// 已经达成未领取奖励
			if(RM_GlobalData.myMainAchivements[i].isFinished)
			{
				hasReached.Add(RM_GlobalData.myMainAchivements[i]);
			}
			else
			{
				notReached.Add(RM_GlobalData.myMainAchivements[i]);
			}
		}
		
		for(int i = 0;i < hasReached.Count;i++)
		{
			setAchivementInfo(initObject(preAchieveItem, grid).transform,hasReached[i].id,hasReached[i].process,true);
		}
		
		for(int i = 0;i < notReached.Count;i++)
		{
			setAchivementInfo(initObject(preAchieveItem, grid).transform,notReached[i].id,notReached[i].process,false);
		}
		
		showUserInfo();
		grid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Checks the award's three reward slots in order and returns the amount of the first slot
	/// whose type is 5, or 0 if none matches.
	/// </summary>
	int getStarsFromTable(short awardId)
	{
		RM_Config.Award award = RM_RewardProperty.GetConfigAward(awardId);

        if (award.rewardType1 == 5)
            return (int)award.rewardAmount1;
        else if (award.rewardType2 == 5)
            return (int)award.rewardAmount2;
        else if (award.rewardType3 == 5)
            return (int)award.rewardAmount3;
        else
            return 0;
			
	}

    /// <summary>
    /// Each entry is [type, param id, amount]. Zero entries hide both boxes, one entry shows "_1"
    /// and two show both; with more entries the visibility is left as it was and the loop stops
    /// after two. An unknown type keeps the slot's previous sprite and text. The result joins the
    /// label texts, each followed by a space.
    /// </summary>
    string showAward(List<uint[]> awards)
    {
        if (awards.Count == 0)
        {
            award.FindChild("_1").gameObject.SetActive(false);                      // 宝箱本体
            award.FindChild("_2").gameObject.SetActive(false);                      // 展示宝箱内容
        }

        if(awards.Count == 1)
        {
            award.FindChild("_1").gameObject.SetActive(true);                       // 宝箱本体
            award.FindChild("_2").gameObject.SetActive(false);                      // 展示宝箱内容
            
        }

        if(awards.Count == 2)
        {
            award.FindChild("_1").gameObject.SetActive(true);                       // 宝箱本体
            award.FindChild("_2").gameObject.SetActive(true);                       // 展示宝箱内容

        }

        string result = string.Empty;

        for (int i = 0; i < awards.Count; i++)
        {

            if (i >= 2)
                return result;

            UISprite sprite = award.FindChild("_" + (i + 1)).GetComponent<UISprite>();
            UILabel label = award.FindChild("_" + (i + 1)).GetChild(0).GetComponent<UILabel>();
            switch ((RewardType)awards[i][0])
            {
                case RewardType.Coin:
                    sprite.atlas = allMeterial;
                    sprite.spriteName = "C1";
                    label.text = RM_StringEnum.text(StringEnum.Coins) + "x" + awards[i][2];
                    break;

                case RewardType.RMB:
                    sprite.atlas = allMeterial;
                    sprite.spriteName = "D1";
                    label.text = RM_StringEnum.text(StringEnum.Diamonds) + "x" + awards[i][2];
                    break;

                case RewardType.Energy:
                    sprite.atlas = allMeterial;
                    sprite.spriteName = "energied1";
                    label.text = RM_StringEnum.text(StringEnum.Energy) + "x" + awards[i][2];
                    break;

                case RewardType.Item:
                    sprite.atlas = Equipments;
                    sprite.spriteName = "Item" + awards[i][1];
                    label.text = RM_ItemProperty.GetItemConfig((byte)awards[i][1]).Name + "x" + awards[i][2];
                    break;

                case RewardType.Equip:
                    sprite.atlas = Equipments;
                    sprite.spriteName = "Eqp" + awards[i][1];
                    label.text = RM_EqpProperty.GetConfigEqp((byte)awards[i][1]).name + "x" + awards[i][2];
                    break;

                case RewardType.Pet:
                    sprite.atlas = Pet;
                    sprite.spriteName = "Pet" + awards[i][1];
                    label.text = RM_ConfigPet.GetConfigPet((byte)awards[i][1]).name + "x" + awards[i][2];
                    break;

                case RewardType.Popularity:
                    sprite.atlas = allMeterial;
                    sprite.spriteName = "gift";
                    label.text = "x" + awards[i][2];
                    break;

                case RewardType.Exp:
                    sprite.atlas = allMeterial;
                    sprite.spriteName = "EXP";
                    label.text = RM_StringEnum.text(StringEnum.Experience) + "x" + awards[i][2];
                    break;

                default:
                    break;

            }

            result = result + label.text + " ";
        }

        return result;
    }


    /// <summary>
    /// Setting transform.parent keeps the world transform, so the local scale and position are
    /// reset to place the copy at the parent's origin.
    /// </summary>
    GameObject initObject(GameObject preObj, Transform parent)
    {
        GameObject mObject = Instantiate(preObj) as GameObject;
        mObject.transform.parent = parent;
        mObject.transform.localScale = Vector3.one;
        mObject.transform.localPosition = Vector3.zero;
        return mObject;
    }

    /// <summary>
    /// Scans every award config for the id and applies each nonzero slot to the player's resources.
    /// A Reward-type slot recurses with its param as the next award id. A name and amount are added
    /// to info for every type except Reward.
    /// </summary>
    void getReward(short id)
    {
        foreach(RM_Config.Award temp in RM_Config.awards)
        {
            if (temp.id == id)
            {
                if(temp.rewardType1 != 0)
                {
                    switch((RewardType)temp.rewardType1)
                    {
                        case RewardType.Coin:
                            RM_Common.UserProperty.coin += temp.rewardAmount1;
                            info = info + " " + RM_StringEnum.text(StringEnum.Coins) + "x" + temp.rewardAmount1;
                            break;

                        case RewardType.RMB:
                            RM_Common.UserProperty.diamond += temp.rewardAmount1;
                            info = info + " " + RM_StringEnum.text(StringEnum.Diamonds) + "x" + temp.rewardAmount1;
                            break;

                        case RewardType.Energy:
                            RM_Common.UserProperty.energy += (byte)temp.rewardAmount1;
                            info = info + " " + RM_StringEnum.text(StringEnum.Energy)  + "x" + temp.rewardAmount1;
                            break;

                        case RewardType.Exp:
                            RM_Common.UserProperty.exp += temp.rewardAmount1;
                            info = info + " " + RM_StringEnum.text(StringEnum.Experience) + "x" + temp.rewardAmount1;
                            break;

                        case RewardType.Popularity:
                            RM_ConcertProperty._populationValue += (int)temp.rewardAmount1;
                            info = info + " " + RM_StringEnum.text(StringEnum.Popularity) + "x" + temp.rewardAmount1;
                            break;

                        case RewardType.Item:
                            RM_ItemProperty.addItem((byte)temp.rewardParam1, (int)temp.rewardAmount1);
                            info = info + " " + RM_ItemProperty.GetItemConfig((byte)temp.rewardParam1).Name + "x" + temp.rewardAmount1;
                            break;

                        case RewardType.Reward:
                            getReward(temp.rewardParam1);
                            break;
                        
                        case RewardType.Pet:
                            AccessoryMethod.getPet((byte)temp.rewardParam1);
                            info = info + " " + RM_ConfigPet.GetConfigPet((byte)temp.rewardParam1).name + "x" + temp.rewardAmount1;
                            break;

                    }
                }

                if(temp.rewardType2 != 0)
                {
                    switch((RewardType)temp.rewardType2)
                    {
                        case RewardType.Coin:
                            RM_Common.UserProperty.coin += temp.rewardAmount2;
                            info = info + " " + RM_StringEnum.text(StringEnum.Coins) + "x" + temp.rewardAmount2;
                            break;

                        case RewardType.RMB:
                            RM_Common.UserProperty.diamond += temp.rewardAmount2;
                            info = info + " " + RM_StringEnum.text(StringEnum.Diamonds) + "x" + temp.rewardAmount2;
                            break;

                        case RewardType.Energy:
                            RM_Common.UserProperty.energy += (byte)temp.rewardAmount2;
                            info = info + " " + RM_StringEnum.text(StringEnum.Energy) + "x" + temp.rewardAmount2;
                            break;

                        case RewardType.Exp:
                            RM_Common.UserProperty.exp += temp.rewardAmount2;
                            info = info + " " + RM_StringEnum.text(StringEnum.Experience)  + "x" + temp.rewardAmount2;
                            break;

                        case RewardType.Popularity:
                            RM_ConcertProperty._populationValue += (int)temp.rewardAmount2;
                            info = info + " " + RM_StringEnum.text(StringEnum.Popularity) + "x" + temp.rewardAmount2;
                            break;

                        case RewardType.Item:
                            RM_ItemProperty.addItem((byte)temp.rewardParam2, (int)temp.rewardAmount2);
                            info = info + " " + RM_ItemProperty.GetItemConfig((byte)temp.rewardParam2).Name + "x" + temp.rewardAmount2;
                            break;
                        
                        case RewardType.Reward:
                            getReward(temp.rewardParam2);
                            break;
                        
                        case RewardType.Pet:
                            AccessoryMethod.getPet((byte)temp.rewardParam2);
                            info = info + " " + RM_ConfigPet.GetConfigPet((byte)temp.rewardParam2).name + "x" + temp.rewardAmount2;
                            break;

                    }
                }

                if(temp.rewardType3 != 0)
                {
                    switch ((RewardType)temp.rewardType3)
                    {
                        case RewardType.Coin:
                            RM_Common.UserProperty.coin += temp.rewardAmount3;
                            info = info + " " + RM_StringEnum.text(StringEnum.Coins) + "x" + temp.rewardAmount3;
                            break;

                        case RewardType.RMB:
                            RM_Common.UserProperty.diamond += temp.rewardAmount3;
                            info = info + " " + RM_StringEnum.text(StringEnum.Diamonds) + "x" + temp.rewardAmount3;
                            break;

                        case RewardType.Energy:
                            RM_Common.UserProperty.energy += (byte)temp.rewardAmount3;
                            info = info + " " + RM_StringEnum.text(StringEnum.Energy) + "x" + temp.rewardAmount3;
                            break;

                        case RewardType.Exp:
                            RM_Common.UserProperty.exp += temp.rewardAmount3;
                            info = info + " " + RM_StringEnum.text(StringEnum.Experience) + "x" + temp.rewardAmount3;
                            break;

                        case RewardType.Popularity:
                            RM_ConcertProperty._populationValue += (int)temp.rewardAmount3;
                            info = info + " " + RM_StringEnum.text(StringEnum.Popularity) + "x" + temp.rewardAmount3;
                            break;

                        case RewardType.Item:
                            RM_ItemProperty.addItem((byte)temp.rewardParam3, (int)temp.rewardAmount3);
                            info = info + " " + RM_ItemProperty.GetItemConfig((byte)temp.rewardParam3).Name + "x" + temp.rewardAmount3;
                            break;

                        case RewardType.Reward:
                            getReward(temp.rewardParam3);
                            break;

                        case RewardType.Pet:
                            AccessoryMethod.getPet((byte)temp.rewardParam3);
                            info = info + " " + RM_ConfigPet.GetConfigPet((byte)temp.rewardParam3).name + "x" + temp.rewardAmount3;
                            break;

                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the nickname of the first competition entry whose user id equals the network guid,
    /// or an empty string when none matches.
    /// </summary>
    string getMyName()
    {
        string result = string.Empty;
        foreach(RM_GlobalData.CompetionList c in RM_GlobalData.competions)
        {
            if(c.userId == RM_Common.NetworkManager.guid)
            {
                result = c.roleNickName;
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Adds reqEXP over the first level entries: level 2 sums entries 0 and 1.
    /// </summary>
    int getTotalExpRequired(byte level)
    {
        int expNeed = 0;
        for(int i=0;i<level;i++)
        {
            expNeed += (int)RM_Config.userLevelUps[i].reqEXP;
        }
        return expNeed;
    }

	/// <summary>
	/// Hides every slot, then shows the first min(reqEXP of userLevelUps[level], slot count) slots
	/// and lights those below exp. With reqEXP 5 and exp 3, five slots show, three are lit and
	/// nextStar is 3; with levelup true, nextStar stays 0. Rows needing more than six stars are
	/// raised to y 192.
	/// </summary>
	void resetBlackStars(bool levelup = false)
    {
		for(int i=0;i<mStars.Length;i++)
        {
			mStars[i].SetActive(false);
			mStarSprites[i].enabled = false;
        }

		int starsAmount = (int)RM_Common.UserProperty.exp;
        nextStar = 0;
        
		
        for(int i=0;i<RM_Config.userLevelUps[RM_Common.UserProperty.level].reqEXP && i<mStars.Length;i++)
        {
			mStars[i].SetActive(true);
			if(i < starsAmount)
            {
				mStarSprites[i].enabled = true;
                if (! levelup)
                    nextStar += 1;
            }
				
        }

        if (RM_Config.userLevelUps[RM_Common.UserProperty.level].reqEXP > 6) {
			blackStars.localPosition = new Vector3 (blackStars.localPosition.x, 192f, 0f);
		} else {
			blackStars.localPosition = new Vector3 (blackStars.localPosition.x, 175f, 0f);
		}
    }

}
