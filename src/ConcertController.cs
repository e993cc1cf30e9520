/*
 * Builds and drives the concert screen, where three tiers (area, country and world) each cost
 * stamina and a rising diamond price. Start wires the buttons, sets the level locks and calls
 * setDisplayProgress, which fills every label from RM_ConcertProperty, RM_Config and the VIP
 * limits. A tier handler checks stamina and diamonds against the shown price, records the tier in
 * displayType and sends the display request. _getDisplayResult reads the server reply, updates
 * user and concert state, deducts the price still shown on the label, shows the result dialog and
 * then calls setDisplayProgress to redraw every label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class ConcertController : MonoBehaviour {

    #region var
    public GameObject areaDisplayButton;
    public GameObject countryDisplayButton;
    public GameObject worldDisplayButton;

	public GameObject areaDisplayDes;
	public GameObject countryDisplayDes;
	public GameObject worldDisplayDes;
	public GameObject countryLock;
	public GameObject worldLock;

    public UILabel areaDisplayLabel;
    public UILabel countryDisplayLabel;
    public UILabel worldDisplayLabel;

    public UILabel areaStamina;
    public UILabel countryStamina;
    public UILabel worldStamina;

    public GameObject rankButton;
    public GameObject rewardButton;

    public UILabel populationRank;
    public UILabel populationValue;

    public GameObject preDisplayResultDialog;
    /// <summary>
    /// Result dialog created on each successful display; each new result replaces this reference
    /// with a fresh instance.
    /// </summary>
    GameObject mDisplayResultDialog;

    public GameObject preRankingPanel;
    GameObject mRankingPanel;

    public GameObject preRewardPanel;
    GameObject mRewardPanel;

    public GameObject preWarningtips;
	public GameObject preaddenergy;

    private Transform UIroot;

    /// <summary>
    /// Tier of the request in flight (1 area, 2 country, 3 world), set just before sending so the
    /// shared callback knows which tier's state to update.
    /// </summary>
    private byte displayType;
	public GameObject RuleBTN;
	public GameObject Rules;
	/// <summary>
	/// VIP stamina reduction, read in setDisplayProgress and subtracted from every tier's stamina
	/// cost, both when checking energy and when deducting it.
	/// </summary>
	byte staminaDiscount = 0;

    #endregion



    /// <summary>
    /// UIroot is found by tag, so an object tagged "UIroot" must exist when this runs; addenergy
    /// and tovip depend on it.
    /// </summary>
    void Start()
    {
        UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;
        UIEventListener.Get(areaDisplayButton).onClick = areaDisplay;
        UIEventListener.Get(countryDisplayButton).onClick = countryDisplay;
        UIEventListener.Get(worldDisplayButton).onClick = worldDisplay;
        UIEventListener.Get(rankButton).onClick = getRankPanel;
        UIEventListener.Get(rewardButton).onClick = showReward;
        // The lock overlays take clicks on their "Sprite" child, which show the level requirement
        // instead of starting a display.
        UIEventListener.Get(countryLock.transform.FindChild("Sprite").gameObject).onClick = toCountry;
        UIEventListener.Get(worldLock.transform.FindChild("Sprite").gameObject).onClick = toWorld;
        UIEventListener.Get(RuleBTN).onClick = ShowRules;
        setDisplayProgress();
        // Level gates the tiers: below 10 both locks show, 10 to 19 unlocks country only, and 20
        // or more unlocks both.
        if (RM_Common.UserProperty._level>=10&&RM_Common.UserProperty._level<20)
        {
            countryLock.SetActive(false);
            worldLock.SetActive(true);
        }
        else if (RM_Common.UserProperty._level>=20)
        {
            countryLock.SetActive(false);
            worldLock.SetActive(false);
        }
        else
        {
            countryLock.SetActive(true);
            worldLock.SetActive(true);
        }

    }

	/// <summary>
	/// Shows the rules overlay and makes a click on it hide it again.
	/// </summary>
	void ShowRules(GameObject obj)
	{
        RM_SoundManager.PlaySound("ClipButtonClick");
		Rules.SetActive (true);
		UIEventListener.Get (Rules).onClick = Disablerules;
	}
	/// <summary>
	/// Hides whatever object was clicked; it is only bound to Rules, so this closes the overlay.
	/// </summary>
	void Disablerules(GameObject obj)
	{
		obj.SetActive (false);
			}


	/// <summary>
	/// Recomputes every tier's labels from current state; it runs at start and again after each
	/// result, so it must depend only on global state.
	/// </summary>
	void setDisplayProgress()
	{

        populationRank.text = RM_ConcertProperty.rewardPoint + "";
        populationValue.text = RM_ConcertProperty._populationValue + "";
        // A nonzero city id marks the player as located, and the ranking panel receives the
        // province and city through static fields before it is opened.
        if (RM_ConcertProperty._cityId != 0)
        {
            ConcertRankPanelController.located = true;
            ConcertRankPanelController.provinceId = RM_ConcertProperty._provinceId;
            ConcertRankPanelController.cityId = RM_ConcertProperty._cityId;
        }

        staminaDiscount = RM_VIPAddition.getShowStaminaCost();
        // Shown stamina is the config cost minus the VIP discount, for example a cost of 10 with a
        // discount of 2 shows 8.
        areaStamina.text = (RM_Config.concertPrices[0].staminaCost-staminaDiscount) + "";
        countryStamina.text = (RM_Config.concertPrices[1].staminaCost - staminaDiscount) + "";
        worldStamina.text = (RM_Config.concertPrices[2].staminaCost - staminaDiscount) + "";
        uint areaPopulationExchange = (RM_Config.concertPrices[0].priceCap - RM_Config.concertPrices[0].startPrice) / RM_Config.concertPrices[0].pricePerTime;
        uint countryPopulationExchange = (RM_Config.concertPrices[1].priceCap - RM_Config.concertPrices[1].startPrice) / RM_Config.concertPrices[1].pricePerTime;
        uint worldPopulationExchange = (RM_Config.concertPrices[2].priceCap - RM_Config.concertPrices[2].startPrice) / RM_Config.concertPrices[2].pricePerTime;
        // The first area display of a cycle (progress 0) shows the localized Free text;
        // areaDisplay treats a non-numeric label as a cost of 0.
        if (RM_ConcertProperty.areaDisplayProgress == 0)
        {
            areaDisplayLabel.text = RM_StringEnum.text(StringEnum.Free);
        }
        else if (RM_ConcertProperty.areaDisplayProgress >= RM_VIPAddition.getAreaShowNum())
        {
            // Price is startPrice + progress × pricePerTime, capped at priceCap; with start 10,
            // step 5 and cap 30, progress 2 shows "20" and progress 6 (40) shows "30".
            areaDisplayLabel.text = RM_Config.concertPrices[0].priceCap > (RM_Config.concertPrices[0].startPrice + RM_ConcertProperty.areaDisplayProgress*RM_Config.concertPrices[0].pricePerTime) ? "" + (RM_Config.concertPrices[0].startPrice + RM_ConcertProperty.areaDisplayProgress*RM_Config.concertPrices[0].pricePerTime) : RM_Config.concertPrices[0].priceCap.ToString();
            areaDisplayButton.GetComponent<UISprite>().spriteName = "Button-h";
        }
        else
        {
            areaDisplayLabel.text = RM_Config.concertPrices[0].priceCap > (RM_Config.concertPrices[0].startPrice + RM_ConcertProperty.areaDisplayProgress*RM_Config.concertPrices[0].pricePerTime) ? "" + (RM_Config.concertPrices[0].startPrice + RM_ConcertProperty.areaDisplayProgress*RM_Config.concertPrices[0].pricePerTime) : RM_Config.concertPrices[0].priceCap.ToString();
        }
        // The Times label shows remaining/limit, for example a limit of 5 with progress 2 gives
        // "3/5".
        areaDisplayButton.transform.FindChild("Times").GetComponent<UILabel>().text = 
            (RM_VIPAddition.getAreaShowNum() - RM_ConcertProperty.areaDisplayProgress) + "/"+RM_VIPAddition.getAreaShowNum();

        // Country appears only when population reaches the tier's popReq; otherwise the button
        // hides and its description shows in its place.
        if (RM_ConcertProperty._populationValue >= RM_Config.concertTypes[1].popReq)
        {

            countryDisplayButton.SetActive(true);
            countryDisplayDes.SetActive(false);
            // Both branches compute the same capped price, and only the exhausted branch also
            // changes the sprite.
            if (RM_ConcertProperty.countryDisplayProgress < RM_VIPAddition.getCountryShowNum())
            {
                countryDisplayLabel.text = RM_Config.concertPrices[1].priceCap > (RM_Config.concertPrices[1].startPrice + RM_ConcertProperty.countryDisplayProgress*RM_Config.concertPrices[1].pricePerTime) ? "" + (RM_Config.concertPrices[1].startPrice + RM_ConcertProperty.countryDisplayProgress*RM_Config.concertPrices[1].pricePerTime) : RM_Config.concertPrices[1].priceCap.ToString();
            }
            else
            {
                countryDisplayLabel.text = RM_Config.concertPrices[1].priceCap > (RM_Config.concertPrices[1].startPrice + RM_ConcertProperty.countryDisplayProgress*RM_Config.concertPrices[1].pricePerTime) ? "" + (RM_Config.concertPrices[1].startPrice + RM_ConcertProperty.countryDisplayProgress*RM_Config.concertPrices[1].pricePerTime) : RM_Config.concertPrices[1].priceCap.ToString();
                countryDisplayButton.GetComponent<UISprite>().spriteName = "Button-h";
            }
            countryDisplayButton.transform.FindChild("Times").GetComponent<UILabel>().text = (RM_VIPAddition.getCountryShowNum() - RM_ConcertProperty.countryDisplayProgress) + "/"+RM_VIPAddition.getCountryShowNum();

        }
        else
        {
            countryDisplayButton.SetActive(false);
            countryDisplayDes.SetActive(true);
        }

        // World follows the same popularity gate, pricing and remaining-count pattern as country,
        // using index 2.
        if (RM_ConcertProperty._populationValue >= RM_Config.concertTypes[2].popReq)
        {
            worldDisplayButton.SetActive(true);
            worldDisplayDes.SetActive(false);
            if (RM_ConcertProperty.worldDisplayProgress < RM_VIPAddition.getWorldShowNum())
            {
                worldDisplayLabel.text = RM_Config.concertPrices[2].priceCap > (RM_Config.concertPrices[2].startPrice + RM_ConcertProperty.worldDisplayProgress*RM_Config.concertPrices[2].pricePerTime) ? "" + (RM_Config.concertPrices[2].startPrice + RM_ConcertProperty.worldDisplayProgress*RM_Config.concertPrices[2].pricePerTime) : RM_Config.concertPrices[2].priceCap.ToString();

            }
            else
            {
                worldDisplayLabel.text = RM_Config.concertPrices[2].priceCap > (RM_Config.concertPrices[2].startPrice + RM_ConcertProperty.worldDisplayProgress*RM_Config.concertPrices[2].pricePerTime) ? "" + (RM_Config.concertPrices[2].startPrice + RM_ConcertProperty.worldDisplayProgress*RM_Config.concertPrices[2].pricePerTime) : RM_Config.concertPrices[2].priceCap.ToString();
                worldDisplayButton.GetComponent<UISprite>().spriteName = "Button-h";
            }
            worldDisplayButton.transform.FindChild("Times").GetComponent<UILabel>().text = (RM_VIPAddition.getWorldShowNum() - RM_ConcertProperty.worldDisplayProgress) + "/"+RM_VIPAddition.getWorldShowNum();
        }
        else
        {
            worldDisplayButton.SetActive(false);
            worldDisplayDes.SetActive(true);
        }

    }
   
    void setDisplayType(byte num)
    {
        displayType = num;
    }

    /// <summary>
    /// Creates the prefab as a sibling of the given transform by using that transform's parent,
    /// copies its local position and rotation, and resets scale to 1.
    /// </summary>
    GameObject initObject(GameObject prefab, Transform parents, bool isVisible)
    {
        GameObject  temp = Instantiate(prefab) as GameObject;
        temp.transform.parent = parents.parent;
        temp.transform.localPosition = parents.localPosition;
        temp.transform.localRotation = parents.localRotation;
        temp.transform.localScale = new Vector3(1f, 1f, 1f);
        temp.SetActive(isVisible);
        return temp;
    }


   /// <summary>
   /// Reads the price back from the label text, so it relies on setDisplayProgress having run after
   /// the last state change.
   /// </summary>
   public void areaDisplay(GameObject obj)
    {
        string areaDisplay = areaDisplayLabel.text;
        uint areaQuantity;
        #region if money less then 100, show the details of check in.
        string pattern = @"^[0-9]+";
        Regex re = new Regex(pattern);

        // A label equal to "free" or not starting with a digit counts as a cost of 0; otherwise
        // the whole label is parsed as the diamond price.
        if (areaDisplay == "free" || !re.IsMatch(areaDisplay))
        {
            areaQuantity = 0;
        }
        else
        {
            areaQuantity = uint.Parse(areaDisplay);
        }
        #endregion
        // Stamina is checked before diamonds, so a player short of both sees the stamina prompt,
        // whose OK action opens the energy purchase panel.
        if (RM_Common.UserProperty.energy >= RM_Config.concertPrices[0].staminaCost-staminaDiscount)
        {
            if (RM_Common.UserProperty.diamond >= areaQuantity)
            {
                // displayType must be set before sending, because _getDisplayResult uses it to
                // choose the tier's counters and stamina cost.
                setDisplayType(1);
                RM_Request.concertDisplayRequest(1, new RM_NetworkManager.ReceivePacket((int state, byte[] content) =>
                {
                    _getDisplayResult(state, content);
                    // Area displays also advance the tutorial: if the state has not yet passed
                    // step 4's tutorialId, it is moved to that id + 1 and reported to the server
                    // two seconds later.
                    if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps[4].tutorialId)
                    {
                        RM_GlobalData.tutorialState = (ushort)(RM_Config.userLevelUps[4].tutorialId + 1);
                        StartCoroutine(relayTutorial());
                    }
                }));
               
            }
            else
            {
                RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), TIPS.WORRING);
            }
        }
        else
        {
            RM_MessageBoxManager.showOnlyOKMessageBox(addenergy, "体力不足，" + RM_StringEnum.text(StringEnum.YesOrNoBuy));
        }

    }
    /// <summary>
    /// Waits two seconds, then reports the advanced tutorial state through AccessoryMethod.
    /// </summary>
    IEnumerator relayTutorial()
    {
        yield return new WaitForSeconds(2);
        AccessoryMethod.returnTutorialStateRequest((ushort)(RM_Config.userLevelUps[4].tutorialId + 1));
    }
    /// <summary>
    /// The country label is parsed directly, which works because the button is only active when
    /// setDisplayProgress has written a numeric price.
    /// </summary>
    void countryDisplay(GameObject obj)
    {
        string countryDisplay = countryDisplayLabel.text;
        uint countryQuantity = uint.Parse(countryDisplay);
        if (RM_Common.UserProperty.energy >= (RM_Config.concertPrices[1].staminaCost-staminaDiscount))
        {
            if (RM_Common.UserProperty.diamond >= countryQuantity)
            {
                setDisplayType(2);
                // The country and world requests pass _getDisplayResult straight through; only the
                // area request wraps it to add the tutorial step.
                RM_Request.concertDisplayRequest(2, new RM_NetworkManager.ReceivePacket(_getDisplayResult));
            }
            else
            {
                RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), TIPS.WORRING);
            }
        }
        else
        {
            RM_MessageBoxManager.showConfirmAndCancelMessageBox(addenergy, null, "体力不足，是否购买");
        }

    }
    /// <summary>
    /// Same flow as countryDisplay with tier 3 and price index 2.
    /// </summary>
    void worldDisplay(GameObject obj)
    {
        string worldDisplay = worldDisplayLabel.text;
        uint worldQuantity = uint.Parse(worldDisplay);
        if (RM_Common.UserProperty.energy >= RM_Config.concertPrices[2].staminaCost-staminaDiscount)
        {
            if (RM_Common.UserProperty.diamond >= worldQuantity)
            {
                setDisplayType(3);
                RM_Request.concertDisplayRequest(3, new RM_NetworkManager.ReceivePacket(_getDisplayResult));
            }
            else
            {
                RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), TIPS.WORRING);
            }
        }
        else
        {
            RM_MessageBoxManager.showConfirmAndCancelMessageBox(addenergy, null, "体力不足，是否购买");			
        }
    }


    /// <summary>
    /// Opens a new ranking panel next to this object on each click, using the located, province and
    /// city statics set in setDisplayProgress.
    /// </summary>
    public void getRankPanel(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick" );
        mRankingPanel = initObject(preRankingPanel, transform, true);
    }

    void showReward(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick");
        mRewardPanel = initObject(preRewardPanel, transform, true);
    }
	/// <summary>
	/// Opens the energy purchase panel under UIroot and attaches the Energy component to it.
	/// </summary>
	void addenergy()
	{
        RM_SoundManager.PlaySound("ClipButtonClick" );
		GameObject energyPanel = MenuSceneCommonMethod.initObject(preaddenergy, UIroot, true);
		energyPanel.AddComponent<Energy>();
	}

    /// <summary>
    /// Delegates to the MainSceneController on UIroot's "Controller" child to open the VIP dialog.
    /// </summary>
    void tovip()
    {
        UIroot.FindChild("Controller").GetComponent<MainSceneController>().toVIPDialog(null);
    }
    /// <summary>
    /// Shared result handler for every tier, and it always stops the waiting indicator first.
    /// </summary>
    void _getDisplayResult(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        // A state of 62 is handled before CheckState and shows a prompt whose OK action opens the
        // VIP dialog, then returns without touching any counters.
        if (state == 62)
        {
            RM_MessageBoxManager.showOnlyOKMessageBox(tovip, "次数用尽，充值VIP可增加巡演次数，" + RM_StringEnum.text(StringEnum.YesOrNoBuy).Substring(0, 1) + "充值");
            return;
        }
        // Any other state that fails CheckState returns before the reply is read, leaving stamina,
        // diamonds and progress unchanged.
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
            RM_SoundManager.PlaySound("jiesuan");
                RM_ByteBuffer byteBuffer = new RM_ByteBuffer(256);
                byteBuffer.writeBytes(content, 0, uint.MaxValue);
        // Fields are read in a fixed order (uint16 layout, uint8 rank, uint32 audience, uint32
        // coin, uint8 reward), which must match the server's packet layout.
        short layoutType = (short) byteBuffer.readUInt16();
        byte typeRank = byteBuffer.readUInt8();
        int numberAudiences = (int) byteBuffer.readUInt32();
        int numberCoin = (int) byteBuffer.readUInt32();
        byte reward = byteBuffer.readUInt8();
        mDisplayResultDialog = initObject(preDisplayResultDialog, transform, true);
        RM_ConcertProperty._populationValue+=  (uint)numberAudiences;
        RM_GlobalData.Popularity += (uint)numberAudiences;
        RM_Common.UserProperty.coin += (uint)numberCoin;
        // Stamina cost is indexed by displayType - 1, so displayType must be 1 to 3 here, with the
        // VIP discount applied as in the pre-check.
        RM_Common.UserProperty.energy -= (byte)(RM_Config.concertPrices[displayType - 1].staminaCost-staminaDiscount);
        RM_ConcertProperty.rewardPoint += reward;
        if (displayType == 3)
        {
            mDisplayResultDialog.GetComponent<ConcertDiaplayDialogController>().setInformation(3, typeRank, numberAudiences, numberCoin, reward, layoutType);
            // The diamond price is taken from the label before setDisplayProgress runs at the end,
            // so it still holds the price the player was shown and charged.
            uint worldQuantity = uint.Parse(worldDisplayLabel.text);
            RM_ConcertProperty.worldDisplayProgress++;
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.Concerts, 1, 3);
            RM_Common.UserProperty.diamond -=  worldQuantity;
        }
        else if (displayType == 2)
        { 
            mDisplayResultDialog.GetComponent<ConcertDiaplayDialogController>().setInformation(2, typeRank, numberAudiences, numberCoin, reward, layoutType);            uint countryQuantity = uint.Parse(countryDisplayLabel.text);
            RM_ConcertProperty.countryDisplayProgress++;
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.Concerts, 1, 2);
            RM_Common.UserProperty.diamond -= countryQuantity;
        }
        else if (displayType == 1)
        { 
            // The area price is derived again in the same way as in areaDisplay, but here the
            // label is compared with a different free-text literal.
            mDisplayResultDialog.GetComponent<ConcertDiaplayDialogController>().setInformation(1, typeRank, numberAudiences, numberCoin, reward, layoutType);            string areaDisplay = areaDisplayLabel.text;
            uint areaQuantity;
            #region if money less then 100, show the details of check in.
            string pattern = @"^[0-9]+";
            Regex re = new Regex(pattern);

            if (areaDisplay == "免费" || !re.IsMatch(areaDisplay))
            {
                areaQuantity = 0;
            }
            else
            {
                areaQuantity = uint.Parse(areaDisplay);
            }
            #endregion
            RM_ConcertProperty.areaDisplayProgress++;
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.Concerts, 1, 1);
            RM_Common.UserProperty.diamond -= areaQuantity;
        }
        // The cached province, region and country lists are discarded after each display.
        RM_ConcertProperty.provinceList = null;
        RM_ConcertProperty.regionList = null;
        RM_ConcertProperty.countryList = null;
        TaskTool.updateTaskCourse(TaskTool.taskType.Concerts, 1);
        // Redrawing last makes the next click read the new price, remaining count and any newly
        // unlocked tier.
        setDisplayProgress();

    }

	/// <summary>
	/// Builds the locked-tier notice from the level number 10, one character of the localized Level
	/// text and configured character strings.
	/// </summary>
	void toCountry(GameObject g)
	{
		RM_MessageBoxManager.showTextMessageBox (10+RM_StringEnum.text(StringEnum.Level).Substring(1,1)
		                                         +RM_Config.charStrings[10].characterString+RM_Config.charStrings[103].characterString+RM_Config.charStrings[105].characterString);
	}
	/// <summary>
	/// Same notice as toCountry but for level 20, using a different configured string.
	/// </summary>
	void toWorld(GameObject g)
	{
		RM_MessageBoxManager.showTextMessageBox (20+RM_StringEnum.text(StringEnum.Level).Substring(1,1)
		                                         +RM_Config.charStrings[10].characterString+RM_Config.charStrings[104].characterString+RM_Config.charStrings[105].characterString);
	}
}
