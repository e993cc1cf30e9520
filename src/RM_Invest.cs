/*
 * Runs the investment-plan dialog. A click fetches the purchased plan types and claimed reward ids
 * from the server, parses them into InvestPlan, and builds the dialog once from the prefab and
 * RM_Config.investPlans. Later clicks reuse the dialog through resetInvestPanel, which refetches
 * and rebuilds when the player's level has risen past lastUserLevel. Buying first loads goods
 * prices through a VIP-info request if none are cached, then clears the cached state and dialog
 * before passing the button's name to the payment flow. Claimable reward buttons are named
 * "type_id" and kept in awardBtns, and getInvestAward splits that name back into request
 * parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class RM_Invest : MonoBehaviour {
	
	public static RM_Invest instance = null;
	public GameObject preInvestDialog,preInvestItem,preStars;
	public UIAtlas allMeterial,Equipments,pet;
	
	/// <summary>
	/// mInvestDialog is created lazily in getInvestStateCallback and destroyed on purchase or
	/// level-up; Unity's null comparison then treats the destroyed object as missing, so the next
	/// state callback builds a new one.
	/// </summary>
	GameObject mInvestDialog,redPoint;
	
	private GameObject stars;
	
	//Key->1.diamand 2.nameplate Value->1.
	private Dictionary<byte, Dictionary<byte, byte>> InvestPlan;
	/// <summary>
	/// Player level when the panel was last built; a higher current level makes resetInvestPanel
	/// refetch and lets checkRedPoint light the red dot.
	/// </summary>
	private byte lastUserLevel = 1;
	/// <summary>
	/// Maps "1_&lt;id&gt;" or "2_&lt;id&gt;" to the reward buttons of purchased plans that are
	/// still unclaimed, so resetInvestPanel can disable them by level.
	/// </summary>
	Dictionary<string, GameObject> awardBtns;
	/// <summary>
	/// Buttons remembered across an asynchronous request so the callback knows which purchase to
	/// retry or which claim button to update.
	/// </summary>
	GameObject lastBuyButton,lastAwawdButton;
	/// <summary>
	/// {type, id} of the claim in flight, matched in getInvestAwardCallback against the configured
	/// plans.
	/// </summary>
	byte[] lastParam;
	bool inBox;

	void Start(){
		instance = this;
		redPoint = this.transform.FindChild ("RedPoint").gameObject;
	}
	
	void OnClick() {
		// A null InvestPlan means the state was never fetched or was cleared by buyInvest, so it
		// is fetched again.
		if(InvestPlan == null){
			RM_Request.getInvestState(getInvestStateCallback);
		}else{
			resetInvestPanel();
		}
	}
	
	void getInvestStateCallback(int state,byte[] content){
		Waiting.instance.StopWaiting(true);
		if(!RM_NetworkManager.CheckState(state, content)){
			return;
		}
		
		// Copies the whole response into a buffer for sequential reads.
		RM_ByteBuffer buffer = new RM_ByteBuffer(content.Length);
		buffer.writeBytes(content,0,uint.MaxValue);
		InvestPlan = new Dictionary<byte, Dictionary<byte, byte>>();
		
		// Layout: ushort plan-type count; for each type, a byte type, a ushort id count, then one
		// byte per claimed id. For example, type 1 with ids 3 and 5 gives InvestPlan[1] = {3:1,
		// 5:1}. Only the keys are ever checked. Dictionary.Add throws on a repeated type or id.
		ushort m_size = buffer.readUInt16();
		for(int i=0; i<m_size; i++){
			byte m_Type = buffer.readUInt8();
			ushort m_Idsize = buffer.readUInt16();
			Dictionary<byte, byte> hashTables = new Dictionary<byte, byte>();
			for(int j=0; j<m_Idsize; j++){
				byte m_Id = buffer.readUInt8();
				hashTables.Add(m_Id, (byte)1);
			}
			InvestPlan.Add(m_Type, hashTables);
		}
		
		// The dialog is built only once; later state fetches refresh the existing one.
		if(mInvestDialog == null){
			mInvestDialog = Instantiate(preInvestDialog)as GameObject;
			mInvestDialog.transform.parent = this.transform.parent;
			mInvestDialog.transform.localScale = Vector3.one;
			mInvestDialog.transform.localPosition = Vector3.zero;
			mInvestDialog.SetActive(false);
			// The close button only hides the dialog, so its state survives until the next open.
			UIEventListener.Get(mInvestDialog.transform.FindChild("BlackBg").FindChild("CloseBtn").gameObject).onClick = delegate(GameObject g){
				mInvestDialog.SetActive(false);
			};
			initInvestPanel();
		}else{
			resetInvestPanel();
		}
	}
	
	/// <summary>
	/// Fills the freshly created dialog: tab switching, buy buttons, and one reward row per
	/// configured plan. It then hides both tabs and hands off to resetInvestPanel for level gating
	/// and display.
	/// </summary>
	void initInvestPanel(){
		lastUserLevel = RM_Common.UserProperty.level;
		GameObject diamandSmallBtn,nameplateSmallBtn,weekCardBigBtn,weekCardBigBtnReward;
		UIEventListener.Get(mInvestDialog.transform.FindChild("BlackBg").FindChild("NameplateBtn").gameObject).onClick = delegate(GameObject g){
			mInvestDialog.transform.FindChild("BlackBg").FindChild("Nameplate").gameObject.SetActive(true);
			mInvestDialog.transform.FindChild("BlackBg").FindChild("Diamond").gameObject.SetActive(false);
		};
		UIEventListener.Get(mInvestDialog.transform.FindChild("BlackBg").FindChild("DiamondBtn").gameObject).onClick = delegate(GameObject g){
			mInvestDialog.transform.FindChild("BlackBg").FindChild("Nameplate").gameObject.SetActive(false);
			mInvestDialog.transform.FindChild("BlackBg").FindChild("Diamond").gameObject.SetActive(true);
		};
		
		diamandSmallBtn = mInvestDialog.transform.FindChild ("BlackBg").FindChild ("Diamond").FindChild ("investPlan_1").gameObject;
		nameplateSmallBtn = mInvestDialog.transform.FindChild ("BlackBg").FindChild ("Nameplate").FindChild ("investPlan_2").gameObject;
		weekCardBigBtn = mInvestDialog.transform.FindChild ("BlackBg").FindChild ("WeekCard").FindChild ("weekCard").gameObject;
		weekCardBigBtnReward = mInvestDialog.transform.FindChild ("BlackBg").FindChild ("WeekCard").FindChild ("RewardButton").gameObject;
		
		// A purchased plan type gets its buy button disabled and its label rebuilt from pieces of
		// two localized strings.
		if(InvestPlan.ContainsKey((byte)1)){
			diamandSmallBtn.GetComponent<UIButton>().isEnabled = false;
			diamandSmallBtn.transform.FindChild("Label").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadySent).Substring(0,1) + RM_StringEnum.text(StringEnum.YesOrNoBuy).Substring(1,2);
		}
		
		if(InvestPlan.ContainsKey((byte)2)){
			nameplateSmallBtn.GetComponent<UIButton>().isEnabled = false;
			nameplateSmallBtn.transform.FindChild("Label").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadySent).Substring(0,1) + RM_StringEnum.text(StringEnum.YesOrNoBuy).Substring(1,2);
		}
		
		// All three buy buttons share buyInvest, which passes the clicked button's object name to
		// the payment flow, so the prefab names identify the product.
		UIEventListener.Get(diamandSmallBtn).onClick = buyInvest;
		UIEventListener.Get(nameplateSmallBtn).onClick = buyInvest;
		UIEventListener.Get(weekCardBigBtn).onClick = buyInvest;
		UIEventListener.Get(weekCardBigBtnReward).onClick = getWeekCardReward;
		
		Transform diamandBg = mInvestDialog.transform.FindChild("BlackBg").FindChild("Diamond").FindChild("DiamandPanel");
		Transform nameplateBg = mInvestDialog.transform.FindChild("BlackBg").FindChild("Nameplate").FindChild("NameplatePanel");
		awardBtns = new Dictionary<string, GameObject>();
		
		GameObject item;
		Transform rewardBtn;
		// One row per configured plan, placed in the grid under the diamond panel for type 1 and
		// under the nameplate panel for any other type.
		foreach(RM_Config.InvestPlan investPlan in RM_Config.investPlans){
			item = Instantiate(preInvestItem)as GameObject;
			item.transform.parent = investPlan.type == 1 ? diamandBg.transform.GetChild(0) : nameplateBg.transform.GetChild(0);
			item.transform.localScale = Vector3.one;
			// Prepends the required level to the label text already in the prefab.
			item.transform.FindChild("RewardLabel").GetComponent<UILabel>().text = investPlan.requirePlayerLv.ToString()+item.transform.FindChild("RewardLabel").GetComponent<UILabel>().text;
			List<uint[]> rewards = AccessoryMethod.findRewardConfig((short)investPlan.awardId, 0u);
			showAwards(item.transform.FindChild("Rewards"),rewards);
			
			rewardBtn = item.transform.FindChild("RewardBtn");
			// Three cases. If the plan type is purchased and this id is already claimed, the
			// button is disabled and shows "claimed". If purchased and unclaimed, it is enabled,
			// renamed "type_id" and registered. If not purchased, it is enabled with a message box
			// when the level is reached, and disabled otherwise.
			if(InvestPlan.ContainsKey((byte)1) && investPlan.type == 1)
			{
				if(InvestPlan[(byte)1].ContainsKey(investPlan.id))
				{
					rewardBtn.GetComponent<UIButton>().isEnabled = false;
					rewardBtn.FindChild("Label").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed);
				}
				else
				{
					rewardBtn.GetComponent<UIButton>().isEnabled = true;
					UIEventListener.Get(rewardBtn.gameObject).onClick = getInvestAward;
					rewardBtn.gameObject.name = "1_"+investPlan.id;
					// Add throws if the configuration repeats the same type and id.
					awardBtns.Add(rewardBtn.gameObject.name,rewardBtn.gameObject);
				}
			}
			else if(InvestPlan.ContainsKey((byte)2) && investPlan.type == 2)
			{
				if(InvestPlan[(byte)2].ContainsKey(investPlan.id))
				{
					rewardBtn.GetComponent<UIButton>().isEnabled = false;
					rewardBtn.FindChild("Label").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed);
				}
				else
				{
					rewardBtn.GetComponent<UIButton>().isEnabled = true;
					UIEventListener.Get(rewardBtn.gameObject).onClick = getInvestAward;
					rewardBtn.gameObject.name = "2_"+investPlan.id;
					awardBtns.Add(rewardBtn.gameObject.name,rewardBtn.gameObject);
				}
			}
			else
			{
				// Here the button only shows a message box; the claim handler is attached only to
				// purchased plans.
				if(lastUserLevel >= investPlan.requirePlayerLv)
				{
					rewardBtn.GetComponent<UIButton>().isEnabled = true;
					UIEventListener.Get(rewardBtn.gameObject).onClick  = delegate (GameObject g){
						RM_MessageBoxManager.showTextMessageBox(RM_Config.charStrings[135].characterString,0);
					};
				}
				else
				{
					rewardBtn.GetComponent<UIButton>().isEnabled = false;
				}
			}
		}
		// Reposition runs after all rows are added so each grid lays them out once.
		diamandBg.GetChild(0).GetComponent<UIGrid>().Reposition();
		nameplateBg.GetChild(0).GetComponent<UIGrid>().Reposition();
		mInvestDialog.transform.FindChild("BlackBg").FindChild("Nameplate").gameObject.SetActive(false);
		mInvestDialog.transform.FindChild("BlackBg").FindChild("Diamond").gameObject.SetActive(false);
		// Purchased-but-unclaimed buttons are enabled regardless of level above; resetInvestPanel
		// now disables those above the current level.
		resetInvestPanel();
	}
	
	void resetInvestPanel(){
		// A level-up invalidates the built rows, so the dialog is destroyed and the state
		// refetched; the callback then builds a new dialog.
		if(RM_Common.UserProperty.level > lastUserLevel){
			lastUserLevel = RM_Common.UserProperty.level;
			Destroy(mInvestDialog);
			RM_Request.getInvestState(getInvestStateCallback);
		}
		
		// Zeroing both the clip offset and the panel position scrolls each list back to its start.
		mInvestDialog.transform.FindChild("BlackBg").FindChild("Diamond").FindChild("DiamandPanel").GetComponent<UIScrollView>().panel.clipOffset = Vector2.zero;
		mInvestDialog.transform.FindChild("BlackBg").FindChild("Diamond").FindChild("DiamandPanel").localPosition = Vector3.zero;
		
		mInvestDialog.transform.FindChild("BlackBg").FindChild("Nameplate").FindChild("NameplatePanel").GetComponent<UIScrollView>().panel.clipOffset = Vector2.zero;
		mInvestDialog.transform.FindChild("BlackBg").FindChild("Nameplate").FindChild("NameplatePanel").localPosition = Vector3.zero;
		
		string key = string.Empty;
		// Only disables buttons, never re-enables them. For example, with requirePlayerLv 20 and
		// level 15, the button "1_<id>" is disabled. Buttons become enabled again only when the
		// panel is rebuilt after a level-up.
		foreach(RM_Config.InvestPlan investPlan in RM_Config.investPlans){
			if(InvestPlan.ContainsKey((byte)1) && investPlan.type == 1 && investPlan.requirePlayerLv > RM_Common.UserProperty.level){
				key = "1_"+investPlan.id;
				if(awardBtns.ContainsKey(key)){
					awardBtns[key].GetComponent<UIButton>().isEnabled = false;
				}
			}else if(InvestPlan.ContainsKey((byte)2) && investPlan.type == 2 && investPlan.requirePlayerLv > RM_Common.UserProperty.level){
				key = "2_"+investPlan.id;
				if(awardBtns.ContainsKey(key)){
					awardBtns[key].GetComponent<UIButton>().isEnabled = false;
				}
			}
		}
		
		// The week-card reward button is disabled when no remaining count is left or weekCardGot
		// is nonzero.
		if(RM_GlobalData.weekCardResidue <= 0 || RM_GlobalData.weekCardGot != 0)
			mInvestDialog.transform.FindChild("BlackBg").FindChild("WeekCard").FindChild("RewardButton").GetComponent<UIButton>().isEnabled = false;
        // Minimum VIP level tied to the week card's price; when it exceeds the player's VIP level,
        // a "VIP<n>" label is shown.
        byte checkMinLevel = RM_VIPAddition.getVIPZhishengByRMB(RM_GoodsProperty.getGoodsPrice("weekCard").price);
		if( checkMinLevel > RM_GlobalData.vipLevel){
			mInvestDialog.transform.FindChild("BlackBg").FindChild("WeekCard").FindChild("Sprite1").FindChild("VIP1").GetComponent<UILabel>().text = "VIP" + checkMinLevel;
			mInvestDialog.transform.FindChild("BlackBg").FindChild("WeekCard").FindChild("Sprite1").FindChild("VIP1").gameObject.SetActive(true);
		}else{
			mInvestDialog.transform.FindChild("BlackBg").FindChild("WeekCard").FindChild("Sprite1").FindChild("VIP1").gameObject.SetActive(false);
		}
		// Opening the dialog clears the red dot lit by checkRedPoint.
		if(redPoint.activeSelf)redPoint.SetActive(false);
		mInvestDialog.SetActive(true);
	}
	
	void buyInvest(GameObject g){
		// Without cached prices, the button is remembered and VIP info fetched; buyInvestCallback
		// fills the prices and calls buyInvest again, which then takes the else branch.
		if(RM_GlobalData.goodsPrices == null){
			lastBuyButton = g;
			RM_Request.getVIPInfo(buyInvestCallback);
		}else{
			try{
				// Clearing InvestPlan and the dialog makes the next click refetch state, so the
				// purchase is reflected.
				InvestPlan = null;
				Destroy(mInvestDialog);
                SdkChoice.instance.setPayInfoGetOrder(g.name);
			}catch (UnityException e){
				RM_MessageBoxManager.showTextMessageBox(e.Message,0);
			}
		}
	}
	
	void getInvestAward(GameObject g){
		// The name must be "type_id" with both parts in 0–255 for byte.Parse, e.g. "2_7" becomes
		// {2, 7}.
		string[] type_value = g.name.Split(new char[]{'_'});
		lastAwawdButton = g;
		lastParam = new byte[]{byte.Parse(type_value[0]),byte.Parse(type_value[1])};
		RM_Request.getInvestAward(lastParam[0],lastParam[1],getInvestAwardCallback);
	}
	
	void getInvestAwardCallback(int state, byte[] content){
		Waiting.instance.StopWaiting(true);
		if(!RM_NetworkManager.CheckState(state, content)){
			return;
		}
		// On success the button is locked as claimed, and the first plan matching the stored type
		// and id has its award applied through AccessoryMethod.getReward.
		lastAwawdButton.GetComponent<UIButton>().isEnabled = false;
		lastAwawdButton.transform.FindChild("Label").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed);
		foreach(RM_Config.InvestPlan investPlan in RM_Config.investPlans){
			if(investPlan.type == lastParam[0] && investPlan.id == lastParam[1]){
				AccessoryMethod.getReward((short)investPlan.awardId, 0);
				break;
			}
		}
	}
	
	void buyInvestCallback(int state, byte[] content){
		Waiting.instance.StopWaiting(true);
		if(!RM_NetworkManager.CheckState(state, content)){
			return;
		}
		// Layout after the two money fields: a ushort goods count, then per goods a name string,
		// an info string, a ushort price, and a ushort count of key/value string pairs.
		RM_ByteBuffer buffer = new RM_ByteBuffer(content.Length);
		buffer.writeBytes(content,0,uint.MaxValue);
		//本次充值后的总充值金额（单位：元）
		ushort buyMoneyFinal = buffer.readUInt16();
		//本次充值的金额（单位：元）
		ushort buyMoney = buffer.readUInt16();
		RM_GlobalData.vipProgress = buyMoneyFinal;
		//充值礼包的列表
		ushort count = buffer.readUInt16();
		RM_GlobalData.goodsPrices = new RM_GlobalData.GoodsPrice[count];
		for(int i=0;i<count;i++){
			RM_GlobalData.goodsPrices[i] = new RM_GlobalData.GoodsPrice();
			//礼包名字
			RM_GlobalData.goodsPrices[i].GoodsName = buffer.readString();
			//礼包的描述
			RM_GlobalData.goodsPrices[i].GoodsInfo = buffer.readString();
			//礼包的价格(元)
			RM_GlobalData.goodsPrices[i].GoodsPriceRMB = buffer.readUInt16();
			RM_GlobalData.goodsPrices[i].ProductPayPoint = new Dictionary<string, string>();
			
			string productKey = string.Empty;
			string productVaue = string.Empty;
			ushort listCount = buffer.readUInt16();
			for(int j=0;j<listCount;j++){
				productKey = buffer.readString();
				productVaue = buffer.readString();
				RM_GlobalData.goodsPrices[i].ProductPayPoint.Add(productKey,productVaue);
			}
		}
		// Retries the purchase that triggered the fetch, now that prices are cached.
		buyInvest(lastBuyButton);
	}
	
	void getWeekCardReward(GameObject g){
		// One-byte feedback request holding only the week-card id.
		RM_ByteBuffer buffer = new RM_ByteBuffer(256);
		// 周卡的编号固定为12
		buffer.writeUInt8((byte)FeedBackData.WEEK_CARD_ID);
		
		RM_Common.NetworkManager.SendPacket((int)ClientAskCommon.CLIENT_ASK_FEEDBACK, buffer.data,weekCardRewardCallback);
	}
	
	void weekCardRewardCallback(int state, byte[] content){
		// A time error counts as already claimed. The flag and button are updated before
		// CheckState handles the error state.
		if(state == (int)StateCommon.FEEDBACK_TIME_ERROR){
			RM_GlobalData.weekCardGot = 1;
			mInvestDialog.transform.FindChild("BlackBg").FindChild("WeekCard").FindChild("RewardButton").GetComponent<UIButton>().isEnabled = false;
		}
		if(!RM_NetworkManager.CheckState(state, content)){
			return;
		}
		// Diamonds granted are the week-card award amount plus the VIP bonus, e.g. 100 + 20 adds
		// 120 to the balance.
		uint awardPoint = getWeekAwardId().rewardAmount1 + RM_VIPAddition.getWeekCardGemPlus();
		
		RM_Common.UserProperty.diamond = RM_Common.UserProperty.diamond + awardPoint;
		RM_GlobalData.weekCardGot = 1;
		// Uses up one from the remaining count shown in the message and checked by
		// resetInvestPanel.
		--RM_GlobalData.weekCardResidue;
		
		RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.SentSuccessfully).Substring(2,2) + RM_StringEnum.text(StringEnum.AlreadyClaimed).Substring(1,2) + awardPoint + RM_StringEnum.text(StringEnum.Diamonds) + "\n" + RM_Config.charStrings[95].characterString+":" + RM_GlobalData.weekCardResidue,0);
		
		mInvestDialog.transform.FindChild("BlackBg").FindChild("WeekCard").FindChild("RewardButton").GetComponent<UIButton>().isEnabled = false;
	}
	
	/// <summary>
	/// Returns the first configured award of week-card type; with none, it returns a newly
	/// constructed Award, so rewardAmount1 takes that object's default.
	/// </summary>
	RM_Config.Award getWeekAwardId(){
		foreach(RM_Config.Award award in RM_Config.awards){
			if(award.type == (byte)AwardType.WEEK_CARD){
				return award;
			}
		}
		return new RM_Config.Award();
	}
	
	/// <summary>
	/// Fills reward slots named "1" to "3" under t, one entry per slot. Each entry is read as [0]
	/// kind, [1] item id, [2] amount, [3] box id. For example, [[1,0,500,0],[9,3,1,0]] gives slot 1
	/// sprite C1 "x500" and slot 2 Eqp3 "x1" with quality stars.
	/// </summary>
	void showAwards(Transform t,List<uint[]> mRewards){
		UISprite icon;
		UILabel value;
		int j = 1;
		inBox = false;
		foreach(uint[] m_rewards in mRewards)
		{
			// At most three slots; a fourth shown entry ends the loop.
			if( j >= 4 )return;
			// A box entry (nonzero [3]) is shown as one gift icon "x1" and sets inBox. If the next
			// entry also has a nonzero [3], the display stops there; an entry with [3] == 0 clears
			// inBox and is shown normally.
			if( m_rewards[3] == 0 )inBox = false;
			if( inBox )return;
			icon = t.FindChild( j.ToString() ).FindChild( "Ico" ).GetComponent<UISprite>();
			value = t.FindChild( j.ToString() ).FindChild( "Label" ).GetComponent<UILabel>();
	
			if(m_rewards[3] != 0){
				icon.atlas = allMeterial;
				icon.spriteName = "gift"+m_rewards[3];
				icon.MakePixelPerfect ();
				t.FindChild(j.ToString()).FindChild("Ico").localScale = new Vector3(0.8f,0.8f,1);
				value.text = "x1";
				inBox = true;
				t.FindChild(j.ToString()).gameObject.SetActive(true);
				++j;
				continue;
			}
	
			// Kind 8 is skipped without using a slot.
			if(m_rewards[0] == 8)
				continue;
			t.FindChild(j.ToString()).gameObject.SetActive(true);
			switch(m_rewards[0]){
			case 1:
				icon.atlas = allMeterial;
				icon.spriteName = "C1";
				break;
			case 2:
				icon.atlas = allMeterial;
				icon.spriteName = "D1";
				break;
			case 4:
				icon.atlas = allMeterial;
				icon.spriteName = "energied1";
				break;
			case 5:
				icon.atlas = allMeterial;
				icon.spriteName = "EXP";
				break;
			case 6:
				icon.atlas = allMeterial;
				icon.spriteName = "gift";
				break;
			case 7:
				icon.atlas = Equipments;
				icon.spriteName = "Item"+m_rewards[1];
				break;
			// Equipment and pet rewards also get a star prefab, with the child named after the
			// item's quality activated.
			case 9:
				icon.atlas = Equipments;
				icon.spriteName = "Eqp"+m_rewards[1];
				stars = Instantiate(preStars)as GameObject;
				stars.transform.parent = icon.transform.parent;
				stars.transform.localScale = Vector3.one;
				stars.transform.localPosition = new Vector3(-70f,7,0);
				stars.transform.FindChild(RM_EqpProperty.GetConfigEqp((byte)m_rewards[1]).quality.ToString()).gameObject.SetActive(true);
				break;
			case 10:
				icon.atlas = pet;
				icon.spriteName = "Pet"+m_rewards[1];
				stars = Instantiate(preStars)as GameObject;
				stars.transform.parent = icon.transform.parent;
				stars.transform.localScale = Vector3.one;
				stars.transform.localPosition = new Vector3(-70f,7,0);
				stars.transform.FindChild(RM_ConfigPet.GetConfigPet((byte)m_rewards[1]).quality.ToString()).gameObject.SetActive(true);
				break;
			}
			icon.MakePixelPerfect ();
			t.FindChild(j.ToString()).FindChild("Ico").localScale = new Vector3(0.8f,0.8f,1);
			value.text = "x"+m_rewards[2];
			++j;
		}
	}
	
	public void checkRedPoint(){
		// Lights the red dot when the level is above lastUserLevel and equals some plan's required
		// level. For example, with lastUserLevel 10, level 15 and a plan at 15, the dot lights; at
		// 16 with no plan there, nothing changes. It only turns the dot on; resetInvestPanel turns
		// it off.
		for(int i=0;i<RM_Config.investPlans.Length;i++){
			if(RM_Common.UserProperty.level > lastUserLevel && RM_Common.UserProperty.level == RM_Config.investPlans[i].requirePlayerLv){
				redPoint.SetActive(true);
				break;
			}
		}
	}
}
