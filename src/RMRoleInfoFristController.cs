/*
 * Fills the role detail panel for one role id from the shared role list in RM_GlobalData: level,
 * stamina, coin and score bonuses with their bars, total popularity, skill text, fragment count,
 * level-up price, a gift button and three accessory slots. setId picks the role and OnEnable calls
 * refreshData, so the id must be set before the panel is shown. The level-up button goes through
 * levelUP, which uses canUp to ignore repeat taps. levelupCallback then charges coins or fragments
 * locally, raises the level and popularity, reports task progress and redraws. Unlocked slots open
 * the accessory scene in place of the role screen.
 */
using System;
using UnityEngine;

public class RMRoleInfoFristController : MonoBehaviour
{
    public UISlider levelS;
    public UILabel levelL;
    public UISlider energyS;
    public UILabel energyL;
    public UISlider coinS;
    public UILabel coinL;
    public UISlider scoreS;
    public UILabel scoreL;
    public UILabel popularity;
    public UILabel skillLabel;
    public UISprite[] accBG;
    public UILabel[] accLabel;
    public GameObject eqpItem;
    /// <summary>
    /// Role shown by this panel. setId sets it, and refreshData, levelUP and levelupCallback match
    /// it against roleId in RM_GlobalData.roleInfos.
    /// </summary>
    private byte id;
    /// <summary>
    /// Total popularity from the last refreshData: the level's base popularity plus the extra, pet
    /// and equipment parts.
    /// </summary>
    private int pop;
    private int petPop;
    private int EqpPop;
    public GameObject levelUpButton;
    public UILabel coinNeed;
    public UISprite levelUpSprite;
    private RM_Config.RoleSkill skill;
    /// <summary>
    /// Role level each of the three accessory slots needs. Slot i opens when roleLevel &gt;=
    /// eqpULockLevel[i], so at level 12 slots 0 and 1 are open and slot 2 shows Lv20.
    /// </summary>
    public byte[] eqpULockLevel = new byte[]{0, 10, 20};
    public UILabel fragments;
    public UISprite fragmentsName;
    public GameObject levelUpEffect;
    public UIAtlas EQPatlst;
    public UIAtlas allAtlas;
    private GameObject roleGift;
    /// <summary>
    /// Cleared when levelUP starts a level-up. It is set back when a coin or fragment check fails
    /// or when levelupCallback finishes, so taps made while a request is pending send nothing.
    /// </summary>
    private bool canUp = true;
    public Transform UIRoot;
    public GameObject preAssecoryScene;
    private GameObject accessoryScene;

    void Awake()
    {
        UIEventListener.Get(levelUpButton).onClick = levelUP;

        // The gift button belongs to the RMRoleController two levels up, so this panel must sit
        // exactly two levels under it.
        roleGift = transform.parent.parent.GetComponent<RMRoleController>().giftBtn;
    }

    public void setId(byte id)
    {
        this.id = id;

    }

    /// <summary>
    /// Rebuilds every widget for the role whose roleId equals id; if no entry matches, nothing
    /// changes. The stamina, coin and score bars show the current level's value divided by the
    /// value at maxLevel.
    /// </summary>
    public void refreshData()
    {
        foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
        {
            if (roleInfo.roleId != id) continue;

            switch (id)
            {
                case (byte)RM_GlobalData.RoleID.Nezha:
                    // & binds looser than <<, so this tests only the bit 1 << getIndex(id) of
                    // brotherGift.progress, and the button shows while that bit is clear. With
                    // index 2 the mask is 4, so a progress of 5 hides the button. A null
                    // brotherGift also hides it.
                    if (RM_GlobalData.brotherGift != null && (RM_GlobalData.brotherGift.progress & 1 << getIndex(id)) == 0)
                    {
                        roleGift.SetActive(true);
                        roleGift.GetComponent<UISprite>().spriteName = "deng";

                        roleGift.transform.FindChild("Label").GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(id).name + RM_StringEnum.text(StringEnum.Gift);
                    }
                    else
                    {
                        roleGift.SetActive(false);
                    }

                    break;
                case (byte)RM_GlobalData.RoleID.Daji:
                    // This role never shows a gift button. Roles not listed in the switch leave
                    // the button as it was.
                    roleGift.SetActive(false);
                    break;
                case (byte)RM_GlobalData.RoleID.Santi:

                    if (RM_GlobalData.brotherGift != null && (RM_GlobalData.brotherGift.progress & 1 << getIndex(id)) == 0)
                    {
                        roleGift.SetActive(true);
                        roleGift.GetComponent<UISprite>().spriteName = "baby";

                        roleGift.transform.FindChild("Label").GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(id).name + RM_StringEnum.text(StringEnum.Gift);
                    }
                    else
                    {
                        roleGift.SetActive(false);
                    }

                    break;
                case (byte)RM_GlobalData.RoleID.Donghai:
                    if (RM_GlobalData.brotherGift != null && (RM_GlobalData.brotherGift.progress & 1 << getIndex(id)) == 0)
                    {
                        roleGift.SetActive(true);
                        roleGift.GetComponent<UISprite>().spriteName = "zheng";

                        roleGift.transform.FindChild("Label").GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(id).name + RM_StringEnum.text(StringEnum.Gift);
                    }
                    else
                    {
                        roleGift.SetActive(false);
                    }

                    break;
                case (byte)RM_GlobalData.RoleID.Liying:
                    if (RM_GlobalData.brotherGift != null && (RM_GlobalData.brotherGift.progress & 1 << getIndex(id)) == 0)
                    {
                        roleGift.SetActive(true);
                        roleGift.GetComponent<UISprite>().spriteName = "Lichen";

                        roleGift.transform.FindChild("Label").GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(id).name + RM_StringEnum.text(StringEnum.Gift);
                    }
                    else
                    {
                        roleGift.SetActive(false);
                    }

                    break;
                case (byte)RM_GlobalData.RoleID.Chenhe:
                    if (RM_GlobalData.brotherGift != null && (RM_GlobalData.brotherGift.progress & 1 << getIndex(id)) == 0)
                    {
                        roleGift.SetActive(true);
                        roleGift.GetComponent<UISprite>().spriteName = "ChenheGift";

                        roleGift.transform.FindChild("Label").GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(id).name + RM_StringEnum.text(StringEnum.Gift);
                    }
                    else
                    {
                        roleGift.SetActive(false);
                    }

                    break;
            }
            levelL.text = roleInfo.roleLevel.ToString();
            // Level bar is the share of maxLevel reached, e.g. level 5 of 20 gives 0.25.
            levelS.value = (float)roleInfo.roleLevel / roleInfo.maxLevel;
            energyL.text = RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).stamina + "";
            energyS.value = (float)RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).stamina / RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.maxLevel).stamina;
            // coinAdd is a fraction shown as a percentage, so 0.15 displays as 15%; scoreAdd below
            // works the same way.
            coinL.text = RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).coinAdd * 100 + "%";
            coinS.value = (float)(RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).coinAdd / RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.maxLevel).coinAdd);
            scoreL.text = RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).scoreAdd * 100 + "%";
            scoreS.value = (float)(RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).scoreAdd / RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.maxLevel).scoreAdd);

            // Pet popularity depends on the pet's level and configured quality. A petId of 0 means
            // no pet and counts as 0.
            if (roleInfo.petId != 0)
            {
                petPop = RM_PetProperty.getPetPop(roleInfo.petLevel, RM_PetProperty.GetConfigPet(roleInfo.petId).quality);
            }
            else
            {
                petPop = 0;
            }

            if (roleInfo.equipments.Length > 0)
            {
                // Each equipment with a nonzero template adds its base pop plus popPerLevel for
                // every level above 1, the level read from RM_GlobalData.myequipments by equipId.
                // Pop 10 with popPerLevel 3 at level 4 gives 19. Null entries and template 0 are
                // skipped.
                EqpPop = 0;
                foreach (RM_GlobalData.Equip equip in roleInfo.equipments)
                {
                    if (equip != null)
                        if (equip.templageId != 0)
                            EqpPop += RM_EqpProperty.GetConfigEqp(equip.templageId).pop + RM_EqpProperty.GetConfigEqp(equip.templageId).popPerLevel * (RM_GlobalData.myequipments[equip.equipId].equipLevel - 1);
                }
            }
            else
            {
                EqpPop = 0;
            }

            pop = RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).popularity + roleInfo.extraPopulationValue + petPop + EqpPop;

            popularity.text = pop + "";

            if (RM_ConfigRole.GetConfigRole(id).skill1 != 0)
            {
                // Skill ids are 1-based indexes into RM_Config.roleSkills. A nonempty desc is
                // shown as it is; otherwise the text is built from the skill's effect and params
                // at the skillLevel1 of the current role level.
                skill = RM_Config.roleSkills[RM_ConfigRole.GetConfigRole(id).skill1 - 1];
                skillLabel.text = "技能：" + (skill.desc.Equals(string.Empty) ? AccessoryMethod.showSpecialInfo(skill.effect, skill.param1) + AccessoryMethod.showSpecialData(RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).skillLevel1, skill.effect, skill.param1, skill.addPerLevel1, skill.param2, skill.addPerLevel2) : skill.desc);
            }
            else
            {
                // Without a skill, the label shows the Skill text followed by the first character
                // of another string-table entry.
                skillLabel.text = RM_StringEnum.text(StringEnum.Skill) + RM_StringEnum.text(StringEnum.CannotConnectToServer).Substring(0, 1);
            }
            // Fragment items use the id roleId + 200, so role 3 reads item 203 and shows the
            // sprite Item203. The count stays 0 when the player holds none.
            fragmentsName.spriteName = "Item" + (roleInfo.roleId + 200);
            int itemCount = 0;
            foreach (RM_ItemProperty.Item item in RM_Common.ItemProperty.items)
            {
                if (item.itemId == roleInfo.roleId + 200)
                {
                    itemCount = item.itemCount;
                }
            }
            fragments.text = "x " + itemCount;

            // At maxLevel the button is disabled and the price reads MAX, while the fragment icon
            // is still shown at 2.4 scale.
            if (roleInfo.roleLevel >= roleInfo.maxLevel)
            {
                coinNeed.text = "MAX";
                levelUpButton.GetComponent<UIButton>().isEnabled = false;
                levelUpSprite.atlas = EQPatlst;
                levelUpSprite.spriteName = "Item20" + roleInfo.roleId;
                levelUpSprite.transform.localScale = new Vector3(2.4f, 2.4f, 1);
            }
            else
            {
                levelUpButton.GetComponent<UIButton>().isEnabled = true;
                RM_Config.RoleLevelUp roleLevelUp = RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel);
                // A tagPrice of 0 means the next level costs coinPrice coins; otherwise it costs
                // tagPrice fragments. levelUP parses the coin price back out of coinNeed.text, so
                // that label must hold only the number set here.
                if (roleLevelUp.tagPrice == 0)
                {
                    levelUpSprite.atlas = allAtlas;
                    levelUpSprite.spriteName = "coin";
                    coinNeed.text = roleLevelUp.coinPrice + "";
                    levelUpSprite.transform.localScale = new Vector3(1f, 1f, 1);
                }
                else
                {
                    levelUpSprite.atlas = EQPatlst;
                    // For a one-digit role id this gives the same name as the fragment icon, e.g.
                    // Item203 for role 3.
                    levelUpSprite.spriteName = "Item20" + roleInfo.roleId;
                    coinNeed.text = "x" + roleLevelUp.tagPrice;
                    levelUpSprite.transform.localScale = new Vector3(2.4f, 2.4f, 1);
                }
            }


            //清空所有装备
            for (int i = 0; i < 3; i++)
            {
                // Keeps the first two children of each slot and destroys the rest. Destroy takes
                // effect at the end of the frame, so childCount does not shrink while this loop
                // runs.
                for (int j = 2; j < accBG[i].gameObject.transform.childCount; j++)
                {
                    Destroy(accBG[i].gameObject.transform.GetChild(j).gameObject);
                }

            }
            for (int i = 0; i < roleInfo.equipments.Length; i++)
            {
                if (roleInfo.equipments[i] != null)
                {
                    // An equipment is drawn only when its equipPosition matches the slot: position
                    // 1 for slot 0, and so on.
                    if (roleInfo.equipments[i].equipPosition == i + 1)
                    {
                        AccessoryMethod.addItemDress(eqpItem, accBG[i].gameObject, roleInfo.equipments[i].templageId);
                        eqpItem.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
            for (int i = 0; i < 3; i++)
            {
                // Open slots get the light pad, an empty label, a collider and a click handler
                // that opens the accessory scene. Locked slots get the dark pad, a Lv label with
                // the unlock level and no collider, so they can't be clicked.
                if (roleInfo.roleLevel >= eqpULockLevel[i])
                {
                    accBG[i].spriteName = "White-Pad1";
                    accLabel[i].text = string.Empty;
                    accBG[i].gameObject.GetComponent<BoxCollider>().enabled = true;
                    UIEventListener.Get(accBG[i].gameObject).onClick = toAccessoryScene;
                }
                else
                {
                    accBG[i].spriteName = "Black-Pad";
                    accLabel[i].text = "Lv" + eqpULockLevel[i] + "\n" + RM_Config.charStrings[10].characterString;
                    accBG[i].gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }


            // Stops at the first matching role entry.
            break;
        }
    }

    /// <summary>
    /// Click handler for an open slot. Below user level 2 it shows a message pieced together from
    /// localized strings and stays here; otherwise it opens the accessory scene.
    /// </summary>
    private void toAccessoryScene(GameObject obj)
    {
        if (RM_Common.UserProperty._level < 2)
        {
            string strLevel = RM_StringEnum.text(StringEnum.Level);
            // Substring uses fixed ranges, so this entry needs at least 2 characters and the next
            // two need at least 4 each.
            string Levelstr = strLevel.Substring(0, 2);

            string teamstr = RM_StringEnum.text(StringEnum.MyAccessories);
            string str1 = teamstr.Substring(2, 2);

            string petstr = RM_StringEnum.text(StringEnum.Petsystem);
            string str3 = petstr.Substring(2, 2);
            RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.UserLevelRequire) + "2" + RM_StringEnum.text(StringEnum.JI) + RM_StringEnum.text(StringEnum.Unlock) + str1 + str3 + "," + RM_StringEnum.text(StringEnum.Present) + Levelstr + RM_StringEnum.text(StringEnum.NotEnough), 0);
            return;
        }

        toAccessorySceneFromDialog();
    }

    /// <summary>
    /// Hides the role screen (the grandparent), creates the accessory scene under UIRoot's parent
    /// and gives it RMRoleController.CallbackFromAccessoryScene. It then shows this role in that
    /// scene and pushes the scene onto the back-button stack.
    /// </summary>
    private void toAccessorySceneFromDialog()
    {

        transform.parent.parent.gameObject.SetActive(false);

        accessoryScene = initObject(preAssecoryScene, UIRoot.parent);
        accessoryScene.GetComponent<RoleEqpInfo>().setCallback(transform.parent.parent.GetComponent<RMRoleController>().CallbackFromAccessoryScene);
        accessoryScene.GetComponent<RoleEqpInfo>().showRoleInfoFromRoleScene(id);
        BackButtonScript.Push(accessoryScene);
    }

    /// <summary>
    /// Instantiates the prefab under the given parent, copies the parent's own local position and
    /// rotation into the new object's local ones, and sets its scale to 1.
    /// </summary>
    private GameObject initObject(GameObject prefab, Transform parents)
    {
        GameObject readyChat = Instantiate(prefab) as GameObject;
        readyChat.transform.parent = parents.transform;
        readyChat.transform.localPosition = parents.localPosition;
        readyChat.transform.localRotation = parents.localRotation;
        readyChat.transform.localScale = new Vector3(1, 1, 1);
        return readyChat;
    }

    /// <summary>
    /// Each time the panel becomes active it redraws from the current global data, using the id set
    /// beforehand.
    /// </summary>
    void OnEnable()
    {
        refreshData();
    }

    /// <summary>
    /// Plays the sound on every tap but sends a request only when canUp is true. For a coin cost it
    /// passes the price parsed from coinNeed.text to AccessoryMethod.check(1, ...); for a fragment
    /// cost it compares the owned count of item roleId + 200 with tagPrice. A shortfall shows a
    /// message and allows tapping again; a sent request leaves canUp false until levelupCallback
    /// runs.
    /// </summary>
    public void levelUP(GameObject obj)
    {
        RM_SoundManager.PlaySound("rwsj", false);
        if (canUp)
        {
            canUp = false;
            foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
            {
                if (roleInfo.roleId == id)
                {
                    if (RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).tagPrice == 0)
                    {
                        if (AccessoryMethod.check(1, uint.Parse(coinNeed.text)))
                        {
                            RM_Request.RoleLevelUpRequest(id, levelupCallback);
                        }
                        else
                        {
                            RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), 1);
                            canUp = true;
                        }
                    }
                    else
                    {
                        if (RM_ItemProperty.GetItem((byte)(roleInfo.roleId + 200)).itemCount >= (RM_RoleProperty.getRoleLevelUp(roleInfo.roleId, roleInfo.roleLevel).tagPrice))
                        {
                            RM_Request.RoleLevelUpRequest(id, levelupCallback);
                        }
                        else
                        {

                            // Too few fragments brings up a confirm box, and confirming leads to
                            // toReadyGameScene.
                            RM_MessageBoxManager.showConfirmAndCancelMessageBox(toReadyGameScene, null, RM_Config.charStrings[71].characterString, 0);
                            canUp = true;
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Pops the back-button stack, then asks the MainSceneController on the Controller child of the
    /// UIroot-tagged object to open the ready-game scene.
    /// </summary>
    void toReadyGameScene()
    {
        BackButtonScript.Pop();
        GameObject.FindGameObjectWithTag("UIroot").transform.FindChild("Controller").GetComponent<MainSceneController>().toReadyGameScene(null);
    }


    /// <summary>
    /// Handles the server reply to the level-up. On a failed state only canUp is restored.
    /// Otherwise the cost is charged from the level's entry before the increment, the same entry
    /// levelUP checked, and then the level goes up. Global popularity grows by the new level's
    /// popularity minus the old one's, e.g. 120 - 100 adds 20.
    /// </summary>
    private void levelupCallback(int state, Byte[] content)
    {

        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            canUp = true;
            return;
        }

        for (int i = 0; i < RM_GlobalData.roleInfos.Length; i++)
        {
            if (RM_GlobalData.roleInfos[i].roleId == id)
            {
                if (RM_RoleProperty.getRoleLevelUp(id, RM_GlobalData.roleInfos[i].roleLevel).tagPrice == 0)
                {
                    RM_Common.UserProperty.coin -= RM_RoleProperty.getRoleLevelUp(id, RM_GlobalData.roleInfos[i].roleLevel).coinPrice;
                }
                else
                {
                    // Subtracts tagPrice from each item entry whose id is roleId + 200.
                    for (int j = 0; j < RM_Common.ItemProperty.items.Length; j++)
                    {
                        if (RM_Common.ItemProperty.items[j].itemId == RM_GlobalData.roleInfos[i].roleId + 200)
                        {
                            RM_Common.ItemProperty.items[j].itemCount -= RM_RoleProperty.getRoleLevelUp(id, RM_GlobalData.roleInfos[i].roleLevel).tagPrice;
                        }
                    }
                }

                RM_GlobalData.roleInfos[i].roleLevel++;
                RM_GlobalData.Popularity += (uint)RM_RoleProperty.getRoleLevelUp(id, RM_GlobalData.roleInfos[i].roleLevel).popularity - (uint)RM_RoleProperty.getRoleLevelUp(id, (byte)(RM_GlobalData.roleInfos[i].roleLevel - 1)).popularity;
                break;
            }
        }
        // If this role is also the one held in RM_Common.RoleProperty, its level is raised there
        // too.
        if (id == RM_Common.RoleProperty.id)
        {
            RM_Common.RoleProperty.level++;
        }
        // Reports one role upgrade to the task trackers before the panel redraws and the level-up
        // effect is shown.
        TaskTool.updateTaskCourse(TaskTool.taskType.Roleup, 1);
        TaskTool.checkMainAchivement(TaskTool.mainTaskType.Roleup, 1, id);
        TaskTool.checkMainAchivement(TaskTool.mainTaskType.RoleLevel, 1, id);
        TaskTool.checkMainAchivement(TaskTool.mainTaskType.TotalRoleLevels, 1, 0);
        refreshData();
        levelUpEffect.SetActive(true);

        canUp = true;
    }

    /// <summary>
    /// Finds the role's bit in brotherGift.progress. The detail whose title, minus its last two
    /// characters, equals the role's configured name gives param2 - 1, so a param2 of 3 means bit
    /// 2. It returns 0 when none matches. Callers check brotherGift for null first, and every title
    /// must be at least two characters long.
    /// </summary>
    int getIndex(byte roleId)
    {
        var name = RM_ConfigRole.GetConfigRole(roleId).name;
        for (int i = 0; i < RM_GlobalData.brotherGift.details.Length; i++)
        {
            if (RM_GlobalData.brotherGift.details[i].title.Substring(0, RM_GlobalData.brotherGift.details[i].title.Length - 2).Equals(name))
            {
                return (int)RM_GlobalData.brotherGift.details[i].param2 - 1;
            }
        }
        return 0;
    }
}
