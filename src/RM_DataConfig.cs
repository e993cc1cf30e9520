/*
 * Backs a panel that grants resources to the saved player and jumps to a map. Awake fills the two
 * popups with "id-name" entries and wires up the buttons. Each handler parses its inputs and
 * changes RM_DataManager.userData, also updating the runtime copies for currencies and items. It
 * then calls RM_DataManager.Serialize to save. Clicking this object shows the panel, and Close
 * hides it.
 */
using UnityEngine;

public class RM_DataConfig : MonoBehaviour {
	public GameObject close;
	public GameObject get;
	
	public GameObject panel;
	
	public GameObject get_eqp;
	public GameObject get_cloth;
	
	public GameObject go;
	
	public UIInput input;
	public UIInput input_eqp;
	
	public UIInput map;
	public UIInput level;
	
	public UIPopupList popup;
	public UIPopupList popup_cloth;

	// Use this for initialization
	void Awake () {
		// Only items of Type 1 and clothes with an id below 100 are offered.
		foreach(RM_Config.Item item in RM_Config.items ) {
			if(item.Type == 1) {
				popup.AddItem(item.ItemID.ToString()+"-"+item.Name);
			}
		}
		foreach(RM_Config.Cloth item in RM_Config.clothes ) {
			if(item.id<100) {
				popup_cloth.AddItem(item.id.ToString()+"-"+item.name);
			}
		}
		
		UIEventListener.Get(close).onClick = Close;
		UIEventListener.Get(get).onClick = Get;
		UIEventListener.Get(get_eqp).onClick = GetEqp;
		UIEventListener.Get(get_cloth).onClick = GetCloth;
		UIEventListener.Get(go).onClick = ToMap;
	}
	void OnClick() {
		panel.SetActive(true);
	}
	void Close (GameObject g) {
		panel.SetActive(false);
		
	}
	void Get (GameObject g) {
		// The id is the text before the first "-", so "12-Name" gives 12; byte.Parse throws on
		// text that is not a number from 0 to 255.
		byte itemId = byte.Parse(popup.value.Substring(0,popup.value.IndexOf("-")));
		uint itemCount = uint.Parse(input.value);
		RM_Config.Item item = RM_ItemProperty.GetItemConfig(itemId);
		// Ids 1, 2 and 3 are diamonds, coins and experience, which are added to both
		// RM_Common.UserProperty and userData; any other id adds to that item's count.
		if(itemId==1) {
			RM_Common.UserProperty.diamond += itemCount;
			RM_DataManager.userData.Diamond += itemCount;
			
		} else if(itemId==2) {
			RM_Common.UserProperty.coin += itemCount;
			RM_DataManager.userData.Coin += itemCount;
			
		} else if(itemId==3) {
			RM_Common.UserProperty.exp += itemCount;
			RM_DataManager.userData.UserExp += itemCount;
			
		} else {
			RM_ItemProperty.GetItem(itemId).itemCount += (int)itemCount;
			RM_DataManager.GetItem(itemId).amount += itemCount;
		}
		RM_DataManager.Serialize(RM_DataManager.userData);
	}
	void GetEqp(GameObject g) {
		byte eqpId = byte.Parse(input_eqp.value);
		RM_DataManager.NewEquipment(eqpId);
		RM_DataManager.Serialize(RM_DataManager.userData);
	}
	void GetCloth(GameObject g) {
		byte clothId = byte.Parse(popup_cloth.value.Substring(0,popup_cloth.value.IndexOf("-")));
		RM_Config.Cloth cloth = RM_ConfigCloth.GetConfigCloth(clothId);
		
		RM_DataManager.LockedClothData[] clothes = RM_DataManager.userData.LockedClothes;
		RM_DataManager.LockedClothData clotheN = new RM_DataManager.LockedClothData();
		clotheN.id = clothId;
		clotheN.level = 1;
		
		// The cloth is added as a new level-1 entry at the end of LockedClothes.
		System.Array.Resize(ref clothes, clothes.Length+1);
		clothes[clothes.Length-1] = clotheN;
		
		RM_DataManager.userData.LockedClothes = clothes;
		RM_DataManager.Serialize(RM_DataManager.userData);
	}
	void ToMap(GameObject g) {
		int mapId = int.Parse(map.value);
		int levelId = int.Parse(level.value);
		
		// The int is cast to byte unchecked, so an input of 300 is stored as 44.
		RM_GlobalData.MapId = (byte)mapId;
		RM_GlobalData.LevelId = (byte)levelId;
		
		RM_DataManager.userData.MapId = (byte)mapId;
		RM_DataManager.userData.LevelId = (byte)levelId;
		RM_DataManager.Serialize(RM_DataManager.userData);
	}
}
