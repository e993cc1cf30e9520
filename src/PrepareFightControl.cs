/*
 * Runs the screen shown before a battle. Once the bag request calls back, it wires the button
 * handlers, builds the task list from myMainAchivements, fills the item grid and the item 100
 * entry, and shows the random box buff and the selected common skill. The three skill buttons
 * share skillnum and lastSelect: each click refreshes the skill panel through showSkillInfo and
 * showSkillPrince, and the upgrade button sends packet 19 and applies the coin and level change in
 * skillCallback. The start button plays an energy animation in a coroutine and then asks
 * RM_GameRequest to start. If no goods price list is stored yet, packet 54 fetches one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrepareFightControl : MonoBehaviour
{
    public GameObject prepareItemSprite;                    //道具图标
    /// <summary>
    /// Kept at 1, 2 or 3 by the skill click handlers; it picks the RM_GlobalData.skills entry, the
    /// cost column and the byte sent in packet 19.
    /// </summary>
    byte skillnum = 1;                                      //当前技能号
    GameObject startBtn;                                    //开始按钮
    GameObject GQstartBtn;                                  //翻牌开始按钮
    public GameObject energyAnimation;                      //体力增加动画
    public GameObject buffLabel;                            //战斗内buff描述
    public GameObject levelUp;                              //技能升级特效

    #region 技能
    public GameObject skill1;
    public GameObject skill2;
    public GameObject skill3;
    public GameObject skillIco;                             //技能图片
    /// <summary>
    /// Written by showSkillPrince for the selected skill and read by skillBtnClick for its coin
    /// check, so the price panel must be refreshed before an upgrade click.
    /// </summary>
    uint skillCost;                                         //技能升级金钱
    public GameObject itemList;
    public GameObject preaddenergy;
    public GameObject skillBtn;
    GameObject skillPrice;                                  //技能升级价格                   
    GameObject skillInfo;
    GameObject skillBar;
    GameObject skillLevel;
    GameObject skillBg;
    #endregion

    #region 委托 日常
    public GameObject BeizhanBTN;
    public GameObject TongyongBTN;
    public GameObject BeizhanPanel;
    public GameObject TongyongPanel;
    public GameObject BeizhanList;
    public GameObject Tasklist;
    public GameObject TaskItem;
    public GameObject FuhuoPanel;

    #endregion

    RM_GlobalData.Skill fatherSkill;                        //技能父节点
    bool canSkillUp = true;                                 //能否升级技能
    /// <summary>
    /// One-element array holding the skill button whose SelectEqp and Sanjiao markers are on;
    /// showFight seeds it with skill1 so releaseSelect always has a target.
    /// </summary>
    GameObject[] lastSelect = new GameObject[1];            //记录上一个背景选中
    /// <summary>
    /// Cleared when startRunAnimation begins and set again only if the game request is still
    /// waiting after five seconds, so repeated clicks cannot start a second coroutine.
    /// </summary>
    bool isStart = true;                                    //开始动画

    /// <summary>
    /// Registers showFight as the RM_BagRequest callback before issuing the request; showFight
    /// clears that registration itself once it has run.
    /// </summary>
    void Awake()
    {
        RM_BagRequest.setShow(showFight);
        RM_BagRequest.Request();
    }

    void showFight()
    {
        // These children must be cached before showSkillInfo and showSkillPrince run below, since
        // both write to them.
        skillPrice = skillBtn.transform.FindChild("skillPrice").gameObject;
        skillInfo = skillIco.transform.FindChild("SkillInfo").gameObject;
        skillBar = skillIco.transform.FindChild("SkillBar").gameObject;
        skillLevel = skillIco.transform.FindChild("SkillLevel").gameObject;
        skillBg = skillIco.transform.FindChild("Bg").gameObject;
        startBtn = transform.FindChild("RunningButton").gameObject;
        UIEventListener.Get(startBtn).onClick = startBtnClick;
        UIEventListener.Get(skill1).onClick = skill1BtnClick;
        UIEventListener.Get(skill2).onClick = skill2BtnClick;
        UIEventListener.Get(skill3).onClick = skill3BtnClick;
        UIEventListener.Get(skillBtn).onClick = skillBtnClick;
        UIEventListener.Get(BeizhanBTN).onClick = changepanel;
        UIEventListener.Get(TongyongBTN).onClick = changepanel;

        // skill1 matches the initial skillnum of 1, and lastSelect must be set before any skill
        // click calls releaseSelect.
        lastSelect[0] = skill1;
        lastSelect[0].transform.FindChild("SelectEqp").gameObject.SetActive(true);
        lastSelect[0].transform.FindChild("Sanjiao").gameObject.SetActive(true);
        // An offline profile holds no skills, and getSkill needs one.
        if (RM_GlobalData.skills.Length != 0)
        {
            showSkillInfo(skillnum);
            showSkillPrince(skillnum);
        }

        showTaskList();
        showItemList();
        Waiting.instance.StopWaiting(true);
        // Passes the first child of BeizhanList; showfuhuoItem then works on that object's own
        // first child.
        showfuhuoItem(BeizhanList.transform.GetChild(0).gameObject);

        // randomBoxBuff is a 1-based index into RM_Config.randomBuffs with 0 meaning no buff, so a
        // value of 3 reads randomBuffs[2].
        if (RM_GlobalData.randomBoxBuff != 0)
        {
            buffLabel.SetActive(true);
            buffLabel.transform.FindChild("flash_X").GetComponent<ParticleSystem>().Play();
            buffLabel.GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(RM_Config.randomBuffs[RM_GlobalData.randomBoxBuff - 1].attrEnum,0) +
                AccessoryMethod.showSpecialData(0, RM_Config.randomBuffs[RM_GlobalData.randomBoxBuff - 1].attrEnum,
                RM_Config.randomBuffs[RM_GlobalData.randomBoxBuff - 1].param1, 0, 0, 0);
        }
        // Clears the callback registered in Awake.
        RM_BagRequest.setShow(null);

        // goodsPrices stays null until addDiamondCallBack fills it, so packet 54 is requested only
        // while no list is stored.
        if (RM_GlobalData.goodsPrices == null)
        {
            addDiamond();
        }

        GameObject shouzhi = startBtn.transform.FindChild("Hand Animation").gameObject;
        // The hand hint on the start button follows MainSceneController.instance.showHand.
        shouzhi.SetActive(MainSceneController.instance.showHand);
    }

    /// <summary>
    /// Tab switch shared by both tab buttons: a sender named Beizhanbutton selects the Beizhan
    /// panel and list, any other sender selects the Tongyong panel. The chosen button and its label
    /// get depths 27 and 28, the other 25 and 26, so the active tab draws on top.
    /// </summary>
    void changepanel(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        if (obj.name == "Beizhanbutton")
        {
            BeizhanBTN.GetComponent<UISprite>().spriteName = "Button—Y1";
            TongyongBTN.GetComponent<UISprite>().spriteName = "Button—B1";
            obj.transform.GetComponent<UISprite>().depth = 27;
            obj.transform.GetChild(0).GetComponent<UILabel>().depth = 28;
            TongyongBTN.GetComponent<UISprite>().depth = 25;
            TongyongBTN.transform.GetChild(0).GetComponent<UILabel>().depth = 26;
            BeizhanPanel.SetActive(true);
            BeizhanList.SetActive(true);
            TongyongPanel.SetActive(false);
        }
        else
        {
            TongyongBTN.GetComponent<UISprite>().spriteName = "Button—Y1";
            BeizhanBTN.GetComponent<UISprite>().spriteName = "Button—B1";
            obj.transform.GetComponent<UISprite>().depth = 27;
            obj.transform.GetChild(0).GetComponent<UILabel>().depth = 28;
            BeizhanBTN.GetComponent<UISprite>().depth = 25;
            BeizhanBTN.transform.GetChild(0).GetComponent<UILabel>().depth = 26;
            TongyongPanel.SetActive(true);
            BeizhanPanel.SetActive(false);
            BeizhanList.SetActive(false);
        }

    }
    /// <summary>
    /// 战斗按钮
    /// </summary>
    public void startBtnClick(GameObject btn)
    {
        RM_SoundManager.PlaySound("ClipButtonClick",false);
        // In GQ mode the stamina check is skipped; isStart keeps a second click from starting
        // another animation while one is running.
        if (RM_Common.UserProperty.energy > 0 || RM_GlobalData.isGQmodel) //体力大于零 或 为翻牌
        {
            if (isStart)
            {
                StartCoroutine(startRunAnimation());
            }
        }
        else
        {
            // Confirming this box calls addenergy.
            RM_MessageBoxManager.showOnlyOKMessageBox(addenergy, RM_StringEnum.text(StringEnum.Stamina).Substring(0, 2) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), 0);
        }
    }

    void addenergy()
    {
        // Spawns the preaddenergy prefab under the UIroot-tagged object and attaches the Energy
        // component to it.
        GameObject energy = MenuSceneCommonMethod.initObject(preaddenergy, UnityEngine.GameObject.FindGameObjectWithTag("UIroot").transform, true);
        energy.AddComponent<Energy>();
    }


    /// <summary>
    /// Turns on the first grandchild of UIroot and tints its first child black at 0.1 alpha, then
    /// in non-GQ mode flies a copy of EnergySprite into the start button before calling
    /// RM_GameRequest.Start. If RM_GameRequest.wait is still true five seconds later, that cover is
    /// hidden and isStart restored so start can be pressed again; otherwise both stay as they are.
    /// </summary>
    IEnumerator startRunAnimation()
    {
        GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UISprite>().color = new Vector4(0, 0, 0, 0.1f);
        isStart = false;

        if (!RM_GlobalData.isGQmodel)
        {
            Transform energyobj = GetDialogAndRole.lightObject("EnergySprite");
            GameObject energy = (GameObject)Instantiate(energyobj.gameObject);
            GameObject panel = new GameObject();
            panel.AddComponent<UIPanel>().sortingOrder = 20;
            energy.GetComponent<UISprite>().depth = 20;
            // Parenting to the source's parent first puts the copied local scale and position in
            // the same space as the original; moving it to the new panel afterwards keeps that
            // world placement, and the panel's sortingOrder of 20 draws it above the UI.
            energy.transform.parent = energyobj.parent;
            energy.transform.localScale = Vector3.one;
            energy.transform.localPosition = energyobj.localPosition;
            energy.transform.parent = panel.transform;
            iTween.MoveTo(energy, iTween.Hash("position", startBtn.transform.position, "time", 0.6f));
            iTween.ScaleTo(energy, iTween.Hash("scale", new Vector3(0.005f, 0.005f, 1), "time", 0.6f));

            // Matches the 0.6-second tween time, so the panel and its sprite are destroyed only
            // after the fly-in ends.
            yield return new WaitForSeconds(0.6f);
            Destroy(panel);
            (Instantiate(energyAnimation, startBtn.transform.position, Quaternion.identity) as GameObject).transform.parent = transform.parent;

            startBtn.transform.GetChild(0).gameObject.SetActive(true);
            startBtn.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.5f);
        }
        // Both modes reach this point; GQ mode skips only the animation.
        RM_GlobalData.GAMEMODE = RM_GlobalData.GameModeEnum.NORMAL;
        RM_GameRequest.Start();
        yield return new WaitForSeconds(5);
        if (RM_GameRequest.wait)
        {
            GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            isStart = true;
        }
    }


    /// <summary>
    /// 技能1按钮
    /// </summary>
    void skill1BtnClick(GameObject sk1Btn)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        skillnum = 1;
        showSkillInfo(skillnum);
        showSkillPrince(skillnum);
        // Clears the markers of the previously selected button before this one's are turned on;
        // clicking the same button again just turns them back on.
        releaseSelect();
        skill1.transform.FindChild("SelectEqp").gameObject.SetActive(true);
        skill1.transform.FindChild("Sanjiao").gameObject.SetActive(true);
        lastSelect[0] = skill1;
    }
    /// <summary>
    /// 技能2按钮
    /// </summary>
    void skill2BtnClick(GameObject sk2Btn)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        // Same sequence as skill1BtnClick with skillnum 2.
        skillnum = 2;
        showSkillInfo(skillnum);
        showSkillPrince(skillnum);
        releaseSelect();
        skill2.transform.FindChild("SelectEqp").gameObject.SetActive(true);
        skill2.transform.FindChild("Sanjiao").gameObject.SetActive(true);
        lastSelect[0] = skill2;
    }
    /// <summary>
    /// 技能3按钮
    /// </summary>
    void skill3BtnClick(GameObject sk3Btn)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        skillnum = 3;
        showSkillInfo(skillnum);
        showSkillPrince(skillnum);
        releaseSelect();
        skill3.transform.FindChild("SelectEqp").gameObject.SetActive(true);
        skill3.transform.FindChild("Sanjiao").gameObject.SetActive(true);
        lastSelect[0] = skill3;
    }
    /// <summary>
    /// 升级点击
    /// </summary>
    public void skillBtnClick(GameObject skillBtn)
    {
        RM_SoundManager.PlaySound("skill", false);
        RM_GlobalData.Skill skill = getSkill(skillnum);
        // The cap comes from the row for the player's level, so level 5 reads userLevelUps[4]; a
        // skill already at that cap goes to the else branch and nothing is sent.
        if (skill.skillLevel < RM_Config.userLevelUps[RM_Common.UserProperty.level - 1].commonSkillLimit)
        {
            // Checks the skillCost computed by showSkillPrince; only when it passes is packet 19
            // sent with the skill number as a single byte, and coins and level change later in
            // skillCallback.
            if (AccessoryMethod.check(1, skillCost))
            {
                RM_ByteBuffer buffer = new RM_ByteBuffer(256);
                buffer.writeUInt8(skillnum);
                RM_Common.NetworkManager.SendPacket(19, buffer.data, skillCallback);
            }
            else
            {
                RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), 1);
            }
        }
        else
        {
            // Finds the level row whose cap equals the skill's current level and shows that row's
            // level plus one as the level needed; the loop does not stop, so the last matching row
            // wins, and with no match the message shows 0.
            byte level = 0;
            for (int i = 0; i < RM_Config.userLevelUps.Length; i++)
            {
                if (RM_Config.userLevelUps[i].commonSkillLimit == skill.skillLevel)
                {
                    level = (byte)(RM_Config.userLevelUps[i].level + 1);
                }
            }
            RM_MessageBoxManager.showTextMessageBox(RM_Config.charStrings[93].characterString + level.ToString(), 0);
        }
        // Runs on every click, whichever branch was taken.
        RefreshTasklist();
    }

    void skillCallback(int state, byte[] content)
    {
        // A failed state leaves coins and skill levels untouched.
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }

        RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
        byteBuffer.writeBytes(content, 0, uint.MaxValue);
        // The cost row is read at the level before the increment below, so the coins deducted
        // match the price showSkillPrince displayed; incrementing first would charge the next
        // level's price.
        RM_Config.CommonSkillUpgradeCost cm = RM_Config.commonSkillUpgradeCosts[getSkill(skillnum).skillLevel - 1];
        #region 技能升级
        switch (skillnum)
        {
            case 1:
                RM_Common.UserProperty.coin -= cm.coinPrice1;
                break;
            case 2:
                RM_Common.UserProperty.coin -= cm.coinPrice2;
                break;
            case 3:
                RM_Common.UserProperty.coin -= cm.coinPrice3;
                break;
        }
        TaskTool.checkMainAchivement(TaskTool.mainTaskType.CommonSkill, 1, skillnum);
        TaskTool.checkMainAchivement(TaskTool.mainTaskType.CommonSkillUp, 1, skillnum);
        // Unity dispatches this to every component on this GameObject that defines checkRedPoint.
        SendMessage("checkRedPoint");

        for (int i = 0; i < RM_GlobalData.skills.Length; i++)
        {
            if (RM_GlobalData.skills[i].skilId == skillnum)
            {
                RM_GlobalData.skills[i].skillLevel++;
                // Turning the effect off before on re-enables it, so it fires again even when
                // still active from an earlier upgrade.
                levelUp.SetActive(false);
                levelUp.SetActive(true);
                showSkillInfo(skillnum);//刷新描述信息
                showSkillPrince(skillnum);//刷新升级金钱消耗
                showSkillLevel();//刷新等级
                break;
            }
        }
        #endregion
    }
    /// <summary>
    /// 日常任务初始化
    /// </summary>
    void showTaskList()//日常任务初始化
    {
        // Creates one TaskItem per entry in myMainAchivements: child 0 gets the icon sprite, child
        // 1 the description and child 2 the progress as process over param1, such as 3/10;
        // finished entries show their yinzhang child. Nothing is created for an empty list.
        Transform grid = Tasklist.transform.GetChild(0);
        if (RM_GlobalData.myMainAchivements.Count != 0)
        {
            for (int i = 0; i < RM_GlobalData.myMainAchivements.Count; i++)
            {
                GameObject task = Instantiate(TaskItem, grid.position, Quaternion.identity) as GameObject;
                grid.GetComponent<GridContainer>().AddChild(task.transform);
                task.transform.localScale = Vector3.one;
                RM_Config.MainTask taskConfig = TaskTool.getMainTaskConfig((short)RM_GlobalData.myMainAchivements[i].id);
                task.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Achieve_" + taskConfig.icon;
                task.transform.GetChild(1).GetComponent<UILabel>().text = taskConfig.desc;
                task.transform.GetChild(2).GetComponent<UILabel>().text = RM_GlobalData.myMainAchivements[i].process + "/" + taskConfig.param1;
                if (RM_GlobalData.myMainAchivements[i].isFinished)
                {
                    task.transform.FindChild("yinzhang").gameObject.SetActive(true);
                }
            }
            grid.GetComponent<GridContainer>().Reposition();
        }
    }
    /// <summary>
    /// 日常任务 (任务刷新)
    /// </summary>
    public void RefreshTasklist()
    {
        // Rewrites the TaskItems built by showTaskList in place, pairing grid child i with
        // achievement i, so the grid must already hold at least as many children as there are
        // achievements. yinzhang is only ever switched on here, never off.
        Transform grid = Tasklist.transform.GetChild(0);
        if (RM_GlobalData.myMainAchivements.Count != 0)
        {
            for (int i = 0; i < RM_GlobalData.myMainAchivements.Count; i++)
            {
                Transform task = grid.GetChild(i);
                RM_Config.MainTask taskConfig = TaskTool.getMainTaskConfig((short)RM_GlobalData.myMainAchivements[i].id);
                task.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Achieve_" + taskConfig.icon;
                task.transform.GetChild(1).GetComponent<UILabel>().text = taskConfig.desc;
                task.transform.GetChild(2).GetComponent<UILabel>().text = RM_GlobalData.myMainAchivements[i].process + "/" + taskConfig.param1;
                if (RM_GlobalData.myMainAchivements[i].isFinished)
                {
                    task.transform.FindChild("yinzhang").gameObject.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// 道具列表初始化
    /// </summary>
    void showItemList()
    {
        // Collects the configs of item ids 11 to 19 keyed by sortWeight; SortedDictionary keeps
        // ascending order and Add throws if two items share a weight. Reversing the values gives
        // descending weight, so the heaviest item is listed first.
        SortedDictionary<byte, RM_Config.Item> sortItemDic = new SortedDictionary<byte, RM_Config.Item>();
        for (byte index = 11; index < 20; index++)
        {
            sortItemDic.Add(RM_ItemProperty.GetItemConfig(index).sortWeight, RM_ItemProperty.GetItemConfig(index));
        }

        List<RM_Config.Item> sortItemList = new List<RM_Config.Item>(sortItemDic.Values);
        sortItemList.Reverse();

        Transform grid = itemList.transform.GetChild(0);
        // Only fills the grid if it is still empty.
        if (grid.childCount == 0)
        {
            foreach (RM_Config.Item item in sortItemList)
            {
                if (item.ItemID != 0)
                {
                    GameObject itemSprite = Instantiate(prepareItemSprite, grid.position, Quaternion.identity) as GameObject;
                    grid.GetComponent<GridContainer>().AddChild(itemSprite.transform);
                    itemSprite.transform.localScale = Vector3.one;

                    // Writes the owned count from the first matching entry in the user's items; an
                    // item not owned leaves the prefab's Count text as it is.
                    foreach (RM_ItemProperty.Item itemCount in RM_Common.ItemProperty.items)
                    {
                        if (itemCount.itemId == item.ItemID)
                        {
                            itemSprite.transform.FindChild("Count").GetComponent<UILabel>().text = string.Empty + itemCount.itemCount;
                            break;
                        }
                    }
                    // The VIP discount is a multiplier: a coin price of 200 with 0.8 shows 160,
                    // with any fraction cut off by the int cast. A discount of 0 hides the price
                    // and shows Free.
                    float VIPdicount = (float)RM_VIPAddition.getItemDiscount(item.ItemID);
                    itemSprite.transform.FindChild("TaskBtn").GetComponent<BuyItemRequest>().setId(item.ItemID, VIPdicount);
                    itemSprite.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Item" + item.ItemID;
                    // Item 12 shows its description only when nextRole is set; otherwise that line
                    // shows the NeedRelayCharacter text in dark red.
                    if (item.ItemID != 12)
                    {
                        itemSprite.transform.FindChild("ItemName").GetComponent<UILabel>().text = item.Description;
                    }
                    else
                    {
                        if (RM_Common.UserProperty.nextRole != 0)
                        {
                            itemSprite.transform.FindChild("ItemName").GetComponent<UILabel>().text = item.Description;
                        }
                        else
                        {
                            itemSprite.transform.FindChild("ItemName").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.NeedRelayCharacter);
                            itemSprite.transform.FindChild("ItemName").GetComponent<UILabel>().color = new Vector4(0.7f, 0, 0, 1);
                        }
                    }

                    itemSprite.transform.FindChild("Name").GetComponent<UILabel>().text = item.Name;
                    if (VIPdicount != 0)
                    {
                        // The coin price is used when non-zero; otherwise the diamond price is
                        // shown and the currency icon is switched to the diamond sprite.
                        if (item.coinPrice != 0)
                        {
                            itemSprite.transform.FindChild("ItemPrice").GetComponent<UILabel>().text = (int)(item.coinPrice * VIPdicount) + (string.Empty);
                        }
                        else
                        {
                            itemSprite.transform.FindChild("ItemPrice").GetComponent<UILabel>().text = (int)(item.diamondPrice * VIPdicount) + (string.Empty);
                            itemSprite.transform.FindChild("ItemPrice").GetChild(0).GetComponent<UISprite>().spriteName = "diamond";
                        }
                    }
                    else
                    {
                        itemSprite.transform.FindChild("ItemPrice").gameObject.SetActive(false);
                        itemSprite.transform.FindChild("Free").gameObject.SetActive(true);
                    }
                    // Renamed last, because every earlier lookup in this loop finds the button as
                    // TaskBtn.
                    itemSprite.transform.FindChild("TaskBtn").name = "Item" + item.ItemID;
                }
            }
            Tasklist.GetComponent<UIScrollView>().Scroll(1);
            grid.GetComponent<GridContainer>().Reposition();
        }
    }
    /// <summary>
    /// 技能升级面板初始化
    /// </summary>
    void showSkillInfo(byte id)
    {
        // Skill ids 1 to 3 map to commonSkills indexes 0 to 2; the icon copies the matching
        // button's sprite and background, with a fixed width and height for each skill.
        RM_Config.CommonSkill skill = RM_Config.commonSkills[id - 1];
        RM_GlobalData.Skill sk = getSkill(id);
        switch (id)
        {
            case 1:
                skillIco.GetComponent<UISprite>().spriteName = skill1.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName;
                skillIco.GetComponent<UISprite>().width = 68;
                skillIco.GetComponent<UISprite>().height = 62;
                skillBg.GetComponent<UISprite>().spriteName = skill1.transform.FindChild("bg").GetComponent<UISprite>().spriteName;
                break;
            case 2:
                skillIco.GetComponent<UISprite>().spriteName = skill2.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName;
                skillIco.GetComponent<UISprite>().width = 84;
                skillIco.GetComponent<UISprite>().height = 50;
                skillBg.GetComponent<UISprite>().spriteName = skill2.transform.FindChild("bg").GetComponent<UISprite>().spriteName;
                break;
            case 3:
                skillIco.GetComponent<UISprite>().spriteName = skill3.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName;
                skillIco.GetComponent<UISprite>().width = 80;
                skillIco.GetComponent<UISprite>().height = 54;
                skillBg.GetComponent<UISprite>().spriteName = skill3.transform.FindChild("bg").GetComponent<UISprite>().spriteName;
                break;

        }

        // The description takes the effect value for the current level from getSkillEffect.
        skillInfo.GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(skill.effect, skill.addPerLevel) + AccessoryMethod.showSpecialData(sk.skillLevel, skill.effect, getSkillEffect(skill.id, sk.skillLevel), 0, 0, 0);
        // Progress is level over the number of cost rows: level 15 against a 30-row table fills
        // half the bar.
        skillBar.GetComponent<UISlider>().value = (float)sk.skillLevel / (float)RM_Config.commonSkillUpgradeCosts.Length;
        skillLevel.GetComponent<UILabel>().text = "Lv" + sk.skillLevel;
    }

    #region 委托
    /// <summary>
    /// 委托列表复活道具初始化
    /// </summary>
    void showfuhuoItem(GameObject grid)
    {
        // Works on the first child of the passed object: its TaskBtn opens FuhuoPanel, and name,
        // description and owned count come from item config 100.
        UIEventListener.Get(grid.transform.GetChild(0).FindChild("TaskBtn").gameObject).onClick = ToFuhuoPanel;
        grid.transform.GetChild(0).FindChild("ItemName").GetComponent<UILabel>().text = RM_ItemProperty.GetItemConfig(100).Description;
        grid.transform.GetChild(0).FindChild("Name").GetComponent<UILabel>().text = RM_ItemProperty.GetItemConfig(100).Name + " ×4";
        grid.transform.GetChild(0).FindChild("Count").GetComponent<UILabel>().text = string.Empty + RM_ItemProperty.GetItem(100).itemCount;

        // The price comes from store id 201, the same id toBuyfuhuo orders; the loop does not
        // stop, so the last matching entry sets the label, and with none the prefab text stays.
        foreach (RM_Config.Store store in RM_Config.stores)
        {
            if (store.id == 201)
            {
                grid.transform.GetChild(0).FindChild("ItemPrice").GetComponent<UILabel>().text = string.Empty + store.price;
            }
        }
    }
    /// <summary>
    /// 打开复活确定面板
    /// </summary>
    void ToFuhuoPanel(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        FuhuoPanel.gameObject.SetActive(true);
        // Both buttons go to toBuyfuhuo, which tells them apart by name; assigning with = rather
        // than += keeps repeated openings from stacking handlers.
        UIEventListener.Get(FuhuoPanel.transform.GetChild(0).FindChild("buy").gameObject).onClick = toBuyfuhuo;
        UIEventListener.Get(FuhuoPanel.transform.GetChild(0).FindChild("no").gameObject).onClick = toBuyfuhuo;
    }
    /// <summary>
    /// 确定面板  开始购买
    /// </summary>
    void toBuyfuhuo(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        if (obj.name == "buy")
        {
            // Starts the payment flow for item_201 through SdkChoice; the panel closes on either
            // button.
            SdkChoice.instance.setPayInfoGetOrder("item_201");
            FuhuoPanel.SetActive(false);
        }
        else
        {
            FuhuoPanel.SetActive(false);
        }

    }
    #endregion
    /// <summary>
    /// 技能面板等级刷新
    /// </summary>
    void showSkillLevel()
    {
        // Refreshes the level label on all three skill buttons, not only the selected one.
        skill1.transform.FindChild("Lv").GetComponent<UILabel>().text = "Lv" + getSkill(1).skillLevel;
        skill2.transform.FindChild("Lv").GetComponent<UILabel>().text = "Lv" + getSkill(2).skillLevel;
        skill3.transform.FindChild("Lv").GetComponent<UILabel>().text = "Lv" + getSkill(3).skillLevel;
    }
    /// <summary>
    /// 技能升级价钱
    /// </summary>
    void showSkillPrince(byte id)
    {
        // At level 30 or above the price shows MAX, the collider is turned off so the button
        // cannot be clicked, and the sprite is switched; skillCost then keeps its previous value.
        if (getSkill(id).skillLevel >= 30)
        {
            skillPrice.GetComponent<UILabel>().text = "  MAX";
            skillPrice.GetComponent<UILabel>().color = new Vector4(0.52f, 0.26f, 0, 1);
            skillBtn.GetComponent<BoxCollider>().enabled = false;
            skillBtn.GetComponent<UISprite>().spriteName = "Button-h";
        }
        else
        {
            // Otherwise the cost row is the one at index level minus 1, the column is picked by
            // skill id, and the collider is turned back on in case a previously shown skill had
            // disabled it.
            RM_Config.CommonSkillUpgradeCost cm = RM_Config.commonSkillUpgradeCosts[getSkill(id).skillLevel - 1];
            switch (id)
            {
                case 1:
                    skillCost = cm.coinPrice1;
                    skillPrice.GetComponent<UILabel>().text = skillCost + string.Empty;
                    break;
                case 2:
                    skillCost = cm.coinPrice2;
                    skillPrice.GetComponent<UILabel>().text = skillCost + string.Empty;
                    break;
                case 3:
                    skillCost = cm.coinPrice3;
                    skillPrice.GetComponent<UILabel>().text = skillCost + string.Empty;
                    break;
            }
            skillPrice.GetComponent<UILabel>().color = new Vector4(0, 0, 0, 1);
            skillBtn.GetComponent<BoxCollider>().enabled = true;
            skillBtn.GetComponent<UISprite>().spriteName = "Button-y";
        }
    }
    /// <summary>
    /// 获取某编号的技能
    /// </summary>
    RM_GlobalData.Skill getSkill(byte id)
    {
        // Linear search by skilId; with no match it falls back to the first entry, so an empty
        // skills array throws here.
        foreach (RM_GlobalData.Skill skill in RM_GlobalData.skills)
        {
            if (skill.skilId == id)
            {
                return skill;
            }
        }
        return RM_GlobalData.skills[0];
    }
    /// <summary>
    /// 获得技能加成
    /// </summary>
    double getSkillEffect(byte id, byte level)
    {
        // Looks the row up by its level field rather than by index, then picks the effect column
        // by skill id; it returns 0 when no row has that level or the id is not 1 to 3.
        foreach (RM_Config.CommonSkillUpgradeCost cm in RM_Config.commonSkillUpgradeCosts)
        {
            if (cm.level == level)
            {
                switch (id)
                {
                    case 1:
                        return cm.effectValue1;
                    case 2:
                        return cm.effectValue2;
                    case 3:
                        return cm.effectValue3;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// 释放对象
    /// </summary>
    void releaseSelect()//释放图标
    {
        // Relies on lastSelect[0] having been set, as showFight does before any click.
        lastSelect[0].transform.FindChild("SelectEqp").gameObject.SetActive(false);
        lastSelect[0].transform.FindChild("Sanjiao").gameObject.SetActive(false);
    }

    /// <summary>
    /// 添加钻石价格
    /// </summary>
    void addDiamond()
    {
        // Shows the waiting indicator and sends packet 54 with a new RM_ByteBuffer(256);
        // addDiamondCallBack stops the indicator.
        Waiting.instance.StartWaiting();
        RM_ByteBuffer buffer = new RM_ByteBuffer(256);
        RM_Common.NetworkManager.SendPacket(54, buffer.data, addDiamondCallBack);
    }
    void addDiamondCallBack(int state, byte[] content)
    {
        // Stopped before the state check so the indicator also goes away on failure.
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
        RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
        byteBuffer.writeBytes(content, 0, uint.MaxValue);
        ushort userVipProgress = byteBuffer.readUInt16();
        // The VIP level has to be read to keep the buffer position right even though only the
        // progress is stored.
        ushort userVipLevel = byteBuffer.readUInt16();
        RM_GlobalData.vipProgress = userVipProgress;
        // After the two VIP fields come a uint16 goods count, then for each good its name and info
        // strings, a uint16 RMB price and a uint16 count of key and value string pairs.
        ushort totalLength = byteBuffer.readUInt16();
        RM_GlobalData.goodsPrices = new RM_GlobalData.GoodsPrice[totalLength];
        for (int i = 0; i < totalLength; i++)
        {
            RM_GlobalData.goodsPrices[i] = new RM_GlobalData.GoodsPrice();
            RM_GlobalData.goodsPrices[i].GoodsName = byteBuffer.readString();
            RM_GlobalData.goodsPrices[i].GoodsInfo = byteBuffer.readString();
            RM_GlobalData.goodsPrices[i].GoodsPriceRMB = byteBuffer.readUInt16();
            RM_GlobalData.goodsPrices[i].ProductPayPoint = new Dictionary<string, string>();
            string key = string.Empty, value = string.Empty;
            ushort lengthCount = byteBuffer.readUInt16();
            for (int j = 0; j < lengthCount; j++)
            {
                key = byteBuffer.readString();
                value = byteBuffer.readString();
                // Dictionary.Add throws if one good repeats a key.
                RM_GlobalData.goodsPrices[i].ProductPayPoint.Add(key, value);

            }
        }
    }


}
