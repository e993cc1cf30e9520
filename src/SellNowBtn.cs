using UnityEngine;
using System;

/// <summary>
/// press sell button with  instantly sell function
/// </summary>
public class SellNowBtn : MonoBehaviour
{

		private Guid eqpGuid;

		void OnClick ()
		{
				RM_SoundManager.PlaySound ("cron", false);
				// The box sprite and the lottery animation sit three levels above the button.
				if (this.transform.parent.parent.parent != null) {
						this.transform.parent.parent.parent.FindChild ("BoxSprite").gameObject.SetActive (true);
						this.transform.parent.parent.GetComponent<EqpLottoryRequest> ().BoxAnimation.SetActive (false);
				}
				// The piece's Guid comes from the ItemParameter on the second child of the row's
				// first child.
				eqpGuid = this.transform.parent.GetChild (0).GetChild (1).GetComponent<ItemParameter> ().itemGuid;
				Waiting.instance.StartWaiting ();
				RM_ByteBuffer sellNowBtn = new RM_ByteBuffer (256);
				// The request body is just the 16-byte Guid.
				sellNowBtn.writeBytes (eqpGuid.ToByteArray (), 0, uint.MaxValue);
				RM_Common.NetworkManager.SendPacket ((int)RM_NetworkManager.PacketType.SaleImmediatelyEqip, sellNowBtn.data, sellCallback);
		}

		private void sellCallback (int state, byte[] content)
		{
				Waiting.instance.StopWaiting (true);
				if (!RM_NetworkManager.CheckState (state, content))
						return;
				RM_ByteBuffer sellNowBtn = new RM_ByteBuffer (content.Length);
				sellNowBtn.writeBytes (content, 0, uint.MaxValue);
				// The reply is read in a fixed order: a uint32 coin amount, then one byte of
				// chips.
				uint coin = sellNowBtn.readUInt32 ();
				byte count = sellNowBtn.readUInt8 ();
				RM_Config.Equipment eqp=RM_EqpProperty.GetConfigEqp(RM_GlobalData.myequipments[eqpGuid].templageId);
				RM_Common.UserProperty.coin += coin;
				// Item 5 receives the chips; it is the same item shown in the ChipCount label.
				RM_ItemProperty.addItem(5,count);
				RM_MessageBoxManager.showTimeTipsMessageBox (RM_StringEnum.text (StringEnum.YouGot) + coin + RM_StringEnum.text (StringEnum.Coins) +" "+ count + RM_StringEnum.text (StringEnum.Chips), 1.5f);
				RM_MessageBoxManager.showCoinAnimation ();
				if (GameObject.Find ("ChipCount") != null)
						GameObject.Find ("ChipCount").GetComponent<UILabel> ().text = RM_ItemProperty.GetItem (5).itemCount.ToString ();
				// The piece leaves the local store only after the server has confirmed the sale.
				// Then the whole row is destroyed.
				RM_GlobalData.myequipments.Remove (eqpGuid);
				Destroy (transform.parent.gameObject);
		}
}
