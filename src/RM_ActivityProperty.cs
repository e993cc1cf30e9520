/*
 * Static lookups that scan the RM_Config campaign lists and return the first entry whose key
 * matches the argument, or null if none does. Heads match on id, types 1 and 2 on campaignId, type
 * 3 on step, and type 5 on accumLogin.
 */
using UnityEngine;

public class RM_ActivityProperty : MonoBehaviour
{
	public static RM_Config.CampaignHead getCampaignConfig(short id)
	{
        // This is a linear scan in list order, so with duplicate ids the earliest entry wins and
        // later ones are never reached.
        foreach (RM_Config.CampaignHead configCampaignHead in RM_Config.campaignHeads)
        {
			if (configCampaignHead.id == id)
                return configCampaignHead;
		}
		return null;
	}

    public static RM_Config.CampaignType3 getCampaignType3(byte step)
    {
        foreach (RM_Config.CampaignType3 configCampaignType3 in RM_Config.campaignType3s)
        {
            if (configCampaignType3.step == step)
                return configCampaignType3;
        }
        return null;
    }
    
    public static RM_Config.CampaignType1 getCampaignType1(byte id)
    {
        foreach (RM_Config.CampaignType1 configCampaignType1 in RM_Config.campaignType1s)
        {
            if (configCampaignType1.campaignId == id)
                return configCampaignType1;
        }
        return null;
    }

    public static RM_Config.CampaignType2 getCampaignType2(byte id)
    {
        foreach (RM_Config.CampaignType2 configCampaignType2 in RM_Config.campaignType2s)
        {
            if (configCampaignType2.campaignId == id)
                return configCampaignType2;
        }
        return null;
    }

    public static RM_Config.CampaignType5 getCampaignType5(byte step)
    {
        foreach(RM_Config.CampaignType5 configCampaignType5 in RM_Config.campaignType5s)
        {
            // The step argument is compared against accumLogin, so getCampaignType5(3) returns the
            // first entry whose accumLogin is 3.
            if(configCampaignType5.accumLogin==step)
                return configCampaignType5;
        }
        return null;
    }
}
