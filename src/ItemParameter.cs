/*
 * Holds an item's template id and Guid on its game object, set together through setParameter and
 * read back through ItemGuid.
 */
using UnityEngine;

public class ItemParameter : MonoBehaviour {

	//应用setParameter方法传入的物品id
	//it is TEMPLAGE ID
	public byte itemId;
	//应用setParameter方法传入的物品GUID
	public System.Guid itemGuid;

	public System.Guid ItemGuid{
		get{
			return itemGuid;
		}
	}

	public void setParameter(byte id , System.Guid guid){
		itemId = id;
		itemGuid = guid;
	} 

	//为新手引导服务的方法！！！
	private void tutorialOnly(){
        // Marks this item as the first selection of the ItemIcoClick on the object named
        // Accessoy(Clone) and turns on its SelectEqp child; both objects must exist in the scene.
        ItemIcoClick itemClick = GameObject.Find ("Accessoy(Clone)").GetComponent<ItemIcoClick> ();
		itemClick.obj1 = this.gameObject;
		itemClick.lastSelect [0] = this.gameObject;
		this.transform.FindChild ("SelectEqp").gameObject.SetActive (true);
		itemClick.obj1Id = this.itemGuid;
		itemClick.obj1TempleId = this.itemId;
	}

}
