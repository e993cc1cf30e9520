using UnityEngine;
using System.Collections;
using System;

public class GetEveryDayAward : MonoBehaviour
{
    public GameObject competionAward;
    public GameObject notice;

    /// <summary>
    /// Copied once in Start. With 0, a click sends nothing.
    /// </summary>
    byte ContinueDay;

    // Use this for initialization
    void Start()
    {
        RM_UserProperty m_userProperty = RM_Common.UserProperty;
        ContinueDay = m_userProperty.continueDayTime;
    }
	
    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {		
        if (ContinueDay!=0)
        {
            Waiting.instance.StartWaiting();
            RM_ByteBuffer buffer = new RM_ByteBuffer(256);
            // Packet 27 carries the single byte 2.
            buffer.writeUInt8(2);
            RM_Common.NetworkManager.SendPacket(27, buffer.data, callback);
        }
        else
            return;
    }

    /// <summary>
    /// The 0.4 s delay comes before the waiting indicator stops and the competition award panel
    /// opens.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(.4f);
        Waiting.instance.StopWaiting(true);
        GameObject competion = (GameObject)Instantiate(competionAward);
        competion.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
        competion.transform.localScale = Vector3.one;
        competion.transform.GetChild(0).FindChild("GetAwardBtn").GetComponent<CompetionAward>().initCompetionAward();
    }
    
    IEnumerator noticeWait()
    {
        yield return new WaitForSeconds(.4f);
        Waiting.instance.StopWaiting(true);
        GameObject mNotice = (GameObject)Instantiate(notice);
        mNotice.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
        mNotice.transform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// On failure only the waiting indicator is stopped and nothing is granted.
    /// </summary>
    void callback(int state, byte[] content)
    {
        if (!RM_NetworkManager.CheckState(state, content))
        { 
            Waiting.instance.StopWaiting(true);		
            return;
        }
        // The day slot is child 3 + ContinueDay of the parent, e.g. day 2 is child 5.
        transform.parent.GetChild(3 + ContinueDay).FindChild("Get").gameObject.SetActive(true);
        transform.parent.GetChild(3 + ContinueDay).FindChild("BlackBoard").gameObject.SetActive(true);
        transform.parent.GetChild(3 + ContinueDay).FindChild("Flash").gameObject.SetActive(false);
        AddAwards(ContinueDay);
        // Cleared after granting, so the stored day cannot be claimed twice.
        RM_Common.UserProperty.continueDayTime = 0;
        // Offline, no follow-up panel opens. Online, a nonzero yesterday ranking opens the
        // competition award; otherwise the notice opens only when tutorialState is above 1.
        if (!RM_Common.NetworkManager.OFFLINMODE)
        {
            if (RM_GlobalData.yesterdayRanking != 0)
            {
                StartCoroutine(wait());	
            }
            else
            {
                if (RM_GlobalData.tutorialState > 1)
                {
                    StartCoroutine(noticeWait());
                }
            }
        }
        
        // The 0.5 s delay must exceed the 0.4 s coroutine waits, or they die with this object
        // before their panels open.
        Destroy(transform.parent.gameObject,.5f);
    }

    // Continuetime add awards
    public void AddAwards(byte continueday)
    {
        // Every amount is multiplied by i, e.g. 50 coins with a multiple of 2 grants 100.
        byte i = RM_VIPAddition.getEveryDayRewardMultiple(continueday);
        string MessageBoxWords = RM_StringEnum.text (StringEnum.YouGot) + ": ";

        foreach (RM_Config.Award award in RM_Config.awards)
        {
			// Only type-2 entries whose param matches the day are granted. Reward types 3 to 6
			// grant nothing and add nothing to the message.
			if (award.type == 2 && award.param == continueday)
			{
				switch (award.rewardType1)
				{
				case 1: RM_Common.UserProperty.coin += award.rewardAmount1 * i;
                    MessageBoxWords += (RM_StringEnum.text (StringEnum.Coins) + "x"+(award.rewardAmount1 * i).ToString ());
                    		break;
				case 2: RM_Common.UserProperty.diamond += award.rewardAmount1 * i;
                    MessageBoxWords += (RM_StringEnum.text (StringEnum.Diamonds) + "x"+(award.rewardAmount1 * i).ToString ());
                    		break;				
				case 3: break;
				case 4: break;
				case 5: break;
				case 6: break;
				case 7: 
                    // rewardParam1 is used as the item id.
                    RM_ItemProperty.addItem((Byte)award.rewardParam1, (int)award.rewardAmount1 * i);
                    MessageBoxWords += (RM_ItemProperty.GetItemConfig((Byte)award.rewardParam1).Name + "x" + (award.rewardAmount1 * i).ToString()); 
                    break;
				}
			}
        }
        // Shown even when nothing matched, then with only the prefix.
        RM_MessageBoxManager.showTimeTipsMessageBox(MessageBoxWords,1.0F);
    }
}
