/*
 * Answers VIP-dependent questions for the current player. Each getter looks up the config row
 * whose vipLv matches RM_GlobalData.vipLevel and reads one field from it. Item discounts and item
 * counts are read by building the field name and fetching it through reflection. The two refresh
 * methods turn a spend into VIP progress and raise the level when progress reaches a row's total.
 * They then grant the extra stamina purchases of the new level and refresh the level label and VIP
 * dialog if those objects are in the scene.
 */
using System;
using System.Reflection;
using UnityEngine;
public class RM_VIPAddition : MonoBehaviour {
	public static double getItemDiscount (Byte itemId)
	{
		// Only ids 11 to 19 have discount fields; any other id is logged and returns 1.
		if ((itemId < 11) || (itemId > 19))
		{
			Debug.Log ("Invalid Item Id");
			return 1;
		}
		else
		{
			RM_Config.UserVIP mUserVip = getUserVip (RM_GlobalData.vipLevel);
			Type mType = mUserVip.GetType ();
			// The field name is built from the id, so id 12 reads item_12_Discount; the cast on
			// the next line unboxes, so that field must be declared as double.
			FieldInfo mInfo = mType.GetField ("item_" + itemId + "_Discount");
			return (double)mInfo.GetValue (mUserVip);
		}
	}
	
	public static double getDailyTaskRewardMultiple ()
	{
		return getUserVip (RM_GlobalData.vipLevel).dailyTaskRewardMultiple;
	}
	
	public static Byte getStaminaRecoverMax ()
	{
		return getUserVip (RM_GlobalData.vipLevel).staminaRecoverMax;
	}
	
	public static Byte getStaminaRecoverTime ()
	{
		return getUserVip (RM_GlobalData.vipLevel).staminaRecoverTime;
	}
	
	public static Byte getShowStaminaCost ()
	{
		return getUserVip (RM_GlobalData.vipLevel).showStaminaCost;
	}
	
	public static Byte getAreaShowNum ()
	{
		return getUserVip (RM_GlobalData.vipLevel).areaShowNum;
	}
	
	public static Byte getCountryShowNum ()
	{
		return getUserVip (RM_GlobalData.vipLevel).countryShowNum;
	}
	
	public static Byte getWorldShowNum ()
	{
		return getUserVip (RM_GlobalData.vipLevel).worldShowNum;
	}
	
	public static UInt16 getWeekCardGemPlus ()
	{
		return getUserVip (RM_GlobalData.vipLevel).weekCardGemPlus;
	}
	
	public static Byte getRandomShopOpen ()
	{
		return getUserVip (RM_GlobalData.vipLevel).randomShopOpen;
	}

	public static byte getRandomShopNum ()
	{
		return getUserVip (RM_GlobalData.vipLevel).randomShopNum;
	}
    
    public static byte getBuyStaminaNum()
    {
        return getUserVip (RM_GlobalData.vipLevel).buyStaminaNum;
    }
	
	public static byte getEveryDayRewardMultiple (byte days)
	{
		foreach (RM_Config.Award mAward in RM_Config.awards) {
			// A matching award id doubles the reward only once the player's level reaches that
			// award's doubleVIPLv; with no match, or a lower level, the result is 1.
			if (mAward.id == days && RM_GlobalData.vipLevel >= mAward.doubleVIPLv) {
				return 2;
			}
		}
		return 1;
	}
	/// <summary>
	/// 根据Vip等级获取兑换物品的数量，降级兑换会使用到该方法
	/// </summary>
	public static byte getItemNum (byte itemId)
	{
		RM_Config.UserVIP mUserVip = getUserVip (RM_GlobalData.vipLevel);
		Type mType = mUserVip.GetType ();
		// There is no range check here, so itemId must name an existing item_N_Num field declared
		// as byte; otherwise GetField returns null.
		FieldInfo mInfo = mType.GetField ("item_" + itemId + "_Num");
		return (byte)mInfo.GetValue (mUserVip);
	}
	
	public static byte getRelifeNum ()
	{
		return getUserVip (RM_GlobalData.vipLevel).relifeNum;
	}
	
	public static RM_Config.UserVIP getUserVip (byte vipLevel)
	{
		// This is a linear scan by vipLv, not by index; an unknown level falls back to the first
		// row.
		foreach (RM_Config.UserVIP mUserVip in RM_Config.userVIPs) {
			if (mUserVip.vipLv == vipLevel) {
				return mUserVip;
			}
		}
		return RM_Config.userVIPs [0];	
	}
	
	public static byte getVIPZhishengByRMB (Int32 price)
	{
		// The level that the progress plus the price would reach; nothing is stored here.
		int zhiSheng = RM_GlobalData.vipProgress + price;
		
		byte vip = RM_GlobalData.vipLevel;
		// The scan starts at the current level, so the result never drops, and it uses the array
		// index as the level number; the last row whose total is within reach wins. Example:
		// progress 80 and price 30 give 110; with totals of 100 at index 2 and 200 at index 3, a
		// level-1 player gets 2.
		for (int i = vip; i < RM_Config.userVIPs.Length; i++) {
			if (zhiSheng >= RM_Config.userVIPs [i].total) {
				vip = (byte)i;
			}
		}
		return vip;
	}

    public static void refreshVIPLevelByRMB(Int32 RMBcost)
    {
        byte oldVipLevel = RM_GlobalData.vipLevel;
        // The new level is computed before vipProgress grows, because getVIPZhishengByRMB already
        // adds the cost itself; raising progress first would count it twice.
        RM_GlobalData.vipLevel = getVIPZhishengByRMB(RMBcost);
        RM_GlobalData.vipProgress += RMBcost;
        if(RM_GlobalData.vipLevel != oldVipLevel)
        {
            RM_Common.TalkingDataGA.GameStatus("VIP等级",RM_GlobalData.vipLevel);
        }
        if (RM_GlobalData.vipLevel > oldVipLevel)
        {
            // Only the difference between the new and old level's allowance is granted; for
            // example, 5 at the new level and 3 at the old adds 2.
            RM_GlobalData.buyStaminaNum += (byte)(getBuyStaminaNum() - getUserVip (oldVipLevel).buyStaminaNum);
        }
        if (GameObject.Find ("_MainScene_RightMenu(Clone)") != null) {
            GameObject.Find ("_MainScene_RightMenu(Clone)").GetComponent<MainRightMenuComponent>().vipButton.transform.GetChild(0).GetComponent<UILabel>().text = RM_GlobalData.vipLevel.ToString();
        }
        if (GameObject.Find ("_MainScene_Dialog_VIP(Clone)") != null) {
            GameObject.Find("_MainScene_Dialog_VIP(Clone)").SendMessage ("initInfos");
        }
    }

    public static void refreshVIPLevelByDiamond(Int32 DiamondCost)
    {
        byte oldVipLevel = RM_GlobalData.vipLevel;
        // Diamonds count ten to one with integer division, so 25 diamonds add 2 progress and
        // anything under 10 adds none. Unlike the RMB path, this one sends no analytics event on a
        // level change.
        RM_GlobalData.vipLevel = getVIPZhishengByRMB(DiamondCost/10);
        RM_GlobalData.vipProgress += DiamondCost/10;
        if (RM_GlobalData.vipLevel > oldVipLevel)
        {
            RM_GlobalData.buyStaminaNum += (byte)(getBuyStaminaNum() - getUserVip (oldVipLevel).buyStaminaNum);
        }
        
        if (GameObject.Find ("_MainScene_RightMenu(Clone)") != null) {
            GameObject.Find ("_MainScene_RightMenu(Clone)").GetComponent<MainRightMenuComponent>().vipButton.transform.GetChild(0).GetComponent<UILabel>().text = RM_GlobalData.vipLevel.ToString();
        }
        if (GameObject.Find ("_MainScene_Dialog_VIP(Clone)") != null) {
            GameObject.Find("_MainScene_Dialog_VIP(Clone)").SendMessage ("initInfos");
        }
    }
}
