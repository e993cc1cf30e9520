/*
 * Shows the player's reward for yesterday's competition rank and lets them claim it.
 * initCompetionAward copies yesterday's rank and group from RM_GlobalData and compares the group
 * with the current groupId to find a promotion, demotion or no move. showInfo then maps the rank
 * to a reward tier, finds the matching type-5 award, fills the labels and starts fireworks. A
 * click sends a claim packet, and callback applies the same award locally before calling End or
 * showing panel. initCompetionAward must run before a click, because callback relies on preGroup
 * and rankAward set there.
 */
using UnityEngine;
using System;
using System.Collections;
using static RM_Common;

public class CompetionAward : MonoBehaviour
{
    public GameObject notice;
    //煙火特效
    public GameObject firework;
    public GameObject panel;
    public UILabel rankLabel;
    public UILabel score;
    public UILabel nickname;
    public UILabel level;
    public UISprite role;
    public UISprite pet;
    public UILabel coin;
    public UILabel diamond;
    public GameObject getAwardBtn;
    /// <summary>
    /// Copied once at init, so the display and the claim both use the same rank and group even if
    /// the globals change later.
    /// </summary>
    byte preRank;
    byte preGroup;
    //獎勵階級
    byte rankAward;
    //是否晉升 1:升 -1:降 0:未移動
    int isUpgarde;

    public void initCompetionAward()
    {
        preRank = RM_GlobalData.yesterdayRanking;
        preGroup = RM_GlobalData.preGroup;

        #region 判斷晉升降級
        // A higher current groupId than yesterday's counts as promotion; for example groupId 3
        // against preGroup 2 gives 1.
        if(RM_GlobalData.groupId > preGroup)
        {
            isUpgarde = 1;
        }
        else if(RM_GlobalData.groupId < preGroup)
        {
            isUpgarde = -1;
        }
        else
        {
            isUpgarde = 0;
        }
        #endregion

        showInfo();
    }

    private void showInfo()
    {
        #region 基本顯示
        // The localized Rank text is split around the number: its first character goes before it
        // and its second after, so that text needs at least two characters.
        rankLabel.text = RM_StringEnum.text(StringEnum.Rank).Substring(0, 1) + preRank.ToString() + RM_StringEnum.text(StringEnum.Rank).Substring(1, 1);
        #endregion

        #region 判斷獎勵內容
        // Tiers: 0 to 3 map to themselves, 4–5 to 4, 6–10 to 5, 11–20 to 6, 21–30 to 7, and 31 and
        // above to 8. For example, rank 7 gives tier 5.
        if (preRank == 0)
        {
            rankAward = 0;
        }
        else if (preRank == 1)
        {
            rankAward = 1;
        }
        else if (preRank == 2)
        {
            rankAward = 2;
        }
        else if (preRank == 3)
        {
            rankAward = 3;
        }
        else if (preRank > 3 && preRank < 6)
        {
            rankAward = 4;
        }
        else if (preRank > 5 && preRank < 11)
        {
            rankAward = 5;
        }
        else if (preRank > 10 && preRank < 21)
        {
            rankAward = 6;
        }
        else if (preRank > 20 && preRank < 31)
        {
            rankAward = 7;
        }
        else
        {
            rankAward = 8;
        }
        #endregion

        #region 轉換獎勵格式
        foreach (RM_Config.Award award in RM_Config.awards)
        {
            // Awards are keyed as group times 100 plus tier; preGroup 2 with tier 5 matches param
            // 205. If nothing matches, the labels keep their defaults; if several match, the last
            // one's values stay on screen.
            if (award.type == 5 && award.param == (preGroup * 100) + rankAward)
            {
                coin.text = "x" + award.rewardAmount1;

                if (award.rewardType2 != 0)
                {
                    diamond.text = "x" + 1;
                    // The second reward is always shown as a count of 1, with its icon name built
                    // from rewardParam2 minus 150.
                    diamond.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Group_" + (award.rewardParam2 - 150).ToString();
                }
                else
                {
                    diamond.gameObject.SetActive(false);
                }
            }
        }
        #endregion

        for (int i = 0; i < RM_GlobalData.competions.Length; i++)
        {
            // Only the entry whose userId equals this client's guid fills the view, and the break
            // stops at the first such entry.
            if(RM_GlobalData.competions[i].userId == RM_Common.NetworkManager.guid)
            {
                score.text = string.Empty + RM_GlobalData.preHighScore;
                pet.spriteName = "Pet" + RM_GlobalData.competions[i].petId;
                if (RM_GlobalData.competions[i].clothId == 0)
                    role.spriteName = "Role_S" + RM_GlobalData.competions[i].roleId;
                else
                    role.spriteName = "Cloth" + RM_GlobalData.competions[i].clothId;
                level.text = string.Empty + RM_GlobalData.competions[i].LEVEL;
                nickname.text = RM_GlobalData.competions[i].roleNickName;

                #region showGroup
                if (isUpgarde == 1)
                {
                    // Child 1 of the grandparent holds the promotion view at child 0 and the
                    // demotion view at child 1. DescLabel is appended with +=, so calling showInfo
                    // twice would add the group name twice.
                    Transform up = transform.parent.parent.GetChild(1).GetChild(0);
                    up.FindChild("Group").GetComponent<UILabel>().text = getGroupName(RM_GlobalData.groupId);
                    up.FindChild("DescLabel").GetComponent<UILabel>().text += getGroupName(RM_GlobalData.groupId);
                    up.FindChild("Icon").GetComponent<UISprite>().spriteName = "Group_" + (RM_GlobalData.groupId + 1).ToString();
                    up.gameObject.SetActive(true);
                }
                else if (isUpgarde == -1)
                {
                    Transform down = transform.parent.parent.GetChild(1).GetChild(1);
                    down.FindChild("Group").GetComponent<UILabel>().text = getGroupName(RM_GlobalData.groupId);
                    down.FindChild("DescLabel").GetComponent<UILabel>().text += getGroupName(RM_GlobalData.groupId);
                    down.FindChild("Icon").GetComponent<UISprite>().spriteName = "Group_" + (RM_GlobalData.groupId + 1).ToString();
                    down.gameObject.SetActive(true);
                }
                else
                {
                    // With no group change, the whole promotion/demotion container is hidden.
                    transform.parent.parent.GetChild(1).gameObject.SetActive(false);
                }
                #endregion
                
                break;
            }
        }

        StartCoroutine(showFireWork());
    }

    //領取
    void OnClick()
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        Waiting.instance.StartWaiting();
        RM_ByteBuffer buffer = new RM_ByteBuffer(256);
        // The value 5 matches the award type that showInfo and callback filter on.
        buffer.writeUInt8((byte)5);
        NetworkManager.SendPacket(PACKET.COMMAND_AWARD_REWEARD, buffer.data, new RM_NetworkManager.ReceivePacket(callback));
    }

    void callback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);

        // On a failed state nothing is credited and the view stays open, so the player can press
        // again.
        if (RM_NetworkManager.CheckState(state, content) == false)
        {
            return;
        }

        foreach (RM_Config.Award award in RM_Config.awards)
        {
            if (award.type == 5 && award.param == (preGroup * 100) + rankAward)
            {
                // The same group and tier key as in showInfo picks the award, so the amounts
                // credited match the amounts displayed.
                RM_Common.UserProperty.coin += award.rewardAmount1;
                if (award.rewardType2 != 0)
                {
                    RM_ItemProperty.addItem((byte)award.rewardParam2, 1);
                }
            }
        }
        // A later initCompetionAward would read this as rank 0, that is tier 0.
        RM_GlobalData.yesterdayRanking = 0;
        RM_MessageBoxManager.showTimeTipsMessageBox(RM_StringEnum.text(StringEnum.AlreadyClaimed), 1.0f);
        transform.parent.gameObject.SetActive(false);

        // With no group change the notice comes next at once; otherwise panel is shown first.
        if (isUpgarde == 0)
        {
            End();
        }
        else
        {
            panel.SetActive(true);
        }
    }

    //顯示煙火秀
    IEnumerator showFireWork()
    {
        int i = 0;
        // 90 loops of 0.5 seconds run for about 45 seconds and spawn 180 fireworks.
        while (i < 90)
        {
            createFire();
            yield return new WaitForSeconds(0.1f);
            createFire();
            yield return new WaitForSeconds(0.4f);
            i++;
        }
        yield break;
    }

    void createFire()
    {
        GameObject fire = Instantiate(firework) as GameObject;
        fire.transform.parent = this.transform;
        // Each firework lands at a random local point within ±400 by ±250 and is destroyed after
        // one second.
        fire.transform.localPosition = new Vector3(UnityEngine.Random.Range(-400f, 400f), UnityEngine.Random.Range(-250f, 250f), 0);
        Destroy(fire, 1f);
    }

    string getGroupName(byte group)
    {
        string groupName = string.Empty;

        // Groups outside 0–5 give an empty name.
        switch (group)
        {
            case 0: groupName = RM_StringEnum.text(StringEnum.NewbieGroup); break;
            case 1: groupName = RM_StringEnum.text(StringEnum.BronzeGroup); break;
            case 2: groupName = RM_StringEnum.text(StringEnum.SilverGroup); break;
            case 3: groupName = RM_StringEnum.text(StringEnum.GoldGroup); break;
            case 4: groupName = RM_StringEnum.text(StringEnum.PlatinumGroup); break;
            case 5: groupName = RM_StringEnum.text(StringEnum.DiamondGroup); break;
            default: break;
        }

        return groupName;
    }

    // 公告訊息
    public void End()
    {
        GameObject youLinkNotice = Instantiate(notice) as GameObject;
        youLinkNotice.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
        // Reparenting through transform.parent keeps the world scale, so the local scale is reset
        // to one under the UIroot object.
        youLinkNotice.transform.localScale = Vector3.one;

        // Destroying the grandparent also removes this component along with the award view.
        Destroy(transform.parent.parent.gameObject);
    }
}
