/*
 * Static helpers that clone NGUI prefabs into item cells, star rows and dialogs, apply rewards and
 * costs to the global player state, and build display text from config tables. The create and add
 * methods share one pattern: Instantiate a prefab, parent it, reset its scale, set an "Eqp"+id
 * sprite, then call createStar to show as many stars as the equipment quality. The dialog methods
 * also write owned equipment into RM_GlobalData.myequipments and myequipused and report each gain
 * through TaskTool.checkMainAchivement. Reward and cost code works on numeric type codes: check
 * tests a balance, consumption subtracts it, and getReward, GetSingleAward and createItemsDialog
 * add rewards, where type 8 points to another award. Tutorial progress is kept as bits of a
 * ushort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Holds only static members; deriving from MonoBehaviour lets them call Instantiate and Destroy
/// without a qualifier, and no instance state or Unity callbacks are defined.
/// </summary>
public class AccessoryMethod : MonoBehaviour {
	/// <summary>
	/// Clones cellItem at the container's position, joins it to the container's GridContainer, sets
	/// its id and guid, its "Eqp"+id sprite and its stars, and only then lays the grid out with one
	/// Reposition. itemId is cast to byte, so only 0 to 255 map one to one; 300 would become 44.
	/// </summary>
	public static GameObject createItem(GameObject cellItem, GameObject itemContainer, int itemId, Guid itemGuid){
		GameObject item  = (GameObject)Instantiate(cellItem, itemContainer.transform.position, Quaternion.identity); 
		itemContainer.GetComponent<GridContainer>().AddChild(item.transform);

		item.transform.localScale = Vector3.one;
		item.GetComponent<ItemParameter>().setParameter((byte)itemId, itemGuid);
		item.GetComponent<UISprite>().spriteName = "Eqp"+itemId;

		// The quality in the equipment config decides how many star icons createStar shows on this
		// cell.
		createStar(item, RM_EqpProperty.GetConfigEqp((byte)itemId).quality);
		
		itemContainer.GetComponent<GridContainer>().Reposition();

		return item;
	}

	/// <summary>
	/// Clones the sprite into dress as a fixed display at local zero with unit scale. The template
	/// id is read from RM_GlobalData.myequipments, so itemGuid must already be a key there or the
	/// dictionary indexer throws KeyNotFoundException.
	/// </summary>
	public static GameObject createItemDress(GameObject item, GameObject dress, Guid itemGuid){
		GameObject listItem  = (GameObject)Instantiate(item, dress.transform.position, Quaternion.identity); 
		listItem.transform.parent = dress.transform;
		// The tag is emptied right after cloning and set to "Item" only once the parameters and
		// sprite are in place.
		listItem.tag = string.Empty;
		listItem.transform.localPosition = Vector3.zero;
		listItem.transform.localScale = Vector3.one;
		byte itemId = RM_GlobalData.myequipments[itemGuid].templageId;
		listItem.GetComponent<ItemParameter>().itemGuid = itemGuid;
		listItem.GetComponent<ItemParameter>().itemId = itemId;
		listItem.GetComponent<UISprite>().spriteName = "Eqp"+itemId;
		listItem.tag = "Item";
		// With its collider off, this copy receives no collider-based UI input.
		listItem.GetComponent<Collider>().enabled = false;

		createStar(listItem, RM_EqpProperty.GetConfigEqp(itemId).quality);
		
		return listItem;
	}

	/// <summary>
	/// Opens the single-equipment dialog under the object tagged "UIroot" and registers the piece
	/// as owned. It marks the template in myequipused, adds a level-1 Equip to myequipments and
	/// reports the gain to TaskTool. eqpGuid must be new to myequipments, because Dictionary.Add
	/// throws on a duplicate key.
	/// </summary>
	public static void createItemDialog(GameObject itemSprite, GameObject eqpDialog, byte eqpId, Guid eqpGuid){
		GameObject item = UnityEngine.Object.Instantiate(eqpDialog) as GameObject; 
		item.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
		item.transform.localScale = Vector3.one;
		RM_Config.Equipment eqpConfig = RM_EqpProperty.GetConfigEqp(eqpId);
		// addItemDress puts the sprite and stars under the dialog's first child; the sprite's
		// child 0 is the star row createStar filled, and its panel gets depth 40 next.
		GameObject itemSpriteObj =  addItemDress(itemSprite, item.transform.GetChild(0).gameObject, eqpId);
		itemSpriteObj.GetComponent<ItemParameter>().setParameter(eqpId, eqpGuid);
		itemSpriteObj.transform.GetChild(0).GetComponent<UIPanel>().depth = 40;
		bool isexist = false;
		// Linear scan by template id. When the id is absent the array grows by one and the new
		// EquipUsed goes to the last index, so length 4 becomes 5 and index 4 is filled.
		foreach(RM_GlobalData.EquipUsed eqpU in RM_GlobalData.myequipused){
				if(eqpU.templageId == eqpId){
					isexist = true;
					break;
				}
		}	
		if(!isexist){
			Array.Resize(ref RM_GlobalData.myequipused, RM_GlobalData.myequipused.Length+1);
			RM_GlobalData.myequipused[RM_GlobalData.myequipused.Length-1] = new RM_GlobalData.EquipUsed();
			RM_GlobalData.myequipused[RM_GlobalData.myequipused.Length-1].templageId = eqpId;
		}
		// Child 1 holds the text: its child 0 takes the name, its child 2 the sell part, and named
		// labels take popularity and up to four special attributes.
		Transform dialogInfo = item.transform.GetChild(1);
		dialogInfo.GetChild(0).GetComponent<UILabel>().text = eqpConfig.name;
		dialogInfo.FindChild("PopLabel").GetComponent<UILabel>().text =RM_StringEnum.text(StringEnum.Popularity)+":"+ eqpConfig.pop;

		byte eqpSpec = eqpConfig.specAttr_1;
		// Attribute 1 is always written. Its value is computed at level 1, the same level the
		// Equip record receives below.
		dialogInfo.FindChild("SpecLabel1").GetComponent<UILabel>().text = showSpecialInfo(eqpSpec, eqpConfig.paramOne_1)+showSpecialData(1, eqpSpec, eqpConfig.paramOne_1, eqpConfig.paramOnePerLevel_1, eqpConfig.paramTwo_1, eqpConfig.paramOnePerLevel_1);
		// Attributes 2 to 4 are written only when their code is non-zero; a zero code would make
		// showSpecialInfo index propertyEnumDescs at -1.
		if(eqpConfig.specAttr_2 != 0){
			dialogInfo.FindChild("SpecLabel2").GetComponent<UILabel>().text = showSpecialInfo(eqpConfig.specAttr_2, eqpConfig.paramOne_2)+showSpecialData(1, eqpConfig.specAttr_2, eqpConfig.paramOne_2, eqpConfig.paramOnePerLevel_2, eqpConfig.paramTwo_2, eqpConfig.paramOnePerLevel_2);
		}
		if(eqpConfig.specAttr_3 != 0){
			dialogInfo.FindChild("SpecLabel3").GetComponent<UILabel>().text = showSpecialInfo(eqpConfig.specAttr_3, eqpConfig.paramOne_3)+showSpecialData(1, eqpConfig.specAttr_3, eqpConfig.paramOne_3, eqpConfig.paramOnePerLevel_3, eqpConfig.paramTwo_3, eqpConfig.paramOnePerLevel_3);
		}
		if(eqpConfig.specAttr_4 != 0){
			dialogInfo.FindChild("SpecLabel4").GetComponent<UILabel>().text = showSpecialInfo(eqpConfig.specAttr_4, eqpConfig.paramOne_4)+showSpecialData(1, eqpConfig.specAttr_4, eqpConfig.paramOne_4, eqpConfig.paramOnePerLevel_4, eqpConfig.paramTwo_4, eqpConfig.paramOnePerLevel_4);
		}

		dialogInfo.GetChild(2).GetComponent<UILabel>().text = ""+eqpConfig.sellPart;

		RM_GlobalData.Equip equip = new RM_GlobalData.Equip();
		equip.equipId = eqpGuid;
		equip.equipLevel = 1;	
		equip.templageId = eqpId;
		RM_GlobalData.myequipments.Add(eqpGuid, equip);
		// Four TaskTool reports for one new piece: amount and level keyed by template id, and the
		// two star-based tasks keyed by quality.
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpAmount,1,equip.templageId);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpLevel,1,equip.templageId);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.OverStarsEqps,1,eqpConfig.quality);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.LimitedStarEqpAmount,1,eqpConfig.quality);


            checkForEquipDictionary(equip.templageId);
	}

	/// <summary>
	/// Opens a multi-reward dialog. First it registers each equipment in the parallel eqpId and
	/// eqpGuid arrays as an owned level-1 piece. Then it fills up to five reward slots from
	/// awardId, applying each reward to user state as it is drawn. eqpGuid needs at least
	/// eqpId.Length entries, and each guid must be new to myequipments.
	/// </summary>
	public static void createItemsDialog(GameObject itemSprite, GameObject eqpDialog, byte[] eqpId, Guid[] eqpGuid, RM_Activity.actAward[] awardId){
		GameObject item = UnityEngine.Object.Instantiate(eqpDialog) as GameObject;
		item.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
		item.transform.localScale = Vector3.one;
		item.AddComponent<WraningPanel>();

		for(int i = 0; i < eqpId.Length; i++){
			// Each pass repeats the single-dialog registration: the myequipused entry, the Equip
			// record, the four TaskTool reports and the dictionary check.
			RM_Config.Equipment eqpConfig = RM_EqpProperty.GetConfigEqp(eqpId[i]);
			bool isexist = false;
			foreach(RM_GlobalData.EquipUsed eqpU in RM_GlobalData.myequipused){
				if(eqpU.templageId == eqpId[i]){
					isexist = true;
					break;
				}
			}	
			if(!isexist){
				Array.Resize(ref RM_GlobalData.myequipused, RM_GlobalData.myequipused.Length+1);
				RM_GlobalData.myequipused[RM_GlobalData.myequipused.Length-1] = new RM_GlobalData.EquipUsed();
				RM_GlobalData.myequipused[RM_GlobalData.myequipused.Length-1].templageId = eqpId[i];
			}

			RM_GlobalData.Equip equip = new RM_GlobalData.Equip();
			equip.equipId = eqpGuid[i];
			equip.equipLevel = 1;	
			equip.templageId = eqpId[i];
			RM_GlobalData.myequipments.Add(eqpGuid[i], equip);
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpAmount,1,equip.templageId);
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpLevel,1,equip.templageId);
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.OverStarsEqps,1,eqpConfig.quality);
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.LimitedStarEqpAmount,1,eqpConfig.quality);
	
		
			checkForEquipDictionary(equip.templageId);
		}


		int count = 0;
		// The first pass turns on one reward slot per non-gift award, up to five; the second fills
		// at most five slots, so slot objects named "1".."5" must exist under the first child.
		foreach(RM_Activity.actAward act in awardId){
			if(act.awardType != 8 && count < 5){
				item.transform.GetChild(0).FindChild(""+(count+1)+"").gameObject.SetActive(true);
				count++;
			}
		}

		// countSprite names the slot being filled, starting at "1". It advances only for non-gift
		// awards, so the slot numbers line up with the slots turned on above.
		byte countSprite = 1;
		foreach(RM_Activity.actAward act in awardId){/*策划开发奖励类型*/
			if(act.awardType == 8) //礼包
				continue;
			// The sixth and later non-gift awards are neither drawn nor applied, because the loop
			// breaks before the switch.
			if(countSprite > 5){
				break;
			}
			// Each numbered slot has a SpriteOther for plain rewards plus SpriteItem, SpritePet
			// and SpriteRole children. Types 7, 9, 10 and 11 hide SpriteOther and draw on the
			// matching child instead.
			UISprite sprite = item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpriteOther").GetComponent<UISprite>();
			// Type codes: 1 coins, 2 diamonds, 4 energy, 5 experience, 6 an icon only, 7 an item,
			// 9 an equipment icon, 10 a pet, 11 clothing. Any other code leaves user state and the
			// SpriteOther image unchanged but still gets an amount label.
			switch(act.awardType){
			case 1 :
				sprite.spriteName = "C1";
				RM_Common.UserProperty.coin = RM_Common.UserProperty.coin + act.amount;
				break;
			case 2 :
				sprite.spriteName = "D1";
				RM_Common.UserProperty.diamond = RM_Common.UserProperty.diamond + act.amount;
				break;
			case 4 :
				sprite.spriteName = "energied1";
				// Energy is capped at 99: 90 plus 5 gives 95, while 95 plus 10 would be 105 and is
				// set to 99.
				if(RM_Common.UserProperty.energy + act.amount <= 99){
					RM_Common.UserProperty.energy += (byte)act.amount;
				}else{
					RM_Common.UserProperty.energy = 99;
				}
				break;
			case 5 :
				sprite.spriteName = "EXP";
				RM_Common.UserProperty.exp = RM_Common.UserProperty.exp + act.amount;
				break;
			case 6 :
				sprite.spriteName = "gift3";
				break;
			case 7:
				item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpriteOther").gameObject.SetActive(false);
				sprite = item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpriteItem").GetComponent<UISprite>();
				sprite.spriteName = "Item"+act.param;
				// The item id comes from act.param and the count from act.amount, both narrowed to
				// the types addItem takes.
				RM_ItemProperty.addItem((byte)act.param, (int)act.amount);
				break;
			// Type 9 only draws the equipment; the Equip records are added by the eqpId loop
			// above, not from this award.
			case 9:
				item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpriteOther").gameObject.SetActive(false);
				sprite = item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpriteItem").GetComponent<UISprite>();
				sprite.spriteName = "Eqp"+act.param;
				break;
			case 10:
				item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpriteOther").gameObject.SetActive(false);
				sprite = item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpritePet").GetComponent<UISprite>();
				sprite.spriteName = "Pet"+act.param;
				// getPet either adds a new pet or, for a pet already owned, converts it into parts
				// of item 4.
				getPet((byte)act.param);
				break;
			case 11:
				item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpriteOther").gameObject.SetActive(false);
				sprite = item.transform.GetChild(0).FindChild(""+countSprite).FindChild("SpriteRole").GetComponent<UISprite>();
				sprite.spriteName = "Cloth"+act.param;
				// Unlocks the first clothesULock entry with this cloth id that is still in state
				// 0, setting state 1 and level 1; an entry already unlocked is left as is.
				for(int i = 0;i < RM_GlobalData.clothesULock.Length;i ++){
					if(RM_GlobalData.clothesULock[i].clothId == act.param && RM_GlobalData.clothesULock[i].clothState == 0){
						RM_GlobalData.clothesULock[i].clothState = 1;
						RM_GlobalData.clothesULock[i].clothLevel = 1;
						break;
					}
				}
				break;
			}
			// MakePixelPerfect sizes whichever sprite the switch chose to its atlas image.
			sprite.MakePixelPerfect();
			// The label shows the equipment name for type 9, the cloth name for type 11, and "x"
			// plus the amount for every other type, such as "x500" for 500 coins.
			if(act.awardType == 9){
				item.transform.GetChild(0).FindChild(""+countSprite+"").FindChild("Label").GetComponent<UILabel>().text = ""+RM_EqpProperty.GetConfigEqp((byte)act.param).name;
			}
			else if(act.awardType == 11){
				item.transform.GetChild(0).FindChild(""+countSprite+"").FindChild("Label").GetComponent<UILabel>().text = RM_ConfigCloth.GetConfigCloth((byte)act.param).name;
			}else{
				item.transform.GetChild(0).FindChild(""+countSprite+"").FindChild("Label").GetComponent<UILabel>().text = "x"+act.amount;
			}
			countSprite++;
		}

	}

	/// <summary>
	/// Uses the same clone, position, scale, sprite and star steps as createItemDress, but takes
	/// the template id directly. It sets no ItemParameter, tag or collider, so the piece needs no
	/// entry in myequipments.
	/// </summary>
	public static GameObject addItemDress(GameObject item, GameObject dress, byte id){
		GameObject listItem  = (GameObject)Instantiate(item, dress.transform.position, Quaternion.identity); 
		listItem.transform.parent = dress.transform;
		listItem.transform.localPosition = Vector3.zero;
		listItem.transform.localScale = Vector3.one;
		listItem.GetComponent<UISprite>().spriteName = "Eqp"+id;
		
		createStar(listItem, RM_EqpProperty.GetConfigEqp(id).quality);
		
		return listItem;
	}
	
	/// <summary>
	/// Finds the container child whose ItemParameter guid matches itemId, takes it out of the grid,
	/// destroys it and lays the grid out again. Every child must carry an ItemParameter, and no
	/// match leaves everything unchanged.
	/// </summary>
	public static void deleteItem(GameObject itemContainer, Guid itemId){
		foreach(Transform item in itemContainer.transform){
			if(item.GetComponent<ItemParameter>().itemGuid == itemId){
				GridContainer grid = itemContainer.GetComponent<GridContainer>();
				// The child leaves the GridContainer before Destroy, so the next Reposition lays
				// out only the remaining cells.
				grid.RemoveChild(item);
			    Destroy(item.gameObject);
				grid.Reposition();
				// The container's parent must carry a UIScrollView; the list is shifted by 0.01
				// units on y after it shrinks.
				itemContainer.transform.parent.GetComponent<UIScrollView>().MoveRelative(new Vector3(0,0.01f,0));
				// Returning at once removes only the first match and ends the foreach over a
				// transform whose children just changed.
				return;
			}
		}
	}

	/// <summary>
	/// Clones a dialog prefab at the world origin and puts it under the UIroot-tagged object; the
	/// caller gets the instance to fill.
	/// </summary>
	public static GameObject createDialog(GameObject dialog){
		GameObject item = (GameObject)Instantiate(dialog, Vector3.zero, Quaternion.identity); 
		// Assigning transform.parent keeps the world scale, so localScale is set back to one
		// afterwards to match the root's units.
		item.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
		item.transform.localScale = Vector3.one;

		return item;
	}
	
	/// <summary>
	/// Builds a row of quality stars in the cell's child 0, which must be a GridContainer whose own
	/// child 0 is the template star.
	/// </summary>
	public static void createStar(GameObject cell, byte quality){
		// Quality 1 keeps the single template star and only moves the row to y -32.
		if(quality == 1){
			cell.transform.GetChild(0).localPosition = new Vector3(0, -32, 0);
			return;
		}
			Transform listObj = cell.transform.GetChild(0);
			// Adds quality - 1 clones of the template star, so the row ends up with quality stars;
			// quality 4 adds three clones.
			for(int i = 1; i < quality; i++){
				GameObject star  = (GameObject)Instantiate(listObj.GetChild(0).gameObject, listObj.position, Quaternion.identity); 
				listObj.gameObject.GetComponent<GridContainer>().AddChild(star.transform);
				star.transform.localScale = listObj.GetChild(0).localScale;
				// Reposition runs after each clone, so the grid is laid out once for every added
				// star.
				listObj.gameObject.GetComponent<GridContainer>().Reposition();
			}
			// x = (quality - 2) * -7 - 7 moves the row 7 units left for each star beyond the
			// first: quality 2 gives -7, 3 gives -14 and 5 gives -28.
			listObj.localPosition = new Vector3((quality - 2)*-7 - 7, -32, 0);

	}
	
	/// <summary>
	/// Clones a background prefab into the container's grid with unit scale and lays the grid out
	/// again; it sets no parameters or sprite.
	/// </summary>
	public static void createBg(GameObject bg, GameObject container){

			GameObject item  = (GameObject)Instantiate(bg, container.transform.position, Quaternion.identity); 
			container.GetComponent<GridContainer>().AddChild(item.transform);
			item.transform.localScale = Vector3.one;

			container.GetComponent<GridContainer>().Reposition();
	}

    public static void checkForEquipDictionary(byte EquipId)
    {
        // Appends the template id to myequipused if no entry has it yet, growing the array by one;
        // a second call with the same id changes nothing.
        bool isexist = false;
        foreach (RM_GlobalData.EquipUsed eqpU in RM_GlobalData.myequipused)
        {
            if (eqpU.templageId == EquipId)
            {
                isexist = true;
                break;
            }
        }
        if (!isexist)
        {
            Array.Resize(ref RM_GlobalData.myequipused, RM_GlobalData.myequipused.Length + 1);
            RM_GlobalData.myequipused[RM_GlobalData.myequipused.Length - 1] = new RM_GlobalData.EquipUsed();
            RM_GlobalData.myequipused[RM_GlobalData.myequipused.Length - 1].templageId = EquipId;
        }
    }

    //外部调用接口，获得宠物
    public static void getPet(byte petId)
    {
        // A pet already owned becomes parts: the config's part count is added to item 4, so 5 held
        // plus a part of 10 gives 15. GetItem(4) must return an item on this path.
        if (RM_GlobalData.mypet.ContainsKey(petId)) 
        {
            RM_ItemProperty.GetItem(4).itemCount = RM_ItemProperty.GetItem(4).itemCount + RM_ConfigPet.GetConfigPet(petId).part;
        }
        else
        {
            // A new pet starts at level 1, with popularity from getPetPop for that level and
            // quality and param1 copied from the config as a float.
            RM_GlobalData.Pet pet = new RM_GlobalData.Pet();

            RM_Config.Pet petConfig = RM_ConfigPet.GetConfigPet(petId);
            pet.petLevel = 1;
            pet.petId = petId;
            pet.name = petConfig.name;
            pet.petLevel = 1;
            pet.pop = RM_PetProperty.getPetPop(pet.petLevel, petConfig.quality);
            pet.param1 = (float)petConfig.paramOne_1;
            pet.quality = petConfig.quality;
            RM_GlobalData.mypet.Add(petId, pet);
            // The four TaskTool reports run only for a newly added pet, not for one turned into
            // parts.
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.PetAmount, 1, 0);
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.OverStarsPets, 1, petConfig.quality);
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.LimitedStarPetAmout, 1, petConfig.quality);
            TaskTool.checkMainAchivement(TaskTool.mainTaskType.PetLevel, 1, pet.petId);

        }
    }

    //返回教程信息
    public static void returnTutorialStateRequest(ushort tutorialState)
    {
        // Packs the tutorial state as one UInt16 into a 256-byte buffer and sends it as packet 42;
        // tutorialCallback receives the reply.
        RM_ByteBuffer byteBuffer = new RM_ByteBuffer(256);
        byteBuffer.writeUInt16(tutorialState);
        RM_Common.NetworkManager.SendPacket(42, byteBuffer.data, tutorialCallback);
    }
    private static void tutorialCallback(int state, byte[] content)
    {
        // The callback only runs the shared state check and does nothing further with the reply
        // content.
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
    }


    //判断教程是否完成
    public static bool checkTutorialState(byte step, ushort result)
    {
        // Returns bit step - 1 of result, counting from bit 0. Example: step 3 and result 5
        // (binary 101) shift twice, step reaches 0 on the third pass, the low bit is 1 and the
        // answer is true. step must be at least 1; for 0 the byte wraps to 255 and never reaches
        // zero within 16 bits, so the answer is false.
        for (; result != 0; result >>= 1)
            if (--step == 0) { if ((result & 1) != 0) return true; }
        return false;
    }


    //设置教程里程碑
    public static ushort getResult(byte step,ushort result)
    {
        // steps becomes 1 shifted left step - 1 times, the mask for that step's bit: step 1 gives
        // 1 and step 3 gives 4.
        ushort steps =1 ;
        for(int i = 1;i < step;i ++)
        {
            steps <<= 1 ;
        }
        // Toggles the step's bit: with step 3 and result 5 the bit is set, so 4 is subtracted to
        // give 1; with result 1 the bit is clear, so 4 is added to give 5.
        if(checkTutorialState(step,result))
        {
            result -= steps;
        }
        else
        {
            result += steps;
        }

        return result;
    }

    //返回特殊属性显示的文字
    public static string showSpecialInfo(byte spec, double para1)
    {
        // Builds the label for an attribute code from RM_Config.propertyEnumDescs at index spec -
        // 1. spec must be at least 1 and inside that table.
        string specString = string.Empty;
        if (spec >= 18 && spec <= 21)
        {
            // For codes 18 to 21, para1 is rounded to one decimal and truncated to int, then used
            // as a role id whose name is put before the attribute text; 3.0 names role 3.
            int tempPara = (int)System.Math.Round(para1, 1);
            if (spec == 18 || spec == 19)
            {
                specString = RM_ConfigRole.GetConfigRole((byte)tempPara).name + RM_Config.propertyEnumDescs[spec - 1].name;
            }
            else
            {
                specString = RM_ConfigRole.GetConfigRole((byte)tempPara).name + RM_Config.propertyEnumDescs[spec - 1].name;
            }
        }
        else
        {
            specString = RM_Config.propertyEnumDescs[spec - 1].name;
        }
        return specString;
    }
    //返回特殊属性的数值

    public static string showSpecialData(byte level, byte spec, double para1, double para1PerL, double para2, double para2PerL)
    {
        // Formats an attribute value at a level as base + (level - 1) * perLevel, with a unit
        // chosen by the code. At level 1 the base is shown alone, and level 0 subtracts one step.
        string specString = "+";
        switch (spec)
        {
		case 1:
		case 2:
		case 3:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 16:
		case 22:
		case 25:
		case 26:
		case 27:
		case 28:
		case 29:
		case 30:
		case 31:
		case 32:
			// Percent codes multiply by 100: para1 0.5 with 0.25 per level at level 3 gives 1.0,
			// shown as "+100%".
			specString += (para1 + ((level - 1) * para1PerL)) * 100 + "%"; break;
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
			// Seconds codes show the raw value: para1 2 with 0.5 per level at level 3 gives "+3s".
			specString += (para1 + ((level - 1) * para1PerL)) + "s"; break;
		case 15:
			specString += (para1 + ((level - 1) * para1PerL));break;
		case 17:
			// Code 17 replaces the "+" with the bare value of the second parameter pair; code 34
			// below does the same with the first pair.
			specString = (para2 + ((level - 1) * para2PerL)) + "";break;			
		case 18:
		case 19:
		case 20:
		case 21:
			// Codes 18 to 21 show the second pair as a percentage; showSpecialInfo uses para1 of
			// the same codes as a role id.
			specString += (para2 + ((level - 1) * para2PerL)) * 100 + "%";break;
		case 33:
			// Code 33 drops the "+": it shows seconds from the first pair when para2 is zero,
			// otherwise the second pair with its own unit suffix.
			if(para2 == 0)
				specString = para1 + ((level - 1) * para1PerL) + "s";
			else
				specString = para2 + ((level - 1) * para2PerL) + "米";break;
		case 34:
			specString = (para1 + ((level - 1) * para1PerL)) + "";break;
		case 35:
			// Code 35 keeps the "+": it shows seconds from the first pair when para2 is zero,
			// otherwise the second pair as a percentage.
			if(para2 == 0)
				specString += (para1 + ((level - 1) * para1PerL)) + "s";
			else
				specString += ((para2 + ((level - 1) * para2PerL)) * 100) + "%";break;
		case 36:
			// Code 36 and every code not listed give an empty string.
			specString = "";break;
		default: 
			specString = "";break;
        }

        return specString;
    }

    /// <summary>
    /// Fills the upgrade dialog for one owned equipment piece. The level comes from the
    /// myequipments entry for obj1Id, so that key must exist; the name, attributes and max level
    /// come from obj1TempleId.
    /// </summary>
    public static void showReinforceInfo(GameObject itemSprite, GameObject mDialog, Guid obj1Id, byte obj1TempleId)
    {
        // With fewer than four children under the first child, the sprite is cloned into it once;
        // later calls reuse the clone at child index 3 and only reset its star panel depth to 21.
        if (mDialog.transform.GetChild(0).childCount < 4)
        {
            GameObject tempItem = createItemDress(itemSprite, mDialog.transform.GetChild(0).gameObject, obj1Id);
            tempItem.GetComponent<UISprite>().depth = 18;
            tempItem.transform.GetChild(0).GetComponent<UIPanel>().depth = 21;
        }
        else
        {
            mDialog.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<UIPanel>().depth = 21;
        }
        RM_GlobalData.Equip equip = RM_GlobalData.myequipments[obj1Id];
        RM_Config.Equipment eqpConfig = RM_EqpProperty.GetConfigEqp(obj1TempleId);
        mDialog.transform.GetChild(1).GetComponent<UILabel>().text = ""+eqpConfig.name;
        RM_Config.EquipmentUpgradeCost tempEquip = new RM_Config.EquipmentUpgradeCost();
        foreach (RM_Config.EquipmentUpgradeCost temp in RM_Config.equipmentUpgradeCosts)
        {
            if (equip.equipLevel == temp.eqpLevel)
            {
                tempEquip = temp;
            }
        }
        // The diamond and coin buttons show getEqpUpgradeCost for the current level, with cost
        // types 2 and 1.
        mDialog.transform.FindChild("DiamondBtn").FindChild("DiamondLabel").GetComponent<UILabel>().text = ""+getEqpUpgradeCost(2, obj1Id);
        mDialog.transform.FindChild("CoinBtn").FindChild("CoinLabel").GetComponent<UILabel>().text = ""+getEqpUpgradeCost(1, obj1Id);
        mDialog.transform.GetChild(2).GetComponent<UILabel>().text = "Lv" + equip.equipLevel;
        // Slider fill is level divided by max level as floats: level 5 of 20 gives 0.25.
        mDialog.transform.GetChild(3).GetComponent<UISlider>().value = ((float)equip.equipLevel / (float)RM_EqpProperty.getEqpMaxLevel(obj1TempleId).maxLevel);
        mDialog.transform.FindChild("Spec1").FindChild("SpecLabel").GetComponent<UILabel>().text = showSpecialInfo(eqpConfig.specAttr_1, eqpConfig.paramOne_1);
        // Current values use the piece's level. Rows 2 to 4 are filled and switched on only when
        // their attribute code is non-zero.
        mDialog.transform.FindChild("Spec1").FindChild("specNowLabel").GetComponent<UILabel>().text = showSpecialData(equip.equipLevel, eqpConfig.specAttr_1, eqpConfig.paramOne_1, eqpConfig.paramOnePerLevel_1, eqpConfig.paramTwo_1, eqpConfig.paramTwoPerLevel_1);
        if (eqpConfig.specAttr_2 != 0)
        {
            mDialog.transform.FindChild("Spec1").FindChild("Sprite2").FindChild("SpecLabel").GetComponent<UILabel>().text = showSpecialInfo(eqpConfig.specAttr_2, eqpConfig.paramOne_2);
            mDialog.transform.FindChild("Spec1").FindChild("Sprite2").FindChild("specNowLabel").GetComponent<UILabel>().text = showSpecialData(equip.equipLevel, eqpConfig.specAttr_2, eqpConfig.paramOne_2, eqpConfig.paramOnePerLevel_2, eqpConfig.paramTwo_2, eqpConfig.paramTwoPerLevel_2);
            mDialog.transform.FindChild("Spec1").FindChild("Sprite2").gameObject.SetActive(true);
        }
        if (eqpConfig.specAttr_3 != 0)
        {
            mDialog.transform.FindChild("Spec1").FindChild("Sprite3").FindChild("SpecLabel").GetComponent<UILabel>().text = showSpecialInfo(eqpConfig.specAttr_3, eqpConfig.paramOne_3);
            mDialog.transform.FindChild("Spec1").FindChild("Sprite3").FindChild("specNowLabel").GetComponent<UILabel>().text = showSpecialData(equip.equipLevel, eqpConfig.specAttr_3, eqpConfig.paramOne_3, eqpConfig.paramOnePerLevel_3, eqpConfig.paramTwo_3, eqpConfig.paramTwoPerLevel_3);
            mDialog.transform.FindChild("Spec1").FindChild("Sprite3").gameObject.SetActive(true);

        }
        if (eqpConfig.specAttr_4 != 0)
        {
            mDialog.transform.FindChild("Spec1").FindChild("Sprite4").FindChild("SpecLabel").GetComponent<UILabel>().text = showSpecialInfo(eqpConfig.specAttr_4, eqpConfig.paramOne_4);
            mDialog.transform.FindChild("Spec1").FindChild("Sprite4").FindChild("specNowLabel").GetComponent<UILabel>().text = showSpecialData(equip.equipLevel, eqpConfig.specAttr_4, eqpConfig.paramOne_4, eqpConfig.paramOnePerLevel_4, eqpConfig.paramTwo_4, eqpConfig.paramTwoPerLevel_4);
            mDialog.transform.FindChild("Spec1").FindChild("Sprite4").gameObject.SetActive(true);

        }
        // Below max level, each speclupLabel previews its attribute at level + 1. At max level
        // both buttons lose their colliders, take the Button-h sprite and a brown label color, and
        // every cost and preview label reads MAX.
        if (RM_GlobalData.myequipments[obj1Id].equipLevel < RM_EqpProperty.getEqpMaxLevel(obj1TempleId).maxLevel)
        {
            mDialog.transform.FindChild("Spec1").FindChild("speclupLabel").GetComponent<UILabel>().text = showSpecialData((byte)(equip.equipLevel + 1), eqpConfig.specAttr_1, eqpConfig.paramOne_1, eqpConfig.paramOnePerLevel_1, eqpConfig.paramTwo_1, eqpConfig.paramTwoPerLevel_1);
            if (eqpConfig.specAttr_2 != 0)
            {
                mDialog.transform.FindChild("Spec1").FindChild("Sprite2").FindChild("speclupLabel").GetComponent<UILabel>().text = showSpecialData((byte)(equip.equipLevel + 1), eqpConfig.specAttr_2, eqpConfig.paramOne_2, eqpConfig.paramOnePerLevel_2, eqpConfig.paramTwo_2, eqpConfig.paramTwoPerLevel_2);
            }
            if (eqpConfig.specAttr_3 != 0)
            {
                mDialog.transform.FindChild("Spec1").FindChild("Sprite3").FindChild("speclupLabel").GetComponent<UILabel>().text = showSpecialData((byte)(equip.equipLevel + 1), eqpConfig.specAttr_3, eqpConfig.paramOne_3, eqpConfig.paramOnePerLevel_3, eqpConfig.paramTwo_3, eqpConfig.paramTwoPerLevel_3);
            }
            if (eqpConfig.specAttr_4 != 0)
            {
                mDialog.transform.FindChild("Spec1").FindChild("Sprite4").FindChild("speclupLabel").GetComponent<UILabel>().text = showSpecialData((byte)(equip.equipLevel + 1), eqpConfig.specAttr_4, eqpConfig.paramOne_4, eqpConfig.paramOnePerLevel_4, eqpConfig.paramTwo_4, eqpConfig.paramTwoPerLevel_4);
            }
        }
        else
        {
            mDialog.transform.FindChild("CoinBtn").GetComponent<BoxCollider>().enabled = false;
            mDialog.transform.FindChild("CoinBtn").GetComponent<UISprite>().spriteName = "Button-h";
            mDialog.transform.FindChild("CoinBtn").FindChild("CoinLabel").GetComponent<UILabel>().color = new Vector4(0.52f, 0.26f, 0, 1);
            mDialog.transform.FindChild("DiamondBtn").GetComponent<BoxCollider>().enabled = false;
            mDialog.transform.FindChild("DiamondBtn").GetComponent<UISprite>().spriteName = "Button-h";
            mDialog.transform.FindChild("DiamondBtn").FindChild("DiamondLabel").GetComponent<UILabel>().color = new Vector4(0.52f, 0.26f, 0, 1);
            mDialog.transform.FindChild("DiamondBtn").FindChild("DiamondLabel").GetComponent<UILabel>().text = "MAX";
            mDialog.transform.FindChild("CoinBtn").FindChild("CoinLabel").GetComponent<UILabel>().text = "MAX";
            mDialog.transform.FindChild("Spec1").FindChild("speclupLabel").GetComponent<UILabel>().text = "MAX";
            mDialog.transform.FindChild("Spec1").FindChild("Sprite2").FindChild("speclupLabel").GetComponent<UILabel>().text = "MAX";
            mDialog.transform.FindChild("Spec1").FindChild("Sprite3").FindChild("speclupLabel").GetComponent<UILabel>().text = "MAX";
            mDialog.transform.FindChild("Spec1").FindChild("Sprite4").FindChild("speclupLabel").GetComponent<UILabel>().text = "MAX";

        }

    }

    //根据抽奖Id返回抽奖需要的物品类别和物品Id
    public static byte[] getLottoryCostType(byte id)
    {
        // Returns the first matching row's priceType in slot 0 and ticketId in slot 1; an id with
        // no row gives two zeros.
        byte[] priceType = new byte[2];

        foreach (RM_Config.LotteryCost lottoryCost in RM_Config.lotteryCosts)
        {
            if (lottoryCost.id == id)
            {
                priceType[0] = lottoryCost.priceType;
                priceType[1] = lottoryCost.ticketId;
                return priceType;
            }
        }
        return priceType;
    }

    //根据Id返回抽奖价格
    public static ushort getLottoryCost(byte lottoryPriceId)
    {
        // Returns the amount of the first lottery cost row with this id, or 0 if none matches.
        RM_Config.LotteryCost[] lotteyPriceConfig = RM_Config.lotteryCosts;
        for (int i = 0; i < lotteyPriceConfig.Length; i++)
        {
            if (lotteyPriceConfig[i].id == lottoryPriceId)
            {
                return lotteyPriceConfig[i].amount;
            }
        }
        return 0;
    }

    //获得宠物升级消耗的金币数

    public static uint getPetUpgradeCost(byte id)
    {
        // The pet must be in mypet, or the indexer throws. Costs come from the first row whose
        // level equals the pet's level, where quality 1 to 4 selects coinPrice1 to coinPrice4. Any
        // other quality keeps scanning and ends with 0.
        RM_GlobalData.Pet pet = RM_GlobalData.mypet[id];
        byte quality = pet.quality;
        foreach (RM_Config.PetUpgradeCost cost in RM_Config.petUpgradeCosts)
        {
            if (cost.level == pet.petLevel)
            {
                switch (quality)
                {
                    case 1:
                        return cost.coinPrice1;
                    case 2:
                        return cost.coinPrice2;
                    case 3:
                        return cost.coinPrice3;
                    case 4:
                        return cost.coinPrice4;
                    default:
			break;
                }
            }
        }

        return 0;
    }

    //获得装备升级消耗
    public static uint getEqpUpgradeCost(byte costType, Guid guid)
    {
        // The guid must be in myequipments. The row whose eqpLevel equals the piece's level is
        // chosen, its quality selects price column 1 to 5, and costType 1 means coins while 2
        // means diamonds. A level 2, quality 3 piece with costType 2 returns diamondPrice3 of the
        // level-2 row.
        RM_GlobalData.Equip equip = RM_GlobalData.myequipments[guid];
        byte quality = RM_EqpProperty.GetConfigEqp(equip.templageId).quality;
        foreach (RM_Config.EquipmentUpgradeCost cost in RM_Config.equipmentUpgradeCosts)
        {
            if (cost.eqpLevel == equip.equipLevel)
            {
                // An unknown quality or a cost type other than 1 or 2 falls out of the switch, the
                // scan goes on, and the method returns 0 if nothing else matches.
                switch (quality)
                {
                    case 1:
                        {
                            if (costType == 1)
                            {
                                return cost.coinPrice1;
                            }
                            else if (costType == 2)
                            {
                                return cost.diamondPrice1;
                            }
                        };
                        break;
                    case 2:
                        {
                            if (costType == 1)
                            {
                                return cost.coinPrice2;
                            }
                            else if (costType == 2)
                            {
                                return cost.diamondPrice2;
                            }
                        };
                        break;
                    case 3:
                        {
                            if (costType == 1)
                            {
                                return cost.coinPrice3;
                            }
                            else if (costType == 2)
                            {
                                return cost.diamondPrice3;
                            }
                        };
                        break;
                    case 4:
                        {
                            if (costType == 1)
                            {
                                return cost.coinPrice4;
                            }
                            else if (costType == 2)
                            {
                                return cost.diamondPrice4;
                            }
                        };
                        break;
                    case 5:
                        {
                            if (costType == 1)
                            {
                                return cost.coinPrice5;
                            }
                            else if (costType == 2)
                            {
                                return cost.diamondPrice5;
                            }
                        };
                        break;
                    default:
			break;
                }

            }
        }
        return 0;
    }

    //外部调用接口，花费
    public static void consumption(byte costType, uint cost)
    {
        // Subtracts the cost by type code: 1 from coins, 2 from diamonds, and 4 or 5 from that
        // item's count. Items 101, 102, 111 and 112 lose exactly one whatever cost is. No balance
        // is tested here; check with the same arguments tests whether it suffices.
        switch (costType)
        {
            case 1:
                RM_Common.UserProperty.coin -= cost;
                break;
            case 2:
                RM_Common.UserProperty.diamond -= cost;
                break;
            case 4:
                RM_ItemProperty.GetItem(4).itemCount = RM_ItemProperty.GetItem(4).itemCount - (int)(cost);
                break;
            case 5:
                RM_ItemProperty.GetItem(5).itemCount = RM_ItemProperty.GetItem(5).itemCount - (int)(cost);
                break;
            case 101:
                RM_ItemProperty.GetItem(101).itemCount--;
                break;
            case 111:
                RM_ItemProperty.GetItem(111).itemCount--;
                break;
            case 102:
                RM_ItemProperty.GetItem(102).itemCount--;
                break;
            case 112:
                RM_ItemProperty.GetItem(112).itemCount--;
                break;
            default:
			break;
        }
    }

    //递归返回奖励配置
    public static List<uint[]> findRewardConfig(short id, uint parent = 0)
    {
        // Flattens an award into entries of type, param, amount and parent flag, following type-8
        // links recursively; every nested entry carries parent 1. An id that matches no award
        // returns null, so every nested id must exist in awards, and the links must not loop back,
        // since each one recurses.
        List<uint[]> list = new List<uint[]>();
        foreach (RM_Config.Award award in RM_Config.awards)
        {
            if (award.id == id)
            {
                if (award.rewardType1 != 0)
                {
                    if (award.rewardType1 != 8)
                    {
                        // Example: award 5 holds type 1 with amount 100 and type 8 with param 7,
                        // and award 7 holds type 2 with amount 20. The result is {1,0,100,0}
                        // followed by {2,0,20,1}.
                        uint[] config = new uint[4] { award.rewardType1, (uint)award.rewardParam1, award.rewardAmount1, parent };
                        list.Add(config);
                    }
                    else
                    {
                        List<uint[]> childList = findRewardConfig(award.rewardParam1, 1);
                        foreach (uint[] child in childList)
                        {
                            list.Add(child);
                        }
                    }
                }

                if (award.rewardType2 != 0)
                {
                    if (award.rewardType2 != 8)
                    {
                        uint[] config = new uint[4] { award.rewardType2, (uint)award.rewardParam2, award.rewardAmount2, parent };
                        list.Add(config);
                    }
                    else
                    {
                        List<uint[]> childList = findRewardConfig(award.rewardParam2, 1);
                        foreach (uint[] child in childList)
                        {
                            list.Add(child);
                        }
                    }
                }
                if (award.rewardType3 != 0)
                {
                    if (award.rewardType3 != 8)
                    {
                        uint[] config = new uint[4] { award.rewardType3, (uint)award.rewardParam3, award.rewardAmount3, parent };
                        list.Add(config);
                    }
                    else
                    {
                        List<uint[]> childList = findRewardConfig(award.rewardParam3, 1);
                        foreach (uint[] child in childList)
                        {
                            list.Add(child);
                        }
                    }
                }

                return list;
            }
        }
        return null;
    }
    /// <summary>
    /// Applies every reward slot of the first award with this id to user state and shows one
    /// message box listing what was gained. An id with no award does nothing.
    /// </summary>
    public static void getReward(short id, int parent = 0)
    {
        // parent counts nesting depth and goes to the message box: a top-level call with the
        // default 0 uses 1, and an award reached through one type-8 link uses 2.
        parent = parent + 1;
        string awardString = RM_StringEnum.text(StringEnum.YouGot) + ":";
        foreach (RM_Config.Award award in RM_Config.awards)
        {
            if (award.id == id)
            {
                if (award.rewardType1 != 0)
                {
                    // Here type 6 adds popularity to the concert value instead of drawing an icon;
                    // codes other than 1, 2, 4, 5, 6, 7, 8 and 10 are ignored.
                    switch (award.rewardType1)
                    {
                        case 1:
                            RM_Common.UserProperty.coin = RM_Common.UserProperty.coin + award.rewardAmount1;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Coins) + "x" + award.rewardAmount1;
                            break;
                        case 2:
                            RM_Common.UserProperty.diamond = RM_Common.UserProperty.diamond + award.rewardAmount1;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Diamonds) + "x" + award.rewardAmount1;
                            break;
                        case 4:
                            // The amount is cast to byte before being added to energy, so 300 adds
                            // 44.
                            RM_Common.UserProperty.energy += (byte)award.rewardAmount1;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Energy) + "x" + award.rewardAmount1;
                            break;
                        case 5:
                            RM_Common.UserProperty.exp = RM_Common.UserProperty.exp + award.rewardAmount1;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Experience) + "x" + award.rewardAmount1;
                            break;
                        case 6:
                            RM_ConcertProperty._populationValue = RM_ConcertProperty._populationValue + (int)award.rewardAmount1;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Popularity) + "x" + award.rewardAmount1;
                            break;
                        case 7:
                            RM_ItemProperty.addItem((byte)award.rewardParam1, (int)award.rewardAmount1);
                            awardString = awardString + " " + RM_ItemProperty.GetItemConfig((byte)award.rewardParam1).Name + "x" + award.rewardAmount1;
                            break;
                        case 8:
                            // A type-8 slot applies the linked award at once; its own box is shown
                            // before this award's box, and it adds nothing to this text.
                            getReward(award.rewardParam1, parent);
                            break;
                        case 10:
                            getPet((byte)award.rewardParam1); 
                            awardString = awardString + " " + RM_ConfigPet.GetConfigPet((byte)award.rewardParam1).name + "x" + award.rewardAmount1;
                            break;
                        default:
			break;

                    }
                }

                if (award.rewardType2 != 0)
                {
                    switch (award.rewardType2)
                    {
                        case 1:
                            RM_Common.UserProperty.coin = RM_Common.UserProperty.coin + award.rewardAmount2;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Coins) + "x" + award.rewardAmount2;
                            break;
                        case 2:
                            RM_Common.UserProperty.diamond = RM_Common.UserProperty.diamond + award.rewardAmount2;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Diamonds) + "x" + award.rewardAmount2;
                            break;
                        case 4:
                            RM_Common.UserProperty.energy += (byte)award.rewardAmount2;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Energy) + "x" + award.rewardAmount2;
                            break;
                        case 5:
                            RM_Common.UserProperty.exp = RM_Common.UserProperty.exp + award.rewardAmount2;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Experience) + "x" + award.rewardAmount2;
                            break;
                        case 6:
                            RM_ConcertProperty._populationValue = RM_ConcertProperty._populationValue + (int)award.rewardAmount2;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Popularity) + "x" + award.rewardAmount2;
                            break;
                        case 7:
                            RM_ItemProperty.addItem((byte)award.rewardParam2, (int)award.rewardAmount2);
                            awardString = awardString + " " + RM_ItemProperty.GetItemConfig((byte)award.rewardParam2).Name + "x" + award.rewardAmount2;
                            break;
                        case 8:
                            getReward(award.rewardParam2, parent);
                            break;
                        case 10:
                            getPet((byte)award.rewardParam2); 
                            awardString = awardString + " " + RM_ConfigPet.GetConfigPet((byte)award.rewardParam2).name + "x" + award.rewardAmount2;
                            break;
                        default:
			break;

                    }
                }

                if (award.rewardType3 != 0)
                {
                    switch (award.rewardType3)
                    {
                        case 1:
                            RM_Common.UserProperty.coin = RM_Common.UserProperty.coin + award.rewardAmount3;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Coins) + "x" + award.rewardAmount3;
                            break;
                        case 2:
                            RM_Common.UserProperty.diamond = RM_Common.UserProperty.diamond + award.rewardAmount3;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Diamonds) + "x" + award.rewardAmount3;
                            break;
                        case 4:
                            RM_Common.UserProperty.energy += (byte)award.rewardAmount3;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Energy) + "x" + award.rewardAmount3;
                            break;
                        case 5:
                            RM_Common.UserProperty.exp = RM_Common.UserProperty.exp + award.rewardAmount3;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Experience) + "x" + award.rewardAmount3;
                            break;
                        case 6:
                            RM_ConcertProperty._populationValue = RM_ConcertProperty._populationValue + (int)award.rewardAmount3;
                            awardString = awardString + " " + RM_StringEnum.text(StringEnum.Popularity) + "x" + award.rewardAmount3;
                            break;
                        case 7:
                            RM_ItemProperty.addItem((byte)award.rewardParam3, (int)award.rewardAmount3);
                            awardString = awardString + " " + RM_ItemProperty.GetItemConfig((byte)award.rewardParam3).Name + "x" + award.rewardAmount3;
                            break;
                        case 8:
                            getReward(award.rewardParam3, parent);
                            break;
                        case 10:
                            getPet((byte)award.rewardParam3); 
                            awardString = awardString + " " + RM_ConfigPet.GetConfigPet((byte)award.rewardParam3).name + "x" + award.rewardAmount3;
                            break;
                        default:
			break;
                    }
                }
                if (awardString.Length > 3)
                {
                    // The text starts with the localized "YouGot" label and a colon, then adds a
                    // space and name x amount for each reward shown.
                    RM_MessageBoxManager.showTextMessageBox(awardString, parent);

                }
                return;
            }
        }
        return;
    }

    //外部调用接口,检测是否够花费
    public static bool check(byte costType, uint cost)
    {
        // Answers whether the player can pay cost in the given type: coins, diamonds or the count
        // of item 4 or 5. Items 101, 102, 111 and 112 need only one unit whatever cost is, as in
        // consumption. A missing item or an unknown type gives false.
        switch (costType)
        {
            case 1:
                if (RM_Common.UserProperty.coin >= cost)
                {
                    return true;
                }


                break;
            case 2:
                if (RM_Common.UserProperty.diamond >= cost)
                {
                    return true;
                }
                break;
            case 4:
                if (RM_ItemProperty.GetItem(4) != null && RM_ItemProperty.GetItem(4).itemCount >= cost)
                {
                    return true;
                }
                break;
            case 5:
                if (RM_ItemProperty.GetItem(5) != null && RM_ItemProperty.GetItem(5).itemCount >= cost)
                {
                    return true;
                }
                break;
            case 101:
                if (RM_ItemProperty.GetItem(101) != null && RM_ItemProperty.GetItem(101).itemCount >= 1)
                {
                    return true;
                }
                break;
            case 102:
                if (RM_ItemProperty.GetItem(102) != null && RM_ItemProperty.GetItem(102).itemCount >= 1)
                {
                    return true;
                }
                break;
            case 111:
                if (RM_ItemProperty.GetItem(111) != null && RM_ItemProperty.GetItem(111).itemCount >= 1)
                {
                    return true;
                }
                break;
            case 112:
                if (RM_ItemProperty.GetItem(112) != null && RM_ItemProperty.GetItem(112).itemCount >= 1)
                {
                    return true;
                }
                break;
            default:
			break;
        }
        return false;
    }

    /// <summary>
    /// Builds a task condition's text from conditionEnumDescs strings 1 to 3 placed around para1,
    /// with para2 naming an item, role or skill in some codes. An unknown condition code gives an
    /// empty string.
    /// </summary>
    public static string conditionInfo(byte conditionEum, byte style, uint para1, byte para2)
    {
        string condInfo = string.Empty;
        string stByType = string.Empty;
        // Style 0 uses the SingleRun prefix, or OneDay for conditions 1 and 24; any other style
        // uses Accumulate.
        if (style == 0)
        {
            stByType = RM_StringEnum.text(StringEnum.SingleRun);
            if (conditionEum == 1 ||
                     conditionEum == 24)
            {
                stByType = RM_StringEnum.text(StringEnum.OneDay);
            }
        }
        else
        {
            stByType = RM_StringEnum.text(StringEnum.Accumulate);
        }

        switch (conditionEum)
        {
            case 1:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 20:
            case 22:
            case 24:
                // In this group only code 22 puts the prefix first. Code 10 with para1 3 gives
                // string1, then "3", then string2.
                condInfo = condInfo + (conditionEum == 22 ? stByType : string.Empty) + getConditionString(conditionEum, 1) + para1 + getConditionString(conditionEum, 2); break;
            case 2:
            case 9:
            case 21:
                // Codes 2, 9 and 21 end with the item name when para2 is non-zero, otherwise with
                // string3.
                condInfo = condInfo + getConditionString(conditionEum, 1) + para1 + getConditionString(conditionEum, 2) + (para2 != 0 ? RM_ItemProperty.GetItemConfig((byte)para2).Name : getConditionString(conditionEum, 3)); break;
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                // Codes 4 to 8 start with the prefix and code 3 without it; when para2 is
                // non-zero, string3 and the role's name come before the count.
                condInfo = condInfo + (conditionEum == 3 ? string.Empty : stByType) + (para2 != 0 ? getConditionString(conditionEum, 3) + RM_ConfigRole.GetConfigRole((byte)para2).name : string.Empty) + getConditionString(conditionEum, 1) + para1 + getConditionString(conditionEum, 2); break;
            case 18:
            case 23:
                // Codes 18 and 23 start with the role name for para2, or with string3 when para2
                // is zero.
                condInfo = condInfo + (para2 == 0 ? getConditionString(conditionEum, 3) : RM_ConfigRole.GetConfigRole((byte)para2).name) + getConditionString(conditionEum, 1) + para1 + getConditionString(conditionEum, 2); break;
            case 19:
                // Code 19 names commonSkills at para2 - 1, or uses string3 when para2 is zero.
                condInfo = condInfo + (para2 == 0 ? getConditionString(conditionEum, 3) : RM_Config.commonSkills[para2 - 1].name) + getConditionString(conditionEum, 1) + para1 + getConditionString(conditionEum, 2); break;
            default:
			break;
        }
        return condInfo;
    }

    public static string getConditionString(byte conditionEum, byte num)
    {
        // num 1, 2 or 3 picks that string of the condition's description at index conditionEum -
        // 1, so conditionEum must be at least 1; any other num gives an empty string.
        string condString = string.Empty;
        switch (num)
        {
            case 1:
                condString = RM_Config.conditionEnumDescs[conditionEum - 1].string1;
                break;
            case 2:
                condString = RM_Config.conditionEnumDescs[conditionEum - 1].string2;
                break;
            case 3:
                condString = RM_Config.conditionEnumDescs[conditionEum - 1].string3;
                break;
            default:
			break;
        }

        return condString;
    }

    public static string getSkillDescription(byte skillId, byte skillLevel)
    {
        // Skills are stored by id - 1, so skillId 1 reads the first entry.
        RM_Config.RoleSkill skillConfig = RM_Config.roleSkills[skillId - 1];
        // A non-empty desc in the config is used as is; an empty one is composed from the effect
        // code through showSpecialInfo and showSpecialData at skillLevel.
        string desc = skillConfig.desc.Equals(string.Empty) ? (showSpecialInfo(skillConfig.effect, skillConfig.param1) + showSpecialData(skillLevel, skillConfig.effect, skillConfig.param1, skillConfig.addPerLevel1, skillConfig.param2, skillConfig.addPerLevel2)) : skillConfig.desc;

        return desc;
    }

    public static RM_Config.Award getAwardConfig(byte id)
    {
        // Returns the first award whose id matches, or null. The id is a byte, so only award ids 0
        // to 255 can be found.
        foreach (RM_Config.Award award in RM_Config.awards)
        {
            if (award.id == id)
            {
                return award;
            }
        }
        return null;
    }

    public static string GetSingleAward(byte typeValue, uint amountValue, short paramValue)
    {
        // Applies one reward and returns its text without a "YouGot" prefix. Codes 8 and 9 return
        // an empty string and change nothing. Code 11 returns the cloth name with "x1" but unlocks
        // nothing.
        string awardString = string.Empty;
        switch (typeValue)
        {
            case 1:
                RM_Common.UserProperty.coin = RM_Common.UserProperty.coin + amountValue;
                awardString = awardString + RM_StringEnum.text(StringEnum.Coins) + "x" + amountValue;
                break;
            case 2:
                RM_Common.UserProperty.diamond = RM_Common.UserProperty.diamond + amountValue;
                awardString = awardString + RM_StringEnum.text(StringEnum.Diamonds) + "x" + amountValue;
                break;
            case 4:
                RM_Common.UserProperty.energy += (byte)amountValue;
                awardString = awardString + RM_StringEnum.text(StringEnum.Energy) + "x" + amountValue;
                break;
            case 5:
                RM_Common.UserProperty.exp = RM_Common.UserProperty.exp + amountValue;
                awardString = awardString + RM_StringEnum.text(StringEnum.Experience) + "x" + amountValue;
                break;
            case 6:
                RM_ConcertProperty._populationValue = RM_ConcertProperty._populationValue + (int)amountValue;
                awardString = awardString + RM_StringEnum.text(StringEnum.Popularity) + "x" + amountValue;
                break;
            case 7:
                // Adds straight to the item's count, so GetItem must return an entry for this id.
                RM_ItemProperty.GetItem((byte)paramValue).itemCount = RM_ItemProperty.GetItem((byte)paramValue).itemCount + (int)amountValue;
                awardString = awardString + RM_ItemProperty.GetItemConfig((byte)paramValue).Name + "x" + amountValue;
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                getPet((byte)paramValue);
                awardString = awardString + RM_ConfigPet.GetConfigPet((byte)paramValue).name + "x" + amountValue;
                break;
            case 11:
                awardString = awardString + RM_ConfigCloth.GetConfigCloth((byte)paramValue).name + "x1";
                break;
            default:
			break;
        }
        return awardString;
    }

    //检查并重置leader装备
    public static RM_GlobalData.Equip[] resetEquipData(RM_GlobalData.Equip[] before)
    {
        // Returns a three-slot array indexed by equipPosition - 1, each slot starting as a new
        // Equip. An empty input returns the three defaults.
        RM_GlobalData.Equip[] eqpTemp = new RM_GlobalData.Equip[3];
        for (int i = 0; i < 3; i++)
        {
            eqpTemp[i] = new RM_GlobalData.Equip();
        }
        if (before.Length == 0)
        {
            return eqpTemp;
        }
        foreach (RM_GlobalData.Equip eqp in before)
        {
            // equipPosition must be 1 to 3, and a later entry with the same position overwrites an
            // earlier one. Input holding one piece at position 2 gives a default, that piece and a
            // default.
            eqpTemp[eqp.equipPosition - 1] = eqp;
        }

        return eqpTemp;
    }
}
