/*
 * Tracks one level-quest goal during a run and ends the run when the goal is met. CheakGQstate
 * maps the global map and level ids to a mapLevels entry, and ConfigParamID subscribes
 * DistanceCheak to the runner events that match that entry's quest type. On each event
 * DistanceCheak copies the matching runner counter into RM_GlobalData.Distance, caps it at the
 * target, and refreshes the tip label. Once the target is reached it calls EndCalculate, which
 * onlyOnce lets run a single time. EndCalculate builds the end screen and either reports a failure
 * or starts the relay coroutine, which reports success, advances the level, grants the reward and
 * unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class GQcontroller : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever controller woke last.
    /// </summary>
    public static GQcontroller instance;

    public GameObject GQtips;
    public GameObject preAdvancePanel;
    RM_Runner_Property runner;
    RM_GameManager gameManager;
    /// <summary>
    /// Map and level copied from RM_GlobalData in CheakGQstate; relay packs them into the result
    /// packet.
    /// </summary>
    int MapID;
    int LevelID;
    /// <summary>
    /// Id of the mapLevels entry for the current map and level; stays 0 until CheakGQstate finds a
    /// match.
    /// </summary>
    int paramId;
    /// <summary>
    /// Quest type of that entry; it picks which runner events are subscribed and which counter
    /// DistanceCheak reads.
    /// </summary>
    int questpye;
    Transform UIroot;
    /// <summary>
    /// Goal value taken from the entry's param1 and compared against RM_GlobalData.Distance.
    /// </summary>
    double Rdistance;
    int RewardId;

    GameObject quitBtn;
    GameObject againBtn;
    [HideInInspector]
    public string Describe;
    GameObject mrunner;
    public GameObject flag;
    public GameObject Endscreen;
    GameObject endscreen;

    void Awake()
    {
        instance = this;
        // Needs a GameObject tagged UIroot in the scene, or the .transform access throws.
        UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;
    }
    /// <summary>
    /// 看看此任务是否开启
    /// </summary>
    public void CheakGQstate(RM_Runner_Property Script)
    {
        if (RM_GlobalData.isGQmodel)
        {
            GQtips.SetActive(true);

        }
        else
        {
            GQtips.SetActive(false);
        }
        gameManager = RM_GameManager.instance;
        runner = Script;
        MapID = RM_GlobalData.MapId;
        LevelID = RM_GlobalData.LevelId;
        // With no break, the last entry matching both map and level wins; with no match paramId
        // keeps its earlier value.
        for (int i = 0; i < RM_Config.mapLevels.Length; i++)
        {
            if (RM_Config.mapLevels[i].mapId == MapID && RM_Config.mapLevels[i].levelId == LevelID)
            {
                paramId = RM_Config.mapLevels[i].id;
            }
        }
        RM_GlobalData.maplevelID = paramId;
        ConfigParamID(paramId, Script);
    }
    /// <summary>
    /// 通过 mapLevel id 来获得配置参数
    /// </summary>
    /// <param name="myid"></param>
    void ConfigParamID(int myid, RM_Runner_Property Script)
    {
        // This fresh instance is what Describe is built from if no entry has the id, and questpye
        // then keeps its previous value.
        RM_Config.mapLevle mapLevels = new RM_Config.mapLevle();
        foreach (RM_Config.mapLevle mys in RM_Config.mapLevels)
        {
            if (mys.id == myid)
            {
                questpye = mys.questType;
                mapLevels = mys;
                break;
            }
        }
        // Each call adds another subscription, so calling CheakGQstate twice in one run would make
        // DistanceCheak run twice per event.
        if (questpye == 4)
        {
            Script.mDistance += DistanceCheak;
        }
        else if (questpye == 5)
        {
            Script.mDistancescore += DistanceCheak;
        }
        else if (questpye == 6)
        {
            Script.mCoin += DistanceCheak;
        }
        else if (questpye == 7)
        {
            Script.mJumptimes += DistanceCheak;
        }
        else if (questpye == 8)
        {
            Script.mFevertimes += DistanceCheak;
        }
        else if (questpye == 9)
        {
            // Item quests listen to all seven item events, and DistanceCheak sums the seven
            // counters whichever of them fires.
            Script.mItembig += DistanceCheak;
            Script.mItemcloud += DistanceCheak;
            Script.mItemgoldCvt += DistanceCheak;
            Script.mItemlife += DistanceCheak;
            Script.mItemmagnet += DistanceCheak;
            Script.mItemrush += DistanceCheak;
            Script.mItemsheild += DistanceCheak;
        }
        else if (questpye == 22)
        {
            Script.mBigNPC += DistanceCheak;
            Script.mSmallNPC += DistanceCheak;
        }


        // The casts keep only the low bits: param2 above 255 wraps in the byte conversion.
        Describe = AccessoryMethod.conditionInfo(mapLevels.questType, mapLevels.isAccumulate, (uint)mapLevels.param1, (byte)mapLevels.param2);

        for (int i = 0; i < RM_Config.mapLevels.Length; i++)
            if (RM_Config.mapLevels[i].id == paramId)
            {
                Rdistance = RM_Config.mapLevels[i].param1;
                RewardId = RM_Config.mapLevels[i].rewardId;

            }

        // Shows the goal under the description, for example "0/500" at the start when param1 is
        // 500.
        GQtips.transform.GetChild(0).GetComponent<UILabel>().text = Describe + "\n" + (int)RM_GlobalData.Distance + "/" + (int)Rdistance;
    }

    void DistanceCheak()
    {
        switch (questpye)
        {
            case 4:
                // Distance quests compare the runner distance after scaling it by this fixed
                // factor.
                RM_GlobalData.Distance = runner.distance * 3.1415926f;
                break;
            case 5:
                RM_GlobalData.Distance = runner.distanceScore;
                break;
            case 6:
                RM_GlobalData.Distance = runner.coin;
                break;
            case 7:
                RM_GlobalData.Distance = runner.jumpTimes;
                break;
            case 8:
                RM_GlobalData.Distance = runner.feverTimes;
                break;
            case 9:
                RM_GlobalData.Distance = runner.itemBig + runner.itemCloud + runner.itemGoldCvt + runner.itemLife + runner.itemMagnet + runner.itemRush + runner.itemShield;
                break;
            case 22:
                RM_GlobalData.Distance = runner.npcBig + runner.npcSmall;
                break;

        }
        for (int i = 0; i < RM_Config.mapLevels.Length; i++)
            if (RM_Config.mapLevels[i].id == paramId)
            {
                Rdistance = RM_Config.mapLevels[i].param1;

            }
        // Caps the shown value with an int comparison: 512.7 against a goal of 500 becomes 500, so
        // the label reads 500/500.
        if ((int)RM_GlobalData.Distance > (int)Rdistance)
        {
            RM_GlobalData.Distance = Rdistance;
        }
        GQtips.transform.GetChild(0).GetComponent<UILabel>().text = Describe + "\n" + (int)RM_GlobalData.Distance + "/" + (int)Rdistance;
        // This check uses the uncapped double, so 500.4 against 500 also ends the run; later
        // events reach EndCalculate but return at once.
        if (RM_GlobalData.Distance >= Rdistance)
        {
            mrunner = GameObject.Find("Runner");

            EndCalculate();

        }

    }

    bool onlyOnce = false;

    byte ChungeCost;
    public void EndCalculate()
    {
        // Makes the end sequence run once per controller, even though DistanceCheak and other
        // callers may reach it again.
        if (onlyOnce) return;
        onlyOnce = true;
        endscreen = Instantiate(Endscreen) as GameObject;
        endscreen.transform.parent = UIroot;
        endscreen.transform.localPosition = new Vector3(130, 0, 0);
        endscreen.transform.localScale = Vector3.one;
        // Stays hidden until the failure branch or the success packet callback turns it on.
        endscreen.SetActive(false);
        quitBtn = endscreen.transform.FindChild("QuitButton").gameObject;
        againBtn = endscreen.transform.FindChild("AgainButton").gameObject;
        // All three buttons share one handler, and BackmainScene tells them apart by GameObject
        // name.
        UIEventListener.Get(quitBtn).onClick = BackmainScene;
        UIEventListener.Get(againBtn).onClick = BackmainScene;
        UIEventListener.Get(endscreen.transform.FindChild("RetryBtn").gameObject).onClick = BackmainScene;
        if ((int)RM_GlobalData.Distance > (int)Rdistance)
        {
            RM_GlobalData.Distance = Rdistance;
        }
        endscreen.transform.FindChild("Taskdescribe").GetComponent<UILabel>().text = Describe + (int)RM_GlobalData.Distance + "/" + (int)Rdistance;
        //检查并加载 B换
        List<RM_ItemProperty.Item> temp = RM_Common.ItemProperty.usedItemToList();
        foreach (RM_ItemProperty.Item item in temp)
        {
            if (item.itemId == 100)
            {
                if (RM_Common.NetworkManager.OFFLINMODE)
                {
                    RM_DataManager.userData.ChunGeBiCost += (uint)item.itemCount;
                    RM_DataManager.Serialize(RM_DataManager.userData);
                }
                else
                {

                    ChungeCost = (byte)item.itemCount;
                }

                break;
            }
        }

        // Creates the failure counter at 0 so the increment below starts from a known value.
        if (!PlayerPrefs.HasKey("OffModeFail")) PlayerPrefs.SetInt("OffModeFail", 0);

        // Failure path: shows the failed state with Retry instead of Again, resets Distance and
        // shows the screen at once.
        if (RM_GlobalData.GQtaskFailed)
        {
            endscreen.transform.FindChild("Succeed").gameObject.SetActive(false);
            endscreen.transform.FindChild("Faild").gameObject.SetActive(true);
            againBtn.SetActive(false);
            endscreen.transform.FindChild("RetryBtn").gameObject.SetActive(true);
            RM_GlobalData.Distance = 0;
            endscreen.SetActive(true);

            // Counts failures: a stored 3 becomes 4, which is over 3, so preAdvancePanel opens and
            // the counter goes back to 0.
            PlayerPrefs.SetInt("OffModeFail", PlayerPrefs.GetInt("OffModeFail") + 1);
            if (PlayerPrefs.GetInt("OffModeFail") > 3)
            {
                GameObject GO = Instantiate(preAdvancePanel) as GameObject;
                GO.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
                GO.transform.localPosition = Vector3.zero;
                GO.transform.localScale = Vector3.one;
                GO.GetComponent<UIPanel>().sortingOrder = 100;
                GO.GetComponent<UIPanel>().depth = 300;
                PlayerPrefs.SetInt("OffModeFail", 0);
            }
            // Two-byte failure report: 0 then 0 offline, or 0 then ChungeCost online; the response
            // is ignored.
            RM_ByteBuffer bt = new RM_ByteBuffer(256);
            if (RM_Common.NetworkManager.OFFLINMODE)
            {
                bt.writeUInt8(0); bt.writeUInt8(0);
            }
            else
            {
                bt.writeUInt8(0); bt.writeUInt8(ChungeCost);
            }

            RM_Common.NetworkManager.SendPacket(66, bt.data, delegate(int state, byte[] content)
            {
            });

        }
        else
        {

            PlayerPrefs.SetInt("OffModeFail__" + RM_Common.NetworkManager.guid.ToString(), 0);

            //防止用户边界时间挂断后台
            StartCoroutine(relay());
        }

    }


    IEnumerator relay()
    {
        //挂接关闭动画
        RM_Runner runner = RM_GameManager.instance.runner;
        // Runs before the one-second waits that stage the flag and then pause the game behind a
        // waiting indicator.
        runner.GetItemRushReset(2, 10, false, false);
        GameObject.FindGameObjectWithTag("UIroot").transform.FindChild("Pause Button").gameObject.SetActive(false);

        yield return new WaitForSeconds(1);
        CreateFlag();
        yield return new WaitForSeconds(1);


        gameManager.State = RM_GameManager.STATE.Paused;
        Waiting._startWaiting(true);

        // These UI changes happen while the end screen is still inactive; the packet callback
        // shows it.
        endscreen.transform.FindChild("Succeed").gameObject.SetActive(true);
        againBtn.SetActive(true);
        endscreen.transform.FindChild("RetryBtn").gameObject.SetActive(false);
        endscreen.transform.FindChild("Reward").gameObject.SetActive(true);


        RM_ByteBuffer packet = new RM_ByteBuffer(256);
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            // Offline sends map and level as two bytes. Online sends one combined byte, (MapID -
            // 1) * 10 + LevelID, so map 2 level 3 gives 13, then ChungeCost.
            packet.writeUInt8((byte)MapID);
            packet.writeUInt8((byte)LevelID);
        }
        else
        {
            packet.writeUInt8((byte)((MapID - 1) * 10 + LevelID));
            packet.writeUInt8(ChungeCost);
        }

        RM_Common.NetworkManager.SendPacket(66, packet.data, delegate(int state, byte[] content)
        {

            // Advances the stage in the callback: level 10 rolls over to level 1 of the next map,
            // so map 1 level 10 becomes map 2 level 1.
            Waiting._StopWaiting(true);
            if (RM_GlobalData.LevelId < 10)
            {
                RM_GlobalData.LevelId++;
            }
            else
            {
                RM_GlobalData.MapId++;
                RM_GlobalData.LevelId = 1;
            }
            if (!RM_GlobalData.GQtaskFailed)
                getReward((short)RewardId, endscreen.transform.FindChild("Reward"));

            RM_GlobalData.Distance = 0;
            endscreen.SetActive(true);
        });


        // Runs right after SendPacket without waiting for the response. Removal only works if
        // RM_Runner_Property.instance is the same object CheakGQstate subscribed to.
        switch (questpye)
        {
            case 4:
                RM_Runner_Property.instance.mDistance -= DistanceCheak;
                break;
            case 5:
                RM_Runner_Property.instance.mDistancescore -= DistanceCheak;
                break;
            case 6:
                RM_Runner_Property.instance.mCoin -= DistanceCheak;
                break;
            case 7:
                RM_Runner_Property.instance.mJumptimes -= DistanceCheak;
                break;
            case 8:
                RM_Runner_Property.instance.mFevertimes -= DistanceCheak;
                break;
            case 9:
                RM_Runner_Property.instance.mItembig -= DistanceCheak;
                RM_Runner_Property.instance.mItemcloud -= DistanceCheak;
                RM_Runner_Property.instance.mItemgoldCvt -= DistanceCheak;
                RM_Runner_Property.instance.mItemlife -= DistanceCheak;
                RM_Runner_Property.instance.mItemmagnet -= DistanceCheak;
                RM_Runner_Property.instance.mItemrush -= DistanceCheak;
                RM_Runner_Property.instance.mItemsheild -= DistanceCheak;
                break;
            case 22:
                RM_Runner_Property.instance.mBigNPC -= DistanceCheak;
                RM_Runner_Property.instance.mSmallNPC -= DistanceCheak;
                break;

        }
    }
    // 创建国旗
    void CreateFlag()
    {
        // Places the Balloon child of gameManager.other 9 units ahead of the runner at height 4;
        // mrunner is set in DistanceCheak just before it calls EndCalculate.
        GameObject balloon = gameManager.other.transform.FindChild("Balloon").gameObject;

        balloon.transform.position = new Vector3(mrunner.transform.position.x + 9, 4, 0);
        balloon.SetActive(true);
    }

    void BackmainScene(GameObject go)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        // The failure flag is cleared before either branch, so the next run starts as not failed.
        RM_GlobalData.GQtaskFailed = false;
        // Again and Retry restart quest mode in place; any other button, the quit button here,
        // loads MainScene with jumpPanel set to 4.
        if (go.name == "AgainButton" || go.name.Equals("RetryBtn"))
        {
            RM_GlobalData.isGQmodel = true;
            RM_GameRequest.Start();

        }
        else
        {
            RM_GlobalData.jumpPanel = 4;

            Application.LoadLevel("MainScene");
        }
    }
    /// <summary>
    /// 领取根据id来
    /// </summary>
    /// <param name="id"></param>
    void getReward(short id, Transform rewardlabal)
    {
        // Counts the non-empty reward slots so the Sprite child can be placed for one or two
        // rewards or for three.
        int count = 0;
        foreach (RM_Config.Award temp in RM_Config.awards)
        {
            if (temp.id == id)
            {
                for (int i = 1; i < 4; i++)
                {
                    // Reads rewardTypeN, rewardAmountN and rewardParamN by reflection, so Award
                    // needs public fields with exactly these names typed byte, uint and short, or
                    // the unboxing casts throw.
                    byte type = (byte)temp.GetType().GetField("rewardType" + i).GetValue(temp);
                    uint tparam = (uint)temp.GetType().GetField("rewardAmount" + i).GetValue(temp);
                    short iparam = (short)temp.GetType().GetField("rewardParam" + i).GetValue(temp);
                    // Type 0 marks an empty slot: it is not counted and its UI child i keeps the
                    // prefab's state.
                    if (type != 0)
                    {
                        count++;
                        switch (type)
                        {

                            case 1:
                                // Adds to the live property, and offline also to the saved
                                // userData, which is written once after the loop.
                                RM_Common.UserProperty.coin += tparam;
                                if (RM_Common.NetworkManager.OFFLINMODE)
                                {
                                    RM_DataManager.userData.Coin += tparam;

                                }
                                rewardlabal.FindChild(i.ToString()).GetComponent<UISprite>().spriteName = "coin";

                                rewardlabal.FindChild(i.ToString()).GetChild(0).GetComponent<UILabel>().text = "x" + tparam;
                                rewardlabal.FindChild(i.ToString()).gameObject.SetActive(true);

                                break;
                            case 2:
                                RM_Common.UserProperty.diamond += tparam;
                                if (RM_Common.NetworkManager.OFFLINMODE)
                                {
                                    RM_DataManager.userData.Diamond += tparam;

                                }

                                rewardlabal.FindChild(i.ToString()).GetComponent<UISprite>().spriteName = "diamond";

                                rewardlabal.FindChild(i.ToString()).GetChild(0).GetComponent<UILabel>().text = "x" + tparam;
                                rewardlabal.FindChild(i.ToString()).gameObject.SetActive(true);

                                break;
                            case 7:

                                RM_ItemProperty.addItem((byte)iparam, (int)tparam);
                                if (RM_Common.NetworkManager.OFFLINMODE)
                                {
                                    RM_DataManager.GetItem((byte)iparam).amount += tparam;
                                }

                                // Item 100 uses the Resurgence sprite and other items use Item
                                // plus their id; ids above 160 also get a sprite height of 26.
                                rewardlabal.FindChild(i.ToString()).GetComponent<UISprite>().spriteName = iparam == 100 ? "Resurgence" : "Item" + iparam;
                                if (iparam > 160)
                                {
                                    UISprite mysprite = rewardlabal.FindChild(i.ToString()).GetComponent<UISprite>();
                                    mysprite.height = 26;
                                }
                                rewardlabal.FindChild(i.ToString()).GetChild(0).GetComponent<UILabel>().text = "x" + tparam;
                                rewardlabal.FindChild(i.ToString()).gameObject.SetActive(true);
                                break;

                        }

                    }
                }
                rewardlabal.FindChild("Sprite").gameObject.SetActive(true);
                // Three rewards move the Sprite child to x -150; one or two put it at -70.
                rewardlabal.FindChild("Sprite").localPosition = count > 2 ? new Vector3(-150, 0, 0) : new Vector3(-70, 0, 0);
                if (RM_Common.NetworkManager.OFFLINMODE)
                {
                    RM_DataManager.Serialize(RM_DataManager.userData);
                }
                break;
            }
        }
    }
}
