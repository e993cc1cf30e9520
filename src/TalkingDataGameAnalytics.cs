using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports account, level, mission, item, top-up and reward events, but only once StartRecording
/// has run with analytics enabled. Before that, every reporting method does nothing.
/// </summary>
public class TalkingDataGameAnalytics : MonoBehaviour
{
    TDGAAccount tdgaAccount; // 账户对象
    Dictionary<string, object> dic; // 会用到字段的暂存
    Dictionary<string, object> tear_dic; // 撕名牌的统计

    public bool isRecording
    {
        get;
        private set;
    } // 是否正在记录

    private bool isEnabled
    {
        get;
        set;
    }

    public string appId
    {
        get;
        private set;
    }

    public string channelId
    {
        get;
        private set;
    }

    public string gameServer
    {
        get;
        set;
    }

    // 初始化 
    void Awake()
    {
        LoadAllTalkingDataInfos();
        isRecording = false;
    }
    // 读取TalkingData信息
    void LoadAllTalkingDataInfos()
    {
        // Only the exact, case-sensitive string "true" in the first config entry enables
        // analytics. Any other value leaves recording off.
        isEnabled = RM_Config.talkingDatas[0].enabled == "true";
        appId = RM_Config.talkingDatas[0].appId;
		channelId = RM_Config.channelmanagers[(int)SdkChoice.instance.detailClientType].packageName;
        gameServer = RM_Config.talkingDatas[0].gameServer;
    }
    // 结束
    void OnDestroy()
    {
        // OnEnd is sent only if OnStart was sent in StartRecording.
        if (isRecording)
        {
            TalkingDataGA.OnEnd();
        }
    }
    // 开始记录
    public void StartRecording()
    {
        // When disabled, isRecording stays false and both dictionaries stay null. The isRecording
        // checks in GameStatus and TearAnalysis are what keep them from touching null.
        if (isEnabled)
        {
            isRecording = true;

            dic = new Dictionary<string, object>();
            tear_dic = new Dictionary<string, object>();

            // 初始化                        
            TalkingDataGA.OnStart(appId, channelId);
            // The account is keyed by the network guid, and the level reported is the one held
            // when recording starts.
            tdgaAccount = TDGAAccount.SetAccount(RM_Common.NetworkManager.guid.ToString());
            tdgaAccount.SetAccountType(AccountType.ANONYMOUS);
            tdgaAccount.SetAccountName(string.Empty);
            tdgaAccount.SetLevel(RM_Common.UserProperty.level);
            tdgaAccount.SetGameServer(gameServer);
        }
    }
    ///////////////////以下函数可根据需求在游戏运行过程中的合理地方进行调用.////////////////
    //记录级别
    public void Level(int level)
    {
        if (isRecording)
        {
            tdgaAccount.SetLevel(level);
        }
    }

    //开始计算关卡任务
    public void MissionBegin(string value)
    {
        if (isRecording)
        {
            TDGAMission.OnBegin(value);
        }

    }
    //关卡任务完成，计数加1
    public void MissionCompleted(string value)
    {
        if (isRecording)
        {
            TDGAMission.OnCompleted(value);
        }

    }
    //记录购买道具情况
    public void ItemPurchase(string item, int itemCount, double priceInVirtualCurrency)
    {
        if (isRecording)
        {
            TDGAItem.OnPurchase(item, itemCount, priceInVirtualCurrency);
        }
    }
    //记录道具使用情况
    public void ItemUse(string item, int itemCount)
    {
        if (isRecording)
        {
            TDGAItem.OnUse(item, itemCount);
        }
    }
    //充值请求
    public void ChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        if (isRecording)
        {
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
    }
    //充值成功
    public void ChargeSuccess(string orderId)
    {
        if (isRecording)
        {
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }

    }
    //虚拟币奖励
    public void RewardCurrency(double virtualCurrencyAmount, string reason)
    {
        if (isRecording)
        {
            TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
        }


    }

    public void GameStatus(string type, uint value)
    {
        if (isRecording)
        {
            // The dictionary is reused, so it is cleared first to make each event carry exactly
            // one pair, with the value sent as a string.
            dic.Clear();
            dic.Add(type, value.ToString());

            TalkingDataGA.OnEvent("GameStatus", dic);
        }
    }

    public void TearAnalysis(string type, uint value)
    {
        if (isRecording)
        {
            tear_dic.Clear();
            tear_dic.Add(type, value.ToString());
            TalkingDataGA.OnEvent("撕名牌统计", tear_dic);
        }
    }

    private string valueToString(int value, int step)
    {
        // Integer division rounds down to a bucket: value 37, step 10 gives 30 and the result
        // "30-39". A step of 0 throws DivideByZeroException.
        int tmpStart = value / step * step;
        int tmpEnd = tmpStart + step - 1;
        return (tmpStart.ToString() + "-" + tmpEnd.ToString());
    }
}
