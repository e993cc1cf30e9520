/*
 * Builds and runs an in-game campaign panel. On Start it waits briefly and requests the campaign
 * list with packet 47. It parses the reply into campaign, actDetail and actAward objects, drops
 * some campaigns, and creates one name button and a set of info panels for each campaign that
 * remains. mCampaigns, activityNames and activityInfos are parallel arrays with the same indexes,
 * and a name button's sibling index under nameContainer serves as that index. Selecting a name
 * shows that campaign's panels and centres one of them through coc, and claim buttons send packet
 * 50 and then credit the awards locally. A second tab shows a web page in a UniWebView, and
 * closing the panel pushes red-dot state and the unfinished type 3 and 6 campaigns to global data
 * before destroying the object.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour that holds the whole panel's state. Inspector fields supply prefabs, containers,
/// arrow buttons and the NGUI atlases used for award icons, while the private fields track
/// selection, pending claims and award slot layout.
/// </summary>
public class RM_Activity : MonoBehaviour
{
    /// <summary>
    /// Centres one info panel at a time; the arrow handlers read its centeredObject to find the
    /// current panel's sibling index.
    /// </summary>
    public RM_Activity_CenterOnchild coc;
    /// <summary>
    /// Daily task view, hidden whenever a campaign is selected and shown by selectTask.
    /// </summary>
    public TaskDialogController task;
    /// <summary>
    /// Campaigns kept after filtering in InitActivities; index i here matches activityNames[i] and
    /// activityInfos[i].
    /// </summary>
    private campaign[] mCampaigns;
    /// <summary>
    /// Name buttons, one per kept campaign, created in the same order as their children under
    /// nameContainer, so a button's sibling index doubles as its campaign index.
    /// </summary>
    public	GameObject[]	activityNames;
    /// <summary>
    /// Info panels per campaign, built by the initInfo methods; a slot stays null for a campaign
    /// type that initInfon does not handle.
    /// </summary>
    public	mActInfos[] activityInfos;
    /// <summary>
    /// Prefab cloned for each name button; the code expects a Label child and a NEW child that acts
    /// as the red dot.
    /// </summary>
    public GameObject activityName;
    /// <summary>
    /// Prefab cloned for each info panel; the code expects RM_Activity_Info on it and children
    /// Name, Date, Btn and the Type1, Type2 and Type3 layouts.
    /// </summary>
    public GameObject activityInfo;
    /// <summary>
    /// Overlay prefab placed on equipment and pet icons; its children are named by quality value
    /// and the matching one is switched on.
    /// </summary>
    public GameObject preStars;
    public	Transform	nameContainer;
    public	Transform	infoContainer;
    public	GameObject	ActivityBtn;
	public	GameObject	NoticeBtn;
	public GameObject ActPanel;
	public GameObject NoticePanel;
	public	GameObject	preNameBtn;
	public	GameObject	nextNameBtn;
	public	GameObject	preInfoBtn;
	public	GameObject	nextInfoBtn;
	public	GameObject	closeBtn;
	/// <summary>
	/// Object shaken sideways by relayAnimation and reset by hideAnimation.
	/// </summary>
	public	GameObject	animation;
    /// <summary>
    /// Atlas for the currency, energy, experience, popularity and gift box icons; Equipments
    /// supplies item and equipment sprites and pet supplies pet sprites.
    /// </summary>
    public UIAtlas allMeterial;
    public UIAtlas Equipments;
    public UIAtlas pet;

    List<uint[]> mRewards = new List<uint[]>();
    /// <summary>
    /// Name button currently highlighted. resetSelect moves it 30 units right, and preName and
    /// nextName step from its sibling index.
    /// </summary>
    GameObject		lastSelect;
    /// <summary>
    /// True only until InitActivities finishes, so the automatic first selection plays no click
    /// sound.
    /// </summary>
    bool firstIn = true;
	/// <summary>
	/// Campaign index of the claim in flight, set by rewardBtn and read by getReward.
	/// </summary>
	int currentNum;
    /// <summary>
    /// Number of panels in the campaign now shown; checkInfoBtn compares a panel's 1-based step
    /// against it.
    /// </summary>
    int activeCount;
    /// <summary>
    /// Count of claimable rewards: raised for each claim button enabled during setup and lowered
    /// when a campaign's NEW marker is cleared.
    /// </summary>
    byte redPoints;
    /// <summary>
    /// Claim button of the request in flight; getReward switches it to the claimed state.
    /// </summary>
    GameObject awardBtn;
    /// <summary>
    /// Zero-based panel index requested by gotoTargetGift for the next selectActivity. 0 means use
    /// the campaign's own step, and selectActivity resets it to 0 after use.
    /// </summary>
    int step;
    /// <summary>
    /// Gift button last pressed, which buyGiftDelegate later marks as bought.
    /// </summary>
    GameObject lastGiftBtn;
    /// <summary>
    /// Type stored on the pressed claim button; getReward lists awards and advances the step only
    /// when it is 3, 5 or 10.
    /// </summary>
    byte awardType;
    /// <summary>
    /// Set by showAwards after it draws a gift box icon. While it is set, awards with a nonzero
    /// parent count as box contents and take no slot.
    /// </summary>
    bool inBox = false;
    /// <summary>
    /// Slot offset for showAwards. Each skipped award lowers it by one so the next shown award
    /// fills the freed slot, and it is reset to 0 before each panel's awards.
    /// </summary>
    int fixNum = 0;
    GameObject stars;
    /// <summary>
    /// Web view for the notice tab; it is null until showNotice creates it and null again after the
    /// view asks to close.
    /// </summary>
    UniWebView _webView;
    string _errorMessage;
    UISprite uisp;
    
    #region tips
    /// <summary>
    /// Only the close button is wired here; every other handler is attached in InitActivities once
    /// the list has arrived. The list request is deferred 0.2 seconds through the wait coroutine.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(closeBtn).onClick = close;
        StartCoroutine("wait");
    }

    System.Collections.IEnumerator wait()
    {
        yield return new WaitForSeconds(0.2f);
        getCampaigns();
    }

    //获取活动列表
    void getCampaigns()
    {
        // The waiting indicator stays up until InitActivities stops it. Nothing is written into
        // the 256-byte buffer before packet 47 is sent.
        Waiting.instance.StartWaiting();
        RM_ByteBuffer byteBuffer = new RM_ByteBuffer(256);
        RM_Common.NetworkManager.SendPacket(47, byteBuffer.data, InitActivities);
    }

    //初始化活动列表
    void InitActivities(int state, byte[] content)
    {
        // The indicator is stopped before the state check, so it clears on failure too.
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content)) return;
        // The reply is copied into a buffer and read in sequence, so the read calls below must
        // match the reply's field layout exactly, entry by entry.
        RM_ByteBuffer byteBuffer = new RM_ByteBuffer(content.Length);
        byteBuffer.writeBytes(content, 0, uint.MaxValue);
        ushort count = byteBuffer.readUInt16(); //读取活动数量信息
        // Online, the panel closes when no campaign arrives; in offline mode it also closes when
        // only one arrives. In both cases a one-second tip is shown first.
        if (count <= (RM_Common.NetworkManager.OFFLINMODE ? 1 : 0))
        {
            RM_MessageBoxManager.showTimeTipsMessageBox(RM_StringEnum.text(StringEnum.NoCampaign), 1.0f);
            Destroy(gameObject);
            return;
        }
        int count2 = 0;

        // The array is sized for every campaign read and shrunk by one for each campaign skipped,
        // while kept campaigns are packed from the front at count2. For example, with 3 read and
        // the second skipped, it ends with length 2 holding the first and third. Array.Resize
        // keeps the leading elements, so packed entries survive each shrink.
        mCampaigns = new campaign[count];
        for (int i = 0; i < count; i++)//依次读取活动信息
        {
            campaign item = new campaign();
            item.id = byteBuffer.readUInt8();       // 活动ID						
            item.type = byteBuffer.readUInt8();     // 活动类型,(1:新手礼包，2:限时礼包，3:充值活动，4：晋级活动)
            // Start and end times are converted to display strings at once; the raw seconds are
            // not kept.
            item.startTime = getTime(byteBuffer.readUInt32());   // 开始时间, unix time
            item.endTime = getTime(byteBuffer.readUInt32());     // 结束时间, unix time
            item.step = byteBuffer.readUInt8();     // step
            item.progress = byteBuffer.readUInt32();    // progress
            item.title = byteBuffer.readString();   // 标
            item.desc = byteBuffer.readString();    // 描述
			ushort iSize = byteBuffer.readUInt16();   // act count in one campaign
			actDetail[] acts = new actDetail[iSize];
			for (int k = 0; k < iSize; k ++ )       // 读取活动具体条目
	        {
				acts[k] = new actDetail();
				acts[k].type = byteBuffer.readUInt8();     // 成就类型
				acts[k].isAccumulate = byteBuffer.readUInt8();     // 是否结果累计
				acts[k].param1 = byteBuffer.readUInt32();  // 参数1
				acts[k].param2 = byteBuffer.readUInt32();  // 参数2
				acts[k].title = byteBuffer.readString();   // 活动条目标题
                // readAwards appends to the newAwards field, so the field is emptied before each
                // entry's awards are read and then taken as that entry's list.
                newAwards = new actAward[0];
                readAwards(byteBuffer);// 读取奖励
                acts[k].awards = newAwards;
			}
			item.details = acts;

            // Type 2 campaigns are always dropped. Of the rest, id 1 is dropped once the player
            // has any VIP progress or level, and type 5 is dropped when its step is past 7. Each
            // record is still read in full, so the buffer stays aligned for the next one.
            if (item.type != 2)
            {
                if ((item.id == 1 && (RM_GlobalData.vipProgress > 0 || RM_GlobalData.vipLevel > 0)) || (item.type == 5 && item.step > 7))
                {
                    Array.Resize<campaign>(ref mCampaigns, mCampaigns.Length - 1);
                }
                else
                {
                    mCampaigns[count2] = item;
                    count2++;
                }
            }
            else
            {
                Array.Resize<campaign>(ref mCampaigns, mCampaigns.Length - 1);
            }
        }
        
        // Filtering can empty the list even after the count check passed.
        if (mCampaigns.Length == 0)
        {
            RM_MessageBoxManager.showTimeTipsMessageBox(RM_StringEnum.text(StringEnum.NoCampaign), 1.0f);
            Destroy(gameObject);
            return;
        }
        // Name buttons are created before the info panels because initInfo3 and initInfo5 switch
        // on the NEW marker of activityNames[i].
        activityNames = new GameObject[mCampaigns.Length];
        count2 = 0;
        activityInfos = new mActInfos[mCampaigns.Length];
        // Type 2 campaigns were already filtered out, so each kept campaign gets a button here and
        // count2 stays equal to i - 1.
        for (int i = 1; i < mCampaigns.Length + 1; i ++)
        {
            if (mCampaigns[i-1].type != 2)
            {
                activityNames[count2] = Instantiate(activityName) as GameObject;
                activityNames[count2].transform.parent = nameContainer; //将卡牌的父对象设为icontainer
                activityNames[count2].transform.localScale = Vector3.one;
                activityNames[count2].transform.FindChild("Label").GetComponent<UILabel>().text = mCampaigns[i - 1].title;
                UIEventListener.Get(activityNames[count2]).onClick = selectActivity;
                count2++;
            }
        }
        nameContainer.GetComponent<GridContainer>().Reposition();

        // Each campaign's panels are appended to infoContainer in campaign order. The container
        // therefore holds the panels of all campaigns, hidden until showInfo activates one
        // campaign's set.
        for (int i = 0; i < mCampaigns.Length; i++)
        {
            initInfon(i);
        }
        infoContainer.GetComponent<GridContainer>().Reposition();
        
        // The info arrows listen on their first child, while the name arrows listen on the button
        // itself; showInfo and checkInfoBtn toggle the parent objects.
        UIEventListener.Get(preInfoBtn.transform.GetChild(0).gameObject).onClick = preInfo;
        UIEventListener.Get(preNameBtn).onClick = preName;
        UIEventListener.Get(nextInfoBtn.transform.GetChild(0).gameObject).onClick = nextInfo;
        UIEventListener.Get(nextNameBtn).onClick = nextName;
        UIEventListener.Get(ActivityBtn).onClick = showActivityPanel;
        UIEventListener.Get(NoticeBtn).onClick = showNoticePanel;
        // Selects the first campaign, then shows it again at its own step. step is a byte, so a
        // campaign step of 0 gives -1, which showInfo clamps to 0.
        selectActivity(activityNames[0]);
        showInfo(activityInfos[0].infos, mCampaigns[0].step - 1);
        // Cleared only after the first selection, so later selections play the click sound.
        firstIn = false;
       
    }

    /// <summary>
    /// Records a target panel for the next selectActivity as a zero-based index: roleId 3 gives
    /// step 2, and both 0 and 1 give 0, which means no override. The value is not range-checked
    /// here; showInfo clamps it.
    /// </summary>
    public void gotoTargetGift(byte roleId)
    {
        step = roleId;
        if (step == 0)
        {
            step = 1;
        }
        step--;
    }
    #endregion
    #region delegate

    /// <summary>
    /// Stops any waiting indicator left by a notice load, hides the web view if one exists and
    /// shows the campaign panel again.
    /// </summary>
    void showActivityPanel(GameObject btn)
    {
        Waiting.instance.StopWaiting(true);
        if (_webView != null) _webView.Hide();
        ActPanel.SetActive(true);
    }

    /// <summary>
    /// An existing web view is reused. Otherwise showNotice creates one and loads it, and
    /// OnLoadComplete shows it once loading succeeds.
    /// </summary>
    void showNoticePanel(GameObject btn)
    {
        if (_webView != null) _webView.Show();
        else showNotice("http://www.baidu.com");
        ActPanel.SetActive(false);
    }


    /// <summary>
    /// Moves the selection one name up, using the highlighted button's sibling index, and does
    /// nothing at the first button. It needs a selection, which InitActivities makes.
    /// </summary>
    void preName(GameObject g)
    {
        if (lastSelect.transform.GetSiblingIndex() > 0)
        {
            selectActivity(activityNames[lastSelect.transform.GetSiblingIndex() - 1]);
        }
    }

    /// <summary>
    /// Moves the selection one name down, stopping at the last index of activityNames.
    /// </summary>
    void nextName(GameObject g)
    {
        if (lastSelect.transform.GetSiblingIndex() < activityNames.Length - 1)
        {
            selectActivity(activityNames[lastSelect.transform.GetSiblingIndex() + 1]);
        }
    }

    /// <summary>
    /// Centres the previous sibling in infoContainer. All campaigns' panels share that container,
    /// so the arrow visibility set by checkInfoBtn is what keeps this inside the current campaign.
    /// </summary>
    void preInfo(GameObject g)
    {
        if (coc.centeredObject != null && coc.centeredObject.transform.GetSiblingIndex() > 0)
        {
            coc.CenterOn(infoContainer.GetChild(coc.centeredObject.transform.GetSiblingIndex() - 1));
        }
        checkInfoBtn();
    }

    /// <summary>
    /// Centres the next sibling in infoContainer and assumes a panel is centred. getReward also
    /// calls it to move to the newly unlocked step. The back arrow is shown because a previous
    /// panel now exists, and then checkInfoBtn settles both arrows.
    /// </summary>
    void nextInfo(GameObject g)
    {
        coc.CenterOn(infoContainer.GetChild(coc.centeredObject.transform.GetSiblingIndex() + 1));
        preInfoBtn.SetActive(true);
        checkInfoBtn();
    }

	/// <summary>
	/// Shows or hides the arrows from the centred panel's 1-based step. With 3 panels, step 3 hides
	/// next, step 1 hides back and step 2 shows both. Nothing changes when no panel is centred.
	/// </summary>
	public void checkInfoBtn()
    {
        if (coc.centeredObject != null)
        {
            if (coc.centeredObject.GetComponent<RM_Activity_Info>().step >= activeCount)
            {
                nextInfoBtn.SetActive(false);
            }
            else
            {
                nextInfoBtn.SetActive(true);
            }
            if (coc.centeredObject.GetComponent<RM_Activity_Info>().step - 1 <= 0)
            {
                preInfoBtn.SetActive(false);
            }
            else
            {
                preInfoBtn.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Highlights the name, hides the daily task and shows that campaign's panels, with the sibling
    /// index picking the campaign. The centred panel is the pending step from gotoTargetGift when
    /// one is set, otherwise the campaign's current step minus one, and the pending step is cleared
    /// in both cases.
    /// </summary>
    void selectActivity(GameObject g)
    {
        if (!firstIn) RM_SoundManager.PlaySound("ClipButtonClick");
        resetSelect(g);
        task.hideEveryDayTask();
        if (g.transform.GetSiblingIndex() < activityInfos.Length)
        {
            if (step == 0)
            {
                showInfo(activityInfos[g.transform.GetSiblingIndex()].infos, mCampaigns[g.transform.GetSiblingIndex()].step - 1);
            }
            else
            {
                showInfo(activityInfos[g.transform.GetSiblingIndex()].infos, step);
            }
        }
        step = 0;
    }


    /// <summary>
    /// Switches from campaign panels to the daily task view: highlights g and hides every info
    /// panel.
    /// </summary>
    void selectTask(GameObject g)
    {
        resetSelect(g);
        clearInfos();
        task.showEveryDayTask();
    }

    /// <summary>
    /// Hides everything, then activates only this campaign's panels and centres one of them. The
    /// index is clamped into range: with 4 panels, -1 becomes 0 and 6 becomes 3. activeCount is set
    /// here for checkInfoBtn. The next arrow shows unless the last panel is centred, and the back
    /// arrow shows unless the first is.
    /// </summary>
    void showInfo(GameObject[] mActs, int step = 0)
    {
        clearInfos();
        if (step < 0)
        {
            step = 0;
        }
        if (step >= mActs.Length)
        {
            step = (int)mActs.Length -1;
        }
        activeCount = mActs.Length;
        
        for (int i = 0; i < mActs.Length; i++)
        {
            mActs[i].transform.gameObject.SetActive(true);
        }
        infoContainer.GetComponent<GridContainer>().Reposition();
        coc.mCenteredObject = mActs[step];
        coc.CenterOn(mActs[step].transform);
        if (step < mActs.Length-1)
        {
            nextInfoBtn.SetActive(true);
        }
        else
        {
            nextInfoBtn.SetActive(false);
        }

        if (step > 0)
        {
            preInfoBtn.SetActive(true);
        }
        else
        {
            preInfoBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Swings the object between x = +100 and x = -100 with six tweens of 0.4 seconds each, waiting
    /// 2 seconds in all, then hides it.
    /// </summary>
    System.Collections.IEnumerator relayAnimation()
    {
        animation.SetActive(true);
        TweenPosition.Begin(animation, 0.4f, new Vector3(100,0,0));
        yield return new WaitForSeconds(0.4f);
        TweenPosition.Begin(animation, 0.4f, new Vector3(-100,0,0));
        yield return new WaitForSeconds(0.4f);
        TweenPosition.Begin(animation, 0.4f, new Vector3(100, 0, 0));
        yield return new WaitForSeconds(0.4f);
        TweenPosition.Begin(animation, 0.4f, new Vector3(-100, 0, 0));
        yield return new WaitForSeconds(0.4f);
        TweenPosition.Begin(animation, 0.4f, new Vector3(100, 0, 0));
        yield return new WaitForSeconds(0.4f);
        TweenPosition.Begin(animation, 0.4f, new Vector3(-100, 0, 0));
        animation.SetActive(false);
    }

    /// <summary>
    /// Acts only while the object is visible, and resets its position so a later run starts from
    /// the centre. StopCoroutine with a string only stops a coroutine started by that same name.
    /// </summary>
    void hideAnimation()
    {
        if (animation.activeSelf)
        {
            animation.SetActive(false);
            animation.transform.localPosition = Vector3.zero;
            StopCoroutine("relayAnimation");
        }
    }

    /// <summary>
    /// Picks the panel builder by campaign type: 3 and 6 go to initInfo3, 5 and 10 to initInfo5, 4,
    /// 7 and 9 to initInfo4, 8 to initInfo8, and 1 and 2 to their own builders. Any other type
    /// leaves activityInfos[i] null.
    /// </summary>
    void initInfon(int i)
    {
        switch (mCampaigns[i].type)
        {
            case 3:
            case 6:
                initInfo3(i);
                break;
            case 5:
            case 10:
                initInfo5(i);
                break;
            case 1:
                initInfo1(i);
                break;
            case 2:
                initInfo2(i);
                break;
            case 4:
            case 7:
            case 9:
                initInfo4(i);
				break;
			case 8:
				initInfo8(i);
				break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds one panel per detail entry, showing the description and awards with no button. The
    /// Type2 layout is used when the campaign has more than one entry, Type1 otherwise. The step on
    /// RM_Activity_Info is the panel's 1-based position, which checkInfoBtn reads.
    /// </summary>
    void initInfo1(int i)
    {
        mActInfos mAct = new mActInfos();
        actDetail[] acts = mCampaigns[i].details;
		GameObject[] items = new GameObject[acts.Length];
        mAct.infos = items;
        activityInfos[i] = mAct;
        for (int j = 0; j < acts.Length; j++)
        {
            mAct.infos[j] = Instantiate(activityInfo) as GameObject;
			mAct.infos[j].transform.parent = infoContainer; //将卡牌的父对象设为icontainer
			mAct.infos[j].transform.localScale = Vector3.one;
            mAct.infos[j].GetComponent<RM_Activity_Info>().step = (byte)(j + 1);
            Transform set;
            if (acts.Length > 1)
            {
                set = mAct.infos[j].transform.FindChild("Type2");
            }
            else
            {
                set = mAct.infos[j].transform.FindChild("Type1");
            }
            set.transform.gameObject.SetActive(true);
            set.FindChild("Label1").GetComponent<UILabel>().text = mCampaigns[i].desc;
            // Reset for each panel so its award slots start at 1.
            fixNum = 0;
            for (int k = 0; k < acts[j].awards.Length; k ++)
            {
                showAwards(set, acts[j].awards[k], k + 1);
            }
            // Panels start hidden; showInfo activates them when their campaign is selected.
            mAct.infos[j].SetActive(false);
            // An empty entry title falls back to the campaign title.
            mAct.infos[j].transform.FindChild("Name").GetComponent<UILabel>().text = acts[j].title.Length == 0 ? mCampaigns[i].title : acts[j].title;
            mAct.infos[j].transform.FindChild("Date").GetComponent<UILabel>().text = mCampaigns[i].startTime + "  -  " + mCampaigns[i].endTime;
            mAct.infos[j].transform.FindChild("Btn").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Builds the same layout as initInfo1 for a purchasable gift: the progress and step widgets
    /// are hidden, the description moves 50 down, and bit j of progress marks entry j as taken. For
    /// progress 5 (binary 101), entries 0 and 2 read as claimed, and only entry 1 gets the buy
    /// handler and its badge child.
    /// </summary>
    void initInfo2(int i)
    {
        mActInfos mAct = new mActInfos();
        actDetail[] acts = mCampaigns[i].details;
        GameObject[] items = new GameObject[acts.Length];
        mAct.infos = items;
        activityInfos[i] = mAct;
        for (int j = 0; j < acts.Length; j++)
        {
            mAct.infos[j] = Instantiate(activityInfo) as GameObject;
            mAct.infos[j].transform.parent = infoContainer; //将卡牌的父对象设为icontainer
            mAct.infos[j].transform.localScale = Vector3.one;
            mAct.infos[j].GetComponent<RM_Activity_Info>().step = (byte)(j + 1);
            Transform set;
            if (acts.Length > 1)
            {
                set = mAct.infos[j].transform.FindChild("Type2");
            }
            else
            {
                set = mAct.infos[j].transform.FindChild("Type1");
            }
            set.transform.gameObject.SetActive(true);
            set.FindChild("Label1").GetComponent<UILabel>().text = mCampaigns[i].desc;
            set.FindChild("Label1").localPosition -= new Vector3(0, 50, 0);
            set.FindChild("Step").gameObject.SetActive(false);
            set.FindChild("Label2").gameObject.SetActive(false);
            set.FindChild("Slider").gameObject.SetActive(false);

            fixNum = 0;
            for (int k = 0; k < acts[j].awards.Length; k++)
            {
                showAwards(set, acts[j].awards[k], k + 1);
            }
            mAct.infos[j].SetActive(false);
            mAct.infos[j].transform.FindChild("Name").GetComponent<UILabel>().text = acts[j].title.Length == 0 ? mCampaigns[i].title : acts[j].title;
            mAct.infos[j].transform.FindChild("Date").GetComponent<UILabel>().text = mCampaigns[i].startTime + "  -  " + mCampaigns[i].endTime;
            // The button text is the first two characters of the BuyHammer string.
            mAct.infos[j].transform.FindChild("Btn").GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.BuyHammer).Substring(0,2);
            if ((mCampaigns[i].progress & (1 << j)) == 0)
            {
                UIEventListener.Get(mAct.infos[j].transform.FindChild("Btn").gameObject).onClick = buyGift;
                mAct.infos[j].transform.FindChild("Btn").GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                mAct.infos[j].transform.FindChild("Btn").GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed);
            }
        }
    }

    /// <summary>
    /// Builds one panel per threshold for types 3 and 6, where the campaign step is the 1-based
    /// entry in progress. Entries below it are claimed, entry step-1 shows progress against param1,
    /// and later entries show 0 for type 3 or the shared progress for type 6. For example, with
    /// step 2, progress 70 and thresholds 50, 100, 200, entry 0 is claimed, entry 1 reads 70/100 at
    /// 0.7, and entry 2 reads 0/200 for type 3 or 70/200 at 0.35 for type 6.
    /// </summary>
    void initInfo3(int i)
    {
        mActInfos mAct = new mActInfos();
        actDetail[] acts = mCampaigns[i].details;
        GameObject[] items = new GameObject[acts.Length];
        mAct.infos = items;
        activityInfos[i] = mAct;
        for (int j = 0; j < acts.Length; j++)
        {
            mAct.infos[j] = Instantiate(activityInfo) as GameObject;
            mAct.infos[j].transform.parent = infoContainer; //将卡牌的父对象设为icontainer
            mAct.infos[j].transform.localScale = Vector3.one;
            mAct.infos[j].GetComponent<RM_Activity_Info>().step = (byte)(j + 1);
            Transform set;
            if (acts.Length > 1)
            {
                set = mAct.infos[j].transform.FindChild("Type2");
                set.FindChild("Label1").GetComponent<UILabel>().text = mCampaigns[i].desc;
                if (j == mCampaigns[i].step - 1)
                {
                    // param2 is cast to a byte for conditionInfo.
                    set.FindChild("Label2").GetComponent<UILabel>().text = AccessoryMethod.conditionInfo(acts[j].type, acts[j].isAccumulate, acts[j].param1, (byte)acts[j].param2) + ": " + mCampaigns[i].progress + "/" + acts[j].param1;
                    set.FindChild("Slider").GetComponent<UISlider>().value = (mCampaigns[i].progress * 1.0f / acts[j].param1);
                }
                else if (j < mCampaigns[i].step - 1)
                {
                    set.FindChild("Label2").GetComponent<UILabel>().text = AccessoryMethod.conditionInfo(acts[j].type, acts[j].isAccumulate, acts[j].param1, (byte)acts[j].param2) + ": " + RM_StringEnum.text(StringEnum.AlreadyClaimed);
                    set.FindChild("Slider").GetComponent<UISlider>().value = 1.0f;
                    mAct.infos[j].transform.FindChild("Btn").GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed);
                }
                else
                {
                    set.FindChild("Label2").GetComponent<UILabel>().text = AccessoryMethod.conditionInfo(acts[j].type, acts[j].isAccumulate, acts[j].param1, (byte)acts[j].param2) + ": " + (mCampaigns[i].type == 3 ? "0" : mCampaigns[i].progress.ToString()) + "/" + acts[j].param1;
                    set.FindChild("Slider").GetComponent<UISlider>().value = (mCampaigns[i].type == 3 ? 0 : mCampaigns[i].progress) * 1.0f / acts[j].param1;
                }
                // The step text shows position over total, for example 2/3.
                set.FindChild("Step").GetComponent<UILabel>().text = (j + 1) + "/" + acts.Length;
            }
            else
            {
                // A campaign with a single entry uses the Type1 layout and skips the progress
                // label, slider and step text.
                set = mAct.infos[j].transform.FindChild("Type1");
            }
            set.transform.gameObject.SetActive(true);
            fixNum = 0;
            for (int k = 0; k < acts[j].awards.Length; k++)
            {
                showAwards(set, acts[j].awards[k], k + 1);
            }
            mAct.infos[j].SetActive(false);
            mAct.infos[j].transform.FindChild("Name").GetComponent<UILabel>().text = acts[j].title.Length == 0 ? mCampaigns[i].title : acts[j].title;
            mAct.infos[j].transform.FindChild("Date").GetComponent<UILabel>().text = mCampaigns[i].startTime + "  -  " + mCampaigns[i].endTime;
            // Type 3 can claim only its current entry, and only once progress reaches that entry's
            // threshold. Type 6 reads the slider set above instead, so any entry from the current
            // one on whose threshold is met becomes claimable, possibly several at once.
            if (mCampaigns[i].type == 3)
            {
                if (j == mCampaigns[i].step - 1 && mCampaigns[i].progress >= acts[j].param1)
                {
                    mAct.infos[j].transform.FindChild("Btn").FindChild("Sprite").gameObject.SetActive(true);
                    // The button stores the campaign index, the campaign id for the refresh call,
                    // type 3 and its 1-based entry, which rewardBtn and getReward read back. Type
                    // 6 campaigns store type 3 as well.
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().id = i;
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().actId = mCampaigns[i].id;
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().type = 3;
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().step = (byte)(j + 1);
                    UIEventListener.Get(mAct.infos[j].transform.FindChild("Btn").gameObject).onClick = rewardBtn;
                    // Turns on the red dot on the matching name button, which is why activityNames
                    // must exist before this runs.
                    activityNames[i].transform.FindChild("NEW").gameObject.SetActive(true);
                    redPoints++;
                }
            }
            else
            {
                if (set.FindChild("Slider").GetComponent<UISlider>().value >= 1 && j >= (mCampaigns[i].step - 1))
                {
                    mAct.infos[j].transform.FindChild("Btn").FindChild("Sprite").gameObject.SetActive(true);
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().id = i;
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().actId = mCampaigns[i].id;
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().type = 3;
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().step = (byte)(j + 1);
                    UIEventListener.Get(mAct.infos[j].transform.FindChild("Btn").gameObject).onClick = rewardBtn;
                    activityNames[i].transform.FindChild("NEW").gameObject.SetActive(true);
                    redPoints++;
                }
            }
        }
        // For type 6, progress is also written to global popularity and to every main achievement
        // whose config has quest type 23, and each such achievement's isFinished is recomputed
        // against its config's param1.
        if (mCampaigns[i].type == 6)
        {
            RM_GlobalData.Popularity = mCampaigns[i].progress;
            for (int j = 0; j < RM_GlobalData.myMainAchivements.Count; j++)
            {
                RM_Config.MainTask mainAchievementConfig = TaskTool.getMainTaskConfig((short)RM_GlobalData.myMainAchivements[j].id);
                if (mainAchievementConfig.questType == 23)
                {
                    RM_GlobalData.myMainAchivements[j].process = (uint)mCampaigns[i].progress;
                    if (RM_GlobalData.myMainAchivements[j].process < mainAchievementConfig.param1)
                    {
                        RM_GlobalData.myMainAchivements[j].isFinished = false;
                    }
                    else
                    {
                        RM_GlobalData.myMainAchivements[j].isFinished = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignores the detail entries and builds a single Type3 panel with the campaign description,
    /// title and dates and no button.
    /// </summary>
    void initInfo4(int i)
    {
        mActInfos mAct = new mActInfos();
        GameObject[] items = new GameObject[1];
        mAct.infos = items;
        activityInfos[i] = mAct;

        mAct.infos[0] = Instantiate(activityInfo) as GameObject;
        mAct.infos[0].transform.parent = infoContainer; //将卡牌的父对象设为icontainer
        mAct.infos[0].transform.localScale = Vector3.one;
        mAct.infos[0].GetComponent<RM_Activity_Info>().step = (byte)(1);
        mAct.infos[0].SetActive(false);
        mAct.infos[0].transform.FindChild("Btn").gameObject.SetActive(false);
        mAct.infos[0].transform.FindChild("Type3").FindChild("Label").GetComponent<UILabel>().text = mCampaigns[i].desc;
        mAct.infos[0].transform.FindChild("Type3").gameObject.SetActive(true);
        mAct.infos[0].transform.FindChild("Name").GetComponent<UILabel>().text = mCampaigns[i].title;
        mAct.infos[0].transform.FindChild("Date").GetComponent<UILabel>().text = mCampaigns[i].startTime + "  -  " + mCampaigns[i].endTime;
    }

    /// <summary>
    /// Builds one panel per step for types 5 and 10. Steps from the current one on show an empty
    /// slider and the step number in an NGUI colour tag, while earlier steps show a full slider, a
    /// finished suffix and a claimed button. Only the current step can become claimable: for type 5
    /// when progress equals 1, and for type 10 when progress equals 0 and the player's task step is
    /// above 5.
    /// </summary>
    void initInfo5(int i)
    {
        mActInfos mAct = new mActInfos();
        actDetail[] acts = mCampaigns[i].details;
        GameObject[] items = new GameObject[acts.Length];
        mAct.infos = items;
        activityInfos[i] = mAct;
        for (int j = 0; j < acts.Length; j++)
        {
            mAct.infos[j] = Instantiate(activityInfo) as GameObject;
            mAct.infos[j].transform.parent = infoContainer; //将卡牌的父对象设为icontainer
            mAct.infos[j].transform.localScale = Vector3.one;
            mAct.infos[j].GetComponent<RM_Activity_Info>().step = (byte)(j + 1);
            Transform set;
            if (acts.Length > 1)
            {
                set = mAct.infos[j].transform.FindChild("Type2");
                set.FindChild("Label1").GetComponent<UILabel>().text = mCampaigns[i].desc;
                if (j + 1 >= mCampaigns[i].step)
                {
                    set.FindChild("Slider").GetComponent<UISlider>().value = 0.0f;
                    // Type 5 uses the AccumulateLogin string as the prefix, other types a config
                    // string. For example, with campaign step 3, panels 3 onward take this branch
                    // and panels 1 and 2 take the finished branch.
                    set.FindChild("Label2").GetComponent<UILabel>().text = (mCampaigns[i].type == 5 ? RM_StringEnum.text(StringEnum.AccumulateLogin): RM_Config.charStrings[129].characterString) + "[FFFF00]" + (j + 1) + "[-]";
                }
                else
                {
                    set.FindChild("Slider").GetComponent<UISlider>().value = 1.0f;
                    set.FindChild("Label2").GetComponent<UILabel>().text = (mCampaigns[i].type == 5 ? RM_StringEnum.text(StringEnum.AccumulateLogin) : RM_Config.charStrings[129].characterString) + (j + 1) + RM_StringEnum.text(StringEnum.AlreadyFinished);
                    mAct.infos[j].transform.FindChild("Btn").GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed);
                }
                set.FindChild("Step").GetComponent<UILabel>().text = (j + 1) + "/" + acts.Length;
                // The slider's own number label is hidden for these step campaigns.
                set.FindChild("Slider").FindChild("Label").gameObject.SetActive(false);
            }
            else
            {
                set = mAct.infos[j].transform.FindChild("Type1");
            }
            set.transform.gameObject.SetActive(true);
            fixNum = 0;
            for (int k = 0; k < acts[j].awards.Length; k++)
            {
                showAwards(set, acts[j].awards[k], k + 1);
            }
            mAct.infos[j].SetActive(false);
            mAct.infos[j].transform.FindChild("Name").GetComponent<UILabel>().text = acts[j].title.Length == 0 ? mCampaigns[i].title : acts[j].title;
            mAct.infos[j].transform.FindChild("Date").GetComponent<UILabel>().text = mCampaigns[i].startTime + "  -  " + mCampaigns[i].endTime;
            if (mCampaigns[i].type == 5)
            {
                if (mCampaigns[i].progress == 1 && (j + 1) == mCampaigns[i].step)
                {
                    set.FindChild("Slider").GetComponent<UISlider>().value = 1;
                    mAct.infos[j].transform.FindChild("Btn").FindChild("Sprite").gameObject.SetActive(true);
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().id = i;
                    // Unlike initInfo3, the campaign's own type is stored here, and no step is
                    // written to the reward component.
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().type = mCampaigns[i].type;
                    UIEventListener.Get(mAct.infos[j].transform.FindChild("Btn").gameObject).onClick = rewardBtn;
                    activityNames[i].transform.FindChild("NEW").gameObject.SetActive(true);
                    redPoints++;
                }
            }
            else
            {
                if (mCampaigns[i].progress == 0 && ((j + 1) == mCampaigns[i].step) && (RM_GlobalData.myTask.taskStep > 5))
                {
                    set.FindChild("Slider").GetComponent<UISlider>().value = 1.0f;
                    mAct.infos[j].transform.FindChild("Btn").FindChild("Sprite").gameObject.SetActive(true);
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().id = i;
                    mAct.infos[j].transform.FindChild("Btn").GetComponent<RM_Activity_Reward>().type = mCampaigns[i].type;
                    UIEventListener.Get(mAct.infos[j].transform.FindChild("Btn").gameObject).onClick = rewardBtn;
                    activityNames[i].transform.FindChild("NEW").gameObject.SetActive(true);
                    redPoints++;
                }
            }
            
        }

    }

    /// <summary>
    /// Builds one Type3 panel per entry, with no button. Each entry's title is a goods key passed
    /// to RM_GoodsProperty.getGoodsPrice. The label combines config text, the price with the
    /// currency word and goods name, a line break, and five characters from another config string.
    /// The panel name is always the campaign title.
    /// </summary>
    void initInfo8(int i)
    {
        mActInfos mAct = new mActInfos();
        actDetail[] acts = mCampaigns[i].details;
        GameObject[] items = new GameObject[acts.Length];
        mAct.infos = items;
        activityInfos[i] = mAct;

        for (int j = 0; j < acts.Length; j++)
        {
            mAct.infos[j] = Instantiate(activityInfo) as GameObject;
            mAct.infos[j].transform.parent = infoContainer; //将卡牌的父对象设为icontainer
            mAct.infos[j].transform.localScale = Vector3.one;
            mAct.infos[j].GetComponent<RM_Activity_Info>().step = (byte)(j + 1);
            mAct.infos[j].transform.FindChild("Btn").gameObject.SetActive(false);
            Transform set = mAct.infos[j].transform.FindChild("Type3");
            
            set.transform.gameObject.SetActive(true);
            set.FindChild("Sprite").localPosition = new Vector3(-1,-30,0);
            set.FindChild("Label").transform.localPosition = new Vector3(3, 30, 0);
            RM_Config.PricePool price = RM_GoodsProperty.getGoodsPrice(acts[j].title);
            set.FindChild("Label").GetComponent<UILabel>().text = RM_Config.charStrings[132].characterString + price.price.ToString() + RM_StringEnum.text(StringEnum.Yuan) + price.name + ",\n" + RM_Config.charStrings[114].characterString.Substring(2, 5) + ":";
            fixNum = 0;
            for (int k = 0; k < acts[j].awards.Length; k++)
            {
                showAwards(set, acts[j].awards[k], k + 1);
            }
            mAct.infos[j].SetActive(false);
            mAct.infos[j].transform.FindChild("Name").GetComponent<UILabel>().text = mCampaigns[i].title;
            mAct.infos[j].transform.FindChild("Date").GetComponent<UILabel>().text = mCampaigns[i].startTime + "  -  " + mCampaigns[i].endTime;
        }
    }

    /// <summary>
    /// Sets the red dot on the rank list component if any name still shows its NEW marker, then
    /// rebuilds RM_GlobalData.myCT3s from the type 3 and 6 campaigns whose step is within their
    /// entry count. For each such campaign whose progress meets its current entry's param1, the red
    /// dot is forced on. actTaskFinished is overwritten for each campaign, so it ends with the
    /// result of the last one in list order.
    /// </summary>
    void close(GameObject g)
    {
        RM_SoundManager.PlaySound("ClipButtonClick");
        bool redPoint = false;
        for (int i = 0; i < activityNames.Length; i++)
        {
            if (activityNames[i].transform.FindChild("NEW").gameObject.activeSelf)
            {
                redPoint = true;
                break;
            }
        }
        // The rank list is found by its clone name under the object tagged UIroot.
        GameObject.FindGameObjectWithTag("UIroot").transform.FindChild("_MainScene_RankList(Clone)").GetComponent<RankListComponent>().setRedPointActiveTask(redPoint);
        RM_GlobalData.myCT3s = new List<campaign>();
        foreach (campaign item in mCampaigns)
        {
            if (item.type == 3 || item.type == 6)
            {
                if (item.step <= item.details.Length)
                {
                    if (RM_GlobalData.myCT3s == null) RM_GlobalData.myCT3s = new List<campaign>();
                    RM_GlobalData.myCT3s.Add(item);
                    if (item.progress >= item.details[item.step - 1].param1)
                    {
                        GameObject.FindGameObjectWithTag("UIroot").transform.FindChild("_MainScene_RankList(Clone)").GetComponent<RankListComponent>().setRedPointActiveTask(true);
                        RM_GlobalData.actTaskFinished = true;
                    }
                    else
                    {
                        RM_GlobalData.actTaskFinished = false;
                    }
                }
            }
        }
        // Destroying the panel object also removes the web view component that showNotice added to
        // it.
        Waiting.instance.StopWaiting(true);
        Destroy(gameObject);
    }

    /// <summary>
    /// Only remembers the pressed gift button for buyGiftDelegate and logs its name; no request is
    /// sent from here.
    /// </summary>
    void buyGift(GameObject g)
    {
        lastGiftBtn = g;
        Debug.Log(g.name);
        
    }

    //购买
    public void buyGiftDelegate()
    {
        // Public completion step for a gift purchase. It shows a success box and marks the button
        // remembered by buyGift as bought: it hides the badge child, sets the label to the first
        // character of AlreadyClaimed plus the first two of BuyHammer, and disables the listener.
        // buyGift must have run first.
        RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.PurchaseSuccessful));
        lastGiftBtn.transform.GetChild(1).gameObject.SetActive(false);
        lastGiftBtn.transform.GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed).Substring(0, 1) + RM_StringEnum.text(StringEnum.BuyHammer).Substring(0, 2);
        lastGiftBtn.GetComponent<UIEventListener>().enabled = false;
    }

    /// <summary>
    /// Claims the reward behind a button prepared by initInfo3 or initInfo5. It stores the campaign
    /// index, type and button for getReward and refuses with a message when the button's entry lies
    /// beyond the campaign's current step. It then clears the NEW marker and redPoints once,
    /// refreshes the CT3 campaign for type 3, and sends packet 50 with the campaign id written as a
    /// 16-bit value.
    /// </summary>
    void rewardBtn(GameObject g)
    {
        RM_SoundManager.PlaySound("ClipButtonClick");
        currentNum = g.GetComponent<RM_Activity_Reward>().id;
        awardType = g.GetComponent<RM_Activity_Reward>().type;
        awardBtn = g;
		// For example, a button for entry 3 on a campaign at step 2 is refused here.
		if (g.GetComponent<RM_Activity_Reward>().step > mCampaigns[currentNum].step)
        {
            RM_MessageBoxManager.showTextMessageBox(RM_Config.charStrings[127].characterString);
            return;
        }

        if (activityNames[currentNum].transform.FindChild("NEW").gameObject.activeSelf)
        {
            activityNames[currentNum].transform.FindChild("NEW").gameObject.SetActive(false);
            redPoints--;
            if (awardType == 3)
            {
                TaskTool.refreshCT3Campaign(g.GetComponent<RM_Activity_Reward>().actId);
            }
        }
        Waiting.instance.StartWaiting();
        RM_ByteBuffer byteBuffer = new RM_ByteBuffer(256);
        byteBuffer.writeUInt16(mCampaigns[currentNum].id);
        RM_Common.NetworkManager.SendPacket(50, byteBuffer.data, getReward);
    }

    //领取奖励
    void getReward(int state, byte[] content)
    {
        // Handles the reply to packet 50; on success the claim button is disabled and relabelled.
        // For types 3, 5 and 10, each award of the current entry goes through findAward, which
        // credits it locally and returns its text. The step then advances unless it is the last,
        // and the view moves to the next panel. Other types show only the heading.
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content)) return;
        awardBtn.GetComponent<UIEventListener>().enabled = false;
        awardBtn.transform.FindChild("Sprite").gameObject.SetActive(false);
        awardBtn.transform.FindChild("Label").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed);
        string message = RM_StringEnum.text(StringEnum.YouGot) + ":";
        if (awardType == 3 || awardType == 5 || awardType == 10)
        {
            campaign current = mCampaigns[currentNum];
            actAward[] awards = current.details[current.step - 1].awards;
            for (int k = 0; k < awards.Length; k++)
            {
                message += findAward(awards[k]);
            }
            // With 3 entries, steps 1 and 2 advance to 2 and 3, while step 3 stays, so the last
            // panel keeps focus.
            if (current.step < current.details.Length)
            {
                current.step++;
                // nextInfo centres the following panel, which after an advance is the entry just
                // unlocked.
                nextInfo(nextInfoBtn);
            }
        }
        RM_MessageBoxManager.showTextMessageBox(message);
    }

    /// <summary>
    /// Highlights g with sprite B2 and moves it 30 right unless it is already the highlighted one,
    /// so repeated taps do not push it further. The previous highlight returns to B1 and moves 30
    /// left. The centre-select component's OnClick runs each time, and null does nothing.
    /// </summary>
    public void resetSelect(GameObject g)
    {
        if (g != null)
        {
            g.GetComponent<UISprite>().spriteName = "B2";
            if (lastSelect != g)
            {
                g.transform.localPosition += new Vector3(30, 0, 0);
            }
            
            g.GetComponent<RM_Activity_CenterSelect>().OnClick();
            if (lastSelect != null && lastSelect != g)
            {
                lastSelect.GetComponent<UISprite>().spriteName = "B1";
                lastSelect.transform.localPosition += new Vector3(-30, 0, 0);
            }
            
            lastSelect = g;
        }
    }

    /// <summary>
    /// Credits one award to local player state and returns its text with a leading space that
    /// separates entries in getReward's message. A gift box entry (nonzero icon) returns an empty
    /// string and credits nothing itself; in the list built by readAwards, a box's contents follow
    /// it as separate entries. Types without a case, such as 8 and 9, return just the space.
    /// </summary>
    string findAward(actAward award)
    {
        string s = " ";
        if (award.icon != 0)
        {
            return string.Empty;
        }
        switch (award.awardType)
        {
            case 1:
                RM_Common.UserProperty.coin += (uint)award.amount;
                s += RM_StringEnum.text(StringEnum.Coins) + "x" + award.amount;
                break;
            case 2:
                RM_Common.UserProperty.diamond += (uint)award.amount;
				s += RM_StringEnum.text(StringEnum.Diamonds) + "x" + award.amount;
                break;
            case 4:
                RM_Common.UserProperty.energy += (byte)award.amount;
                s += RM_StringEnum.text(StringEnum.Energy) + "x" + award.amount;
                break;
            case 5:
                RM_Common.UserProperty.exp += (uint)award.amount;
                s += RM_StringEnum.text(StringEnum.Experience) + "x" + award.amount;
                break;
            case 6:
                RM_ConcertProperty._populationValue += (int)award.amount;
                s += RM_StringEnum.text(StringEnum.Popularity) + "x" + award.amount;
                break;
            case 7:
                // Item and pet ids are cast to a byte for these lookups.
                RM_ItemProperty.addItem((byte)award.param, (int)award.amount);
                s += RM_ItemProperty.GetItemConfig((byte)award.param).Name + "x" + award.amount;
                break;
            case 10:
                AccessoryMethod.getPet((byte)award.param);
                s += RM_ConfigPet.GetConfigPet((byte)award.param).name + "x" + award.amount;
                break;

        }
        return s;
    }

    /// <summary>
    /// Fills award slot n, one of the children named 1 to 5 under t, with an icon and an amount.
    /// fixNum shifts n back by one for each skipped award, and a gift box hides its contents: after
    /// a box, awards with a nonzero parent are skipped until one with parent 0 appears. For
    /// example, box, coins (parent 1), gems (parent 1), exp (parent 0) at k+1 = 1 to 4 put the box
    /// in slot 1, skip both contents (fixNum -2) and put exp at 4 - 2 = 2.
    /// </summary>
    void showAwards(Transform t, actAward award, int n)
    {
        n += fixNum;
        // Past five slots nothing is drawn, and fixNum is left unchanged.
        if (n > 5)
        {
            return;
        }
        if (inBox)
        {
            if (award.parent != 0)
            {
                fixNum--;
                return;
            }
            inBox = false;
        }
        t.FindChild(string.Empty + n).gameObject.SetActive(true);
        UISprite s = t.FindChild(string.Empty + n).FindChild("Ico").GetComponent<UISprite>();
        UILabel la = t.FindChild(string.Empty + n).FindChild("Label").GetComponent<UILabel>();
        // A box uses a gift sprite from allMeterial, empties RM_IconInfo's type list and sets
        // inBox for the awards that follow.
        if (award.icon != 0)
        {
            s.atlas = allMeterial;
            s.spriteName = "gift" + award.icon;
            s.MakePixelPerfect();
            t.FindChild(string.Empty + n).FindChild("Ico").localScale = new Vector3(0.8f, 0.8f, 1);
            la.text = "x" + award.amount;
            inBox = true;
            s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[0];
            return;
        }
        // Type 8 awards are never drawn and give their slot to the next award.
        if (award.awardType == 8)
        {
            fixNum--;
            return;
        }
        switch (award.awardType)
        {
            case 1:
                s.atlas = allMeterial;
                s.spriteName = "C1";
                // Coins, diamonds, energy, experience and popularity leave RM_IconInfo's type list
                // empty, while items, equipment and pets store their type and id there.
                s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[0];
                break;
            case 2:
                s.atlas = allMeterial;
                s.spriteName = "D1";
                s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[0];
                break;
            case 4:
                s.atlas = allMeterial;
                s.spriteName = "energied1";
				s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[0];
                break;
            case 5:
                s.atlas = allMeterial;
                s.spriteName = "EXP";
                s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[0];
                break;
            case 6:
                s.atlas = allMeterial;
                s.spriteName = "gift";
                s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[0];
                break;
            case 7:
                s.atlas = Equipments;
                s.spriteName = "Item" + award.param;
                s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[] { 7 };
                s.transform.parent.GetComponent<RM_IconInfo>().param = new uint[] { award.param };
                break;
            case 9:
                s.atlas = Equipments;
				s.spriteName = "Eqp" + award.param;
				// Equipment and pets get a stars overlay whose child named by the config's quality
				// value is switched on.
				stars = Instantiate(preStars) as GameObject;
				stars.transform.parent = s.transform.parent;
				stars.transform.localScale = Vector3.one;
				stars.transform.localPosition = Vector3.zero;
				stars.transform.FindChild(RM_EqpProperty.GetConfigEqp((byte)award.param).quality.ToString()).gameObject.SetActive(true);
				s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{ 9 };
                s.transform.parent.GetComponent<RM_IconInfo>().param = new uint[] { award.param };
                break;
            case 10:				
				s.atlas = pet;
				s.spriteName = "Pet" + award.param;
				stars = Instantiate(preStars) as GameObject;
				stars.transform.parent = s.transform.parent;
				stars.transform.localScale = Vector3.one;
				stars.transform.localPosition = Vector3.zero;
				stars.transform.FindChild(RM_ConfigPet.GetConfigPet((byte)award.param).quality.ToString()).gameObject.SetActive(true);
				s.transform.parent.GetComponent<RM_IconInfo>().type = new byte[] { 10 };
                s.transform.parent.GetComponent<RM_IconInfo>().param = new uint[] { award.param };
				break;
            default:
                break;
        }        
        s.MakePixelPerfect();
        t.FindChild(string.Empty + n).FindChild("Ico").localScale = new Vector3(0.8f, 0.8f, 1);
        // Items with id 200 or above are shown at 0.6 scale instead of 0.8.
        if (award.awardType == 7 && award.param >= 200)
        {
			t.FindChild(string.Empty + n).FindChild("Ico").localScale = new Vector3(0.6f,0.6f,1);
        }
        la.text = "x" + award.amount;

    }

    /// <summary>
    /// Turns Unix seconds into a month, day, hour and minute label in device local time. Appending
    /// seven zeros to the decimal text multiplies by 10,000,000, giving 100-nanosecond ticks, which
    /// are added to the epoch after it is shifted to local time. For example, 86400 becomes
    /// 864000000000 ticks, one day past the epoch.
    /// </summary>
    string getTime(uint _time)
    {
        string _ts = _time + (string.Empty);
        System.DateTime _ConvertTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long _longTime = long.Parse(_ts + "0000000"); //*10000000
        System.TimeSpan _toNowTime = new System.TimeSpan(_longTime); //timestamp
        System.DateTime _targetDt = _ConvertTime.Add(_toNowTime);
        // Month, day, hour and minute are taken from the date itself, so the label does not
        // depend on the device culture's date and time formats.
        string _currentTime = _targetDt.Month + RM_StringEnum.text(StringEnum.Month) + _targetDt.Day + RM_StringEnum.text(StringEnum.Day) + " " + _targetDt.ToString("HH") + RM_StringEnum.text(StringEnum.Hours) + _targetDt.ToString("mm") + RM_StringEnum.text(StringEnum.Minutes);
        return _currentTime;
    }

    /// <summary>
    /// Destroys each name button and, using the same index, every info panel of that campaign,
    /// which relies on the name children and activityInfos sharing order. Destroy takes effect at
    /// the end of the frame, so childCount does not shrink during the loop.
    /// </summary>
    void clearAll()
    {
        for (int i = 0; i < nameContainer.childCount; i++)
        {
            Destroy(nameContainer.GetChild(i).gameObject);
            int j = 0;
            while (j < activityInfos[i].infos.Length)
            {
                Destroy(activityInfos[i].infos[j]);
                j++;
            }
        }
    }


    /// <summary>
    /// Hides both info arrows, stops the shake and deactivates every child of infoContainer.
    /// Children keep their place, so the sibling order the arrow handlers rely on is unchanged.
    /// </summary>
    void clearInfos()
    {
        nextInfoBtn.SetActive(false);
        preInfoBtn.SetActive(false);
        hideAnimation();
        for (int i = infoContainer.childCount - 1; i >= 0; i--)
        {
            infoContainer.GetChild(i).gameObject.SetActive(false);
        }
    }
    #endregion
    #region webView
    /// <summary>
    /// Shows a waiting indicator, then reuses the UniWebView component or adds one. Handlers are
    /// subscribed only when the component is added, once per component. Loading starts at once, and
    /// OnLoadComplete later shows the view or records the error.
    /// </summary>
    void showNotice(string url = "http://www.baidu.com")
    {
        Waiting._startWaiting(false);

        _webView = GetComponent<UniWebView>();
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.OnWebViewShouldClose += OnWebViewShouldClose;
            _webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
            _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
        }
        _webView.url = url;
        _webView.Load();
        _errorMessage = null;
    }

    /// <summary>
    /// The indicator is stopped in both cases; only a successful load shows the view, and a failure
    /// leaves the error text in _errorMessage.
    /// </summary>
    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            Waiting.instance.StopWaiting(false);
            webView.Show();
        }
        else
        {
            Waiting.instance.StopWaiting(false);
            Debug.Log("Something wrong in webview loading: " + errorMessage);
            _errorMessage = errorMessage;
        }
    }

    void OnEvalJavaScriptFinished(UniWebView webView, string result)
    {
        Debug.Log("js result: " + result);
    }

    /// <summary>
    /// Agrees to close only the tracked view and forgets it, so the next notice tap goes through
    /// showNotice again; any other view stays open.
    /// </summary>
    bool OnWebViewShouldClose(UniWebView webView)
    {
        if (webView == _webView)
        {
            _webView = null;
            return true;
        }
        return false;
    }

    int topInset;
    int leftInset;
    int bottomInset;

    /// <summary>
    /// Insets are 30% of screen height at the top, 16% at the bottom, and 16% of width on each
    /// side, the same in every orientation. At 1280 by 720, that gives 216 top, 204 left, 115
    /// bottom and 204 right.
    /// </summary>
    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        topInset = (int)(UniWebViewHelper.screenHeight * 0.3f);
        bottomInset = (int)(UniWebViewHelper.screenHeight * 0.16f);
        leftInset = (int)(UniWebViewHelper.screenWidth * 0.16f);
        if (orientation == UniWebViewOrientation.Portrait)
        {
            return new UniWebViewEdgeInsets(topInset, leftInset, bottomInset, leftInset);
        }

        return new UniWebViewEdgeInsets(topInset, leftInset, bottomInset, leftInset);
    }

    #endregion
    #region readAwards
    /// <summary>
    /// Output of readAwards and readAwardsOff, taken by InitActivities after each call.
    /// </summary>
    actAward[] newAwards;
    /// <summary>
    /// Reads one award list, then for each award the nested list that follows it, recursively,
    /// flattening everything into newAwards in reading order. parent holds the nesting depth, 0 for
    /// the top level. For example, count 2 with A having one child B (whose own count is 0) and C
    /// having count 0 gives A(0), B(1), C(0). Offline mode uses the flat reader instead.
    /// </summary>
    void readAwards(RM_ByteBuffer byteBuffer, int parent = -1)
    {
        if (RM_Common.NetworkManager.OFFLINMODE)
        {
            readAwardsOff(byteBuffer);
            return;
        }
        parent++;

		ushort _iAward = byteBuffer.readUInt16();
		for (int i = 0; i < _iAward; i ++ )
		{
			actAward award = new actAward();
			award.awardType = byteBuffer.readUInt8();       // award type
			award.amount = byteBuffer.readUInt32();         // award amount
			award.param = byteBuffer.readUInt32();          // award param
            award.icon = byteBuffer.readUInt8();            // award icon
            award.parent = parent;                      //award partent
            Array.Resize<actAward>(ref newAwards, newAwards.Length + 1);
            newAwards[newAwards.Length - 1] = award;
            readAwards(byteBuffer, parent);
		}
    }

    /// <summary>
    /// Offline records carry no nested lists. The icon byte is copied into parent, and newAwards is
    /// reset here rather than by the caller.
    /// </summary>
    void readAwardsOff(RM_ByteBuffer byteBuffer)
    {
        newAwards = new actAward[0];
        ushort _iAward = byteBuffer.readUInt16();
        for (int i = 0; i < _iAward; i++)
        {
            actAward award = new actAward();
            award.awardType = byteBuffer.readUInt8();       // award type
            award.amount = byteBuffer.readUInt32();         // award amount
            award.param = byteBuffer.readUInt32();          // award param
            award.icon = byteBuffer.readUInt8();            // award icon
            award.parent = award.icon;                      //award partent
            Array.Resize<actAward>(ref newAwards, newAwards.Length + 1);
            newAwards[newAwards.Length - 1] = award;
        }
    }

    /// <summary>
    /// One parsed campaign. step is the 1-based current entry and rises in getReward. progress is a
    /// counter for types 3 and 6, a bit mask of taken entries for type 2, and is compared with 0 or
    /// 1 for types 5 and 10. Times are display strings from getTime.
    /// </summary>
    public class campaign
    {
        public byte id;
        public byte type;
        public string startTime;
        public string endTime;
        public byte step;
        public uint progress;
        public string title;
        public string desc;
        public actDetail[] details;

    }

    /// <summary>
    /// One campaign entry. type, isAccumulate, param1 and param2 feed conditionInfo, and param1 is
    /// also the progress threshold in initInfo3 and close. For type 8 campaigns the title is a
    /// goods key.
    /// </summary>
    public class actDetail
    {
        public byte type;
        public byte isAccumulate;
        public uint param1;
        public uint param2;
        public string title;
        public actAward[] awards;

    }

    /// <summary>
    /// One award. awardType selects the icon and the crediting, param is an item, equipment or pet
    /// id, a nonzero icon marks a gift box, and parent is the nesting depth online or the icon
    /// value offline.
    /// </summary>
    public class actAward
    {
        public byte awardType;
        public uint amount;
        public uint param;
        public byte icon;
        public int parent;

    }
    #endregion

    /// <summary>
    /// Holds the info panels of one campaign, in entry order.
    /// </summary>
    public class mActInfos
    {
        public GameObject[] infos;
    }
}
