/*
 * Upgrades one owned pet by a level when its button is tapped, and keeps the pet detail panel and
 * the pet list in step. Start loads the pet's state and config by id, sets the level cap from the
 * config quality, and locks the button if the cap is already reached. OnClick prices the current
 * level, checks funds in one currency and sends an upgrade request. callback runs on the server's
 * answer: it charges the cost, raises the level, rewrites labels and sliders, prices the next
 * level and reports task progress. All three share the pet, config, cap and cost fields, so Start
 * must run before a tap.
 */
using UnityEngine;
using System;

public class Petup : MonoBehaviour
{
	
	/// <summary>
	/// Pet id, cast to a byte both to look up the saved pet and config and to write the upgrade
	/// request.
	/// </summary>
	public int id;
	/// <summary>
	/// Pet detail panel, taken as the parent of this button. Its children are reached by fixed
	/// index: 7 holds the cost sprite and label, 11 the level label and 5 the level slider.
	/// </summary>
	public GameObject Goinfo;
	
	public Transform UIroot;
	/// <summary>
	/// Coin and diamond price of a level, filled from the cost table. If no row matches the level,
	/// the values from the previous lookup stay in place.
	/// </summary>
	private uint petcost;
	private uint petcostdiamonds;
	public GameObject mPetItem;
	
	/// <summary>
	/// Level cap for the pet's quality; it stays 0 when the quality is outside 1 to 5.
	/// </summary>
	private byte MaxLV;
	
	public GameObject EQPDialog;
	private GameObject _eqpdialog;
	
	/// <summary>
	/// Number of entries in the pet list, counted once in Start and used as the loop bound when
	/// callback searches the list.
	/// </summary>
	private int count;
	
	public GameObject LevelupEffect;

	private RM_GlobalData.Pet pet;
	private RM_Config.Pet configpet;
	
	public GameObject DressItem;
	public UILabel Extralabel;


	// Use this for initialization
	void Start ()
	{
		mPetItem = GameObject.FindGameObjectWithTag("petitem");
		Goinfo = transform.parent.gameObject;
		
		UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;

		

		count = mPetItem.transform.parent.transform.childCount;
		
		pet = RM_GlobalData.mypet[(byte)id];
		configpet = RM_PetProperty.GetConfigPet((byte)id);

		// Quality 1 to 5 selects the matching cap from the first row of the cap table; for
		// example, quality 3 uses maxLevel3.
		switch (configpet.quality)
		{
		case 1:
			MaxLV = RM_Config.maxPetLevels[0].maxLevel1;
			break;
		case 2:
			MaxLV = RM_Config.maxPetLevels[0].maxLevel2;
			break;
		case 3:
			MaxLV = RM_Config.maxPetLevels[0].maxLevel3;
			break;
		case 4:
			MaxLV = RM_Config.maxPetLevels[0].maxLevel4;
			break;
		case 5:
			MaxLV = RM_Config.maxPetLevels[0].maxLevel5;
			break;
		}


		// Already at or past the cap: the button is disabled and greyed, the cost label reads MAX
		// in brown, and the cost icon and child 3 of the cost group are hidden.
		if (pet.petLevel >= MaxLV) {
			GetComponent<UIButton>().enabled = false;
			transform.GetChild(0).GetComponent<UISprite>().spriteName = "Button-h";
			Goinfo.transform.GetChild(7).GetChild(2).GetComponent<UILabel>().text = "MAX";
			Goinfo.transform.GetChild(7).GetChild(2).GetComponent<UILabel>().color = new Vector4(0.52f,0.26f,0f,1);
			Goinfo.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
			Goinfo.transform.GetChild(7).GetChild(3).gameObject.SetActive(false);
		}


	}
	
	/// <summary>
	/// Instantiates prefab under parents, copies parents' own local position and rotation onto the
	/// copy, and scales it to 370 on every axis.
	/// </summary>
	private GameObject initGO (GameObject prefab, Transform parents)
	{
		GameObject temp = Instantiate (prefab) as GameObject;
		temp.transform.parent = parents.transform;
		temp.transform.localPosition = parents.localPosition;
		temp.transform.localRotation = parents.localRotation;
		temp.transform.localScale = new Vector3 (370, 370, 370);
		
		return temp;
	}
	
	void OnClick ()
	{

		RM_SoundManager.PlaySound ("chongwushengji", false);

		// At the cap, nothing runs past the sound.
		if (pet.petLevel < MaxLV){

			// Finds the cost row for the current level, with the price columns chosen by quality;
			// for example, level 4 at quality 2 reads coinPrice2 and diamondPrice2 from the row
			// whose level is 4.
			foreach (RM_Config.PetUpgradeCost p in RM_Config.petUpgradeCosts)
			{
				if (p.level == pet.petLevel) {
					switch (configpet.quality) {
					case 1:
						petcost = p.coinPrice1;
						petcostdiamonds = p.diamondPrice1;
						break;
					case 2:
						petcost = p.coinPrice2;
						petcostdiamonds = p.diamondPrice2;
						break;
					case 3:
						petcost = p.coinPrice3;
						petcostdiamonds = p.diamondPrice3;
						break;
					case 4:
						petcost = p.coinPrice4;
						petcostdiamonds = p.diamondPrice4;
						break;
					case 5:
						petcost = p.coinPrice5;
						petcostdiamonds = p.diamondPrice5;
						break;
					}
				}
			}

			// A level is paid in coins only when its diamond price is zero; any nonzero diamond
			// price makes diamonds the currency, whatever the coin price. Example: coin 500 with
			// diamond 0 checks 500 under currency 1, while coin 500 with diamond 20 checks 20
			// under currency 2.
			bool _petcost = petcostdiamonds == 0 ? true : false;

			if (AccessoryMethod.check ((byte)(_petcost? 1 : 2), _petcost? petcost : petcostdiamonds)) {
				// The waiting overlay stays up until callback stops it. The request body is only
				// the pet id byte.
				Waiting.instance.StartWaiting ();
				RM_ByteBuffer bb = new RM_ByteBuffer (256);
				bb.writeUInt8 ((byte)id);
				RM_Common.NetworkManager.SendPacket ((byte)RM_MessageType.UpgradePet, bb.data, new RM_NetworkManager.ReceivePacket (callback));
			}else if(_petcost){
				// On too few funds, the message names the missing currency, and the last argument
				// passes the same currency code, 1 for coins or 2 for diamonds.
				RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," +
				                                          RM_StringEnum.text(StringEnum.YesOrNoBuy), 1);
			}else{
				RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," +
				                                          RM_StringEnum.text(StringEnum.YesOrNoBuy), 2);
			}		

		
		}

	}
	
	private void callback (int state, byte[] content)
	{

		// The overlay is stopped before the state check, so a failed check does not leave it up;
		// on failure nothing is charged and the level does not change.
		Waiting.instance.StopWaiting (true);
		if (!RM_NetworkManager.CheckState (state, content)) {
			return;
		}
		
		// The reply is copied into a buffer and read in order: one status byte, then 16 bytes
		// taken as a Guid.
		RM_ByteBuffer bb = new RM_ByteBuffer (content.Length);
		bb.writeBytes (content);

		byte ret = bb.readUInt8 ();
		byte[] uuid = new byte[16];
		
		bb.readBytes (uuid);
		Guid nu = new Guid (uuid);


		// Charging looks up the level before the increment below, so it must stay above it. Both
		// the coin and the diamond price of the row are consumed, whereas OnClick checks only one
		// currency.
		foreach(RM_Config.PetUpgradeCost p in RM_Config.petUpgradeCosts)
		{
			if (p.level == pet.petLevel) {
				switch (configpet.quality) {
				case 1:
					AccessoryMethod.consumption(1, p.coinPrice1);
					AccessoryMethod.consumption (2, p.diamondPrice1);
					break;
				case 2:
					AccessoryMethod.consumption(1, p.coinPrice2);
					AccessoryMethod.consumption (2, p.diamondPrice2);
					break;
				case 3:
					AccessoryMethod.consumption(1, p.coinPrice3);
					AccessoryMethod.consumption (2, p.diamondPrice3);				
					break;
				case 4:
					AccessoryMethod.consumption(1, p.coinPrice4);
					AccessoryMethod.consumption (2, p.diamondPrice4);					
					break;
				case 5:
					AccessoryMethod.consumption(1, p.coinPrice5);
					AccessoryMethod.consumption (2, p.diamondPrice5);
					break;
				}
			}
		}




		
		// The level-up particle effect is placed on the parent's first child and destroyed after
		// one second.
		GameObject effect = Instantiate(LevelupEffect) as GameObject;
		effect.SetActive(true);
		effect.transform.parent = transform.parent.GetChild(0);
		effect.transform.localPosition = Vector3.zero;
		effect.GetComponent<ParticleSystem>().Play();
		Destroy(effect, 1);

		// The level rises by one and popularity by the config's per-level step.
		pet.petLevel = (byte)(pet.petLevel + 1);
		pet.pop += configpet.popPerLevel;
		Goinfo.transform.GetChild(11).GetComponent<UILabel>().text = "Lv" + pet.petLevel;
		Goinfo.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "" + RM_PetProperty.getPetPop(pet.petLevel,configpet.quality);
		// The slider shows progress toward the cap; for example, level 9 with a cap of 20 gives
		// 0.45.
		Goinfo.transform.GetChild(5).GetComponent<UISlider>().value = (float)pet.petLevel / (float)MaxLV;
		Goinfo.transform.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "" + AccessoryMethod.showSpecialData(pet.petLevel, configpet.specAttr_1,
		                                                                                                              configpet.paramOne_1, configpet.paramOnePerLevel_1,
		                                                                                                              configpet.paramTwo_1, configpet.paramTwoPerLevel_1);
		// The second and third special attributes are shown only when their config id is nonzero;
		// the first attribute and the extra attribute are always written.
		if (configpet.specAttr_2 != 0) {
			Goinfo.transform.FindChild("LabelFT2").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(configpet.specAttr_2, configpet.paramOne_2);
			Goinfo.transform.GetChild(4).FindChild("Label2").GetComponent<UILabel>().text = AccessoryMethod.showSpecialData(pet.petLevel, configpet.specAttr_2,
			                                                                                                                 configpet.paramOne_2, configpet.paramOnePerLevel_2,
			                                                                                                                 configpet.paramTwo_2, configpet.paramTwoPerLevel_2);
		}
		
		if (configpet.specAttr_3 != 0) {
			Goinfo.transform.FindChild("LabelFT3").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(configpet.specAttr_3, configpet.paramOne_3);
			Goinfo.transform.GetChild(4).FindChild("Label3").GetComponent<UILabel>().text = AccessoryMethod.showSpecialData(pet.petLevel, configpet.specAttr_3,
			                                                                                                                 configpet.paramOne_3, configpet.paramOnePerLevel_3,
			                                                                                                                 configpet.paramTwo_3, configpet.paramTwoPerLevel_3);
		}

		Extralabel.text = "" + AccessoryMethod.showSpecialInfo(configpet.extraAttr, configpet.extraParam1);
		Goinfo.transform.GetChild(4).GetChild(1).GetComponent<UILabel>().text = AccessoryMethod.showSpecialData(pet.petLevel, configpet.extraAttr, 
		                                                                                                         configpet.extraParam1, configpet.extraParamPerLevel1, 
		                                                                                                         configpet.extraParam2, configpet.extraParamPerLevel2);
		

		// Prices the new level for the cost label. At the cap, the fields keep the price of the
		// level just bought, but the MAX block below then overwrites the label.
		if (pet.petLevel < MaxLV) {
			foreach(RM_Config.PetUpgradeCost p in RM_Config.petUpgradeCosts)
			{
				if (p.level == pet.petLevel) {
					switch (configpet.quality) {
					case 1:
						petcost = p.coinPrice1;
						petcostdiamonds = p.diamondPrice1;
						break;
					case 2:
						petcost = p.coinPrice2;
						petcostdiamonds = p.diamondPrice2;
						break;
					case 3:
						petcost = p.coinPrice3;
						petcostdiamonds = p.diamondPrice3;
						break;
					case 4:
						petcost = p.coinPrice4;
						petcostdiamonds = p.diamondPrice4;
						break;
					case 5:
						petcost = p.coinPrice5;
						petcostdiamonds = p.diamondPrice5;
						break;
					}
				}
			}
		}
		// The label shows coins whenever the coin price is above zero, and diamonds otherwise.
		if (petcost > 0) {
			Goinfo.transform.GetChild(7).GetChild(1).GetComponent<UISprite>().spriteName = "coin";
			Goinfo.transform.GetChild(7).GetChild(2).GetComponent<UILabel>().text = "" + petcost;
		} else {
			Goinfo.transform.GetChild(7).GetChild(1).GetComponent<UISprite>().spriteName = "diamond";
			Goinfo.transform.GetChild(7).GetChild(2).GetComponent<UILabel>().text = "" + petcostdiamonds;
		}


		// Finds the list entry whose ItemIco Id equals the pet's id and copies the new slider
		// value, popularity, level and first attribute onto it. The extra attribute line is hidden
		// when the config has none.
		for (int i = 0; i < count; i ++) {
			if(mPetItem.transform.parent.transform.GetChild(i).GetComponent<ItemIco>().Id == pet.petId){
				mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.GetChild(4).GetChild(2).
					gameObject.GetComponent<UISlider>().value = (float)pet.petLevel / (float)MaxLV;
				mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.GetChild(7).
					gameObject.GetComponent <UILabel>().text = RM_StringEnum.text(StringEnum.Popularity) + ": " + RM_PetProperty.getPetPop(pet.petLevel,configpet.quality);
				mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.GetChild(4).GetChild(1).
					gameObject.GetComponent <UILabel>().text = "Lv. " + pet.petLevel;
				mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.GetChild(4).GetChild(0).
					gameObject.GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(configpet.specAttr_1, configpet.paramOne_1) + AccessoryMethod.showSpecialData(pet.petLevel,
				                                                                                                                    configpet.specAttr_1,
				                                                                                                                    configpet.paramOne_1,
				                                                                                                                    configpet.paramOnePerLevel_1,
				                                                                                                                    configpet.paramTwo_1,
				                                                                                                                    configpet.paramTwoPerLevel_1);

				if(configpet.extraAttr != 0)
				{
					mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.GetChild(4).FindChild("Extralabel").
						gameObject.GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(configpet.extraAttr, configpet.extraParam1) + AccessoryMethod.showSpecialData(pet.petLevel, configpet.extraAttr,
				                                                                                         configpet.extraParam1, configpet.extraParamPerLevel1,
				                                                                                         configpet.extraParam2, configpet.extraParamPerLevel2);
				}else{
					mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.GetChild(4).FindChild("Extralabel").
						gameObject.SetActive(false);
				}

				// Reaching the cap also disables and greys the Upgrade button of the list entry.
				if(pet.petLevel == MaxLV){
					mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.FindChild("Upgrade").
						GetComponent<UIButton>().enabled = false;
					mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.FindChild("Upgrade").
						GetComponent<UISprite>().spriteName = "Button-h";
					
					mPetItem.transform.parent.transform.GetChild(i).gameObject.transform.FindChild("Upgrade").GetChild(0).
						GetComponent<UILabel>().text = "MAX";							
				}
			}
		}

		// When this upgrade reaches the cap, the button is locked as in Start, but without the
		// brown label color.
		if (pet.petLevel == MaxLV) {
			GetComponent<UIButton>().enabled = false;
			transform.GetChild(0).GetComponent<UISprite>().spriteName = "Button-h";
			Goinfo.transform.GetChild(7).GetChild(2).GetComponent<UILabel>().text = "MAX";
			Goinfo.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
			Goinfo.transform.GetChild(7).GetChild(3).gameObject.SetActive(false);
		}
	


		// Counts one pet upgrade toward task progress and toward the upgrade and level
		// achievements for this pet id.
		TaskTool.updateTaskCourse(TaskTool.taskType.Petup, 1);
		TaskTool.checkMainAchivement (TaskTool.mainTaskType.Petup, 1, pet.petId);
		TaskTool.checkMainAchivement (TaskTool.mainTaskType.PetLevel, 1, pet.petId);


		// Climbs three parents to the PetList(Clone) object and asks its Getpetrequirst to refresh
		// popularity.
		transform.parent.parent.parent.FindChild("PetList(Clone)").GetComponent<Getpetrequirst>().refreshPop();
	}

	/// <summary>
	/// Runs the same path as a tap, including the sound, the price lookup and the funds check.
	/// </summary>
	void tutorialOnly ()
	{
		OnClick();
	}
}
