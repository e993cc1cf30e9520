/*
 * Builds pet and achievement list cells from prefabs and places them in grid containers.
 * createItem has two paths. The journal path shows only the pet sprite and quality stars, using
 * crate. The owned-pet path fills name, popularity, attribute texts, a level bar, star row and
 * owner badge from RM_Config and RM_GlobalData.mypet. crate clones a star child so a cell shows
 * one star per quality point.
 */
using UnityEngine;

public class AddMethod : MonoBehaviour 
{
	/// <summary>
	/// The new cell is added to the grid first and repositioned last, so the grid's layout covers
	/// the finished cell. The caller receives the cell to keep or destroy.
	/// </summary>
	public static GameObject createItem(GameObject PetItem, GameObject Grid, int itemId, byte roleID,bool isjournal)
	{		
		GameObject PetItems = Instantiate(PetItem, Grid.transform.position, Quaternion.identity) as GameObject;
		Grid.GetComponent<GridContainer>().AddChild(PetItems.transform);
		// The journal path reads RM_Config.pets[itemId-1], so ids are 1-based there. It never
		// touches mypet, so it also works for pets the player does not own.
		if(isjournal)
		{
			((UISprite)PetItems.transform.GetChild(1).gameObject.GetComponent("UISprite") as UISprite).spriteName =  "Pet"+itemId;
			PetItems.transform.localScale = new Vector3(1.1f,1.1f,1f);
			crate(PetItems.transform.GetChild(0).GetChild(0).gameObject, RM_Config.pets[itemId-1].quality);
		}else{
			RM_Config.Pet pet=RM_PetProperty.GetConfigPet((byte)itemId);
			// The dictionary indexer needs itemId to be among the player's pets in mypet.
			RM_GlobalData.Pet cur_pet=RM_GlobalData.mypet[(byte)itemId];

			PetItems.name = string.Empty+itemId;
			PetItems.GetComponent<ItemIco>().Id=itemId;
			PetItems.transform.localScale = new Vector3(1f,1f,1f);
			

			((UISprite)PetItems.transform.GetChild(3).gameObject.GetComponent("UISprite") as UISprite).spriteName = "Pet"+itemId;			
			PetItems.transform.GetChild(10).gameObject.SetActive(false);
			((UILabel)PetItems.transform.GetChild(2).GetChild(1).gameObject.GetComponent("UILabel") as UILabel).text = pet.name;
			((UILabel)PetItems.transform.GetChild(7).gameObject.GetComponent("UILabel") as UILabel).text = RM_StringEnum.text(StringEnum.Popularity)+": "+ RM_PetProperty.getPetPop((byte)cur_pet.petLevel,pet.quality);
	
			((UILabel)PetItems.transform.GetChild(4).GetChild(0).gameObject.GetComponent("UILabel") as UILabel).text = AccessoryMethod.showSpecialInfo (pet.specAttr_1,pet.paramOne_1) + AccessoryMethod.showSpecialData(cur_pet.petLevel,pet.specAttr_1,pet.paramOne_1,pet.paramOnePerLevel_1,pet.paramTwo_1,pet.paramTwoPerLevel_1);
	
			// Attribute slots 2 and 3 are filled only when their type is nonzero; otherwise their
			// labels keep the prefab text. The extra label is hidden instead.
			if (pet.specAttr_2 != 0){
				((UILabel)PetItems.transform.GetChild(4).FindChild("IntroductionLabel2").gameObject.GetComponent("UILabel") as UILabel).text = AccessoryMethod.showSpecialInfo(pet.specAttr_2,pet.paramOne_2)+ AccessoryMethod.showSpecialData(cur_pet.petLevel,pet.specAttr_2,pet.paramOne_2,pet.paramOnePerLevel_2,pet.paramTwo_2,pet.paramTwoPerLevel_2);
			}
			if (pet.specAttr_3 != 0){	
				((UILabel)PetItems.transform.GetChild(4).FindChild("IntroductionLabel3").gameObject.GetComponent("UILabel") as UILabel).text = AccessoryMethod.showSpecialInfo(pet.specAttr_3,pet.paramOne_3)+ AccessoryMethod.showSpecialData(cur_pet.petLevel,pet.specAttr_3,pet.paramOne_3,pet.paramOnePerLevel_3,pet.paramTwo_3,pet.paramTwoPerLevel_3);
			}
			if(pet.extraAttr!=0){
				((UILabel)PetItems.transform.GetChild(4).FindChild("Extralabel").gameObject.GetComponent("UILabel") as UILabel).text = AccessoryMethod.showSpecialInfo(pet.extraAttr,pet.extraParam1)+AccessoryMethod.showSpecialData(cur_pet.petLevel,pet.extraAttr,pet.extraParam1,pet.extraParamPerLevel1,pet.extraParam2,pet.extraParamPerLevel2);
			}else{
				PetItems.transform.GetChild(4).FindChild("Extralabel").gameObject.SetActive(false);
			}
			// Only qualities 1 to 5 set the bar and the cap. Any other value leaves the slider
			// untouched and maxLevel at 0.
			byte maxLevel = 0;
			switch (pet.quality) {
					case 1:
					((UISlider)PetItems.transform.GetChild(4).GetChild(2).gameObject.GetComponent("UISlider") as UISlider).value = (float)cur_pet.petLevel/RM_Config.maxPetLevels[0].maxLevel1;
					maxLevel = RM_Config.maxPetLevels[0].maxLevel1;
					break;
					case 2:
					((UISlider)PetItems.transform.GetChild(4).GetChild(2).gameObject.GetComponent("UISlider") as UISlider).value = (float)cur_pet.petLevel/RM_Config.maxPetLevels[0].maxLevel2;
					maxLevel = RM_Config.maxPetLevels[0].maxLevel2;
					break;
					case 3:
					((UISlider)PetItems.transform.GetChild(4).GetChild(2).gameObject.GetComponent("UISlider") as UISlider).value = (float)cur_pet.petLevel/RM_Config.maxPetLevels[0].maxLevel3;
					maxLevel = RM_Config.maxPetLevels[0].maxLevel3;
					break;
					case 4:
					((UISlider)PetItems.transform.GetChild(4).GetChild(2).gameObject.GetComponent("UISlider") as UISlider).value = (float)cur_pet.petLevel/RM_Config.maxPetLevels[0].maxLevel4;
					maxLevel = RM_Config.maxPetLevels[0].maxLevel4;
					break;
					case 5:
					((UISlider)PetItems.transform.GetChild(4).GetChild(2).gameObject.GetComponent("UISlider") as UISlider).value = (float)cur_pet.petLevel/RM_Config.maxPetLevels[0].maxLevel5;
					maxLevel = RM_Config.maxPetLevels[0].maxLevel5;
					break;
			}
			((UILabel)PetItems.transform.GetChild(4).GetChild(1).gameObject.GetComponent("UILabel")as UILabel).text = "Lv  " + cur_pet.petLevel;
			          		                
			PetItems.transform.GetChild(5).gameObject.SetActive(false);
			// At the quality cap the Upgrade button is disabled, its sprite is swapped to
			// Button-h, and its label becomes MAX.
			if(cur_pet.petLevel == maxLevel){
				((UIButton)PetItems.transform.FindChild("Upgrade").GetComponent("UIButton") as UIButton).enabled = false;
				((UISprite)PetItems.transform.FindChild("Upgrade").GetComponent("UISprite") as UISprite).spriteName = "Button-h";
				((UILabel)PetItems.transform.FindChild("Upgrade").GetChild(0).GetComponent("UILabel")as UILabel).text = "MAX";
			}
				
			// Child 6 holds five star sprites, and the first quality of them are shown, so a
			// quality of 3 lights stars 0 to 2.
			for(int j=0;j<=4;j++){
				if(j>=pet.quality){
					PetItems.transform.GetChild(6).GetChild(j).gameObject.SetActive(false);
				}else{
					PetItems.transform.GetChild(6).GetChild(j).gameObject.SetActive(true);
				}
			}
			// Shifts the star row left by 13 per star, so a quality of 3 places it at x = -88 - 39
			// = -127. Quality 5 keeps the prefab position.
			if(pet.quality<5){
				PetItems.transform.GetChild(6).localPosition = new Vector3(-88-13*pet.quality,38,0);
			}
			// A role id above zero shows that role's head sprite on child 5. When it equals the
			// current role's id, child 10 is shown as well.
			if(roleID > 0)
			{
				PetItems.transform.GetChild(5).gameObject.SetActive(true);
				((UISprite)PetItems.transform.GetChild(5).gameObject.GetComponent("UISprite") as UISprite).spriteName = "Role_S" + roleID;
				if(roleID == RM_Common.RoleProperty.id)
				{
					PetItems.transform.GetChild(10).gameObject.SetActive(true);
				}
			}
		}
		Grid.GetComponent<GridContainer>().Reposition();
		return PetItems;
	}
	
	
	/// <summary>
	/// Parents the new instance directly to the grid and resets its scale. It does not reposition
	/// the grid, so the caller arranges layout.
	/// </summary>
	public static GameObject CreatAchieve(GameObject AchieveItem, GameObject Grid)
	{
		GameObject Achievements = Instantiate(AchieveItem) as GameObject;
		Achievements.transform.parent = Grid.transform;
		Achievements.transform.localScale = Vector3.one;
		
		// Returns the new instance.
		return Achievements;
	}
	
	/// <summary>
	/// Expects petcell to have a child named Grid whose first child is a star template. Quality 1
	/// returns at once and keeps the single template star.
	/// </summary>
	public static void crate(GameObject petcell,byte quality)
	{
		if(quality==1){
			return;
		}
		Transform Grid=petcell.transform.FindChild("Grid");
		// Clones the first star quality-1 times, so the grid ends with quality stars. The grid is
		// repositioned after each clone.
		for(int i=1;i<quality;i++){
			GameObject star=Instantiate(Grid.GetChild(0).gameObject, Grid.position, Quaternion.identity) as GameObject;
			Grid.gameObject.GetComponent<GridContainer>().AddChild(star.transform);
			star.transform.localScale = Grid.GetChild(0).localScale;
			
			Grid.gameObject.GetComponent<GridContainer>().Reposition();
		}
		// Moves the row 9 units left per extra star. For example, quality 4 adds three clones and
		// sets x to -27.
		Grid.localPosition=new Vector3(-9*(quality-1),-3,0);
	}
}
