/*
 * Drives the equipment screen for one role. On start it selects an item, then handles taps on bag
 * icons, worn slots and the use, reinforce and sell buttons by raycasting from the first camera.
 * It sends wear or take-off packets, and their callbacks update RM_GlobalData and move icons
 * between the bag grid and the three slots. obj1 and its ids track the bag-side selection, obj2 is
 * the slot holder on the worn side, dressSelected says which side is active, and lastSelect[0]
 * holds the icon whose SelectEqp marker is lit. The position field must be set before each
 * request, because the callbacks read it again when the reply arrives.
 */
using UnityEngine;
using System;

public class ItemIcoClick : MonoBehaviour {
	
	/// <summary>
	/// Camera used to turn mouse presses into rays; Start takes the first entry of
	/// Camera.allCameras.
	/// </summary>
	private Camera c;
	
	public GameObject dressBtn;
	
	/// <summary>
	/// Slot holders for the role's three equipment positions; a worn item is a holder's first
	/// child, and a holder with childCount 0 is a free slot.
	/// </summary>
	public GameObject dressOne;
	public GameObject dressTwo;
	public GameObject dressThree;
	
	/// <summary>
	/// The bag grid, found by the itemContainer tag in Start; its first GridContainer child is the
	/// default selection.
	/// </summary>
	private GameObject cellContainer;
	
	public GameObject reinforceDialog;
	public GameObject sellDialog;
	public GameObject itemSprite;
	
	public GameObject reinforceBtn;
	public GameObject useBtn;

	/// <summary>
	/// Bag-side selected icon; set by taps on ItemIco, by Start and ResetSelect, and after a
	/// take-off, and cleared by resetAll.
	/// </summary>
	public GameObject obj1;
	/// <summary>
	/// Slot holder of the selected worn equipment, not the item itself; the item icon is its first
	/// child.
	/// </summary>
	GameObject obj2;

	GameObject objTemplageId;
	
	/// <summary>
	/// Slot number 1 to 3 sent in requests and used as a one-based index into the role's equipments
	/// array in both callbacks.
	/// </summary>
	private byte position = 1;
	
	/// <summary>
	/// True when the worn side is selected; the use button then takes the item off instead of
	/// wearing one.
	/// </summary>
	bool dressSelected = false;
	
	/// <summary>
	/// One-element array holding the icon whose SelectEqp marker is on, so releaseSelect can switch
	/// it off before another icon is marked.
	/// </summary>
	public GameObject[] lastSelect = new GameObject[1];
	
	public Guid obj1Id;
	public byte obj1TempleId;
	Guid obj2Id;
	byte obj2TempleId;
	
	byte roleId;
	
	/// <summary>
	/// Whether slots two and three are open for this role, filled by setEqpBool; exchangeIco skips
	/// a closed slot even when it is empty.
	/// </summary>
	bool eqpNum2;
	bool eqpNum3;
	
	bool sameRole;

	/// <summary>
	/// Guid of the item in the latest wear request, kept for dressCallback, which uses it in place
	/// of obj1Id when tutorialState is 6 or lower.
	/// </summary>
	private Guid tempGuid = Guid.Empty;
	
	void Start () {
		c = Camera.allCameras[0];	
		cellContainer = GameObject.FindGameObjectWithTag("itemContainer");
		
		obj1 = null;
		obj2 = null;
		
		// The order of checks gives the bag priority: its first item is selected if present,
		// otherwise the first filled slot from one to three, in which case obj2 becomes that slot
		// holder and the label takes string index 14.
		if (cellContainer.GetComponent<GridContainer>().GetChild(0)!=null){
			obj1 = cellContainer.GetComponent<GridContainer>().GetChild(0).gameObject; //decide the item shown here which is the first item in the container
			
		}else if(dressOne.transform.childCount>0){
			
			obj1 = dressOne.transform.GetChild(0).gameObject;
			dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[14].characterString;
			obj2 = obj1.transform.parent.gameObject;
			dressSelected = true;
		}else if(dressTwo.transform.childCount>0)
		{
			obj1 = dressTwo.transform.GetChild(0).gameObject;
			position = 2;
			dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[14].characterString;
			obj2 = obj1.transform.parent.gameObject; 
			dressSelected = true;
		}else if(dressThree.transform.childCount>0)
		{
			obj1 = dressThree.transform.GetChild(0).gameObject;
			position = 3;
			dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[14].characterString;
			obj2 = obj1.transform.parent.gameObject;
			dressSelected = true;
		}
		
		if(obj1 != null){
			lastSelect[0] = obj1;
			
			// Lights the item's SelectEqp child as the visual mark of selection.
			obj1.transform.FindChild("SelectEqp").gameObject.SetActive(true);

			obj1Id= obj1.GetComponent<ItemParameter>().ItemGuid;
			obj1TempleId = obj1.GetComponent<ItemParameter>().itemId;
			
			// showItemInfo and hideIntemInfo are received through SendMessage by other components
			// on this GameObject.
			SendMessage("showItemInfo",obj1Id);
		}else{
			SendMessage("hideIntemInfo");
		}
		
		// roleId is read again before each request, since RoleEqpInfo may hold a different role by
		// then.
		roleId = GetComponent<RoleEqpInfo>().roleId;
		
		//是否有第二个第三个装备栏
		setEqpBool();
		

		// These callbacks act only while a tutorial is ongoing; outside the tutorial the same
		// buttons are handled by the raycast in Update.
		UIEventListener.Get(reinforceBtn).onClick			= accessoryReinforce;
		UIEventListener.Get(useBtn).onClick					= accessoryUse;
	}

	bool first = true;
	/// <summary>
	/// The first enable is skipped; every later re-enable clears both selections with resetAll.
	/// </summary>
	void OnEnable(){
		if (first) {
			first = false;
			return;
		}
		resetAll();
	}
	
	// 重新选择标为选中
	void ResetSelect(){
		
		// Uses the same selection order as Start, but also sets position back to 1 and the label
		// to index 13 when the bag item wins, since these fields may still hold values from an
		// earlier selection.
		releaseSelect();
		
			if(cellContainer!=null){
				
				if (cellContainer.GetComponent<GridContainer>().GetChild(0)!=null){
					obj1 = cellContainer.GetComponent<GridContainer>().GetChild(0).gameObject; //decide the item shown here which is the first item in the container
					dressSelected = false;
					dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[13].characterString;
				}else if(dressOne.transform.childCount>0){
				
					obj1 = dressOne.transform.GetChild(0).gameObject;
					position = 1;
					dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[14].characterString;
					obj2 = obj1.transform.parent.gameObject;
					dressSelected = true;
				}else if(dressTwo.transform.childCount>0)
				{
					obj1 = dressTwo.transform.GetChild(0).gameObject;
					position = 2;
					dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[14].characterString;
					obj2 = obj1.transform.parent.gameObject;
					dressSelected = true;
				}else if(dressThree.transform.childCount>0)
				{
					obj1 = dressThree.transform.GetChild(0).gameObject;
					position = 3;
					dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[14].characterString;
					obj2 = obj1.transform.parent.gameObject;
					dressSelected = true;
				}
				
				if(obj1 != null){
					lastSelect[0] = obj1;
					
					obj1.transform.FindChild("SelectEqp").gameObject.SetActive(true);
					
					obj1Id= obj1.GetComponent<ItemParameter>().ItemGuid;
					obj1TempleId = obj1.GetComponent<ItemParameter>().itemId;
					
					SendMessage("showItemInfo",obj1Id);
				}else{
					SendMessage("hideIntemInfo");
				}
			}
	}
	
	private void accessoryUse(GameObject btn){
		// During the tutorial, makes the first bag item the selection and wears it through
		// exchangeIco.
		if( TutorialDialogController.Instance.ongoing ){
				
			obj1 = cellContainer.GetComponent<GridContainer>().GetChild(0).gameObject;
			
			lastSelect[0] = cellContainer.GetComponent<GridContainer>().GetChild(0).gameObject;
				
			obj1.transform.FindChild("SelectEqp").gameObject.SetActive(true);
				
			obj1Id= obj1.GetComponent<ItemParameter>().ItemGuid;
			obj1TempleId = obj1.GetComponent<ItemParameter>().itemId;
				
			exchangeIco();
		
		}
	}

	private void accessoryReinforce(GameObject btn){

		RM_SoundManager.PlaySound("zhuangbeisj",false);

		// Tutorial-time twin of the reinforce branch in Update: it reinforces the marked bag item,
		// else the marked worn item in obj2, else asks the player to select equipment.
		if( TutorialDialogController.Instance.ongoing ){
				
			if(obj1 != null && obj1.transform.FindChild("SelectEqp").gameObject.activeSelf){
				GameObject dialog = Instantiate(reinforceDialog, Vector3.zero, Quaternion.identity) as GameObject;
				dialog.transform.parent = this.transform;
				dialog.transform.localScale = Vector3.one;
				AccessoryMethod.showReinforceInfo(itemSprite, dialog, obj1Id, obj1TempleId);

				dialog.GetComponent<ReinforceDialog>().getUpgrade(obj1Id);
			}else if(obj2 != null && obj2.transform.GetChild(0) != null && obj2.transform.GetChild(0).FindChild("SelectEqp").gameObject.activeSelf){
				GameObject dialog = Instantiate(reinforceDialog, Vector3.zero, Quaternion.identity) as GameObject;
				dialog.transform.parent = this.transform;
				dialog.transform.localScale = Vector3.one;
				// For a worn item, the dialog's first child also gets an icon built by
				// createItemDress; the bag branch skips this step.
				AccessoryMethod.createItemDress(itemSprite, dialog.transform.GetChild(0).gameObject, obj2Id);
				AccessoryMethod.showReinforceInfo(itemSprite, dialog, obj2Id, obj2TempleId);

				dialog.GetComponent<ReinforceDialog>().getUpgrade(obj2Id);
			}else{
				RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.SelectAnEquipment), 0);
			}
			
		
		}
	
	}

	// Update is called once per frame 
	void Update () {
		// On a left press, casts a ray from camera c, dispatches first on the hit collider's name
		// for the three buttons, then separately on its tag for bag icons and slots.
		if (Input.GetMouseButtonDown(0)){
				Ray ray = c.ScreenPointToRay(Input.mousePosition);		
			 
				RaycastHit hit;
			 	if (Physics.Raycast (ray, out hit)){
					   if(hit.collider.gameObject.name.CompareTo("AccessoryUseBtn") == 0){
							//使用装备
						   	RM_SoundManager.PlaySound("ClipButtonClick",false);
						   
						   	// Outside the tutorial, use means take off when a worn item is
						   	// selected, or wear when a bag item is.
						   	if(!TutorialDialogController.Instance.ongoing)
							{			   
								if(dressSelected){
									
									if(obj2.transform.childCount!=0 )
									{
										// Taking an item off needs room in the bag: with
										// equipLimit 20 and 20 icons in the container, the
										// full-bag message is shown and no request is sent.
										if(cellContainer.transform.childCount<RM_GlobalData.equipLimit)
										{
											obj2Id= obj2.transform.GetChild(0).GetComponent<ItemParameter>().itemGuid;
											obj2TempleId = obj2.transform.GetChild(0).GetComponent<ItemParameter>().itemId;
											
											roleId = GetComponent<RoleEqpInfo>().roleId;
											
											// sId 2 marks a take-off; wearing sends 1, and both go
											// out as packet 17.
											putoffRequest(roleId,obj2Id,2,position);
											
											dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[13].characterString;
											
										}else
										{
											//先做长度的判断，如果大于limit则固定提示信息
											RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.InventoryIsFull), 0);
											
										}
										
									}
								}else if(obj1!=null && !dressSelected){
									
									exchangeIco();
								}
							}   
							
					   }else if(hit.collider.gameObject.name.CompareTo("AccessoryReinforceBtn") == 0){
						   //强化装备
						   
						   //播放点击按钮音效
						   RM_SoundManager.PlaySound("ClipButtonClick",false);
						   
						   if(!TutorialDialogController.Instance.ongoing)
							{	   
								// Reinforces the marked bag item first; the worn item is only used
								// when no bag icon is marked.
								if(obj1 != null && obj1.transform.FindChild("SelectEqp").gameObject.activeSelf){
							   
									GameObject dialog = Instantiate(reinforceDialog, Vector3.zero, Quaternion.identity) as GameObject;
									dialog.transform.parent = this.transform;
									dialog.transform.localScale = Vector3.one;
									AccessoryMethod.showReinforceInfo(itemSprite, dialog, obj1Id, obj1TempleId);

									dialog.GetComponent<ReinforceDialog>().getUpgrade(obj1Id);
								
								}else if(obj2 != null && obj2.transform.GetChild(0) != null && obj2.transform.GetChild(0).FindChild("SelectEqp").gameObject.activeSelf){
							   
									GameObject dialog = Instantiate(reinforceDialog, Vector3.zero, Quaternion.identity) as GameObject;
									dialog.transform.parent = this.transform;
									dialog.transform.localScale = Vector3.one;
									AccessoryMethod.createItemDress(itemSprite, dialog.transform.GetChild(0).gameObject, obj2Id);
									AccessoryMethod.showReinforceInfo(itemSprite, dialog, obj2Id, obj2TempleId);

									dialog.GetComponent<ReinforceDialog>().getUpgrade(obj2Id);
								}else{
									RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.SelectAnEquipment), 0);
								}
							
						   }
						   
					   }else if(hit.collider.gameObject.name.CompareTo("SellBtn") == 0){
						   //出售装备
						   
						   //播放点击按钮音效
						   RM_SoundManager.PlaySound("ClipButtonClick",false);
						   
						   // Only bag items can be sold; a marked worn item gets the same message
						   // exchangeIco shows when no slot is free.
						   if(obj1 != null && obj1.transform.FindChild("SelectEqp").gameObject.activeSelf){
	
								// sell button1
								GameObject dialog = Instantiate(sellDialog, Vector3.zero, transform.rotation) as GameObject;
								dialog.transform.parent = this.transform;
								dialog.transform.localScale = Vector3.one;
								AccessoryMethod.createItemDress( itemSprite, dialog.transform.GetChild(0).gameObject, obj1Id);
								// Sets the depth of the icon's panel inside the dialog to 21.
								dialog.transform.GetChild(0).GetChild(1).GetChild(0).gameObject.GetComponent<UIPanel>().depth = 21;
								// Coin and chip labels come from the config entry looked up by the
								// item's template id.
								dialog.transform.FindChild("CoinLabel").GetComponent<UILabel>().text = ""+ RM_EqpProperty.GetConfigEqp(obj1TempleId).coinPrice;
								dialog.transform.FindChild("ChipLabel").GetComponent<UILabel>().text = ""+ RM_EqpProperty.GetConfigEqp(obj1TempleId).sellPart;
								
							   // The sell dialog is found by tag after instantiation and given the
							   // item's Guid.
							   GameObject.FindGameObjectWithTag("sellEquipment").GetComponent<EqpSellDialog>().id = obj1Id;
							   
							}else if(obj2 != null && obj2.transform.GetChild(0) != null && obj2.transform.GetChild(0).FindChild("SelectEqp").gameObject.activeSelf){
								RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.TakeOffAnEquipment).Substring(0,3)+RM_StringEnum.text(StringEnum.TakeOffAnEquipment).Substring(4,2), 0);
							}else{
								RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.SelectAnEquipment), 0);
							}
								
					   }
					   
				   	   // This tag check runs on every hit, independent of the name checks above.
				   	   if(hit.collider.gameObject.CompareTag("ItemIco")){
						   dressSelected = false;
						   //点击的是背包里的物品
						   obj1 = hit.collider.gameObject;

						   // ItemParameter may sit on the icon or a parent, so the bag side looks
						   // it up with GetComponentInParent.
						   obj1Id =  obj1.GetComponentInParent<ItemParameter>().itemGuid;
						   
						   if(lastSelect[0] != null)
						   {
							releaseSelect();
						   }

						   obj1.transform.FindChild("SelectEqp").gameObject.SetActive(true);
						   lastSelect[0] = obj1;
						   obj1TempleId = obj1.GetComponentInParent<ItemParameter>().itemId;
						   
						   dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[13].characterString;
							
						   SendMessage("showItemInfo", obj1Id);
				   		}else if(hit.collider.gameObject.CompareTag("ItemDress")){
						   //点击人物装备的物品
							if(hit.collider.gameObject.transform.childCount!=0){
								// Only a slot that holds an item becomes obj2; tapping an empty
								// slot leaves the current selection unchanged.
								obj2 = hit.collider.gameObject;
									
								// The slot holder's name picks position: item1, item2 and item3
								// map to 1, 2 and 3, and any other name keeps the previous value.
								if(hit.collider.gameObject.name.CompareTo("item1")==0){
									position = 1;
								}else if(hit.collider.gameObject.name.CompareTo("item2")==0){

									position = 2;
								}else if(hit.collider.gameObject.name.CompareTo("item3")==0){
									position = 3;
								}
								
								SendMessage("showItemInfo", obj2.transform.GetChild(0).GetComponentInParent<ItemParameter>().itemGuid);
								
								if(lastSelect[0] != null)
								{
									releaseSelect();
								}
							   	obj2.transform.GetChild(0).FindChild("SelectEqp").gameObject.SetActive(true);
								lastSelect[0] = obj2.transform.GetChild(0).gameObject;
								
							   	obj2Id= obj2.transform.GetChild(0).GetComponent<ItemParameter>().itemGuid;
							   	obj2TempleId = obj2.transform.GetChild(0).GetComponent<ItemParameter>().itemId;
							   
							   dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[14].characterString;
							   
							   dressSelected = true;
							
							}else if(dressSelected){
								dressSelected = true;
							}
						}
				   }
		}
	
	}
	
	// 交换两个图标,此方法要实现的功能就是将选中的物品加入装备栏中,并刷新装备栏以及背包中相关数据
	private void exchangeIco(){
		
		// Picks the first free slot in the order one, two, three, skipping slots two and three
		// when they are closed, and sends a wear request for obj1Id; when none fits, the message
		// is built from two slices of the TakeOffAnEquipment text, characters 0 to 2 and 4 to 5.
		roleId = GetComponent<RoleEqpInfo>().roleId;
		
		if (dressOne.transform.childCount==0)
		{
			
			position = 1;
			//发包
			dressRequest(roleId,obj1Id,1,position);

		}else if (dressTwo.transform.childCount==0 && eqpNum2){
			
			position = 2;
		
			
			dressRequest(roleId,obj1Id,1,position);
			
		}else if (dressThree.transform.childCount==0 && eqpNum3){
			
			position = 3;
			
			dressRequest(roleId,obj1Id,1,position);
			
		}else{
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.TakeOffAnEquipment).Substring(0,3)+RM_StringEnum.text(StringEnum.TakeOffAnEquipment).Substring(4,2), 0);
		}
		
	}

	/// <summary>
	/// 穿上装备
	/// </summary>
	public void dressRequest(byte rId, Guid eId, byte sId, byte pId)
	{
		// The payload is the role byte, the 16 bytes of the Guid, then sId and pId, sent as packet
		// 17; the waiting overlay started here is stopped in the callback.
		Waiting.instance.StartWaiting();
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer(256);
		byteBuffer.writeUInt8(rId);
		byteBuffer.writeBytes(eId.ToByteArray(), 0, uint.MaxValue);
		byteBuffer.writeUInt8(sId);
		byteBuffer.writeUInt8(pId);
		// Stored so the callback can find the item after the reply arrives.
		tempGuid = eId;
		RM_Common.NetworkManager.SendPacket(17, byteBuffer.data, dressCallback);		
	}
	
	//穿上装备回调
	private void dressCallback (int state, byte[] content)
	{
		// The waiting overlay stops before the state check, so it closes when the request fails
		// too.
		Waiting.instance.StopWaiting(true);

		if(!RM_NetworkManager.CheckState(state, content)){
			return;
		}

		//避免值为空的情况发生
		GameObject tempObj = obj1;
		// Past tutorial step 6, the item goes to the chosen position; at step 6 or below it always
		// goes into slot one, and the role's equipments array is cut to length 1.
		if(RM_GlobalData.tutorialState > 6)
		{
			for(int i=0 ; i<RM_GlobalData.roleInfos.Length ; i++)
			{
				if(RM_GlobalData.roleInfos[i].roleId == roleId)
				{
					
					// Grows the equipments array so position is a valid one-based index; for
					// example, length 1 with position 3 becomes length 3.
					if(RM_GlobalData.roleInfos[i].equipments.Length < position)
				    {
					  Array.Resize(ref RM_GlobalData.roleInfos[i].equipments, position);
				    }

					// Copies the bag entry from myequipments into the role's slot and stamps its
					// slot number and wearer.
					RM_GlobalData.roleInfos[i].equipments[position-1] = RM_GlobalData.myequipments[obj1Id];
					RM_GlobalData.roleInfos[i].equipments[position-1].equipPosition=position;
					RM_GlobalData.roleInfos[i].equipments[position-1].dressed=roleId;
					break;
				}
			}
			switch(position)
			{
				case	1	:	tempObj = AccessoryMethod.createItemDress(itemSprite, dressOne, obj1Id);	break;
				case	2	:	tempObj = AccessoryMethod.createItemDress(itemSprite, dressTwo, obj1Id);	break;
				case	3	:	tempObj = AccessoryMethod.createItemDress(itemSprite, dressThree, obj1Id);break;
			}
			//修改数值
			RM_GlobalData.myequipments[obj1Id].dressed = roleId;
			
			//删除背包中此装备
			AccessoryMethod.deleteItem(cellContainer, obj1Id);
			// deleteItem removes the entry from the bag grid, and Destroy removes the bag icon
			// itself.
			Destroy(obj1);

			//在左下角，刷新装备数量
	   		SendMessage("refreshCount");
		}else
		{
			for(int i=0 ; i<RM_GlobalData.roleInfos.Length ; i++)
			{
				if(RM_GlobalData.roleInfos[i].roleId == roleId)
				{
					Array.Resize(ref RM_GlobalData.roleInfos[i].equipments, 1);
					RM_GlobalData.roleInfos[i].equipments[0] = RM_GlobalData.myequipments[tempGuid];
					RM_GlobalData.roleInfos[i].equipments[0].equipPosition=1;
					RM_GlobalData.roleInfos[i].equipments[0].dressed=roleId;
				}
			}

			tempObj = AccessoryMethod.createItemDress(itemSprite, dressOne, tempGuid);	
			//修改数值
			RM_GlobalData.myequipments[tempGuid].dressed = roleId;
			
			//删除背包中此装备
			AccessoryMethod.deleteItem(cellContainer, tempGuid);
			
			//在左下角，刷新装备数量
	   		SendMessage("refreshCount");
		}

        // tempObj is the new slot icon from createItemDress; its parent, the slot holder, becomes
        // obj2.
        obj2 = tempObj.transform.parent.gameObject;
		//显示人物上穿戴的装备
		obj2Id= tempObj.GetComponent<ItemParameter>().itemGuid;
		obj2TempleId = tempObj.GetComponent<ItemParameter>().itemId;

		// refreshPop is sent only when the item's wearer matches RoleProperty.id.
		if(RM_GlobalData.myequipments[tempGuid].dressed == RM_Common.RoleProperty.id)
		{
			SendMessage("refreshPop");
		}

		// Marks the newly worn icon as selected, so the worn side is active after wearing.
		lastSelect[0] = obj2.transform.GetChild(0).gameObject;
		obj2.transform.GetChild(0).FindChild("SelectEqp").gameObject.SetActive(true);
		dressBtn.GetComponentInChildren<UILabel>().text = RM_Config.charStrings[14].characterString;
		
		dressSelected = true;
		//显示信息

		SendMessage("showItemInfo",obj1Id);
	}

	//取下装备
	private void putoffRequest(byte rId, Guid eId, byte sId, byte pId)
	{
		// Same layout and packet as dressRequest with sId 2, but tempGuid is not stored; the
		// callback reads obj2, obj2Id and position instead, so these must stay unchanged while the
		// reply is pending.
		Waiting.instance.StartWaiting();
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer(256);
		byteBuffer.writeUInt8(rId);
		byteBuffer.writeBytes(eId.ToByteArray(), 0, uint.MaxValue);
		byteBuffer.writeUInt8(sId);
		byteBuffer.writeUInt8(pId);
		RM_Common.NetworkManager.SendPacket(17, byteBuffer.data, putoffCallBack);
	}

	//取下装备回调
	private void putoffCallBack (int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);

		if(!RM_NetworkManager.CheckState(state, content)){
			return;
		}
		
		for(int i=0 ; i<RM_GlobalData.roleInfos.Length ; i++)
		{
			if(RM_GlobalData.roleInfos[i].roleId == roleId)
			{
				// Clears the slot in the role's equipments by writing a new Equip at position
				// minus one.
				RM_GlobalData.roleInfos[i].equipments[position-1] = new RM_GlobalData.Equip() ;

			}
		}
	
		//为了避免该变量一会儿发生变化，而使变量为空
		GameObject icon = obj2.transform.GetChild(0).gameObject;
		// The worn icon is cloned into the bag grid before the original is destroyed; after
		// AddChild, its scale is reset and the grid is re-sorted.
		GameObject iconCopy = Instantiate(icon, cellContainer.transform.position, Quaternion.identity) as GameObject;
		cellContainer.GetComponent<GridContainer>().AddChild(iconCopy.transform);
		//必须重新设置父级容器才会生效
		iconCopy.transform.localScale = Vector3.one;
		//重新排序
		cellContainer.GetComponent<GridContainer>().Reposition();
		
		//修改装备的装备状态
		RM_GlobalData.myequipments[obj2Id].dressed = 0;
		Destroy(obj2.transform.GetChild(0).gameObject);
		
		if(RM_GlobalData.myequipments[obj2Id].dressed == RM_Common.RoleProperty.id){
			sameRole = true;
			SendMessage("refreshPop");
		}else{
			sameRole = false;
		}
		
		//在左下角，刷新装备数量
	   	SendMessage("refreshCount");
			
		// Makes the clone act as a bag icon: collider on, tag ItemIco, and its Guid set to obj2Id.
		iconCopy.GetComponent<Collider>().enabled = true;
		iconCopy.tag = "ItemIco";
		iconCopy.GetComponent<ItemParameter>().itemGuid = obj2Id;
						
		// resetAll clears both selections, and the clone then becomes the bag-side selection.
		resetAll();
				
		obj1 = iconCopy;
		lastSelect[0] = obj1;
		obj1Id= obj1.GetComponent<ItemParameter>().itemGuid;
		obj1TempleId = obj1.GetComponent<ItemParameter>().itemId;
						
		SendMessage("showItemInfo",obj1Id);
		dressSelected = false;
	}
	
	//设置装备栏的开放
	public void setEqpBool()
	{
		// For slots two and three, asks CheckEqpNum whether this role may use them. A closed
		// slot's parent pad gets the Black-Pad sprite, and its second child label shows a level
		// line plus config string 10; an open slot gets White-Pad1 and a hidden label.
		eqpNum2 = CheckEqpNum.EqpNumber2(GetComponent<RoleEqpInfo>().roleId);
		
		if(!eqpNum2)
		{
			dressTwo.transform.parent.GetComponent<UISprite>().spriteName = "Black-Pad";
			
			dressTwo.transform.parent.GetChild(1).GetComponent<UILabel>().text = "Lv10\n" + RM_Config.charStrings[10].characterString;		
			dressTwo.transform.parent.GetChild(1).GetComponent<UILabel>().alpha =1;
		}else{
			dressTwo.transform.parent.GetComponent<UISprite>().spriteName = "White-Pad1";
			
			dressTwo.transform.parent.GetChild(1).GetComponent<UILabel>().alpha =0;
		}
			
		eqpNum3 = CheckEqpNum.EqpNumber3(GetComponent<RoleEqpInfo>().roleId);
		
		if(!eqpNum3)
		{
			dressThree.transform.parent.GetComponent<UISprite>().spriteName = "Black-Pad";
			
			dressThree.transform.parent.GetChild(1).GetComponent<UILabel>().text = "Lv20\n" + RM_Config.charStrings[10].characterString;
			dressThree.transform.parent.GetChild(1).GetComponent<UILabel>().alpha =1;
		}else{
			dressThree.transform.parent.GetComponent<UISprite>().spriteName = "White-Pad1";
			
			dressThree.transform.parent.GetChild(1).GetComponent<UILabel>().alpha =0;
		}
	}
	
	//释放标记
	private void releaseSelect(){
		
		// Switches off the marker of the last selected icon, if there is one.
		if(lastSelect[0]!=null)
		{
			lastSelect[0].transform.FindChild("SelectEqp").gameObject.SetActive(false);
		}
		
	}
	
	//重设
	private void resetAll(){
		// Hides item info and clears both selections and their ids; lastSelect, dressSelected and
		// position are left as they are.
		SendMessage("hideIntemInfo");
		obj1 = null;
		
		obj1Id = System.Guid.Empty;
		obj1TempleId = 0;
		
		obj2 = null;
		obj2Id = System.Guid.Empty;
		obj2TempleId = 0;
		
	}
	
}
