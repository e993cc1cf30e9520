/*
 * Opens a pet upgrade popup when its object is clicked. It reads the pet ID from the parent's
 * ItemIco and looks up the price and level cap for the pet's current level and quality. It then
 * instantiates the popup under the UI root and fills in the pet's animation, name, level, pop,
 * attributes, price, level progress and stars. The popup's Petup component receives the pet ID.
 * Serchchirld moves a spawned animation's sprites onto the Default sorting layer.
 */
using UnityEngine;
using System;

public class Upgrate : MonoBehaviour 
{
	public GameObject Petupgrate;
	Transform UIroot;
	
	public GameObject mPetupgrate;
	uint petcost;
	uint petcostdiamonds;
	byte maxLevel;
	public GameObject Pup;
	GameObject PetAnimation;//宠物动画GameObject
	public GameObject DressItem;//替换物件GameObject

	void Start()
	{
		UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;
		Pup = GameObject.FindGameObjectWithTag ("PetUP");
	}
	void Update()
	{
	}
	
	/// <summary>
	/// Instantiates the prefab under parents at scale 1.67, copying the parent's own local position
	/// and rotation onto the new child.
	/// </summary>
	GameObject initGO(GameObject prefab, Transform parents)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject ;
		go.transform.parent = parents.transform;
		go.transform.localPosition = parents.localPosition;
		go.transform.localRotation = parents.localRotation;
		go.transform.localScale = new Vector3(1.67f, 1.67f, 1.67f);
		return go;
	}
	/// <summary>
	/// Runs the same popup flow as a click.
	/// </summary>
	void tutorialOnly()
	{
		OnClick();
	}
	void OnClick()
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		byte tId = (byte)transform.parent.GetComponent<ItemIco>().Id;
        RM_GlobalData.Pet p = RM_GlobalData.mypet[tId];///宠物
		byte tempLevel = (byte)(p.petLevel - 1);
		RM_Config.Pet pet = RM_PetProperty.GetConfigPet(tId);
		mPetupgrate = initGO(Petupgrate,UIroot);

		// Only the row whose level equals the current pet level applies. With no match, petcost,
		// petcostdiamonds and maxLevel keep the values from an earlier click. Quality 1–5 selects
		// the matching price columns and cap.
		foreach (RM_Config.PetUpgradeCost cost in RM_Config.petUpgradeCosts)
		{
			if (cost.level == p.petLevel)
			{
				switch(pet.quality)
				{
					case 1:
					petcost = cost.coinPrice1;
					petcostdiamonds=cost.diamondPrice1;
					maxLevel = RM_Config.maxPetLevels[0].maxLevel1;
					break;

					case 2:
						petcost = cost.coinPrice2;
						petcostdiamonds=cost.diamondPrice2;
					maxLevel = RM_Config.maxPetLevels[0].maxLevel2;
					break;

					case 3:
						petcost = cost.coinPrice3;
						petcostdiamonds=cost.diamondPrice3;
					maxLevel = RM_Config.maxPetLevels[0].maxLevel3;
					break;

					case 4:
						petcost = cost.coinPrice4;
						petcostdiamonds=cost.diamondPrice4;
                        maxLevel = RM_Config.maxPetLevels[0].maxLevel4;		// 4品质宠物最大等级
					break;

					case 5:
						petcost = cost.coinPrice5;
						petcostdiamonds=cost.diamondPrice5;
                        maxLevel = RM_Config.maxPetLevels[0].maxLevel5;		// 5品质宠物最大等级
					break;
				}
			}
		}

		// Tells the popup's upgrade button which pet to upgrade.
		mPetupgrate.transform.GetChild(0).GetChild(7).GetComponent<Petup>().id = tId;
		PetAnimation = RoleManager.createPet(p.petId);
		PetAnimation.transform.parent = mPetupgrate.transform .GetChild (0).GetChild (0);
		PetAnimation.transform.localPosition = Vector3.one;
		PetAnimation.transform .GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Default";
		// The first child is set directly above, and this call covers every deeper sprite as well.
		Serchchirld(PetAnimation.transform );
	
		mPetupgrate.transform.GetChild(0).GetChild(11).GetComponent<UILabel>().text ="Lv" +p.petLevel;
		mPetupgrate.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>().text = ""+RM_PetProperty.getPetPop(p.petLevel,pet.quality);
		mPetupgrate.transform.GetChild(0).GetChild(12).GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(pet.specAttr_1, pet.paramOne_1);
		mPetupgrate.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<UILabel>().text = AccessoryMethod.showSpecialData(p.petLevel, pet.specAttr_1, pet.paramOne_1, pet.paramOnePerLevel_1, pet.paramTwo_1, pet.paramTwoPerLevel_1);
		// The second and third special attributes and the extra attribute are filled only when
		// their attribute ID is nonzero.
		if (pet.specAttr_2 != 0)
		{
			mPetupgrate.transform.GetChild(0).FindChild("LabelFT2").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(pet.specAttr_2, pet.paramOne_2);
			mPetupgrate.transform.GetChild(0).GetChild(4).FindChild("Label2").GetComponent<UILabel>().text = AccessoryMethod.showSpecialData(p.petLevel, pet.specAttr_2, pet.paramOne_2, pet.paramOnePerLevel_2, pet.paramTwo_2, pet.paramTwoPerLevel_2);		// 增加特殊属性
		}
		if (pet.specAttr_3 != 0)
		{
			mPetupgrate.transform.GetChild(0).FindChild("LabelFT3").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(pet.specAttr_3, pet.paramOne_3);
			mPetupgrate.transform.GetChild(0).GetChild(4).FindChild("Label3").GetComponent<UILabel>().text = AccessoryMethod.showSpecialData(p.petLevel, pet.specAttr_3, pet.paramOne_3, pet.paramOnePerLevel_3, pet.paramTwo_3, pet.paramTwoPerLevel_3);		// 增加特殊属性
		}
		if (pet.extraAttr != 0)
		{
			mPetupgrate.transform.GetChild(0).FindChild("Labelextra").GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(pet.extraAttr, pet.extraParam1);
			mPetupgrate.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<UILabel>().text = AccessoryMethod.showSpecialData(p.petLevel, pet.extraAttr, pet.extraParam1, pet.extraParamPerLevel1, pet.extraParam2, pet.extraParamPerLevel2);		// 增加额外属性
		}

		// A positive coin price is shown in coins; otherwise the diamond price is shown.
		if(petcost > 0)
		{
			mPetupgrate.transform.GetChild(0).GetChild(7).GetChild(1).GetComponent<UISprite>().spriteName = "coin";
			mPetupgrate.transform.GetChild(0).GetChild(7).GetChild(2).GetComponent<UILabel>().text = "" + petcost;
		}
		else
		{
			mPetupgrate.transform.GetChild(0).GetChild(7).GetChild(1).GetComponent<UISprite>().spriteName = "diamond";
			mPetupgrate.transform.GetChild(0).GetChild(7).GetChild(2).GetComponent<UILabel>().text = "" + petcostdiamonds;
		}


		mPetupgrate.transform.GetChild(0).GetChild(10).GetComponent<UILabel>().text = pet.name;
		// Progress is level divided by cap, so level 6 of 20 gives 0.3. A maxLevel of 0 gives a
		// non-finite value.
		mPetupgrate.transform.GetChild(0).GetChild(5).GetComponent<UISlider>().value =  (float)p.petLevel/(float)maxLevel;
		RM_Config.Equipment e = RM_EqpProperty.GetConfigEqp(pet.relatedEqpID);
		// Turns on the first quality stars out of five and hides the rest.
		for(int f = 0;f<=4;f++)
		{
			if(f>= pet.quality)
			{
				mPetupgrate.transform.GetChild(0).GetChild(6).GetChild(f).gameObject.SetActive(false);
			}else{
				mPetupgrate.transform.GetChild(0).GetChild(6).GetChild(f).gameObject.SetActive(true);
			}
		}
		// x = −80 − 13 × quality, so quality 3 sits at −119; the row moves 13 left for each star.
		mPetupgrate.transform.GetChild(0).GetChild(6).localPosition = new Vector3 (-80-13*pet.quality,64,0);

	}
	/// <summary>
	/// Walks all descendants depth-first and sets each SpriteRenderer to the Default sorting layer.
	/// obj itself is not changed, and a leaf returns at once.
	/// </summary>
	public static void Serchchirld(Transform obj)
	{

		if (obj.childCount !=0  )
		{
			for (int i = 0; i < obj.childCount; i++)
            {
                if (obj.GetChild(i).GetComponent<SpriteRenderer>() != null)
                {
                    obj.GetChild(i).GetComponent<SpriteRenderer>().sortingLayerName = "Default";
                }
				Serchchirld(obj.GetChild (i));
			}			
		}
		else 
		{
			return;
		}
		
	}
}
