/*
 * Shows one reusable info box. Start creates it from the preInfo prefab under this object, caches
 * its InfoLabel, hides it and sets the static instance. showInfoPanel builds text from the
 * parallel type and param arrays and shows the box at a world position only when some text was
 * produced; hideInfoPanel hides it again.
 */
using UnityEngine;

/// <summary>
/// 点击展示功能介绍界面.纯粹的功能介绍界面,只需要赋值在unity中赋好值,然后调用show函数即可
/// </summary>
public class RM_IconInfoController :MonoBehaviour{

	/// <summary>
	/// Set in Start, so it stays null until this component has started.
	/// </summary>
	public static RM_IconInfoController instance;
	
	/// <summary>
	/// 预设信息框
	/// </summary>
	public GameObject preInfo;

	/// <summary>
	/// 信息框
	/// </summary>
	private GameObject	infoPanel;
	/// <summary>
	/// 文本框
	/// </summary>
	private UILabel		infoText;

	void Start(){

		instance = gameObject.GetComponent<RM_IconInfoController>();

		//显示框初始化
		if(infoPanel == null){
			infoPanel = Instantiate(preInfo) as GameObject;
			infoPanel.transform.parent = transform;
			infoPanel.transform.localPosition = Vector3.zero;
			infoPanel.transform.localScale = Vector3.one;			
		}

		infoText =infoPanel.transform.FindChild("InfoLabel").GetComponent<UILabel>();

		infoPanel.SetActive(false);

	}

	/// <summary>
	/// 信息框是否显示
	/// </summary>
	public bool infoPanelIsActive(){
		// Reports whether the box is currently shown.
		return infoPanel.activeSelf;
	}

	
	/// <summary>
	/// 弹出点击框
	/// </summary>
	public void showInfoPanel(byte[] type , uint[] param, Vector3 target){

		// The text is rebuilt from empty on each call.
		infoText.text = string.Empty;

		// type and param are read at the same index, and each param is cast to byte before its
		// config lookup; type 0 and unlisted types add nothing, and entries are appended with no
		// separator between them.
		for(int i=0;i<type.Length;i++){
			if(type[i] == 0) continue;

			switch( type[i] ){
				// 道具类型
				case 7:
					infoText.text += RM_ItemProperty.GetItemConfig((byte)param[i]).Name ;
					infoText.text += "\n" + RM_ItemProperty.GetItemConfig((byte)param[i]).Description;
					break;
				// 装备类型
				case 9:
					RM_Config.Equipment equipment = RM_EqpProperty.GetConfigEqp((byte)param[i]);
					infoText.text +=  equipment.name;
					infoText.text += "\n" + AccessoryMethod.showSpecialInfo(equipment.specAttr_1,equipment.paramOne_1) + AccessoryMethod.showSpecialData(1,equipment.specAttr_1, equipment.paramOne_1, equipment.paramOnePerLevel_1, equipment.paramTwo_1, equipment.paramTwoPerLevel_1);
					// The second special attribute line is added only when specAttr_2 is nonzero;
					// pets do the same for their third.
					if(equipment.specAttr_2 != 0)
						infoText.text += "\n" + AccessoryMethod.showSpecialInfo(equipment.specAttr_2,equipment.paramOne_2) + AccessoryMethod.showSpecialData(1,equipment.specAttr_2, equipment.paramOne_2, equipment.paramOnePerLevel_2, equipment.paramTwo_2, equipment.paramTwoPerLevel_2);
					break;
				// 精灵类型
				case 10:
					RM_Config.Pet pet = RM_PetProperty.GetConfigPet((byte)param[i]);
					infoText.text +=  pet.name;
					infoText.text += "\n" + AccessoryMethod.showSpecialInfo(pet.specAttr_1,pet.paramOne_1) + AccessoryMethod.showSpecialData(1,pet.specAttr_1, pet.paramOne_1, pet.paramOnePerLevel_1, pet.paramTwo_1, pet.paramTwoPerLevel_1);
					if(pet.specAttr_2 != 0)
						infoText.text += "\n" + AccessoryMethod.showSpecialInfo(pet.specAttr_2,pet.paramOne_2) + AccessoryMethod.showSpecialData(1,pet.specAttr_2, pet.paramOne_2, pet.paramOnePerLevel_2, pet.paramTwo_2, pet.paramTwoPerLevel_2);
					if(pet.specAttr_3 != 0)
						infoText.text += "\n" + AccessoryMethod.showSpecialInfo(pet.specAttr_3,pet.paramOne_3) + AccessoryMethod.showSpecialData(1,pet.specAttr_3, pet.paramOne_3, pet.paramOnePerLevel_3, pet.paramTwo_3, pet.paramTwoPerLevel_3);
					break;
				// 套装类型
				case 11:
					RM_Config.Cloth cloth = RM_ConfigCloth.GetConfigCloth((byte)param[i]);
					infoText.text +=  cloth.name;
					infoText.text += "\n" +  cloth.desc;
					break;
			}
		}

		// An empty result, for example when every type is 0, leaves the box's position and
		// visibility unchanged.
		if(infoText.text.Length > 0){

			infoPanel.transform.position = target;

		    infoPanel.SetActive (true);

		}

	}

	/// <summary>
	/// 隐藏信息框
	/// </summary>
	public void hideInfoPanel(){

		infoPanel.SetActive (false);

	}

}
