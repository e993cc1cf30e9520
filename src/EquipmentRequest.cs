/*
 * Fills and empties the equipment bag screen as it is shown and hidden. Awake caches the bag and
 * background containers found by tag and the three dress slots taken from ItemIcoClick. OnEnable
 * builds one background per equipLimit slot, one icon for each undressed piece, and the dressed
 * pieces of the role from RoleEqpInfo, then messages refreshCount and ResetSelect. OnDisable
 * destroys all of it, so each showing starts from an empty screen.
 */
using UnityEngine;
/// <summary>
/// Equipment request.
/// </summary>
public class EquipmentRequest : MonoBehaviour {
	public GameObject itemSprite;
	public GameObject itemBg;
	
	private GameObject dressOne;
	private GameObject dressTwo;
	private GameObject dressThree;
	private GameObject itemContainer;
	private Transform itemContainerT;
	private GameObject itemBgContainer;
	private Transform itemBgContainerT;
	public GameObject dressLabel2;
	public GameObject dressLabel3;
	public bool eqpNum2;
	public bool eqpNum3;
	private byte id;
	private GameObject[] dresses;
	// Use this for initialization
	void Awake () {
		itemBgContainer = GameObject.FindGameObjectWithTag ("itemBgContainer");
		itemBgContainerT = itemBgContainer.transform;
		itemContainer = GameObject.FindGameObjectWithTag ("itemContainer");
		itemContainerT = itemContainer.transform;
		dressOne = GetComponent<ItemIcoClick> ().dressOne;
		dressTwo = GetComponent<ItemIcoClick> ().dressTwo;
		dressThree = GetComponent<ItemIcoClick> ().dressThree;
		// Index j of this array is the slot for equipPosition j + 1.
		dresses = new GameObject[3];
		dresses [0] = dressOne;
		dresses [1] = dressTwo;
		dresses [2] = dressThree;
	}
	
	void Start(){
		id = RM_Common.RoleProperty.id;
	}

	void OnEnable () {
		Refresh ();
		RefreshUsed (GetComponent<RoleEqpInfo>().roleId);
		//更新数量
		SendMessage ("refreshCount");
		SendMessage ("ResetSelect");
	}

	void OnDisable(){
		clearBg ();
		clearBag ();
		clearEqp ();
	}

	void Refresh(){
		RefreshBg ();
		RefreshBag ();
	}

	/// <summary>
	/// Clears the eqp.
	/// </summary>
	public void clearEqp(){
		// Removes only the first child of each slot, enough when a slot holds a single icon.
		if (dressOne.transform.childCount != 0) {
			Destroy(dressOne.transform.GetChild(0).gameObject);
		}
		if (dressTwo.transform.childCount != 0) {
			Destroy(dressTwo.transform.GetChild (0).gameObject);
		}
		if (dressThree.transform.childCount != 0) {
			Destroy(dressThree.transform.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// Refreshs the bg.
	/// </summary>
	public void RefreshBg(){
		byte capacity = RM_GlobalData.equipLimit;
		for (int i = 0; i < capacity; i ++){
			AccessoryMethod.createBg(itemBg,itemBgContainer);
		}
	}
	/// <summary>
	/// Adds the Bg.
	/// </summary>
	public void AddBg(){
		// Adds five more backgrounds to those RefreshBg made.
		for (int i = 0; i < 5; i ++){
			AccessoryMethod.createBg(itemBg,itemBgContainer);
		}
	}

	/// <summary>
	/// Refreshs the bag.
	/// </summary>
	public void RefreshBag(){
		if (RM_GlobalData.myequipments.Values.Count != 0) {
			foreach(RM_GlobalData.Equip eqp in RM_GlobalData.myequipments.Values){
				if(eqp.dressed == 0){
					AccessoryMethod.createItem(itemSprite, itemContainer,eqp.templageId,eqp.equipId);
				}
			}
		} else {
			Debug.Log ("bag empty");
		}
	}

	/// <summary>
	/// Clears the Bg.
	/// </summary>
	public void clearBg(){
		// Destroy is deferred until the end of the frame, so childCount stays the same during the
		// loop and every child is visited.
		for (int i = 0; i < itemBgContainerT.childCount; i ++){
			Destroy(itemBgContainerT.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Clears the bag.
	/// </summary>
	public void clearBag(){
		for (int i = 0; i < itemContainerT.childCount; i ++){
			Destroy(itemContainerT.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Refreshs the used.
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	public void RefreshUsed(byte roleId){
		for (int i = 0; i < RM_GlobalData.roleInfos.Length; i++) {
			if (RM_GlobalData.roleInfos[i].roleId == roleId) {
				if(RM_GlobalData.roleInfos[i].equipments.Length != 0){
					for (int j = 0; j < RM_GlobalData.roleInfos[i].equipments.Length; j ++) {
						if (RM_GlobalData.roleInfos[i].equipments[j] != null) {
							// An item is placed only when its stored position matches its array
							// index plus one. For example, equipments[1] must have position 2 and
							// goes to dressTwo.
							if(RM_GlobalData.roleInfos[i].equipments[j].equipPosition == (j + 1)){
								AccessoryMethod.createItemDress(itemSprite,dresses[j],RM_GlobalData.roleInfos[i].equipments[j].equipId);
							}
						}
					}
				}
			}
		}
	}
}
