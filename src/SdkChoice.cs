/*
 * Runs in-game purchases across several payment channels using one set of order fields on the
 * shared instance. setPayInfoGetOrder copies a product's price and per-channel pay points from
 * RM_GlobalData.goodsPrices and asks the server for an order name. getOrderNameCallback stores
 * that name and the isSMS code, then picks a pay point and amount for RM_SdkInvoker.doTrade.
 * PayCallback runs checkProduct, which either grants goods locally and reports them through
 * sendSMS, or asks the server for the diamond balance, whose callback stores it and grants rewards
 * in CheckAll. Every step reads the same fields, so a new purchase started before the last one
 * finishes overwrites its data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChannelSDK;


public class SdkChoice : MonoBehaviour
{
    private const int MAX_NUMS = 5;
    public Paisheng360 paisheng360;
    /// <summary>
    /// Always overwritten in Awake by SwitchDetialSdkType from the package text; QIHOO is what text
    /// without kunlun produces.
    /// </summary>
    public DetialSdkType detailClientType = DetialSdkType.QIHOO;
    /// <summary>
    /// Static field initializers run before the static constructor body, which replaces this value
    /// with the component added to a new sdkManager GameObject; other code reaches the live
    /// MonoBehaviour through this field.
    /// </summary>
    public static SdkChoice instance = new SdkChoice();

    /// <summary>
    /// Awake sets this to KUNLUN; the SDK360 branches in checkProduct and setPayInfoGetOrder run
    /// only while it holds SDK360.
    /// </summary>
    public SdkType clientType;
    private string _productName;
    private string _orderName;
    /// <summary>
    /// Price copied from GoodsPriceRMB. A ushort multiplied by 100 is computed as int, so 648
    /// becomes 64800 without wrapping. doTrade receives either the raw value or that product,
    /// depending on the channel.
    /// </summary>
    private ushort _payCount;
    private string _talkingProductName;
    private string _productId;
    private string _LiantongPoint;
    private string _YidongJidiPoint;
    private string _YidongMMPoint;
    private string _IOSPoint;
    private string _LianxiangPoint;
    private string _Kupai;
    private string _Goodinput;
    /// <summary>
    /// Channel code returned with the order name. Values 1 to 4 choose a carrier pay point in
    /// getOrderNameCallback; any other value selects the Goodinput path and changes how CheckAll
    /// scales payCount.
    /// </summary>
    private byte _isSMS;
    private SMSType smsType;
    private byte tryTime;

    private Dictionary<string,RM_GlobalData.GoodsPrice> d = new Dictionary<string,RM_GlobalData.GoodsPrice>();

    /// <summary>
    /// Parents the sdkManager object under RM_Common's transform, so it is destroyed together with
    /// that object's hierarchy.
    /// </summary>
    static SdkChoice()
    {
        GameObject sdkManager = new GameObject("sdkManager");
        sdkManager.transform.parent = RM_Common.instance.transform;
        instance = sdkManager.AddComponent<SdkChoice>();
    }
	
    public string productName
    {
        get { return _productName; }
        set { _productName = value; }
    }
    public string orderName
    {
        get { return _orderName; }
        set { _orderName = value; }
    }

    public ushort payCount
    {
        get { return _payCount; }
        set { _payCount = value; }
    }

    public string talkingProductName
    {
        get { return _talkingProductName;}
        set { _talkingProductName = value;}
    }

    public string productId
    {
        get { return _productId; }
        set { _productId = value; }
    }

    public string liantongPoint
    {
        get { return _LiantongPoint;}
        set { _LiantongPoint = value;}
    }

    public string yidongJidiPoint
    {
        get { return _YidongJidiPoint; }
        set { _YidongJidiPoint = value; }
    }

    public string yidongMMPoint
    {
        get { return _YidongMMPoint; }
        set { _YidongMMPoint = value; }
    }

    public string iosPoint
    {
        get { return _IOSPoint;}
        set { _IOSPoint = value;}
    }

    public string lianxiang
    {
        get { return _LianxiangPoint; }
        set { _LianxiangPoint = value; }
    }

    public string Kupai
    {
        get { return _Kupai; }
        set { _Kupai = value; }
    }

    public string Goodinput
    {
        get { return _Goodinput; }
        set { _Goodinput = value; }
    }

    public byte isSMS
    {
        get { return _isSMS;}
        set { _isSMS = value;}
    }

    void Awake()
    {
        // clientType is set unconditionally, whatever the package text says; only detailClientType
        // is derived from it.
        clientType = SdkType.KUNLUN;
        SwitchDetialSdkType();
    }

    public void PayCallback()
    {
        // Uses the name stored by setPayInfoGetOrder, where giftPack_1_2 has already been renamed
        // to giftPack_1_1.
        checkProduct(_productName);
    }

    public void checkProduct(string pName)
    {
        // Unlisted names go straight to CheckDiamond. Listed names other than diamond packs grant
        // locally and call sendSMS only for an SDK360 client with payCount at most 30. Example: an
        // SDK360 weekCard at 30 adds 7 to weekCardResidue here; at 31 it goes through CheckDiamond
        // and CheckAll instead.
        switch (pName)
        {
            case "diamondPack_1":
            case "diamondPack_2":
            case "diamondPack_3":
            case "diamondPack_4":
            case "diamondPack_5":
            case "diamondPack_6":
                // Diamond packs have no payCount limit: for SDK360 they always use sendSMS, whose
                // callback writes the server's diamond total.
                if (clientType == SdkType.SDK360)
                {
                    sendSMS();
                }
                else
                {
                    CheckDiamond();
                }
                break;
            case "giftPack_1":   //兄弟礼包
            case "giftPack_2":   //兄弟礼包
            case "giftPack_3":   //兄弟礼包
            case "giftPack_1_1": //好友礼包
			case "giftPack_2_1": //好友礼包			
            case "giftPack_4":
            case "giftPack_5":
            case "giftPack_6":
            case "giftPack_7":
            case "giftPack_8":
            case "giftPack_9":
            case "giftPack_10":
            case "giftPack_11":
            case "giftPack_12":
            case "giftPack_13":
            case "giftPack_14":
            case "giftPack_14_1":
            case "giftPack_15":
            case "giftPack_16":
            case "giftPack_17":
            case "giftPack_17_1":
            case "giftPack_18":
            case "giftPack_19":
            case "giftPack_20":
                if (clientType == SdkType.SDK360 && payCount <= 30)
                {
                    // Every detail title must contain '#', because temp[1] is read without a
                    // length check. The product is compared with the second '#'-separated field,
                    // and all matching details are processed, whereas CheckAll stops at the first
                    // match.
                    foreach (RM_Activity.actDetail d in RM_GlobalData.brotherGift.details)
                    { 
                        string[] temp = d.title.Split(new char[]{'#'});
                        if(pName.Equals(temp[1]))
                        {
                            RM_GlobalData.brotherGift.progress += 2u ^ d.param2;
                        }
                    }
                    sendSMS();

                    RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.Gift)+RM_StringEnum.text(StringEnum.AlreadySent).Substring(0,1)+RM_Config.charStrings[68].characterString, 0);
                }
                else
                {
                    CheckDiamond();
                }
                break;
            case "item_201":
                if (clientType == SdkType.SDK360 && payCount <= 30)
                {
                    sendSMS();
                    
                    // Grants 4 of item 100. If the Resurrection panel is open, one is spent at
                    // once, leaving 3 net. The Resurgence panel is only notified.
                    RM_ItemProperty.addItem(100, 4);
                    RM_Common.TalkingDataGA.ItemPurchase(RM_ItemProperty.GetItemConfig(100).Name,4, 0);
                    if (GameObject.Find("Resurgence") != null)
                    {
                        Debug.Log("Resurgence");
                        GameObject.Find("Resurgence").SendMessage("buyResurrectionGiftCallBack");
                    }
                    else if (GameObject.Find("Resurrection") != null)
                    {
                        Debug.Log("Resurrection");
                        RM_Common.TalkingDataGA.ItemUse(RM_ItemProperty.GetItemConfig(100).Name, 1);
                        RM_Common.ItemProperty.addUsedItem(100);
                        RM_ItemProperty.GetItem(100).itemCount--;
                        GameObject.Find("Resurrection").SendMessage("reviveCallback");
                    }
                }
                else
                {
                    CheckDiamond();
                }
                break;
            case "revive":  // 付费复活
                if (clientType == SdkType.SDK360 && payCount <= 30)
                {
                    sendSMS();
                    ReviveCallback();
                }
                else
                {
                    CheckDiamond();
                }
                break;
            case "weekCard":
                if (clientType == SdkType.SDK360 && payCount <= 30)
                {
                    sendSMS();
                    // The panel is closed only if open; weekCardResidue grows by 7 either way.
                    if (GameObject.Find("BuyWeekCardPanel(Clone)"))
                    {
                        GameObject.Destroy(GameObject.Find("BuyWeekCardPanel(Clone)"));
                    }
                    RM_GlobalData.weekCardResidue += 7;

                }
                else
                {
                    CheckDiamond();
                }
                break;
            case "giftPack_one":
                if (clientType == SdkType.SDK360 && payCount <= 30)
                {
                    sendSMS();

                    // The reward message appears only when the OneYanGif popup was found and
                    // destroyed.
                    if (GameObject.Find("OneYanGif(Clone)")){
                        GameObject.Destroy(GameObject.Find("OneYanGif(Clone)"));
                        RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.Award) + RM_StringEnum.text(StringEnum.AlreadySent).Substring(0, 1) + RM_StringEnum.text(StringEnum.SendToMail), 0);
                    }
                }
                else
                {
                    CheckDiamond();
                }
                break;

            default:
                CheckDiamond();
                break;
        }
    }

    public void CheckDiamond()
    {
        // Needs orderName already set by getOrderNameCallback; the reply goes to
        // getDiamondNumCallback.
        RM_Request.getDiamondNum(_orderName, new RM_NetworkManager.ReceivePacket(getDiamondNumCallback));
    }

    public void ResurgenceCallback()
    {
        // In the Game scene only the Resurgence object is notified. Elsewhere the item 100 count
        // label at PrepareFight(Clone)/ItemList/child 0/child 0/Count is rewritten and the
        // Resurgence child is hidden, so that hierarchy path must stay stable.
        if (Application.loadedLevelName.Equals("Game"))
        {
            if (GameObject.Find("Resurgence") != null)
            {
                GameObject.Find("Resurgence").SendMessage("buyResurrectionGiftCallBack");
            }
            else
            {
                Debug.Log("Cannot find resurgence!");
            }
        }
        else
        {
            if (GameObject.Find("PrepareFight(Clone)") != null)
            {
                UILabel resCountLabel = GameObject.Find("PrepareFight(Clone)").transform.FindChild("ItemList").GetChild(0).GetChild(0).FindChild("Count").GetComponent<UILabel>();
                resCountLabel.text = RM_ItemProperty.GetItem(100).itemCount.ToString();
                GameObject.Find("PrepareFight(Clone)").transform.FindChild("Resurgence").gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("Cannot find PrepareFight(Clone)!");
            }
        }
    }

    public void ReviveCallback()
    {
        if (GameObject.Find("Resurrection") != null)
        {
            // Logs one purchased item 100 for analytics but adds nothing to the inventory before
            // the revive message.
            RM_Common.TalkingDataGA.ItemPurchase(RM_ItemProperty.GetItemConfig(100).Name, 1, 0);
            GameObject.Find("Resurrection").SendMessage("reviveCallback");
        }
        else
        {
            Debug.Log("Cannot find resurrection!");
        }
    }

    private void getDiamondNumCallback(int state, byte[] content)
    {
        // The waiting indicator is stopped for every state. Balance update, ChargeSuccess and
        // CheckAll rewards happen only when state is 0.
        Waiting.instance.StopWaiting(true);
        uint diamondNum = RM_Common.instance.GetComponent<RM_UserProperty>().diamond;
        if (state == 0)
        {
            RM_Common.TalkingDataGA.ChargeSuccess(_orderName);
            // The payload is loaded into an RM_ByteBuffer and read as one uint32 diamond total, so
            // the layout must match the server reply.
            RM_ByteBuffer bb = new RM_ByteBuffer(content.Length);
            bb.writeBytes(content, 0, uint.MaxValue);
            diamondNum = bb.readUInt32();
            RM_Common.instance.GetComponent<RM_UserProperty>().diamond = diamondNum;
            CheckAll();
            if (state == 0 || tryTime > 5)
            {
                tryTime = 0;
                RM_Common.instance.GetComponent<RM_UserProperty>().diamond = diamondNum;
            }
            else
            {
                tryTime++;
                Waiting.instance.StartWaiting();
                StartCoroutine(instance.WaitforCheckDiamond());
            }
        }
    }

    /// <summary>
    /// Grants product rewards once the server balance is confirmed, using _productName. It repeats
    /// checkProduct's local grants for item_201, revive and weekCard.
    /// </summary>
    private void CheckAll()
    {
        if (_productName == "item_201")
        {
            RM_ItemProperty.addItem(100, 4);
            RM_Common.TalkingDataGA.ItemPurchase(RM_ItemProperty.GetItemConfig(100).Name, 4, 0);
            if (GameObject.Find("Resurgence") != null)
            {
                Debug.Log("Resurgence");
                GameObject.Find("Resurgence").SendMessage("buyResurrectionGiftCallBack");
            }
            else if (GameObject.Find("Resurrection") != null)
            {
                Debug.Log("Resurrection");
                RM_Common.TalkingDataGA.ItemUse(RM_ItemProperty.GetItemConfig(100).Name, 1);
                RM_Common.ItemProperty.addUsedItem(100);
                RM_ItemProperty.GetItem(100).itemCount--;
                GameObject.Find("Resurrection").SendMessage("reviveCallback");
            }
        }
        else if (_productName == "revive")
        {
            ReviveCallback();
        }

        else if (_productName == "diamondPack_6")
        {
            // Here the OneYanGif popup is tied to diamondPack_6, whereas checkProduct ties it to
            // giftPack_one; giftPack_one instead reaches the activity search below.
            if (GameObject.Find("OneYanGif(Clone)"))
            {
                GameObject.Destroy(GameObject.Find("OneYanGif(Clone)"));
                RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.Award) + RM_StringEnum.text(StringEnum.AlreadySent).Substring(0, 1) + RM_StringEnum.text(StringEnum.SendToMail), 0);
            }
        }else if(_productName.Equals("weekCard"))
		{
            if (GameObject.Find("BuyWeekCardPanel(Clone)"))
            {
                GameObject.Destroy(GameObject.Find("BuyWeekCardPanel(Clone)"));
            }
			RM_GlobalData.weekCardResidue += 7;			
		}
        else if (_productName.Contains("investPlan"))
        {
            // Any name containing investPlan matches, such as investPlan_2, and only a success
            // message is shown.
            RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.PurchaseSuccessful), 0);
        }
        else{
            // Only the first detail whose second '#' field equals the product is rewarded, with
            // its awards joined into one message. A name with no match, such as diamondPack_1,
            // shows nothing.
            foreach (RM_Activity.actDetail d in RM_GlobalData.brotherGift.details)
            { 
                string[] temp = d.title.Split(new char[]{'#'});
                if(_productName.Equals(temp[1]))
                {
                    RM_GlobalData.brotherGift.progress += 2u ^ d.param2;
                    string awardInfo = RM_StringEnum.text(StringEnum.YouGot) + ":";
                    foreach (RM_Activity.actAward e in d.awards)
                    {
                        awardInfo += AccessoryMethod.GetSingleAward(e.awardType, e.amount, (short)e.param);
                    }

                    RM_MessageBoxManager.showTextMessageBox(awardInfo,0);
                    break;
                }
            }

        }

        //Add statisticsPayment.增加充值任务的统计
        //充值金额统计
        if (instance.clientType == SdkType.KUNLUN ||
            (instance.clientType != SdkType.KUNLUN &&
             ((isSMS != 1) && (isSMS != 2) && (isSMS != 3) && (isSMS != 4))))
        {
            // Divides by 100 in exactly the cases where getOrderNameCallback sent payCount*100 to
            // doTrade: KUNLUN, or isSMS outside 1 to 4. Carrier codes 1 to 4 use the raw value.
            // Integer division truncates, so 650 gives 6.
            RM_VIPAddition.refreshVIPLevelByRMB(_payCount / 100);
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.PaymentAmount, _payCount / 100u);
        }
        else
        {
            RM_VIPAddition.refreshVIPLevelByRMB(_payCount);
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.PaymentAmount, _payCount);
        }
    }

    IEnumerator WaitforCheckDiamond()
    {
        // Retry helper: after one second it clears the waiting indicator and requests the balance
        // again.
        yield return new WaitForSeconds(1f);
        Waiting.instance.StopWaiting(true);
        CheckDiamond();
    }

    private void sendSMS()
    {
        // Offline, no request is sent, so sendSMSCallback never runs and the balance, VIP level
        // and payment statistics stay untouched for that purchase.
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            return;
        }
        RM_Request.setSMS(_orderName, new RM_NetworkManager.ReceivePacket(sendSMSCallback));
    }

    private void sendSMSCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        // If CheckState rejects the reply, nothing after the indicator stop runs.
        if (!RM_NetworkManager.CheckState(state, content)) return;

        RM_ByteBuffer bb = new RM_ByteBuffer(content.Length);
        bb.writeBytes(content, 0, uint.MaxValue);

        // The reply is a one-byte result followed by a uint32 diamond total, read in that order;
        // the result is only printed.
        byte result = bb.readUInt8();

        uint diamonds = bb.readUInt32();
        // The server total replaces the local count rather than being added to it.
        RM_Common.instance.GetComponent<RM_UserProperty>().diamond = diamonds;

        print(result + "  " + diamonds);
        // Unlike CheckAll, this path feeds payCount unscaled to both VIP level and payment
        // statistics.
        RM_VIPAddition.refreshVIPLevelByRMB(_payCount);

        //Add statisticsPayment.增加充值任务的统计
        //充值金额统计
        TaskTool.checkMainAchivement(TaskTool.mainTaskType.PaymentAmount, _payCount);
        RM_Common.TalkingDataGA.ChargeSuccess(_orderName);
    }

    public void getOrderNameCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content)) return;

        RM_ByteBuffer bb = new RM_ByteBuffer(content.Length);
        bb.writeBytes(content, 0, uint.MaxValue);
        // Read order must match the reply: order name string, then one-byte channel code, both
        // stored on instance for later callbacks.
        string orderName = bb.readString();
        byte isSms = bb.readUInt8();

        instance.orderName = orderName;
        instance.isSMS = isSms;
        // Passes payCount and payCount*10, computed as int.
        RM_Common.TalkingDataGA.ChargeRequest(_orderName, _talkingProductName, _payCount, "CNY", _payCount * 10, "360");
        if (instance.clientType == SdkType.KUNLUN)
        {
            debuglogandroid.Log("KUNLUN:" + orderName);
            // For KUNLUN, simOperator "100" uses the lianxiang point and "101" the Kupai point.
            // Anything else uses the price entry's GoodsInfo, or the product name if the lookup
            // yields null. Every KUNLUN trade passes payCount*100, so 6 becomes 600.
            switch (RM_GlobalData.simOperator)
            {
                case "100":
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().doTrade(lianxiang, orderName, instance.payCount * 100, 0);
                    break;
                case "101":
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().doTrade(Kupai, orderName, instance.payCount * 100, 0);
                    break;
                default:
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().doTrade(_getPriceByName(instance.productName) == null ? instance.productName : _getPriceByName(instance.productName).GoodsInfo, orderName, instance.payCount * 100, 0);
                    break;

            }
        }
        else
        {
            debuglogandroid.Log("switch" + isSms);
            // Codes 1, 2 and 4 send the yidongJidi, liantong and yidongMM points; code 3 sends the
            // product name. All four pass payCount unscaled. Any other code first registers
            // Goodinput as a product, then trades it with payCount*100.
            switch (isSms)
            {
                case 1:
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().doTrade(yidongJidiPoint, orderName, instance.payCount, 1);
                    debuglogandroid.Log("移动基地" + orderName + "  " + yidongJidiPoint);
                    break;
                case 2:
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().doTrade(liantongPoint, orderName, instance.payCount, 1);
                    debuglogandroid.Log("联通" + orderName + "  " + liantongPoint);
                    break;
                case 3:
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().doTrade(instance.productName, orderName, instance.payCount, 1);
                    debuglogandroid.Log("电信" + orderName + "  " + instance.productName + "  " + instance.payCount);
                    break;
                case 4:
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().doTrade(yidongMMPoint, orderName, instance.payCount, 2);
                    debuglogandroid.Log("移动MM" + orderName + "  " + yidongMMPoint);
                    break;
                default:
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().registerProduct(instance.Goodinput, instance.Goodinput, instance.payCount * 100, 1);
                    RM_Common.instance.GetComponent<RM_SdkInvoker>().doTrade(instance.Goodinput, orderName, instance.payCount * 100, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// 来自游戏中所设置的价格表
    /// </summary>
    public void setPayInfoGetOrder(string productName)
    {
        // A missing name shows an error box and yields an empty GoodsPrice, whose fields are then
        // read below.
        RM_GlobalData.GoodsPrice gp = _getPriceByName(productName);

        // giftPack_1_2 is stored as giftPack_1_1 here and in _productId, so checkProduct and the
        // order request treat both as one product.
        _productName = gp.GoodsName.Equals("giftPack_1_2") ? "giftPack_1_1" : gp.GoodsName;
        _payCount = gp.GoodsPriceRMB;
        _talkingProductName = gp.GoodsInfo;
        _productId = gp.GoodsName.Equals("giftPack_1_2") ? "giftPack_1_1" : gp.GoodsName;
        liantongPoint = gp.ProductPayPoint["liantong"];
        yidongJidiPoint = gp.ProductPayPoint["ydjd"];
        // Keeps only the last three characters, so "ABC123" becomes "123". The value needs at
        // least three characters or Substring throws.
        yidongJidiPoint = yidongJidiPoint.Substring(yidongJidiPoint.Length - 3, 3);
        yidongMMPoint = gp.ProductPayPoint["mm"];
        iosPoint = gp.ProductPayPoint["ios"];
        lianxiang = gp.ProductPayPoint["lenovo"];
        Kupai = gp.ProductPayPoint["kupai"];
        Goodinput = gp.ProductPayPoint["goodinputid"];


        // SDK360 needs an IMEI before ordering. While it is empty, doGetOther is invoked and
        // relayGetOrder waits before requesting the order name.
        if ((instance.clientType == SdkType.SDK360) && (RM_GlobalData.IMEI == string.Empty))
        {
            RM_Common.instance.gameObject.GetComponent<RM_SdkInvoker>().doGetOther();
            StartCoroutine(relayGetOrder());
        }
        else
        {
            RM_Request.getOrderName(_productId, new RM_NetworkManager.ReceivePacket(instance.getOrderNameCallback));
        }
    }

    private IEnumerator relayGetOrder()
    {
        // Polls every 0.1 seconds with no time limit; the order request goes out only once IMEI is
        // non-empty.
        while (RM_GlobalData.IMEI == string.Empty)
        {
            yield return new WaitForSeconds(0.1f);
        }
        RM_Request.getOrderName(_productId, new RM_NetworkManager.ReceivePacket(instance.getOrderNameCallback));
    }

    private RM_GlobalData.GoodsPrice _getPriceByName(string productName)
    {
        // Linear, case-sensitive search by GoodsName that returns the first match.
        foreach (RM_GlobalData.GoodsPrice rg in RM_GlobalData.goodsPrices)
        {
            if (rg.GoodsName == productName)
            {
                return rg;
            }
        }
        RM_MessageBoxManager.showTextMessageBox("Loss productName in store", 0);
        return new RM_GlobalData.GoodsPrice();
    }

    private void SwitchDetialSdkType()
    {
        // The default text contains no kunlun, so if PackageData is missing, Application.Quit is
        // requested and detailClientType still resolves to QIHOO.
        string infos = "com.telnevia.runningman";

        TextAsset txtLoaded = (TextAsset)Resources.Load("PackageData");
        if(txtLoaded != null)
        {
            infos = txtLoaded.text;
        }
        else
        {
            Application.Quit();
        }

        if (infos.Contains("kunlun"))
        {
            // Checks run in order and the first match wins: text containing both m4399 and mi
            // gives M4399, and kunlun text matching none gives KUNLUN.
            if (infos.Contains("m4399"))
                detailClientType = DetialSdkType.M4399;
            else if (infos.Contains("mi"))
                detailClientType = DetialSdkType.MI;
            else if (infos.Contains("nearme"))
                detailClientType = DetialSdkType.OPPO;
            else if (infos.Contains("pps"))
                detailClientType = DetialSdkType.PPS;
            else if (infos.Contains("pptv"))
                detailClientType = DetialSdkType.PPTV;
            else if (infos.Contains("uc"))
                detailClientType = DetialSdkType.UC;
            else if (infos.Contains("vivo"))
                detailClientType = DetialSdkType.VIVO;
            else if (infos.Contains("anzhi"))
                detailClientType = DetialSdkType.ANZHI;
            else if (infos.Contains("baidu"))
                detailClientType = DetialSdkType.BAIDU;
            else if (infos.Contains("downjoy"))
                detailClientType = DetialSdkType.DOWNJOY;
            else if (infos.Contains("huawei"))
                detailClientType = DetialSdkType.HUAWEI;
            else if (infos.Contains("am"))
                detailClientType = DetialSdkType.AM;
            else if (infos.Contains("coolpad"))
                detailClientType = DetialSdkType.COOLPAD;
            else if (infos.Contains("lenovo"))
                detailClientType = DetialSdkType.LENOVO;
            else if (infos.Contains("mzw"))
                detailClientType = DetialSdkType.MZW;
            else if (infos.Contains("wdj"))
                detailClientType = DetialSdkType.WDJ;
            else if (infos.Contains("ewan"))
                detailClientType = DetialSdkType.EWAN;
            else if (infos.Contains("youku"))
                detailClientType = DetialSdkType.YOUKU;
            else
                detailClientType = DetialSdkType.KUNLUN;

        }
        else
        {
            detailClientType = DetialSdkType.QIHOO;
        }
        SdkChoice.infos = infos;
    }

    /// <summary>
    /// Empty until SwitchDetialSdkType has stored the package text.
    /// </summary>
    public static string infos = string.Empty;
}
