/*
 * Runs one equipment lottery button, identified by the byte id set on the component. Start reads
 * the price and currency types, labels the button, and for ids 5 and 7 sets up a cooldown record
 * in the shared RM_GlobalData dictionaries for the ticket item tied to that button. OnClick checks
 * bag space and funds, locks the button and sends a request. callback hands the reply to the wait
 * coroutine, which plays the box animation, parses the reward, charges the cost, shows a coin,
 * experience or equipment dialog and saves, then wait2 unlocks the button. refreshCooldownTime
 * runs once a second while the ticket is cooling.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Eqp lottory request.
/// </summary>
public class EqpLottoryRequest : MonoBehaviour {
	public byte id;
	public GameObject eqpDialog;
	public GameObject coinDialog;
	public GameObject infoDialog;
	public UILabel cooldownTime;
	public UILabel chipLotteryTimes;
	
	/// <summary>
	/// Instance of coinDialog or eqpDialog made for the last result, parented to this button.
	/// </summary>
	private GameObject mlottoryDialog; 
	private byte[] costTypes;
	private ushort costPrice;
	/// <summary>
	/// True when the button is paying with a ticket item (costTypes[1]) instead of the currency in
	/// costTypes[0]. Set by freshCost.
	/// </summary>
	private bool ticket;

	/// <summary>
	/// Ticket item whose cooldown this button tracks: 111 for id 5, 112 for id 7, and the default 0
	/// otherwise, which turns off all cooldown handling.
	/// </summary>
	private byte ticketId;

	/// <summary>
	/// Lock flag toggled together with cover by changeState, so true means a request is in
	/// progress.
	/// </summary>
	private bool click;
	public GameObject newItem;
	public GameObject itemSprite;
	public GameObject BoxAnimation;
	public GameObject cover;
	//倒计时默认0，invoke
	void Start(){
		//获得消耗
		costPrice = AccessoryMethod.getLottoryCost (id);
		costTypes = AccessoryMethod.getLottoryCostType (id);
		freshCost (costTypes);
		// Any other id leaves ticketId at 0, so the cooldown setup below is skipped.
		if (id == 5) {
			ticketId = 111;
		} else if (id == 7) {
			ticketId = 112;
		}
		//加入字典
		if (ticketId != 0) {
			if(!RM_GlobalData.itemCooldowns.ContainsKey (ticketId)){
				RM_GlobalData.ItemCooldown coolDown = new RM_GlobalData.ItemCooldown ();
				coolDown.itemId = ticketId;
				coolDown.cooldownTime = 0;
				coolDown.endTime = 0;
				coolDown.isCooling = false;
				// A player who still holds the ticket gets an idle record. Otherwise the cooldown
				// starts now, ending at the current Unix time plus the configured length: a 3600
				// second cooldown at time 1,000,000 ends at 1,003,600.
				if(RM_ItemProperty.GetItem (ticketId).itemCount > 0){
					RM_GlobalData.itemCooldownsBegin.Add (ticketId,coolDown);
					RM_GlobalData.itemCooldowns.Add (ticketId,coolDown);
				}else{
					coolDown.isCooling = true;
					RM_GlobalData.itemCooldownsBegin.Add (ticketId,coolDown);
					uint time;
					if(ticketId == 111){
						time = RM_Config.initializeUsers[0].itemCoolDown_111;
					}else{
						time = RM_Config.initializeUsers[0].itemCoolDown_112;
					}
					// Seconds since 1970-01-01 UTC, the base that all cooldownTime and endTime
					// values here add to.
					long nowTime = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
					RM_GlobalData.itemCooldowns.Add (ticketId,coolDown);
					
					RM_GlobalData.itemCooldowns[ticketId].cooldownTime = time+nowTime ;
					RM_GlobalData.itemCooldowns[ticketId].endTime = RM_GlobalData.itemCooldowns[ticketId].cooldownTime;
					
				}
			}
		}
		// Runs after the setup above, so a record already exists in itemCooldowns whenever
		// ticketId is nonzero.
		if (ticketId != 0) {
			if (RM_GlobalData.itemCooldowns[ticketId].isCooling) {
				// A delay of 0 fills the countdown label right away instead of one second later.
				InvokeRepeating ("refreshCooldownTime", 0, 1);
			}
		}
	}

	void tutorialOnly(){
		OnClick ();
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	public void OnClick(){
		// changeState runs before any check, so each path that sends nothing calls it again to
		// unlock. A sent request stays locked until callback fails or wait2 ends.
		if (!click) {
			RM_SoundManager.PlaySound ("ClipButtonClick", false);
			changeState ();
			//是否有空位
			int empty = 0;
			// Counts equipment not dressed on any role, meaning the pieces that take bag slots.
			foreach (RM_GlobalData.Equip eqp in RM_GlobalData.myequipments.Values) {
				if (eqp.dressed == 0) {
					empty ++;
				}
			}
			if (empty < RM_GlobalData.equipLimit) {
				//请求
				if (ticket && AccessoryMethod.check (costTypes [1], costPrice) || !ticket && AccessoryMethod.check (costTypes [0], costPrice)) {
					Waiting.instance.StartWaiting ();
					// The request body is the single byte id, sent as packet type 13.
					RM_ByteBuffer buffer = new RM_ByteBuffer (256);
					buffer.writeUInt8 (id);
					RM_Common.NetworkManager.SendPacket (13, buffer.data, callback);
				} else {
					//对话
					if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps [1].tutorialId) {
						AccessoryMethod.returnTutorialStateRequest ((ushort)(RM_Config.userLevelUps [1].tutorialId + 1));
						TutorialDialogController.Instance.completeTutorial ();	
					}
					if (costTypes [0] == 1) {
						RM_MessageBoxManager.showOnlyOKMessageBox (null,
						                                           RM_StringEnum.text (StringEnum.Coins) + RM_StringEnum.text (StringEnum.NotEnough) + "," + RM_StringEnum.text (StringEnum.YesOrNoBuy),
						                                           costTypes [0]);
					} else if (costTypes [0] == 2) {
						RM_MessageBoxManager.showOnlyOKMessageBox (null,
						                                           RM_StringEnum.text (StringEnum.Diamonds) + RM_StringEnum.text (StringEnum.NotEnough) + "," + RM_StringEnum.text (StringEnum.YesOrNoBuy),
						                                           costTypes [0]);
					} else if (costTypes [0] == 4 || costTypes [0] == 5) {
						RM_MessageBoxManager.showTimeTipsMessageBox (RM_StringEnum.text (StringEnum.Chips) + RM_StringEnum.text (StringEnum.NotEnough), 1);
					}
					changeState ();
				}
			}else{
				RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text (StringEnum.InventoryIsFull),0);
				changeState ();
			}
		}
	}

	/// <summary>
	/// Animation timing comes first: 1.8 s, then BoxSprite is hidden, then 2 s more before the
	/// reward is handled. The state parameter is not read here.
	/// </summary>
	IEnumerator wait (int state, byte[] content)
	{
		BoxAnimation.SetActive (true);
		yield return new WaitForSeconds(1.8f);
		transform.parent.FindChild("BoxSprite").gameObject.SetActive(false);
		yield return new WaitForSeconds(2);
		// In the tutorial, the 112 ticket is put on cooldown 3 seconds shorter than configured,
		// and the Box3/BoxBtn3 button starts its own countdown, because that instance's Start may
		// already have run.
		if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps [1].tutorialId) {
			AccessoryMethod.returnTutorialStateRequest ((ushort)(RM_Config.userLevelUps [1].tutorialId + 1));
			if (!RM_GlobalData.itemCooldowns.ContainsKey(112)) {
				RM_GlobalData.ItemCooldown coolDown = new RM_GlobalData.ItemCooldown ();
				coolDown.itemId = 112;
				coolDown.isCooling = true;
				coolDown.cooldownTime = RM_Config.initializeUsers [0].itemCoolDown_112 + 
					Convert.ToInt64 ((DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) - 3;
				coolDown.endTime = coolDown.cooldownTime;
				RM_GlobalData.itemCooldowns.Add (112, coolDown);
			} else {
				RM_GlobalData.itemCooldowns [112].isCooling = true;
				long tutorialWait, nowTime;
				tutorialWait = RM_Config.initializeUsers [0].itemCoolDown_112 - 3u;
				nowTime = 
					Convert.ToInt64 ((DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
				RM_GlobalData.itemCooldowns [112].cooldownTime = tutorialWait + nowTime;
				RM_GlobalData.itemCooldowns [112].endTime = RM_GlobalData.itemCooldowns [112].cooldownTime;
			}
			transform.parent.parent.FindChild ("Box3").FindChild ("BoxBtn3").GetComponent<EqpLottoryRequest> ().startCooldownRefresh ();
		}
		//解包
		RM_ByteBuffer buffer = new RM_ByteBuffer (content.Length);
		buffer.writeBytes (content);
		byte type = buffer.readUInt8 ();
		byte equip = buffer.readUInt8 ();
		byte exist = buffer.readUInt8 ();
		uint addCoin = buffer.readUInt32 ();
		uint addExp = buffer.readUInt32 ();
		byte[] guidBytes = new byte[16];
		buffer.readBytes (guidBytes);
		// This local Guid hides the byte field of the same name, so the button id has to be read
		// as this.id below.
		Guid id = new Guid (guidBytes);
		//消耗
		if(this.id == 8){
			if(RM_GlobalData.eqpChipLotteryTimes > 0){
				RM_GlobalData.eqpChipLotteryTimes --;
			}else{
				RM_GlobalData.eqpChipLotteryTimes = 9;
			}
		}
		if (ticket) {
			// A ticket draw always uses exactly one ticket, whatever costPrice is.
			AccessoryMethod.consumption(costTypes[1],1);
			freshCost(costTypes);
			// Using the last ticket starts a cooldown ending at now plus the configured length
			// minus 3 seconds. The first refresh runs after 1 s.
			if(RM_ItemProperty.GetItem(ticketId).itemCount == 0){
				// With no record yet, the record goes into itemCooldownsBegin holding the raw
				// length before cooldownTime is switched to an absolute end time.
				if(!RM_GlobalData.itemCooldowns.ContainsKey (ticketId)){
					RM_GlobalData.ItemCooldown coolDown = new RM_GlobalData.ItemCooldown ();
					coolDown.itemId = ticketId;
					if(ticketId == 111){
						coolDown.cooldownTime = RM_Config.initializeUsers[0].itemCoolDown_111;
					}else{
						coolDown.cooldownTime = RM_Config.initializeUsers[0].itemCoolDown_112;
					}
					coolDown.endTime = coolDown.cooldownTime;
					coolDown.isCooling = true;
					RM_GlobalData.itemCooldownsBegin.Add(ticketId, coolDown);
					if(ticketId == 111){
						coolDown.cooldownTime = RM_Config.initializeUsers[0].itemCoolDown_111+ Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) - 3;
					}else{
						coolDown.cooldownTime = RM_Config.initializeUsers[0].itemCoolDown_112 + Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) - 3;
					}
					coolDown.endTime = coolDown.cooldownTime;
					RM_GlobalData.itemCooldowns.Add (ticketId,coolDown);
					InvokeRepeating ("refreshCooldownTime", 1, 1);
				}else if(!RM_GlobalData.itemCooldowns[ticketId].isCooling){
					RM_GlobalData.itemCooldowns[ticketId].isCooling = true;
					long tutorialWait;
					long nowTime=0;
					if(ticketId == 111){
						tutorialWait = RM_Config.initializeUsers[0].itemCoolDown_111 - 3u;
						 nowTime = 
							Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
					}else{
						tutorialWait = RM_Config.initializeUsers[0].itemCoolDown_112 - 3u;
						 nowTime = 
							Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
					}
					RM_GlobalData.itemCooldowns[ticketId].cooldownTime = tutorialWait + nowTime;
					RM_GlobalData.itemCooldowns[ticketId].endTime = RM_GlobalData.itemCooldowns[ticketId].cooldownTime;
					InvokeRepeating ("refreshCooldownTime", 1, 1);
				}
			}
		}  else {
			AccessoryMethod.consumption(costTypes[0],costPrice);
			freshCost(costTypes);
		}
		//生成展示
		if (type == 0) {
			mlottoryDialog = Instantiate (coinDialog, Vector3.zero, transform.rotation) as GameObject;
			mlottoryDialog.transform.parent = this.transform;
			mlottoryDialog.transform.localScale = Vector3.one;
			if (addCoin != 0) {
				mlottoryDialog.transform.FindChild ("PriceLabel").GetComponent<UILabel> ().text = string.Empty + addCoin;
				RM_Common.UserProperty.coin += addCoin;
			} else if (addExp != 0) {
				mlottoryDialog.transform.FindChild ("PriceLabel").GetComponent<UILabel> ().text = string.Empty + addExp;
				mlottoryDialog.transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "EXP";
				RM_Common.UserProperty.exp += addExp;
			}
		} else if (type > 0) {
			//音效
			RM_SoundManager.PlaySound ("zhuangbei",false);
			mlottoryDialog = Instantiate(eqpDialog,Vector3.zero,transform.rotation) as GameObject;
			mlottoryDialog.transform.parent = this.transform;
			// The dialog starts at 0.2 scale and iTween grows it to full size over 1 s.
			mlottoryDialog.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
			iTween.ScaleTo(mlottoryDialog,iTween.Hash("scale",Vector3.one,"time",1f));
			RM_Config.Equipment config = RM_EqpProperty.GetConfigEqp(type);
			//添加物品
			newItem = AccessoryMethod.addItemDress(itemSprite,mlottoryDialog.transform.GetChild(0).gameObject,type);
			newItem.GetComponent<ItemParameter>().setParameter(type,id);
			//字典
			AccessoryMethod.checkForEquipDictionary(type);
			//内容
			Transform panel = mlottoryDialog.transform.GetChild(1);
			panel.GetChild(0).GetComponent<UILabel>().text = config.name;
			panel.FindChild("PopLabel").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Popularity) + ":" + config.pop.ToString ();
			byte specialId = config.specAttr_1;
			panel.FindChild("SpecLabel1").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(specialId,config.paramOne_1) +
				AccessoryMethod.showSpecialData(1,specialId,config.paramOne_1,config.paramOnePerLevel_1,config.paramTwo_1,config.paramOnePerLevel_1);
			// Slots 2–4 are filled only when their special attribute is nonzero. Slot 1 is always
			// written.
			if(config.specAttr_2 != 0){
				panel.FindChild("SpecLabel2").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(config.specAttr_2,config.paramOne_2)+
					AccessoryMethod.showSpecialData(1,config.specAttr_2,config.paramOne_2,config.paramOnePerLevel_2,config.paramTwo_2,config.paramOnePerLevel_2);
			}
			if(config.specAttr_3 != 0){
				panel.FindChild("SpecLabel3").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(config.specAttr_3,config.paramOne_3)+
					AccessoryMethod.showSpecialData(1,config.specAttr_3,config.paramOne_3,config.paramOnePerLevel_3,config.paramTwo_3,config.paramOnePerLevel_3);
			}
			if(config.specAttr_4 != 0){
				panel.FindChild("SpecLabel4").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(config.specAttr_4,config.paramOne_4)+
					AccessoryMethod.showSpecialData(1,config.specAttr_4,config.paramOne_4,config.paramOnePerLevel_4,config.paramTwo_4,config.paramOnePerLevel_4);
			}
			panel.GetChild(2).GetComponent<UILabel>().text = string.Empty + config.sellPart;
			//本地添加装备
			RM_GlobalData.Equip eqip = new RM_GlobalData.Equip ();
			eqip.equipId = id;
			//強化等级重置
			eqip.equipLevel = 1;
			eqip.templageId = type;
			RM_GlobalData.myequipments.Add (id, eqip);
			RM_DataManager.NewEquipment(type);
			RM_DataManager.Serialize (RM_DataManager.userData);

			////////////////任务检验
			//任务，每日任务
			TaskTool.updateTaskCourse (TaskTool.taskType.EqpLottery, 1);
			//成就，主线
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.EqpLottery, 1, 0);
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.EqpAmount, 1,type);
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.EqpLevel, 1, type);
			//任务，主线
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.OverStarsEqps, 1, config.quality);
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.LimitedStarEqpAmount, 1, config.quality);
			////////////////
		}
		else {
			Debug.Log ("Error");
		}
		// Started by name, so after one more second wait2 runs changeState and unlocks the button.
		StartCoroutine ("wait2");
	}

	/// <summary>
	/// Network reply handler for the request sent in OnClick. On a failed state it only unlocks the
	/// button.
	/// </summary>
	void callback(int state, byte[] content){
		Waiting.instance.StopWaiting (true);
		if (!RM_NetworkManager.CheckState (state, content)) {
			changeState ();
			return;
		}
		// Only ids 5 and 7 report an analytics event.
		switch (id) {
		case 5:
			RM_Common.TalkingDataGA.GameStatus (RM_StringEnum.text (StringEnum.CoinLotteryEquipment), 1);
			break;
		case 7:
			RM_Common.TalkingDataGA.GameStatus (RM_StringEnum.text (StringEnum.DiamondLotteryEquipment), 1);
			break;
		}
		StartCoroutine (wait (state, content));
	}

	IEnumerator wait2 ()
	{
		yield return new WaitForSeconds (1);
		changeState ();
	}

	/// <summary>
	/// Picks the payment mode and redraws the button. Ticket mode needs a nonzero ticket type, a
	/// known item and a count above 0. The label then reads, for example, "2/1".
	/// </summary>
	void freshCost (byte[] costType){
		if (costType [1] == 0 || RM_ItemProperty.GetItem (costType [1]) == null || RM_ItemProperty.GetItem (costType [1]).itemCount == 0) {
			ticket = false;
			transform.FindChild ("Label").GetComponent<UILabel>().text = "" + costPrice;
			// The child of Sprite is shown only for buttons that have a ticket type but currently
			// hold none.
			if(costType[1] != 0){
				transform.FindChild("Sprite").GetChild(0).gameObject.SetActive(true);
			}
			if (costType [0] == 1) {
				transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "coin";
			} else if (costType [0] == 2) {
				transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "diamond";
			} else if(costType[0] == 4){
				transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "petFragment";
			} else if(costType[0] == 5){
				transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "AccessoryFragment";
			}
			// Also updates the shared chip counter (item 5) under the grandparent's EqpChip, if
			// both exist.
			if(RM_ItemProperty.GetItem(5) != null && transform.parent.parent.FindChild("EqpChip") != null){
				transform.parent.parent.FindChild("EqpChip").FindChild("ChipCount").GetComponent<UILabel>().text = string.Empty + RM_ItemProperty.GetItem (5).itemCount;
			}
		} else {
			ticket = true;
			transform.FindChild("Label").GetComponent<UILabel>().text = RM_ItemProperty.GetItem(costType[1]).itemCount + "/1";
			transform.FindChild("Sprite").GetChild(0).gameObject.SetActive(false);
			switch(costType[1]){
			case 111:transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "key3";break;
			case 112:transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "key2";break;
			case 101:transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "hammer2";break;
			case 102:transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "hammer1";break;
			}
		}
		//碎片转蛋次数
		if(id == 8){
			chipLotteryTimes.text = RM_GlobalData.eqpChipLotteryTimes.ToString();
			if(RM_GlobalData.eqpChipLotteryTimes == 0){
				chipLotteryTimes.gameObject.SetActive(false);
				chipLotteryTimes.transform.parent.FindChild("BiChu").gameObject.SetActive(true);
			}else{
				chipLotteryTimes.gameObject.SetActive(true);
				chipLotteryTimes.transform.parent.FindChild("BiChu").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Flips both the lock flag and the cover, so calls must come in pairs. An extra call would
	/// leave the button locked or unlocked the wrong way.
	/// </summary>
	void changeState(){
		click = !click;
		cover.SetActive (!cover.activeSelf);
	}

	/// <summary>
	/// Called by InvokeRepeating. While cooling it formats cooldownTime and shows the Bg panel
	/// once, with an amount from RM_VIPAddition. When isCooling becomes false, it clears the label,
	/// returns the button to ticket or currency mode, and stops itself.
	/// </summary>
	void refreshCooldownTime(){
		if (ticketId != 0) {
			if (RM_GlobalData.itemCooldowns[ticketId].isCooling) {
				if (RM_GlobalData.itemCooldowns[ticketId].cooldownTime > 0) {
					cooldownTime.text = timeToDate (RM_GlobalData.itemCooldowns[ticketId].cooldownTime);
					if(!cooldownTime.transform.FindChild("Bg").gameObject.activeSelf){
						cooldownTime.transform.FindChild ("Bg").FindChild("Amount").GetComponent<UILabel>().text = RM_VIPAddition.getItemNum (ticketId).ToString ();
						cooldownTime.transform.FindChild ("Bg").gameObject.SetActive (true);
					}
				}
			}else{
				cooldownTime.text = string.Empty;
				cooldownTime.transform.FindChild ("Bg").gameObject.SetActive (false);
				freshCost(costTypes);
				CancelInvoke ("refreshCooldownTime");
			}
		}
	}

	/// <summary>
	/// Formats seconds as hh:mm:ss, zero-padding each part under 10. For 3725: hour 1, minute
	/// (3725−3600)/60 = 2, second 5, giving "01:02:05". Hours of 100 or more print all digits.
	/// </summary>
	private string timeToDate(long time){
		string str = string.Empty;
		int hour = (int)time / 3600;
		str += (hour / 10 >= 1) ? hour.ToString() : "0" + hour.ToString();
		str += ":";
		int minute = (int)(time - hour * 3600) / 60;
		str += (minute / 10 >= 1) ? minute.ToString() : "0" + minute.ToString();
		str += ":";
		int second = (int)(time  - hour * 3600 - minute * 60);
		str += (second / 10 >= 1) ? second.ToString() : "0" + second.ToString();
		return str;
	}

	/// <summary>
	/// Refreshes the cooldown label every second.
	/// </summary>
	public void startCooldownRefresh(){
		InvokeRepeating ("refreshCooldownTime",1,1);
	}
}
