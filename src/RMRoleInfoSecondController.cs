/*
 * Fills a role panel from static config instead of the player's role data: level-1 figures, skill
 * name, fragment count, unlock text and the price on the buy button. setId picks the role, and
 * refreshData draws it and sets Type to 1; this class never calls refreshData itself, so its owner
 * must call it after setId. The gift button taken from RMRoleController is shown or hidden per
 * role by a bit test on brotherGift.progress.
 */
using System;
using UnityEngine;

public class RMRoleInfoSecondController : MonoBehaviour
{
    public UILabel[] data;
    public UIButton buyButtonBG;
    public UILabel buyValue;
    public UILabel unlockCondition;
    public UISprite Namecard;
    public UISprite name;
    private byte id;
    /// <summary>
    /// Set to 1 by refreshData; other code reads and writes it through Type.
    /// </summary>
    private byte type;
    private GameObject roleGift;

    void Awake()
    {
        // Needs an RMRoleController two levels up, whose giftBtn this panel toggles.
        roleGift = transform.parent.parent.GetComponent<RMRoleController>().giftBtn;
    }

    public byte Type
    {
        get { return type; }
        set { type = value; }
    }

    public void setId(byte id)
    {
        this.id = id;
    }

    /// <summary>
    /// Scans RM_Config.roles for id. For the matching role it sets the gift button, writes the
    /// level-1 stats and shows the configured tagPrice on the buy button.
    /// </summary>
    public void refreshData(bool state)
    {
        foreach (RM_Config.Role role in RM_Config.roles)
        {
            if (role.id == id)
            {
                switch (id)
                {
                    case (byte)RM_GlobalData.RoleID.Nezha:
                        // Tests progress & (1 << index): the button shows only while the role's
                        // bit is clear, and a null brotherGift hides it.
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
                        // This role never shows a gift button; roles missing from the switch leave
                        // it unchanged.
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

                // The common stats are written first, then the buy button, and Type is set to 1
                // for this config-based view.
                setCommonInfoInConfig();
                setDiffInfo("Button-b", RM_ConfigRole.GetConfigRole(id).tagPrice);
                type = 1;

            }
        }


    }
    /// <summary>
    /// Writes level-1 values from RM_RoleProperty into data[0] to data[5] and the fragment count
    /// into data[7]; data[6] is left as it is. Percent fields multiply the fraction by 100, so 0.1
    /// shows as 10%.
    /// </summary>
    private void setCommonInfoInConfig()
    {
        data[0].text = "" + 1;
        data[1].text = RM_RoleProperty.getRoleLevelUp(id, 1).stamina + "";
        data[2].text = RM_RoleProperty.getRoleLevelUp(id, 1).coinAdd * 100 + "%";
        data[3].text = RM_RoleProperty.getRoleLevelUp(id, 1).scoreAdd * 100 + "%";
        data[4].text = RM_RoleProperty.getRoleLevelUp(id, 1).popularity + "";
        // Skill ids index roleSkills from 1. An id of 0 shows the first character of a
        // string-table entry instead of a skill name.
        data[5].text = "技能：" + (RM_ConfigRole.GetConfigRole(id).skill1 == 0 ? RM_StringEnum.text(StringEnum.CannotConnectToServer).Substring(0, 1) : RM_Config.roleSkills[RM_ConfigRole.GetConfigRole(id).skill1 - 1].name);

        // Both the name and the card sprite use the fragment item sprite Item + (id + 200), e.g.
        // Item205 for role 5.
        name.spriteName = "Item" + (id + 200);
        Namecard.spriteName = "Item" + (id + 200);
        int itemCount = 0;
        foreach (RM_ItemProperty.Item item in RM_Common.ItemProperty.items)
        {
            if (item.itemId == id + 200)
            {
                itemCount = item.itemCount;
            }
        }
        data[7].text = "x " + itemCount;
        // Unlock text built from the role's configured tagPrice and name.
        unlockCondition.text = "需要" + RM_ConfigRole.GetConfigRole(id).tagPrice + "个" + RM_ConfigRole.GetConfigRole(id).name + "名牌解锁";


    }
    /// <summary>
    /// Sets the buy button sprite and the price prefixed with x, then always enables the UIButton
    /// on buyValue's parent.
    /// </summary>
    private void setDiffInfo(string bgName, uint value)
    {
        buyButtonBG.normalSprite = bgName;
        buyValue.text = "x" + value;

        int itemCount = 0;
        foreach (RM_ItemProperty.Item item in RM_Common.ItemProperty.items)
        {
            if (item.itemId == id + 200)
            {
                itemCount = item.itemCount;
            }
        }
        buyValue.gameObject.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// The title of a detail, minus its last two characters, must equal the role name; param2 - 1
    /// is then the bit index, and it returns 0 when no detail matches.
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
