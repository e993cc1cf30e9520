/*
 * A Unity button that shows or hides itself from global weekly-card state, then either claims the
 * weekly diamond award or opens a purchase panel when clicked. Start runs checkWeekAward, which
 * sets visibility and the Noweekcard flag, and OnClick branches on that flag and
 * RM_GlobalData.buyWeekCard. The claim path sends a feedback packet whose reply, in callback,
 * updates diamonds and the card globals. The purchase path may also request the goods price list,
 * which addDiamondCallBack stores in RM_GlobalData.goodsPrices.
 */
using System;
using UnityEngine;

public class RM_VIPWeekAward : MonoBehaviour
{
	/// <summary>
	/// Set true only when no card days remain; nothing here resets it.
	/// </summary>
	private bool Noweekcard;

	public GameObject preWeekCardPanel;

	private GameObject weekCardPanel;

	private void Start()
	{
		this.checkWeekAward();
	}

	public void checkWeekAward()
	{
		// Visible when card days remain and today's award is not yet taken.
		bool canClaim = RM_GlobalData.weekCardResidue > 0 && RM_GlobalData.weekCardGot == 0;
		if (canClaim)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
		// Runs after the first check and overrides it: with residue 0 and weekCardGot 1 the button
		// is first hidden, then shown again with Noweekcard true, so it becomes a purchase entry.
		bool noResidue = RM_GlobalData.weekCardResidue <= 0;
		if (noResidue)
		{
			base.gameObject.SetActive(true);
			this.Noweekcard = true;
		}
	}

	private void OnClick()
	{
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		// The purchase panel appears only when there is no card and none has been bought; every
		// other click sends the claim request.
		bool showPurchase = this.Noweekcard && !RM_GlobalData.buyWeekCard;
		if (showPurchase)
		{
			bool pricesMissing = RM_GlobalData.goodsPrices == null;
			if (pricesMissing)
			{
				this.addDiamond();
			}
			this.weekCardPanel = (UnityEngine.Object.Instantiate(this.preWeekCardPanel) as GameObject);
			this.weekCardPanel.transform.parent = base.transform.parent;
			this.weekCardPanel.transform.localPosition = Vector3.zero;
			this.weekCardPanel.transform.localScale = Vector3.one;
			// The week card's price is mapped to a VIP level, and the "VIP1" label is shown only
			// if that level is above the player's current one.
			byte vipZhishengByRMB = RM_VIPAddition.getVIPZhishengByRMB(RM_GoodsProperty.getGoodsPrice("weekCard").price);
			bool raisesVip = vipZhishengByRMB > RM_GlobalData.vipLevel;
			if (raisesVip)
			{
				this.weekCardPanel.transform.GetChild(0).GetChild(0).FindChild("VIP1").GetComponent<UILabel>().text = "VIP" + vipZhishengByRMB;
				this.weekCardPanel.transform.GetChild(0).GetChild(0).FindChild("VIP1").gameObject.SetActive(true);
			}
			else
			{
				this.weekCardPanel.transform.GetChild(0).GetChild(0).FindChild("VIP1").gameObject.SetActive(false);
			}
			// OK starts payment through the SDK, and Cancel destroys the panel.
			UIEventListener.Get(this.weekCardPanel.transform.GetChild(0).FindChild("OkBtn").gameObject).onClick = new UIEventListener.VoidDelegate(this.buyWeekCard);
			UIEventListener.Get(this.weekCardPanel.transform.GetChild(0).FindChild("CancelBtn").gameObject).onClick = new UIEventListener.VoidDelegate(this.closeWeekCard);
		}
		else
		{
			RM_ByteBuffer buffer = new RM_ByteBuffer(256);
			buffer.writeUInt8((byte)FeedBackData.WEEK_CARD_ID);
			RM_Common.NetworkManager.SendPacket((int)ClientAskCommon.CLIENT_ASK_FEEDBACK, buffer.data, new RM_NetworkManager.ReceivePacket(this.callback));
		}
	}

	private void callback(int state, byte[] content)
	{
		// A time error counts as already claimed, so the button hides; CheckState still runs on
		// the same state afterwards.
		bool alreadyGot = state == (int)StateCommon.FEEDBACK_TIME_ERROR;
		if (alreadyGot)
		{
			RM_GlobalData.weekCardGot = 1;
			base.gameObject.SetActive(false);
		}
		bool failed = !RM_NetworkManager.CheckState(state, content);
		if (!failed)
		{
			// Adds the first type-12 award's amount, then marks today claimed and uses up one card
			// day locally.
			RM_Common.UserProperty.diamond += this.getWeekAwardId().rewardAmount1;
			RM_GlobalData.weekCardGot = 1;
			RM_GlobalData.weekCardResidue--;
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.SentSuccessfully).Substring(2, 2) + RM_StringEnum.text(StringEnum.AlreadyClaimed).Substring(1, 2) + "50" + RM_StringEnum.text(StringEnum.Diamonds) + "\n" + RM_Config.charStrings[95].characterString + ":" + RM_GlobalData.weekCardResidue, 0);
			base.gameObject.SetActive(false);
		}
	}

	private RM_Config.Award getWeekAwardId()
	{
		// Returns the first award with type 12, or a default Award if none matches.
		foreach (RM_Config.Award current in RM_Config.awards)
		{
			bool isWeekAward = current.type == 12;
			if (isWeekAward)
			{
				return current;
			}
		}
		return new RM_Config.Award();
	}

	private void buyWeekCard(GameObject g)
	{
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		SdkChoice.instance.setPayInfoGetOrder("weekCard");
	}

	private void closeWeekCard(GameObject g)
	{
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		// Only the most recently created panel is referenced here.
		UnityEngine.Object.Destroy(this.weekCardPanel);
	}

	private void addDiamond()
	{
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		Waiting._startWaiting(true);
		RM_ByteBuffer buffer = new RM_ByteBuffer(256);
		// Sends command 54 with an empty payload; the reply goes to addDiamondCallBack.
		RM_Common.NetworkManager.SendPacket(54, buffer.data, new RM_NetworkManager.ReceivePacket(this.addDiamondCallBack));
	}

	private void addDiamondCallBack(int state, byte[] content)
	{
		Waiting._StopWaiting(true);
		bool failed = !RM_NetworkManager.CheckState(state, content);
		if (!failed)
		{
			RM_ByteBuffer buffer = new RM_ByteBuffer(content.Length);
			// Reads in order: VIP progress, one ignored ushort, the goods count, then for each
			// goods its name, info, price and a counted list of key/value string pairs.
			buffer.writeBytes(content, 0u, uint.MaxValue);
			ushort progress = buffer.readUInt16();
			ushort skipped = buffer.readUInt16();
			RM_GlobalData.vipProgress = (int)progress;
			ushort goodsCount = buffer.readUInt16();
			RM_GlobalData.goodsPrices = new RM_GlobalData.GoodsPrice[(int)goodsCount];
			for (int i = 0; i < (int)goodsCount; i++)
			{
				RM_GlobalData.goodsPrices[i] = new RM_GlobalData.GoodsPrice();
				RM_GlobalData.goodsPrices[i].GoodsName = buffer.readString();
				RM_GlobalData.goodsPrices[i].GoodsInfo = buffer.readString();
				RM_GlobalData.goodsPrices[i].GoodsPriceRMB = buffer.readUInt16();
				RM_GlobalData.goodsPrices[i].ProductPayPoint = new System.Collections.Generic.Dictionary<string, string>();
				string key = string.Empty;
				string value = string.Empty;
				ushort payPointCount = buffer.readUInt16();
				for (int j = 0; j < (int)payPointCount; j++)
				{
					key = buffer.readString();
					value = buffer.readString();
					// Dictionary.Add throws if a key repeats within one goods entry.
					RM_GlobalData.goodsPrices[i].ProductPayPoint.Add(key, value);
				}
			}
		}
	}
}
