/*
 * Sells one owned equipment piece, identified by its Guid, for an immediate payout. Start shows
 * the expected price, the template coin price plus the reinforcement cost for its level and
 * quality. OnClick sends the Guid. sellCallback reads the coins and chips granted by the server,
 * adds them, removes the piece from the bag view and from myequipments, refreshes the accessory
 * panel, and destroys the dialog.
 */
using UnityEngine;
using System;

/// <summary>
/// Eqp sell dialog.
/// </summary>
public class EqpSellDialog : MonoBehaviour {
	public Guid id;
	private uint pay;
	private RM_Config.Equipment eqp;
	// Use this for initialization
	void Start () {
		//获得出售价格
		eqp = RM_EqpProperty.GetConfigEqp (RM_GlobalData.myequipments [id].templageId);
		pay = eqp.coinPrice + RM_EqpProperty.getReinforceCost (RM_GlobalData.myequipments [id].equipLevel, eqp.quality);
		transform.parent.GetChild (1).GetComponent<UILabel> ().text = "" + pay;
	}
	
	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick(){
		RM_SoundManager.PlaySound ("cron", false);
		RM_ByteBuffer buffer = new RM_ByteBuffer (256);
		buffer.writeBytes (id.ToByteArray ());
		// The request body is the Guid's 16 bytes.
		RM_Common.NetworkManager.SendPacket((int)RM_NetworkManager.PacketType.SaleImmediatelyEqip,buffer.data,sellCallback);
	}

	/// <summary>
	/// Sells the callback.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="content">Content.</param>
	void sellCallback(int state,byte[] content){
		// On failure nothing changes and the dialog stays open.
		if (!RM_NetworkManager.CheckState (state, content)){return;}
		RM_ByteBuffer buffer = new RM_ByteBuffer (content.Length);
		buffer.writeBytes (content);
		// The server's amounts are added, not the price shown in Start. The chips go to item 5.
		uint gainCoin = buffer.readUInt32 ();
		byte gainChip = buffer.readUInt8 ();
		RM_Common.UserProperty.coin += gainCoin;
		RM_ItemProperty.addItem (5, gainChip);
		RM_MessageBoxManager.showTimeTipsMessageBox (RM_StringEnum.text (StringEnum.YouGot) + gainCoin + RM_StringEnum.text (StringEnum.Coins) + " " + gainChip + RM_StringEnum.text (StringEnum.Chips),1.5f);
		RM_MessageBoxManager.showCoinAnimation ();
		//本地删除物品
		AccessoryMethod.deleteItem (GameObject.FindGameObjectWithTag ("itemContainer"), id);
		// The Guid is removed only after the icon is deleted, because deleteItem is given the same
		// id.
		RM_GlobalData.myequipments.Remove (id);
		//隐藏info
		GameObject.FindGameObjectWithTag ("accessory").GetComponent<ItemInfo>().hideIntemInfo();
		GameObject.FindGameObjectWithTag ("accessory").GetComponent<AccessoryBtn>().refreshCount();
		//销毁窗体
		Destroy (transform.parent.gameObject);
	}
}
