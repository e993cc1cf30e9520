/*
 * Drives an equipment panel: on start it fills a count label with unequipped items over the
 * capacity and a power label summed from the current role's equipment, then wires three buttons.
 * The dictionary and lottery buttons hide this panel and open a dialog built by
 * AccessoryMethod.createDialog, pushing it on BackButtonScript. The expand button opens an
 * expansion dialog only while capacity is below 50. Each time the panel is enabled, a red marker
 * on the lottery button shows whether item 111 or 112 is held.
 */
using UnityEngine;


public class AccessoryBtn : MonoBehaviour {

	//在prefab上绑定宠物配件prefab
	public GameObject accessoryDictionary;
	public GameObject accessoryLottery;
	public GameObject expandDialog;
	public GameObject dictionaryBtn;
	public GameObject lotteryBtn;
	public GameObject expandBtn;

	public GameObject cellContainer;
	public GameObject countLabel;
	public UILabel popLabel;

	//fightPower
	private int pop;
	
	public GameObject dialog;


	// Use this for initialization
	void Start () {
		refreshCount();
		refreshPop();
		
		UIEventListener.Get(dictionaryBtn).onClick = this.dictionaryBtnClick;
		UIEventListener.Get(lotteryBtn).onClick = this.lotteryBtnClick;
		UIEventListener.Get(expandBtn).onClick = this.expandBtnClick;
	}
	
	void OnEnable () {
		// Runs on every activation, not only the first, so the marker is recomputed whenever the
		// panel is shown again.
		checkRedpoint();		
	}
	
	private void checkRedpoint()
	{
		if(RM_ItemProperty.GetItem(111).itemCount > 0 || RM_ItemProperty.GetItem(112).itemCount > 0)
		{
			lotteryBtn.transform.FindChild("Red").gameObject.SetActive(true);
		}
		else
		{
			lotteryBtn.transform.FindChild("Red").gameObject.SetActive(false);
		}
	}
	
	private void dictionaryBtnClick(GameObject dBtn)
	{
		//音乐
		RM_SoundManager.PlaySound("ClipButtonClick",false);

		// The panel hides itself before the dialog is created, and nothing in this class turns it
		// back on.
		this.gameObject.SetActive(false);
		
		GameObject dialog = AccessoryMethod.createDialog(accessoryDictionary);
		
		BackButtonScript.Push(dialog);
	}
	
	public void lotteryBtnClick(GameObject lBtn)
	{
		//音乐
		RM_SoundManager.PlaySound("ClipButtonClick",false);

		this.gameObject.SetActive(false);
		
		GameObject dialog = AccessoryMethod.createDialog(accessoryLottery);
		
		//显示碎片数量
		if(RM_Common.ItemProperty.items.Length != 0){
			
			// The label is written only if an item with id 5 is in the list; otherwise ChipCount
			// keeps its prefab text.
			foreach(var item in RM_Common.ItemProperty.items)
			{
				if(item.itemId==5)
					dialog.transform.FindChild("EqpChip").FindChild("ChipCount").GetComponent<UILabel>().text = ""+RM_ItemProperty.GetItem(5).itemCount;
			}
		}
		// Only VIP level 0 sees DoubleLabel, whose button opens the VIP dialog; every other level
		// has it hidden.
		if(RM_GlobalData.vipLevel == 0)
		{
			dialog.transform.FindChild("DoubleLabel").gameObject.SetActive(true);
			UIEventListener.Get(dialog.transform.FindChild("DoubleLabel").FindChild("Btn").gameObject).onClick = delegate(GameObject g){
				MainSceneController.instance.toVIPDialog(null);
			};
		}
		else
		{
			dialog.transform.FindChild("DoubleLabel").gameObject.SetActive(false);
		}
		
		BackButtonScript.Push(dialog);
	}
	
	private void expandBtnClick( GameObject eBtn )
	{
		//音乐
		RM_SoundManager.PlaySound("ClipButtonClick",false);

		//进行检验，装备数量达到50无法扩展。
		if(RM_GlobalData.equipLimit < 50)
		{
			// The dialog is parented to this panel and scaled up, and its first child is scaled
			// down, giving that child a net scale of 360 × 0.003125 = 1.125.
			GameObject temp = Instantiate(expandDialog, Vector3.zero, Quaternion.identity) as GameObject;
			temp.transform.parent = this.transform;
			
			temp.transform.localScale = new Vector3(360f,360f,1f);
			temp.transform.GetChild(0).localScale = new Vector3(0.003125f,0.003125f,1f);
		}
		else
		{
		RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.ReachExpandCap), 0);
		}
	}
	
	public void refreshPop()
	{
		pop = 0;

		foreach (var role in RM_GlobalData.roleInfos)
		{
			if(role.roleId == RM_Common.RoleProperty.id)
			{
				foreach(var equip in role.equipments)
				{
					// Slots with template id 0 add nothing. Each filled slot adds conf.pop +
					// popPerLevel × (level − 1), so base 100, 10 per level, level 3 gives 120, and
					// level 1 gives just 100.
					if(equip.templageId != 0){
					
						var conf = RM_EqpProperty.GetConfigEqp(equip.templageId);
						//pop by level
						pop += conf.pop + conf.popPerLevel* (RM_GlobalData.myequipments[equip.equipId].equipLevel-1);
					}
				}
			}
		}
		popLabel.text = pop+"";
	}
	
	public void refreshCount()
	{
		int count = 0;
		
		foreach(RM_GlobalData.Equip equip in RM_GlobalData.myequipments.Values)
		{
			if(equip.dressed == 0){count++;}
		}
		// Counts entries whose dressed is 0; with 7 such items and a limit of 40 the label reads
		// the string from entry 11, then "7/40".
		countLabel.GetComponent<UILabel>().text = RM_Config.charStrings[11].characterString + " " + count.ToString() + "/" + RM_GlobalData.equipLimit.ToString();
	}


}
