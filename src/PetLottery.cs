/*
 * Runs one pet-lottery button: it charges either a ticket item or a currency, asks the server for
 * a draw, then shows the reward. Start reads this button's cost for its id and picks a ticket item
 * for ids 1 and 3, then registers a shared cooldown entry in RM_GlobalData. OnClick locks the
 * button with changeState and sends the draw request. callback shows the overlay and starts
 * pausetime, which parses the reply, waits, charges the cost, and builds either the pet dialog
 * (with timed coroutines that read ifrepeat) or a coin/exp dialog. pausetime then unlocks the
 * button. freshCost sets the ticket flag that decides which cost is checked and charged.
 * refreshCooldownTime is driven by InvokeRepeating once per second.
 */
using UnityEngine;
using System.Collections;
using System;


public class PetLottery : MonoBehaviour
{
    /// <summary>
    /// Selects the cost and cost types from AccessoryMethod and is the only byte sent to the
    /// server. Ids 1 and 3 also pick a ticket item, and id 4 turns on the Times counter in
    /// freshCost.
    /// </summary>
    public byte id;

    public GameObject petget;
    public GameObject _petget;
    GameObject JT;
    /// <summary>
    /// Changed only through changeState, together with the cover, so the two always agree.
    /// </summary>
    bool isDrawing = false;
    public GameObject coinDialog;
    public GameObject cover;
	public UIAtlas Gamescreen2;
	public UIAtlas AllMateral;
    public UILabel cooldownTime;
    public UILabel petpart;
    public UILabel Needpart;
    public UILabel Times;
    Transform UIroot;
    GameObject ChipTimes;
    GameObject Chiplogo;
    GameObject Back;
    GameObject packBtn;
    GameObject UseBtn;
    GameObject Congratulation;
    /// <summary>
    /// Only two entries are read: index 0 is the regular currency type and index 1 is the ticket
    /// item id, where 0 means this button has no ticket.
    /// </summary>
    byte[] costTypes;
    ushort costPrice;
    /// <summary>
    /// Set by freshCost. When true, OnClick checks costTypes[1] and pausetime charges one ticket;
    /// when false, costPrice of costTypes[0] is checked and charged.
    /// </summary>
    bool ticket = false;
    /// <summary>
    /// Stays 0 unless id is 1 or 3, and 0 skips every cooldown step in Start, pausetime and
    /// refreshCooldownTime.
    /// </summary>
    byte ticketId;
    /// <summary>
    /// Holds the first reply byte so pausetimeJT can later look the pet up in RM_GlobalData.mypet.
    /// </summary>
    byte GetlvuppetID;
	/// <summary>
	/// Written in pausetime after the 1.5 s and 2.5 s coroutines are started; this works only
	/// because those coroutines read it after their waits.
	/// </summary>
	bool ifrepeat;


    // Use this for initialization
    void Start()
    {
        // Needs a GameObject tagged "UIroot"; the pet dialog is parented under it later.
        UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;
        costPrice = AccessoryMethod.getLottoryCost(id);
        costTypes = AccessoryMethod.getLottoryCostType(id);
        Needpart.text = "" + costPrice;

        // Must run after costPrice is set, because it writes costPrice into the button label.
        freshCost(costTypes);

        //首页背包//铁道馆
        if (id == 1)
        {
            ticketId = 101;
        }
        else if (id == 3)
        {
            ticketId = 102;
        }

        // The entry lives in shared RM_GlobalData and is created only when missing, so a second
        // button with the same ticket reuses the first one's entry.
        if (ticketId != 0 && !RM_GlobalData.itemCooldowns.ContainsKey(ticketId))
        {
            RM_GlobalData.ItemCooldown itemCooldown = new RM_GlobalData.ItemCooldown();
            itemCooldown.itemId = ticketId;
            itemCooldown.cooldownTime = 0;
            itemCooldown.endTime = 0;
            itemCooldown.isCooling = false;
            // With tickets in hand the entry starts idle with zero times; without tickets it
            // starts cooling at once.
            if (RM_ItemProperty.GetItem(ticketId).itemCount > 0)
            {
                //如果是首次安装时间全部归零了的情况
                RM_GlobalData.itemCooldownsBegin.Add(ticketId, itemCooldown);
                RM_GlobalData.itemCooldowns.Add(ticketId, itemCooldown);
            }
            else
            {
                itemCooldown.isCooling = true;
                // The same object goes into both dictionaries, so the writes through itemCooldowns
                // below also show up in itemCooldownsBegin.
                RM_GlobalData.itemCooldownsBegin.Add(ticketId, itemCooldown);
                uint times = ticketId == 101 ? RM_Config.initializeUsers[0].itemCoolDown_101 : RM_Config.initializeUsers[0].itemCoolDown_102;
                // Seconds since the Unix epoch in UTC. For example, a configured cooldown of 600
                // with a current time of 1,000,000 stores 1,000,600 in both cooldownTime and
                // endTime.
                Int64 diff = System.Convert.ToInt64((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
                RM_GlobalData.itemCooldowns.Add(ticketId, itemCooldown);
                RM_GlobalData.itemCooldowns[ticketId].cooldownTime = times + diff;
                RM_GlobalData.itemCooldowns[ticketId].endTime = RM_GlobalData.itemCooldowns[ticketId].cooldownTime;
            }
        }
        
        
        if (ticketId != 0)
        {
            // An idle entry has cooldownTime 0, so no refresh timer starts for it.
            if (RM_GlobalData.itemCooldowns[ticketId].cooldownTime > 0)
            {
                InvokeRepeating("refreshCooldownTime", 0f, 1f);
            }
        }
        petpart.text = "" + RM_ItemProperty.GetItem(4).itemCount;
    }

    /// <summary>
    /// Copies the parent's local position and rotation and starts at 0.2 scale; iTween.ScaleTo in
    /// pausetime then grows the result to full size over 1 s.
    /// </summary>
    GameObject initGO(GameObject prefab, Transform parents)
    {
        GameObject a = Instantiate(prefab) as GameObject;
        a.transform.parent = parents.transform;
        a.transform.localPosition = parents.localPosition;
        a.transform.localRotation = parents.localRotation;
        a.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        return a;
    }

    void tutorialOnly()
    {
        OnClick();
    }

    public void OnClick()
    {
        // Clicks are ignored while a draw is in progress, until changeState runs a second time.
        if (!isDrawing)
        {
            RM_SoundManager.PlaySound("ClipButtonClick", false);
            // The lock is taken before the affordability check; the refused branch releases it at
            // the end.
            changeState();
            // Both payment modes are checked against the same costPrice; only the currency type
            // differs.
            if ((ticket && AccessoryMethod.check(costTypes[1], costPrice)) || (!ticket && AccessoryMethod.check(costTypes[0], costPrice)))
            {
                // The request body is just the id byte. The server reply goes to callback.
                RM_ByteBuffer buffer = new RM_ByteBuffer(256);

                buffer.writeUInt8(id);
                RM_Common.NetworkManager.SendPacket(13, buffer.data, new RM_NetworkManager.ReceivePacket(callback));
            }
            else
            {
                // A refused draw during the tutorial still moves the tutorial state to one past
                // the step in userLevelUps[2].
                if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps[2].tutorialId)
                {
                    AccessoryMethod.returnTutorialStateRequest((ushort)(RM_Config.userLevelUps[2].tutorialId + 1));
                    TutorialDialogController.Instance.completeTutorial();
                }

                // The message depends only on costTypes[0]. Types 1 and 2 open a buy prompt, 4 and
                // 5 a timed tip, and any other type shows nothing.
                if (costTypes[0] == 1)
                {
                    RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), costTypes[0]);
                }
                else if (costTypes[0] == 2)
                {
                    RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), costTypes[0]);
                }
                //碎片不足
                else if (costTypes[0] == 4 || costTypes[0] == 5)
                {
                    RM_MessageBoxManager.showTimeTipsMessageBox(RM_StringEnum.text(StringEnum.Chips) + RM_StringEnum.text(StringEnum.NotEnough), 1);
                }
                changeState();
            }
        }
    }

    void callback(int state, byte[] content)
    {
        // When the state check fails, the lock taken in OnClick is released here; otherwise
        // pausetime releases it.
        if (RM_NetworkManager.CheckState(state, content))
        {
            switch (id)
            {
                case 1:
                    RM_Common.TalkingDataGA.GameStatus(RM_StringEnum.text(StringEnum.CoinLotteryPet),1);
                    break;
                case 3:
                    RM_Common.TalkingDataGA.GameStatus(RM_StringEnum.text(StringEnum.DiamondLotteryPet), 1);
                    break;
            }
            // Depends on sibling order: child 6 and its first two children are shown and child 1
            // is hidden. SetBgfalse undoes exactly these by index.
            transform.parent.GetChild(6).gameObject.SetActive(true);
            transform.parent.GetChild(6).GetChild(0).gameObject.SetActive(true);
            transform.parent.GetChild(6).GetChild(1).gameObject.SetActive(true);

			transform.parent.GetChild(1).gameObject.SetActive(false);

            // The reply is handed to the coroutine so its result can be shown after a delay.
            StartCoroutine(pausetime(state, content));
        }
        else
        {
            changeState();
        }
    }

    /// <summary>
    /// Picks the payment mode and redraws the button. The regular currency is used when there is no
    /// ticket type, the ticket item is missing, or its count is 0. Runs at Start, after charging,
    /// after each draw and when a cooldown ends.
    /// </summary>
    void freshCost(byte[] costType)
    {
        if (costType[1] == 0 || RM_ItemProperty.GetItem(costType[1]) == null || RM_ItemProperty.GetItem(costType[1]).itemCount == 0)
        {
            ticket = false;
            transform.FindChild("Label").GetComponent<UILabel>().text = "" + costPrice;
			
            // Child 0 of the icon is shown only when a ticket type exists but none is held.
            if (costType[1] != 0)
            {
                transform.FindChild("Sprite").GetChild(0).gameObject.SetActive(true);
            }

            switch (costType[0])
            {
                case 1:
                    transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "coin";
                    break;
                case 2:
                    transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "diamond";
                    break;
				case 4:
					transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "petFragment";
					break;
				case 5:
					transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "eqpFragment";
					break;
            }

            // Two nested conditions: the PetChip label two levels up is refreshed only if item 4
            // exists and the PetChip node is present.
            if(RM_ItemProperty.GetItem(4) != null)
            if (transform.parent.parent.FindChild("PetChip") != null)
            {
                transform.parent.parent.FindChild("PetChip").FindChild("ChipCount").GetComponent<UILabel>().text = "" + RM_ItemProperty.GetItem(4).itemCount;
            }
            
			
        }
        else
        {
            ticket = true;

            // Shows the held count over one, e.g. 3 tickets gives "3/1".
            transform.FindChild("Label").GetComponent<UILabel>().text = RM_ItemProperty.GetItem(costType[1]).itemCount + "/1";
            transform.FindChild("Sprite").GetChild(0).gameObject.SetActive(false);
            switch (costType[1])
            {
                case 111:
                    transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "key2";
                    break;
                case 112:
                    transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "key1";
                    break;
                case 101://首页背包
                    transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "hammer2";
                    break;
                case 102://铁道馆
                    transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "hammer1";
                    break;
            }
        }

        // Only for id 4: a counter of 0 hides Times and shows the BiChu sibling in its place.
        if (id == 4)
        {
            Times.text = RM_GlobalData.petChipLotteryTimes.ToString();
            if (RM_GlobalData.petChipLotteryTimes == 0)
            {
                Times.gameObject.SetActive(false);
                Times.transform.parent.FindChild("BiChu").gameObject.SetActive(true);
            }
            else
            {
                Times.gameObject.SetActive(true);
                Times.transform.parent.FindChild("BiChu").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Order of work: tutorial cooldown fix-up, reply parsing, a 3 s wait, task updates, charging,
    /// result dialog, then freshCost and unlock.
    /// </summary>
    IEnumerator pausetime(int state, byte[] content)
    {
        //对抽卡解封的糊状处理
        if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps[2].tutorialId)
        {
            AccessoryMethod.returnTutorialStateRequest((ushort)(RM_Config.userLevelUps[2].tutorialId + 1));
            if (!RM_GlobalData.itemCooldowns.ContainsKey(102))
            {
                RM_GlobalData.ItemCooldown itemCooldown = new RM_GlobalData.ItemCooldown();
                itemCooldown.itemId = 102;
                itemCooldown.isCooling = true;
                itemCooldown.cooldownTime = RM_Config.initializeUsers[0].itemCoolDown_102 + Convert.ToInt64((DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) - 3;
                itemCooldown.endTime = itemCooldown.cooldownTime;
                RM_GlobalData.itemCooldowns.Add(102, itemCooldown);
            }
            else
            {
                RM_GlobalData.itemCooldowns[102].isCooling = true;
                long times = RM_Config.initializeUsers[0].itemCoolDown_102 - 3;
                long diff = Convert.ToInt64((DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
                RM_GlobalData.itemCooldowns[102].cooldownTime = times + diff;
                RM_GlobalData.itemCooldowns[102].endTime = RM_GlobalData.itemCooldowns[102].cooldownTime;
            }
            // Requires a sibling path Box2/Btn holding a PetLottery, whose display refresh is
            // started from here.
            transform.parent.parent.FindChild("Box2").FindChild("Btn").GetComponent<PetLottery>().startCooldownRefresh();
        }

        // Reply layout read in order: level byte, getType byte, flag byte, coin uint32, exp
        // uint32, then 16 bytes for a Guid. That is 1+1+1+4+4+16 = 27 bytes.
        RM_ByteBuffer buffer = new RM_ByteBuffer(content.Length);
        buffer.writeBytes(content, 0, uint.MaxValue);
        byte level = buffer.readUInt8();
        byte getType = buffer.readUInt8();
        byte flag = buffer.readUInt8();
        uint coin = buffer.readUInt32();
        uint exp = buffer.readUInt32();
        byte[] guid = new byte[16];
        buffer.readBytes(guid, 0, uint.MaxValue);
        Guid objGuid = new Guid(guid);
        GetlvuppetID = level;

        // The button stays locked through this wait. Charging and rewards happen only after it.
        yield return new WaitForSeconds(3f);
        TaskTool.updateTaskCourse(TaskTool.taskType.PetLottery, 1);
        TaskTool.checkMainAchivement(TaskTool.mainTaskType.PetLottery, 1, 0);

        // Uses the ticket flag freshCost last set. The freshCost call right after charging
        // recomputes it for the next click.
        if (ticket)
        {
            AccessoryMethod.consumption(costTypes[1], 1);
            freshCost(costTypes);

            // Running out of tickets starts a cooldown. A missing entry is created, an idle entry
            // is restarted, and an entry already cooling is left as it is.
            if (RM_ItemProperty.GetItem(ticketId).itemCount == 0)
            {
                if (!RM_GlobalData.itemCooldowns.ContainsKey(ticketId))
                {
                    RM_GlobalData.ItemCooldown itemCooldown = new RM_GlobalData.ItemCooldown();
                    itemCooldown.itemId = ticketId;
                    itemCooldown.cooldownTime = ticketId == 101 ? RM_Config.initializeUsers[0].itemCoolDown_101 : RM_Config.initializeUsers[0].itemCoolDown_102;
                    itemCooldown.endTime = itemCooldown.cooldownTime;
                    itemCooldown.isCooling = true;
                    // The relative values written above are replaced on the same object next, so
                    // both dictionaries end up holding the absolute times minus 3 s.
                    RM_GlobalData.itemCooldownsBegin.Add(ticketId, itemCooldown);
                    itemCooldown.cooldownTime = ticketId == 101 ? RM_Config.initializeUsers[0].itemCoolDown_101 + System.Convert.ToInt64((DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) - 3 : RM_Config.initializeUsers[0].itemCoolDown_102 + System.Convert.ToInt64((DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) - 3;
                    itemCooldown.endTime = itemCooldown.cooldownTime;
                    RM_GlobalData.itemCooldowns.Add(ticketId, itemCooldown);
                    // The display refresh starts after one second and then repeats every second
                    // until refreshCooldownTime sees cooling end.
                    InvokeRepeating("refreshCooldownTime", 1f, 1f);
                }
                else if (!RM_GlobalData.itemCooldowns[ticketId].isCooling)
                {
                    RM_GlobalData.itemCooldowns[ticketId].isCooling = true;
                    long times = ticketId == 101 ? RM_Config.initializeUsers[0].itemCoolDown_101 - 3 : RM_Config.initializeUsers[0].itemCoolDown_102 - 3;
                    long diff = Convert.ToInt64((DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
                    RM_GlobalData.itemCooldowns[ticketId].cooldownTime = times + diff;
                    RM_GlobalData.itemCooldowns[ticketId].endTime = RM_GlobalData.itemCooldowns[ticketId].cooldownTime;
                    InvokeRepeating("refreshCooldownTime", 1f, 1f);
                }
            }
        }
        else
        {
            AccessoryMethod.consumption(costTypes[0], costPrice);
            freshCost(costTypes);
        }

        // A nonzero first byte means a pet reward, used as the pet id. Otherwise coin or exp is
        // granted. With all three zero, only the cost refresh and unlock at the end run.
        if (level > 0)
        {
            RM_SoundManager.PlaySound("chongwu", false);
            // The counter counts down to 0 and is reset to 9 on the next pet draw. For example, at
            // 1 a draw leaves 0 and BiChu is shown; the draw after that sets 9.
            if (id == 4)//碎片抽宠物
            {
                if (RM_GlobalData.petChipLotteryTimes > 0)
                {
                    RM_GlobalData.petChipLotteryTimes--;
                }
                else
                {
                    RM_GlobalData.petChipLotteryTimes = 9;
                }
                
            }
            // The JT lookup goes by the clone's name, so the prefab must be named PetGet. Buttons
            // and the banner are taken by child index 3, 4 and 8.
            _petget = initGO(petget, UIroot);
            JT = UIroot.FindChild("PetGet(Clone)").FindChild("JT").gameObject;
            // Back is a sibling of the dialog under UIroot. It is shown here and hidden again by
            // SetBgfalse.
            Back = _petget.transform.parent.FindChild("Back").gameObject;
            packBtn = _petget.transform.GetChild(3).gameObject;
            UseBtn = _petget.transform.GetChild(4).gameObject;
            Congratulation = _petget.transform.GetChild(8).gameObject;
            Chiplogo = _petget.transform.FindChild("part").gameObject;


            Back.SetActive(true);

            // Timeline from here: at 0.5 s the buttons and banner are hidden, at 1.5 s the banner
            // is styled and shown, and at 2.5 s the buttons are shown and wired. The dialog scales
            // in over the first second.
            StartCoroutine(pausetime2(_petget, packBtn, UseBtn, Congratulation));
            StartCoroutine(pausetimecon(Congratulation));
            StartCoroutine(pausetime3(packBtn, UseBtn, Congratulation));


            iTween.ScaleTo(_petget, iTween.Hash("scale", Vector3.one, "time", 1f));

            //如果是卡片
            if (getType == 1)
            {
				// A new pet starts at level 1 and is saved through RM_DataManager before it is
				// added to the in-memory collection.
				ifrepeat = false;

                RM_Config.Pet config = RM_PetProperty.GetConfigPet(level);

                RM_GlobalData.Pet pet = new RM_GlobalData.Pet();

                pet.petId = level;
                pet.name = config.name;
                pet.petLevel = 1;
                pet.pop = RM_PetProperty.getPetPop(1, config.quality);
                pet.param1 = (float)config.paramOne_1;
                pet.quality = config.quality;

                RM_DataManager.NewPet(level);
                RM_DataManager.Serialize(RM_DataManager.userData);

                //将抽卡获得的卡片添加至卡包
                RM_GlobalData.mypet.Add(level, pet);

                //抽卡后可能会触发成就领取状态的改变
                TaskTool.checkMainAchivement(TaskTool.mainTaskType.PetAmount, 1, 0);
                TaskTool.checkMainAchivement(TaskTool.mainTaskType.OverStarsPets, 1, config.quality);
                TaskTool.checkMainAchivement(TaskTool.mainTaskType.LimitedStarPetAmout, 1, config.quality);
                TaskTool.checkMainAchivement(TaskTool.mainTaskType.PetLevel, 1, pet.petId);

                //修改Dialog的显示效果

                _petget.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<UILabel>().text = config.name;//petName
                _petget.transform.GetChild(2).GetChild(2).GetComponent<UISprite>().spriteName = "Pet" + pet.petId;
                _petget.transform.GetChild(2).GetChild(5).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Popularity) + ": " + RM_PetProperty.getPetPop(1, config.quality);

				_petget.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UILabel>().text = "Lv." + pet.petLevel;
				_petget.transform.GetChild(2).GetChild(3).GetChild(0).GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(config.specAttr_1,config.paramOne_1)+AccessoryMethod.showSpecialData(pet.petLevel,config.specAttr_1,config.paramOne_1,config.paramOnePerLevel_1,config.paramTwo_1,config.paramTwoPerLevel_1);

				if(config.specAttr_2 != 0){
					_petget.transform.GetChild(2).GetChild(3).FindChild("IntroductionLabel2").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(config.specAttr_2,config.paramOne_2)+AccessoryMethod.showSpecialData(pet.petLevel,config.specAttr_2,config.paramOne_2,config.paramOnePerLevel_2,config.paramTwo_2,config.paramTwoPerLevel_2);
				}
				if(config.specAttr_3 != 0){
					_petget.transform.GetChild(2).GetChild(3).FindChild("IntroductionLabel3").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(config.specAttr_3,config.paramOne_3)+AccessoryMethod.showSpecialData(pet.petLevel,config.specAttr_3,config.paramOne_3,config.paramOnePerLevel_3,config.paramTwo_3,config.paramTwoPerLevel_3);
				}
				if(config.extraAttr != 0){
					_petget.transform.GetChild(2).GetChild(3).FindChild("Extralabel").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(config.extraAttr,config.extraParam1)+AccessoryMethod.showSpecialData(pet.petLevel,config.extraAttr,config.extraParam1,config.extraParamPerLevel1,config.extraParam2,config.extraParamPerLevel2);
				}else{
					_petget.transform.GetChild(2).GetChild(3).FindChild("Extralabel").gameObject.SetActive(false);
				}
                
                
                _petget.transform.GetChild(2).GetChild(3).GetChild(2).GetComponent<UISlider>().value = 0;

                // Of the five star children, the first quality-many are shown. The row is shifted
                // to x = 86 - 13 × quality, e.g. quality 3 gives 47 and quality 5 gives 21.
                for (int i = 0; i <= 4; i++)
                {
                    if (i >= config.quality)
                    {
                        _petget.transform.GetChild(2).GetChild(4).GetChild(0).GetChild(i).gameObject.SetActive(false);
                    }
                    else
                    {
                        _petget.transform.GetChild(2).GetChild(4).GetChild(0).GetChild(i).gameObject.SetActive(true);
                    }
                }
                _petget.transform.GetChild(2).GetChild(4).GetChild(0).localPosition = new Vector3((86 - 13*(int)config.quality), 0, 0);
                JT.SetActive(false);

            }
            else if (getType == 2)
            {
				// A duplicate keeps the existing pet and is turned into petConfig.part fragments
				// (item 4).
				ifrepeat = true;

                // The duplicate dialog shows the owned pet's current level, with its popularity
                // recomputed from that level and quality.
                RM_GlobalData.Pet pet = RM_GlobalData.mypet[level];
                if (pet != null)
                {
                    TaskTool.checkMainAchivement(TaskTool.mainTaskType.Petup, 1, pet.petId);
                    TaskTool.checkMainAchivement(TaskTool.mainTaskType.PetLevel, 1, pet.petId);
                    RM_Config.Pet petConfig = RM_PetProperty.GetConfigPet(level);
                    if (petConfig != null)
                    {
                        pet.pop = RM_PetProperty.getPetPop(pet.petLevel, petConfig.quality);

                        //修改Dialog的显示效果
                        _petget.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<UILabel>().text = petConfig.name;//petName
                        _petget.transform.GetChild(2).GetChild(2).GetComponent<UISprite>().spriteName = "Pet" + pet.petId;
                        _petget.transform.GetChild(2).GetChild(5).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Popularity) + ": " + pet.pop;

                        _petget.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UILabel>().text = "Lv." + pet.petLevel;

                        // The slider maximum comes from maxPetLevels[0] by quality 1 to 5. For
                        // example, level 10 with a maximum of 40 sets the slider to 0.25.
                        byte MaxLevel = 0;
                        switch (petConfig.quality)
                        {
                            case 1:
                                MaxLevel = RM_Config.maxPetLevels[0].maxLevel1;
                                break;
                            case 2:
                                MaxLevel = RM_Config.maxPetLevels[0].maxLevel2;
                                break;
                            case 3:
                                MaxLevel = RM_Config.maxPetLevels[0].maxLevel3;
                                break;
                            case 4:
                                MaxLevel = RM_Config.maxPetLevels[0].maxLevel4;
                                break;
                            case 5:
                                MaxLevel = RM_Config.maxPetLevels[0].maxLevel5;
                                break;
                        }

                        _petget.transform.GetChild(2).GetChild(3).GetChild(2).GetComponent<UISlider>().value = ((float)pet.petLevel / (float)MaxLevel);
						_petget.transform.GetChild(2).GetChild(3).GetChild(0).GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(petConfig.specAttr_1,petConfig.paramOne_1)+AccessoryMethod.showSpecialData(pet.petLevel,petConfig.specAttr_1,petConfig.paramOne_1,petConfig.paramOnePerLevel_1,petConfig.paramTwo_1,petConfig.paramTwoPerLevel_1);
						
						if(petConfig.extraAttr != 0){
							_petget.transform.GetChild(2).GetChild(3).FindChild("Extralabel").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(petConfig.extraAttr,petConfig.extraParam1)+AccessoryMethod.showSpecialData(pet.petLevel,petConfig.extraAttr,petConfig.extraParam1,petConfig.extraParamPerLevel1,petConfig.extraParam2,petConfig.extraParamPerLevel2);
						}else{
							_petget.transform.GetChild(2).GetChild(3).FindChild("Extralabel").gameObject.SetActive(false);
						}

                        for (int i = 0; i <= 4; i++)
                        {
                            if (i >= petConfig.quality)
                            {
                                _petget.transform.GetChild(2).GetChild(4).GetChild(0).GetChild(i).gameObject.SetActive(false);
                            }
                            else
                            {
                                _petget.transform.GetChild(2).GetChild(4).GetChild(0).GetChild(i).gameObject.SetActive(true);
                            }
                        }

                        _petget.transform.GetChild(2).GetChild(4).GetChild(0).localPosition = new Vector3((86 - 13*(int)petConfig.quality), 0, 0);
                        // Only in this branch does petpart change during a draw. The dialog's
                        // "part" label shows the amount just added.
                        RM_ItemProperty.addItem(4, petConfig.part);

                        petpart.text = "" + RM_ItemProperty.GetItem(4).itemCount;
                        _petget.transform.FindChild("part").GetChild(0).GetComponent<UILabel>().text = "" + petConfig.part;
                    }
                }
            }
             // Runs for both reward types, giving the Use button (child 4) the pet id.
             _petget.transform.GetChild(4).transform.GetComponent<UseEQP>().GetpID(level);
        }
        else if (coin != 0 || exp != 0)
        {
            // Closes the overlay first. The dialog is parented to this button at unit scale.
            SetBgfalse(null);
            GameObject go = Instantiate(coinDialog, new Vector3(0, 0, 0), transform.rotation) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = new Vector3(1, 1, 1);

            // Coin takes precedence: when both coin and exp are nonzero, only coin is shown and
            // added.
            if (coin != 0)
            {
                go.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + coin;
                RM_Common.UserProperty.coin += coin;
            }
            else if (exp != 0)
            {
                go.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + exp;
                go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "EXP";
                RM_Common.UserProperty.exp += exp;
            }
        }
        // Runs after every reward path, and the changeState call releases the lock taken in
        // OnClick.
        freshCost(costTypes);
        changeState();
    }

    void changeState()
    {
        // isDrawing and the cover are flipped together, so every draw must call this exactly twice. The
        // first call blocks further clicks; the second comes on a refused payment, a failed server
        // reply, or the end of pausetime. A path that skips the second call leaves the button
        // locked.
        isDrawing = !isDrawing;
        cover.SetActive(!cover.activeSelf);
    }


    /// <summary>
    /// Hides the buttons and banner early so they appear only when the later coroutines turn them
    /// on.
    /// </summary>
    IEnumerator pausetime2(GameObject getpet, GameObject packbtn, GameObject usebtn, GameObject congratulation)
    {
        yield return new WaitForSeconds(0.5f);
        packbtn.SetActive(false);
        usebtn.SetActive(false);
        congratulation.SetActive(false);
    }

    /// <summary>
    /// Both buttons' handlers are replaced by assignment, not added to, so repeated draws do not
    /// stack handlers. Both close the overlay.
    /// </summary>
    IEnumerator pausetime3(GameObject packbtn, GameObject usebtn, GameObject congratulation)
    {
        yield return new WaitForSeconds(2.5f);
        if (ifrepeat == true)
        {
            packbtn.SetActive(true);
			// For a duplicate, only the pack button is shown, relabelled with a fixed literal and
			// moved to y = -247, and the "part" panel appears.
			packbtn.transform.GetChild(0).GetComponent<UILabel>().text = "确认分解";
            packbtn.transform.localPosition = new Vector3(0, -247, 0);
			
			UIEventListener.Get(packbtn).onClick = SetBgfalse ;
			UIEventListener.Get(usebtn).onClick = SetBgfalse ;
			//拆分
			_petget.transform.FindChild("part").gameObject.SetActive(true);

        }
        else
        {
            packbtn.SetActive(true);
            packbtn.transform.GetChild(0).GetComponent<UILabel>().text = "放入背包";
            usebtn.SetActive(true);
			
			UIEventListener.Get(packbtn).onClick = SetBgfalse;
			UIEventListener.Get(usebtn).onClick = SetBgfalse;

        }
    }

    /// <summary>
    /// The banner must carry a UISprite. Its atlas is swapped because the two sprite names come
    /// from different atlases.
    /// </summary>
    IEnumerator pausetimecon(GameObject congratulation)
    {
        yield return new WaitForSeconds(1.5f);

        if (ifrepeat == true)
        {
            // Marks a duplicate and shows the "fenjie" and "Light 1" siblings, which the other
            // branch hides.
            congratulation.GetComponent<UISprite>().atlas = Gamescreen2;
            congratulation.GetComponent<UISprite>().spriteName = "chongfu";

            congratulation.transform.parent.FindChild("fenjie").gameObject.SetActive(true);
            congratulation.transform.parent.FindChild("Light 1").gameObject.SetActive(true);
        }
        else
        {
            congratulation.GetComponent<UISprite>().atlas = AllMateral;
            congratulation.GetComponent<UISprite>().spriteName = "congratulation";
            congratulation.transform.parent.FindChild("fenjie").gameObject.SetActive(false);
            congratulation.transform.parent.FindChild("Light 1").gameObject.SetActive(false);
        }

        
        congratulation.SetActive(true);
    }

    /// <summary>
    /// The pet is read from mypet before the wait, so GetlvuppetID must already be a key there when
    /// this starts. After 2.5 s its level pops in from double scale and JT is hidden.
    /// </summary>
    IEnumerator pausetimeJT()
    {
        RM_GlobalData.Pet pet = RM_GlobalData.mypet[GetlvuppetID];
        yield return new WaitForSeconds(2.5f);
        _petget.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UILabel>().text = "Lv." + pet.petLevel;
        iTween.ScaleFrom(_petget.transform.GetChild(2).GetChild(3).GetChild(1).gameObject, iTween.Hash("scale", new Vector3(2, 2, 1), "time", 0.5f));
        JT.SetActive(false);
    }


    //!关闭黑色背景
    void SetBgfalse(GameObject obj)
    {
        // Undoes callback's overlay by the same sibling indexes. The GameObject parameter is
        // ignored, which lets this serve as a UIEventListener handler and be called with null.
        transform.parent.GetChild(1).gameObject.SetActive(true);
        transform.parent.GetChild(6).GetChild(0).gameObject.SetActive(false);
        transform.parent.GetChild(6).GetChild(1).gameObject.SetActive(false);
		if(Back != null){
			Back.SetActive(false);
		}
    }

    /// <summary>
    /// Called once per second by name through InvokeRepeating, so renaming it breaks those calls
    /// without a compile error.
    /// </summary>
    void refreshCooldownTime()
    {
        if (ticketId != 0)
        {
            // While cooling with a positive time, the formatted time and child 0 are shown. When
            // cooling ends, the display is cleared, freshCost may switch back to tickets, and the
            // timer cancels itself. Cooling with a time of 0 or less does nothing and keeps the
            // timer running.
            if (RM_GlobalData.itemCooldowns[ticketId].isCooling)
            {
                if (RM_GlobalData.itemCooldowns[ticketId].cooldownTime > 0)
                {
                    cooldownTime.text = timeToDate(RM_GlobalData.itemCooldowns[ticketId].cooldownTime);
                    if (!cooldownTime.transform.GetChild(0).gameObject.activeSelf)
                    {
                        cooldownTime.transform.GetChild(0).gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                cooldownTime.transform.GetChild(0).gameObject.SetActive(false);
                cooldownTime.text = "";
                freshCost(costTypes);
                CancelInvoke("refreshCooldownTime");
            }
        }
    }

    /// <summary>
    /// Formats seconds as hours:minutes:seconds, each padded to two digits. For example, 3725 gives
    /// hour 1, minute 2 and second 5, so "01:02:05".
    /// </summary>
    string timeToDate(long time)
    {
        string date = "";
        int hour = (int)time / 3600;
        // Hours are not wrapped, so 360000 seconds prints "100:00:00".
        date += (hour / 10) >= 1 ? hour.ToString() : "0" + hour;
        date += ":";
        int minute = ((int)time - hour * 3600) / 60;
        date += (minute / 10) >= 1 ? minute.ToString() : "0" + minute;
        date += ":";
        int seconds = ((int)time - hour * 3600 - minute * 60);
        date += (seconds / 10) >= 1 ? seconds.ToString() : "0" + seconds;

        return date;
    }
    /// <summary>
    /// Lets another PetLottery start this button's display refresh, after a one-second delay.
    /// </summary>
    public void startCooldownRefresh()
    {
        InvokeRepeating("refreshCooldownTime", 1f, 1f);
    }

}
