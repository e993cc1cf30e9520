/*
 * Runs a random shop panel. A refresh click spends diamonds and asks the server for a new list.
 * The reply is parsed into the static stores array and drawn into fixed grid slots. A buy click
 * sends the chosen entry, and the purchase is applied to local data when the reply arrives. Index,
 * cost and costType carry the chosen entry from Cost to GetBoughtcallback, and quality carries a
 * star count from creatstars to the slot layout. For players below VIP 1, Update counts down a
 * shop lifetime from a saved timestamp and hides the panel and its menu button when the time runs
 * out.
 */
using UnityEngine;
using System;
using System.Text;

public class RandomStore : MonoBehaviour
{
	/// <summary>
	/// One shop entry as read from the server reply. Num is the server's slot number sent back on
	/// purchase, while the entry's position in stores is its grid slot.
	/// </summary>
	public struct Store
	{
		public byte Num;
		public byte GoodsType;
		public Int16 GoodsID;
		public int GoodsNum;
		public int CoinPrice;
		public int DiamondPrice;
		/// <summary>
		/// Ifbought is 1 for an entry already bought. The list callback marks such slots as bought,
		/// and Cost only sends a request when the value is 0.
		/// </summary>
		public byte Ifbought;
	}

	GameObject RefreshBtn;
	GameObject BuyBtn;
	GameObject Grid;
	public UIAtlas ItemUI;
	public UIAtlas EqpUI;
	public UIAtlas PetUI;
	UILabel lefttime;
	GameObject Icon;
	GameObject Name;
	GameObject Goodsnum;
	GameObject Costicon;
	GameObject CostNum;
	GameObject storeBTN;


	/// <summary>
	/// Becomes false once the first list reply has been handled. Every later reply counts as a paid
	/// refresh.
	/// </summary>
	private bool isFirstIn = true;
	
	/// <summary>
	/// Cleared by Update when the shop timer runs out, at the same moment the menu button is
	/// hidden.
	/// </summary>
	public bool StoreBtnFalse = true;

	public GameObject LabelFree;
	public GameObject SpriteDiamond;
	public GameObject LabelNumber;
	public GameObject num;

	float Iconheight;
	float Iconwidth;

	byte Viplevel;
	int FreeNum;	//免费次数

	long systemtime;
	/// <summary>
	/// Static, so the last parsed list is shared by every instance. Cost and the purchase callback
	/// index into it by grid slot.
	/// </summary>
	public static Store[] stores;

	/// <summary>
	/// Star count left by the last creatstars call. The caller reads it right after that call to
	/// place the star row.
	/// </summary>
	float quality;

	void Awake()
	{
		// These lookups depend on fixed child names and indices in the prefab, so reordering the
		// hierarchy changes what they find.
		RefreshBtn = transform.FindChild("Window").FindChild("F5").gameObject;
		UIEventListener.Get(RefreshBtn).onClick = toStoreScene;
		Grid = transform.GetChild(0).FindChild("Content").GetChild(0).gameObject;
		// Shows the refreshes left over the VIP allowance.
		LabelNumber.GetComponent<UILabel> ().text = "" + RM_GlobalData.randomShopNum + "/" + RM_VIPAddition.getRandomShopNum ();
		lefttime = transform.GetChild(0).FindChild("Time").GetComponent<UILabel>();
		// The store entry button is child 10 of the main scene's right menu clone. Update hides it
		// when the timer ends.
		storeBTN = GameObject.FindGameObjectWithTag("UIroot").transform.FindChild("_MainScene_RightMenu(Clone)").GetChild(10).gameObject;

		// Players above VIP 7 never see the countdown label.
		if (RM_GlobalData.vipLevel > 7)
		{
			lefttime.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Set by Cost and read by GetBoughtcallback, so they always describe the purchase requested
	/// most recently.
	/// </summary>
	int Index;
	uint cost;
	byte costType;

	void Update()
	{
		if (RM_GlobalData.vipLevel <1)
		{
			// Remaining seconds are the configured lifetime plus the saved start timestamp minus
			// the current timestamp. For example, 3600 + 1000 − 2800 leaves 1800.
			long leftseconds = System.Convert.ToInt64(RM_Config.randomShopChances[0].stillTime);
			systemtime = System.Convert.ToInt64(RM_Common.UserProperty.GetTimeStamp());
			long lastsystemtime= System.Convert.ToInt64(PlayerPrefs.GetString("lastsystemtime", "0"));
			if(lastsystemtime!=0)
			{
				// The ushort cast keeps only the low 16 bits of the remainder before it is
				// formatted.
				lefttime.text = TimeCalculator.timeFormat((ushort)(leftseconds + lastsystemtime - systemtime));
			}
			else
			{
				lefttime.gameObject.SetActive(false);
			}
			// At zero or below, the panel and the store button are hidden and StoreBtnFalse is
			// cleared.
			if (leftseconds + lastsystemtime - systemtime <= 0)
			{
				if(RM_GlobalData.vipLevel <8)
				{
					transform.gameObject.SetActive(false);
					storeBTN.SetActive(false);
					StoreBtnFalse = false;
				}
			}
		}
		else
		{
			lefttime.gameObject.SetActive(false);
		}
	}

	#region 商店业务

	/// <summary>
	/// 刷新商店
	/// </summary>
	/// <param name="obj"></param>
	public void toStoreScene(GameObject obj)
	{
		// Currency type 2 is diamonds, matching the message shown. The diamonds are deducted only
		// later, in the reply handler.
		if (!AccessoryMethod.check(2, RM_Config.randomShopChances[0].refreshGem))
		{
			RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), 2);
			return;
		}
		
		RM_SoundManager.PlaySound("ClipButtonClick");
		// Request 1 asks for a refreshed list, and getRandomstoreCallback fills the slots when the
		// reply comes.
		RM_Request.RandomStore(1, getRandomstoreCallback);
		// Resets six slots to their price view right away, which assumes the grid holds at least
		// six children. The reply marks bought entries again.
		for (int i = 0; i < 6;i++ )
		{
			GameObject itemButton = Grid.transform.GetChild(i).GetChild(1).gameObject;
			itemButton.transform.GetChild(0).gameObject.SetActive(true);
			itemButton.transform.GetChild(1).gameObject.SetActive(true);
			itemButton.transform.GetChild(2).gameObject.SetActive(false);
			itemButton.transform.GetChild(3).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 商店刷新
	/// </summary>
	/// <param name="state"></param>
	/// <param name="content"></param>
	public void getRandomstoreCallback(int state, byte[] content)
	{
		// On a failed state only the waiting overlay is closed. The slots and stores keep their
		// previous contents.
		if (!RM_NetworkManager.CheckState(state, content))
		{
			Waiting.instance.StopWaiting(true);
			return;
		}
		RM_ByteBuffer _byte = new RM_ByteBuffer(content.Length);
		_byte.writeBytes(content);
		Waiting.instance.StopWaiting(true);

		// Reply layout is a 16-bit count, then per entry 1+1+2+4+4+4+1 = 17 bytes in the field
		// order of Store.
		UInt16 num = _byte.readUInt16();
		stores = new Store[num];
		Viplevel = RM_GlobalData.vipLevel;
		// The label and the button use the count from before this reply's own deduction further
		// down.
		if (RM_GlobalData.randomShopNum > 0)
		{
			this.num.GetComponent<UILabel>().text =  "" + RM_Config.randomShopChances[0].refreshGem;
			LabelNumber.GetComponent<UILabel>().text = "" + RM_GlobalData.randomShopNum + "/" + RM_VIPAddition.getRandomShopNum ();
		}
		else
		{
			RefreshBtn.SetActive(false);
		}
		for (int i = 0; i < num; i++)
		{
			stores[i].Num = _byte.readUInt8();
			stores[i].GoodsType = _byte.readUInt8();
			stores[i].GoodsID = (Int16)_byte.readUInt16();
			stores[i].GoodsNum = (int)_byte.readUInt32();
			stores[i].CoinPrice = (int)_byte.readUInt32();
			stores[i].DiamondPrice = (Int32)_byte.readUInt32();
			stores[i].Ifbought = _byte.readUInt8();
			// Entry i is drawn into grid child i, so the count must not exceed the number of
			// slots.
			Icon = Grid.transform.GetChild(i).GetChild(2).GetChild(0).gameObject;
			Name = Grid.transform.GetChild(i).GetChild(0).GetChild(1).gameObject;
			Goodsnum = Grid.transform.GetChild(i).GetChild(2).GetChild(1).gameObject;
			CostNum = Grid.transform.GetChild(i).GetChild(1).GetChild(0).gameObject;
			Costicon = Grid.transform.GetChild(i).GetChild(1).GetChild(1).gameObject;
			BuyBtn = Grid.transform.GetChild(i).GetChild(1).gameObject;
			// The button is renamed to its slot index so that Cost can recover the entry with
			// int.Parse.
			BuyBtn.name = i.ToString();
			BuyBtn.GetComponent<BoxCollider>().enabled = true;
			UIEventListener.Get(BuyBtn).onClick = Cost;
			// A bought entry hides its price children, shows its bought markers and stops taking
			// clicks.
			if (stores[i].Ifbought == 1)
			{
				BuyBtn.transform.GetChild(0).gameObject.SetActive(false);
				BuyBtn.transform.GetChild(1).gameObject.SetActive(false);
				BuyBtn.transform.GetChild(2).gameObject.SetActive(true);
				BuyBtn.transform.GetChild(3).gameObject.SetActive(true);
				BuyBtn.GetComponent<BoxCollider>().enabled = false;
			}
			// Type 0 leaves the slot untouched. All three config lookups run whatever the type,
			// each using only the low byte of the ID.
			if (stores[i].GoodsType != 0)
			{
				RM_Config.Item item = RM_ItemProperty.GetItemConfig((byte)stores[i].GoodsID);
				RM_Config.Pet petData = RM_PetProperty.GetConfigPet((byte)stores[i].GoodsID);
				RM_Config.Equipment equipData1 = RM_EqpProperty.GetConfigEqp((byte)stores[i].GoodsID);
				switch (stores[i].GoodsType)
				{

				case (byte)RM_PacketDefine.RndStrGoodsType.EET_Item:
					Icon.GetComponent<UISprite>().atlas = ItemUI;
					Icon.GetComponent<UISprite>().spriteName = "Item" + stores[i].GoodsID;
					Icon.GetComponent<UISprite>().height =80;
					Icon.GetComponent<UISprite>().width =70;
					// Items and equipment use a 70x80 sprite scaled by 1.4. Pets use 85x100 at
					// scale 1.
					Icon.transform.localScale = new Vector3(1.4f,1.4f,1);
					Name.GetComponent<UILabel>().text = item.Name;
					Goodsnum.GetComponent<UILabel>().text = "×" + stores[i].GoodsNum;
					// A positive coin price is shown in coins; otherwise the diamond price is
					// shown.
					if (stores[i].CoinPrice > 0)
					{
						CostNum.GetComponent<UILabel>().text = "" + stores[i].CoinPrice;
						Costicon.GetComponent<UISprite>().spriteName = "coin";
					}
					else
					{
						CostNum.GetComponent<UILabel>().text = "" + stores[i].DiamondPrice;
						Costicon.GetComponent<UISprite>().spriteName = "diamond";
					}

					Icon.transform.GetComponent<RM_IconInfo>().type = new byte[] { 7 };
					Icon.transform.GetComponent<RM_IconInfo>().param = new uint[] { (uint)stores[i].GoodsID };
					// Items have no stars, so the star row (child 6) is hidden.
					Grid.transform.GetChild(i).GetChild (6).gameObject.SetActive (false);

					break;

				case (byte)RM_PacketDefine.RndStrGoodsType.EET_Equipment:
					Icon.GetComponent<UISprite>().atlas = EqpUI;
					Icon.GetComponent<UISprite>().spriteName = "Eqp" + stores[i].GoodsID;
					Icon.GetComponent<UISprite>().height = 80;
					Icon.GetComponent<UISprite>().width = 70;
					Icon.transform.localScale = new Vector3(1.4f, 1.4f, 1);
					Name.GetComponent<UILabel>().text = equipData1.name;
					Goodsnum.GetComponent<UILabel>().text = "×" + stores[i].GoodsNum;
					// creatstars must run first, because it sets quality, which the next lines use
					// to place the stars.
					creatstars(Grid.transform.GetChild(i).gameObject,(byte)stores[i].GoodsID,false);
					// Zeroing the position first makes the offset absolute rather than added to an
					// earlier one. x becomes (5 − quality) × 13, so quality 3 gives 26 and quality
					// 5 gives 0.
					Grid.transform.GetChild(i).GetChild(6).localPosition = new Vector3 (0, 0, 0);
					Grid.transform.GetChild(i).GetChild(6).localPosition = new Vector3 (Grid.transform.GetChild(i).GetChild(6).localPosition.x+(5-quality)*13, 15, 0);
					Grid.transform.GetChild (i).GetChild (6).gameObject.SetActive (true);
					if (stores[i].CoinPrice > 0)
					{
						CostNum.GetComponent<UILabel>().text = "" + stores[i].CoinPrice;
						Costicon.GetComponent<UISprite>().spriteName = "coin";
					}
					else
					{
						CostNum.GetComponent<UILabel>().text = "" + stores[i].DiamondPrice;
						Costicon.GetComponent<UISprite>().spriteName = "diamond";
					}
					
					Icon.transform.GetComponent<RM_IconInfo>().type = new byte[] { 9 };
					Icon.transform.GetComponent<RM_IconInfo>().param = new uint[] { (uint)stores[i].GoodsID };
					break;

				case (byte)RM_PacketDefine.RndStrGoodsType.EET_Pet:
					Icon.GetComponent<UISprite>().atlas = PetUI;
					Icon.GetComponent<UISprite>().spriteName = "Pet" + stores[i].GoodsID;
					Icon.GetComponent<UISprite>().height = 100;
					Icon.GetComponent<UISprite>().width = 85;
					Icon.transform.localScale = Vector3.one;
					Name.GetComponent<UILabel>().text = petData.name;
					Goodsnum.GetComponent<UILabel>().text = "×" + stores[i].GoodsNum;
					// Same star placement as equipment, using the pet's quality.
					creatstars(Grid.transform.GetChild(i).gameObject,(byte)stores[i].GoodsID,true);
					Grid.transform.GetChild(i).GetChild(6).localPosition = new Vector3 (0, 0, 0);
					Grid.transform.GetChild(i).GetChild(6).localPosition = new Vector3 (Grid.transform.GetChild(i).GetChild(6).localPosition.x+(5-quality)*13, 15, 0);
					Grid.transform.GetChild (i).GetChild (6).gameObject.SetActive (true);
					if (stores[i].CoinPrice > 0)
					{
						CostNum.GetComponent<UILabel>().text = "" + stores[i].CoinPrice;
						Costicon.GetComponent<UISprite>().spriteName = "coin";
					}
					else
					{
						CostNum.GetComponent<UILabel>().text = "" + stores[i].DiamondPrice;
						Costicon.GetComponent<UISprite>().spriteName = "diamond";
					}
					
					Icon.transform.GetComponent<RM_IconInfo>().type = new byte[] { 10 };
					Icon.transform.GetComponent<RM_IconInfo>().param = new uint[] { (uint)stores[i].GoodsID };
					break;
				}
			}
		}

		// The first reply this component handles is free. Each later one is treated as a paid
		// refresh.
		if (!isFirstIn)
		{
			if (RM_GlobalData.randomShopNum > 0)
			{
				// Deducts the refresh cost in diamonds (type 2) locally, after the server has
				// answered.
				AccessoryMethod.consumption(2,RM_Config.randomShopChances[0].refreshGem);
				RM_GlobalData.randomShopNum--;
				LabelNumber.GetComponent<UILabel>().text = "" + RM_GlobalData.randomShopNum + "/" + RM_VIPAddition.getRandomShopNum ();
			}
			// Once no refreshes remain, the refresh button and its particle effect are hidden.
			if(RM_GlobalData.randomShopNum <= 0)
			{
				RefreshBtn.SetActive(false);
				transform.GetChild(0).FindChild("Particle System").gameObject.SetActive(false);
			}
		}
		else
		{
			isFirstIn = false;
		}
	}
	/// <summary>
	/// Shows the slot's star row (child 6) and turns on the first quality stars out of five.
	/// Quality 3, for example, lights stars 0–2 and hides 3–4. It also stores quality for the
	/// caller's layout, and reads pets and equipment from their own config tables.
	/// </summary>
	void creatstars(GameObject infoObj,byte id,bool ispet)
	{
		infoObj.transform.GetChild(6).gameObject.SetActive(true);
		if(ispet)
		{
			RM_Config.Pet configPet = RM_PetProperty.GetConfigPet(id);
			for(int i=0;i<=4;i++)
			{
				if (i >= configPet.quality)
				{
					infoObj.transform.GetChild(6).GetChild(i).gameObject.SetActive (false);
				}
				else
				{
					infoObj.transform.GetChild(6).GetChild(i).gameObject.SetActive (true);
				}
				quality = configPet.quality;
				
			}
		}
		else
		{
			RM_Config.Equipment configEqp = RM_EqpProperty.GetConfigEqp(id);
			for(int i=0;i<=4;i++)
			{
				if (i >= configEqp.quality)
				{
					infoObj.transform.GetChild(6).GetChild(i).gameObject.SetActive (false);
				}
				else
				{
					infoObj.transform.GetChild(6).GetChild(i).gameObject.SetActive (true);
				}
				quality = configEqp.quality;
				
			}
		}

	}

	/// <summary>
	/// 购买
	/// </summary>
	/// <param name="obj"></param>
	public void Cost(GameObject obj)
	{
		// The button's name was set to its slot index when the list was drawn.
		Index = int.Parse(obj.name);
		if (stores[Index].Ifbought == 0)
		{
			// The coin price takes precedence; currency type 1 is coins.
			if (stores[Index].CoinPrice != 0)
			{
				if (AccessoryMethod.check(1, (uint)stores[Index].CoinPrice))
				{
					Waiting.instance.StartWaiting();
					cost = (uint)stores[Index].CoinPrice;
					costType = 1;
					// Sends the server slot number Num, not the grid index.
					RM_Request.GoodsHadbought(stores[Index].Num, GetBoughtcallback);
				}
				else
				{
					RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), 1);
					return;
				}

				
			}
			else if (stores[Index].DiamondPrice != 0)
			{
				if (AccessoryMethod.check(2, (uint)stores[Index].DiamondPrice))
				{
					Waiting.instance.StartWaiting();
					cost = (uint)stores[Index].DiamondPrice;
					costType = 2;
					RM_Request.GoodsHadbought(stores[Index].Num, GetBoughtcallback);
				}
				else
				{
					RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), 2);
					return;
				}
			}
		}
		
		// Reached after a request is sent, or when the entry is already bought or both prices are
		// zero. In the first case the slot shows as bought before any reply arrives.
		obj.transform.GetChild(0).gameObject.SetActive(false);
		obj.transform.GetChild(1).gameObject.SetActive(false);
		obj.transform.GetChild(2).gameObject.SetActive(true);
		obj.transform.GetChild(3).gameObject.SetActive(true);
		obj.GetComponent<BoxCollider>().enabled = false;
	}
	/// <summary>
	/// Applies a confirmed purchase of stores[Index]. It deducts the amount and currency stored by
	/// Cost, then grants the goods by type.
	/// </summary>
	public void GetBoughtcallback(int state,byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}
		RM_ByteBuffer _byte = new RM_ByteBuffer(content.Length);
		_byte.writeBytes(content);

		AccessoryMethod.consumption(costType,cost);
	
		RM_GlobalData.Equip equipment = new RM_GlobalData.Equip();
		RM_GlobalData.Pet pet = new RM_GlobalData.Pet();
		// The reply holds one byte of equipment template ID, then a 16-byte GUID for the new
		// equipment. Both the pet and equipment records start at level 1.
		equipment.templageId = _byte.readUInt8();
		equipment.equipLevel = 1;
		pet.petId = (byte)stores[Index].GoodsID;
		pet.petLevel = 1;
		byte[] id = new byte[16];
		_byte.readBytes(id);
		equipment.equipId = new System.Guid(id);

		Waiting.instance.StopWaiting(true);
		// Analytics records "type_ID", the amount and the diamond price.
		RM_Common.TalkingDataGA.ItemPurchase(stores[Index].GoodsType.ToString() + "_" + stores[Index].GoodsID.ToString(), stores[Index].GoodsNum, stores[Index].DiamondPrice);

		switch (stores[Index].GoodsType)
		{
			case (byte)RM_PacketDefine.RndStrGoodsType.EET_Item:
				RM_ItemProperty.addItem((byte)stores[Index].GoodsID, stores[Index].GoodsNum);
				break;

			case (byte)RM_PacketDefine.RndStrGoodsType.EET_Equipment:
				// Only undressed equipment counts toward equipLimit. At or over the limit nothing
				// is added locally, and the player is told the item went to the mailbox.
				int count = 0;
				foreach (RM_GlobalData.Equip eqp in RM_GlobalData.myequipments.Values)
				{
					if (eqp.dressed == 0)
						count++;
				}
				if (count < RM_GlobalData.equipLimit)
				{
					RM_GlobalData.myequipments.Add(equipment.equipId, equipment);
					
					//MAIN-5
					TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpAmount, 1, equipment.templageId);
					//MAIN-12
					TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpLevel, 1, equipment.templageId);
					//MAIN-13
					TaskTool.checkMainAchivement(TaskTool.mainTaskType.OverStarsEqps, 1, RM_EqpProperty.GetConfigEqp(equipment.templageId).quality);
					//限制等级星的装备获取数量
					TaskTool.checkMainAchivement(TaskTool.mainTaskType.LimitedStarEqpAmount, 1, RM_EqpProperty.GetConfigEqp(equipment.templageId).quality);
					//图鉴
					AccessoryMethod.checkForEquipDictionary(equipment.templageId);
				}
				else
				{
					RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.InventoryIsFull) + "\n已发送至邮箱",0);
				}
				break;

			case (byte)RM_PacketDefine.RndStrGoodsType.EET_Pet:
				// The pet path also receives the equipment record from the reply, for use when the
				// pet is already at its level cap.
				Myaddpet(equipment.equipId, equipment, pet); 
				break;
		}
		//MAIN-35
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.BuyStarItemTimes, 1, stores[Index].GoodsID);
		
		RM_MessageBoxManager.showTextMessageBox("购买成功");

	}
	/// <summary>
	/// Grants the pet for stores[Index]. An owned pet gains one level up to its quality's cap; a
	/// capped one yields the equipment from the reply instead; an unowned one is added at level 1.
	/// Nothing happens when the pet has no config entry.
	/// </summary>
	public void Myaddpet(System.Guid GID, RM_GlobalData.Equip E, RM_GlobalData.Pet pet)
	{
		bool ishad = false;
		RM_Config.Pet configPet = RM_PetProperty.GetConfigPet((byte)stores[Index].GoodsID);
		if (configPet != null)
		{
			byte levelMax = 0;
			// Qualities outside 1–4 leave levelMax at 0, so an owned pet of such a quality always
			// takes the equipment branch.
			switch (configPet.quality)
			{
				case (byte)RM_PacketDefine.PetQuality.EPetQuality_1:
					levelMax = RM_Config.maxPetLevels[0].maxLevel1;
					break;
				case (byte)RM_PacketDefine.PetQuality.EPetQuality_2:
					levelMax = RM_Config.maxPetLevels[0].maxLevel2;
					break;
				case (byte)RM_PacketDefine.PetQuality.EPetQuality_3:
					levelMax = RM_Config.maxPetLevels[0].maxLevel3;
					break;
				case (byte)RM_PacketDefine.PetQuality.EPetQuality_4:
					levelMax = RM_Config.maxPetLevels[0].maxLevel4;
					break;
			}
			// Pet must be a reference type, since its level is raised through the loop variable.
			foreach (RM_GlobalData.Pet p in RM_GlobalData.mypet.Values)
			{
				if ((byte)stores[Index].GoodsID == p.petId)
				{
					ishad = true;
					if (p.petLevel < levelMax)
					{
						p.petLevel++;
					}
					else
					{
						RM_GlobalData.myequipments.Add(GID, E);
						
						//MAIN-5
						TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpAmount, 1, E.templageId);
						//MAIN-12
						TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpLevel, 1, E.templageId);
						//MAIN-13
						TaskTool.checkMainAchivement(TaskTool.mainTaskType.OverStarsEqps, 1, RM_EqpProperty.GetConfigEqp(E.templageId).quality);
						//限制等级星的装备获取数量
						TaskTool.checkMainAchivement(TaskTool.mainTaskType.LimitedStarEqpAmount, 1, RM_EqpProperty.GetConfigEqp(E.templageId).quality);
						//图鉴
						AccessoryMethod.checkForEquipDictionary(E.templageId);
					}

				}

			}
			if (!ishad)
			{
				RM_GlobalData.mypet.Add((byte)stores[Index].GoodsID, pet);
			}
		}

	}
	#endregion
}
