/*
 * A shop buy button for one item. setId stores the id and a discount; OnClick looks up the price
 * and either opens a role-purchase prompt or calls buyItem. buyItem checks funds and sends a
 * BuyItem packet. callback deducts the currency, updates the local item count, updates task
 * progress and shows a tip. costType and costPrince set in OnClick are read again in callback, so
 * they must still hold the sent values when the reply arrives.
 */
using UnityEngine;

public class BuyItemRequest : MonoBehaviour {
	
	byte id;
	/// <summary>
	/// Multiplier applied to the configured price.
	/// </summary>
	float discount;
	bool ihave = false;	
	ushort costPrince;
	/// <summary>
	/// 1 means coins and 2 means diamonds, as used by buyItem and callback.
	/// </summary>
	byte costType = 1;
	
	public void setId(byte i,float discount)
	{
		id = i;
		this.discount = discount;
	}
	
	/// <summary>
	/// Runs the same purchase path as a click.
	/// </summary>
	void tutorialOnly(){
		OnClick();
	}
	
	public void OnClick()
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		// If no config entry matches, costType and costPrince keep their previous values.
		foreach(RM_Config.Item temp in RM_Config.items)
		{
			if(temp.ItemID == id)
			{
				if(temp.coinPrice != 0)
				{
					costType = 1;
					// A nonzero coin price wins; the product is truncated, e.g. 99 * 0.5 = 49.5
					// gives 49.
					costPrince = (ushort)(temp.coinPrice * discount);
				}
				else 
				{
					costType = 2;
					costPrince = (ushort)(temp.diamondPrice * discount);
				}
				break;
			}
		}
		
		if (id == 12 && RM_Common.UserProperty.nextRole ==0){
			// Substring(2, 4) requires the text to have at least 6 characters.
			RM_MessageBoxManager.showOnlyOKMessageBox(buyRole, RM_StringEnum.text(StringEnum.NoRelayCharacter) + "\n" + RM_StringEnum.text(StringEnum.YesOrNoBuy) + RM_StringEnum.text(StringEnum.UnlockMoreRoles).Substring(2, 4),0);
		}else{
			buyItem();
		}
	}
	
	void buyItem(){
		if(AccessoryMethod.check(costType, costPrince))
		{
			RM_ByteBuffer bb = new RM_ByteBuffer(256);
			bb.writeUInt8(id);
			RM_Common.NetworkManager.SendPacket(
				(byte)RM_NetworkManager.Packet.BuyItem,
				bb.data,
				callback
			);
		}
		else {
			//coin is not enough
			if(costType == 1)
			{
				RM_MessageBoxManager.showOnlyOKMessageBox(null,RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy),costType);
			}
			else if(costType == 2)
			{
				RM_MessageBoxManager.showOnlyOKMessageBox(null,RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy),costType);
			}
		}
	}
	
	void callback(int state,byte[] content){
		// Currency is only deducted after a successful reply.
		if(!RM_NetworkManager.CheckState(state,content))
		{
			return;
		}
		
		switch(costType)
		{
		case 1:
			RM_Common.UserProperty.coin -= costPrince;
			break;
		case 2:
			RM_Common.UserProperty.diamond -= costPrince;
			break;
		}
		
		if (id == 11){
			GameObject buffLabel = transform.parent.parent.parent.parent.FindChild("RunningButton").GetChild(1).gameObject;
			buffLabel.SetActive(true);
			RM_ByteBuffer bb = new RM_ByteBuffer(content.Length);
			bb.writeBytes(content);
			// For id 11 the reply's first byte is a 1-based index into RM_Config.randomBuffs.
			byte buffIndex = bb.readUInt8();
			RM_GlobalData.randomBoxBuff = buffIndex;
			
			buffLabel.transform.FindChild("flash_X").GetComponent<ParticleSystem>().Play();
			buffLabel.GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(RM_Config.randomBuffs[buffIndex-1].attrEnum,0) + AccessoryMethod.showSpecialData(0,RM_Config.randomBuffs[buffIndex-1].attrEnum,RM_Config.randomBuffs[buffIndex-1].param1,0,0,0);
		}
		
		for(int i=0;i<RM_Common.ItemProperty.items.Length;i++)
		{
			if(RM_Common.ItemProperty.items[i].itemId == id)
			{
				//更新本地存储数据
				if (id!=11){
					// Id 11 is capped at 1; every other id is incremented.
					RM_Common.ItemProperty.items[i].itemCount ++;
				}else {
					RM_Common.ItemProperty.items[i].itemCount = 1;
				}
				transform.parent.FindChild("Count").GetComponent<UILabel>().text = "" + RM_Common.ItemProperty.items[i].itemCount;
				ihave = true;
				break;
			}
		}
		
		if(!ihave)
		{
			// Grows the array by one and appends the new item with count 1.
			System.Array.Resize(ref RM_Common.ItemProperty.items, RM_Common.ItemProperty.items.Length + 1);
			RM_ItemProperty.Item item = new RM_ItemProperty.Item();
			item.itemId = id;
			item.itemCount = 1;
			RM_Common.ItemProperty.items[RM_Common.ItemProperty.items.Length-1] = item;
			transform.parent.FindChild("Count").GetComponent<UILabel>().text = "" + 1;
		}
		
		TaskTool.updateTaskCourse(TaskTool.taskType.BuyItem,1);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.BuyItem,1,id);
		for(int index = 0; index < RM_Config.everyDayTasks.Length; index++)
		{
			// Each daily task matching tasksId with questType 2 increments tasksCourse; on buttons
			// whose name lacks "Item", it stops after the first match.
			if(RM_Config.everyDayTasks[index].id == RM_Common.UserProperty.tasksId && RM_Config.everyDayTasks[index].questType == 2)
			{
				RM_Common.UserProperty.tasksCourse ++;
				if (name.Contains("Item")){
					transform.parent.parent.parent.parent.GetComponent<TaskInfo>().taskInfo();
				}else break;
			}
		}

		RM_MessageBoxManager.showTimeTipsMessageBox(RM_StringEnum.text(StringEnum.YouGot) + RM_ItemProperty.GetItemConfig(id).Name,1);
		// Buttons named with "Item" sit four levels below a PrepareFightControl, whose task list
		// is refreshed.
		if (name.Contains("Item")){
			transform.parent.parent.parent.parent.GetComponent<PrepareFightControl>().RefreshTasklist();
		}		
	}
	
	void buyRole (){
		MainRightMenuComponent parent = GameObject.FindGameObjectWithTag("UIroot").transform.FindChild("_MainScene_RightMenu(Clone)").GetComponent<MainRightMenuComponent>();
		parent.toBrotherGiftPanel(parent.brotherGiftButton);
	}
}
