using UnityEngine;
using System;

/// <summary>
/// Gift-code dialog: it sends the typed code, credits everything the reply lists, shows a summary
/// and then destroys itself.
/// </summary>
public class RM_AwardKeyController : MonoBehaviour
{
	public GameObject text;
	public GameObject okButton;
	public GameObject cancelBtn;

	private RM_Activity.actAward[] newAwards;
	string myText = string.Empty;
	
	void Start ()
	{
		UIEventListener.Get(okButton).onClick =   okBtnClick;
		UIEventListener.Get(cancelBtn).onClick = cancelBtnClick;
	}

	private void cancelBtnClick (GameObject btn)
	{
		RM_SoundManager.PlaySound ("ClipButtonClick");
		Destroy (this.gameObject);
	}

	void okBtnClick (GameObject btn)
	{
		RM_SoundManager.PlaySound ("ClipButtonClick");
		myText = text.GetComponent<UIInput> ().label.text;

		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (256);
		byteBuffer.writeString (myText);
		RM_Common.NetworkManager.SendPacket(60, byteBuffer.data, callback);
	}
	
	private void callback (int state, byte[] content )
	{
		if(!RM_NetworkManager.CheckState(state, content))
			return ;
		
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (content.Length);
		byteBuffer.writeBytes (content, 0, uint.MaxValue);
		// Reset before parsing, because readCampaign appends to this array and old entries would
		// otherwise be credited again.
		newAwards = new RM_Activity.actAward[0];
		readCampaign (byteBuffer);
		string award = string.Empty;
		for (int i = 0; i < newAwards.Length; i++)
		{
			award += findAward (newAwards [i]);
		}

		//装备奖品
		ushort parentNums = byteBuffer.readUInt16();
		for (int i =0; i < parentNums; i++)
		{
			byte templateId = byteBuffer.readUInt8();
			// Each equipment entry is one template byte followed by a 16-byte Guid.
			byte[] guid = new byte[16];
			byteBuffer.readBytes(guid, 0, uint.MaxValue);
			Guid equipId = new Guid(guid);
			
			RM_GlobalData.Equip equip = new RM_GlobalData.Equip();
			equip.equipId = equipId;
			equip.templageId = templateId;
			equip.equipLevel = 1;
			award += "   " + RM_EqpProperty.GetConfigEqp(equip.templageId).name + "x1";
			RM_GlobalData.myequipments.Add(equipId, equip);
			
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpAmount, 1, templateId);
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpLevel, 1, templateId);
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.OverStarsEqps, 1, RM_EqpProperty.GetConfigEqp(equip.templageId).quality);
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.LimitedStarEqpAmount, 1, RM_EqpProperty.GetConfigEqp(equip.templageId).quality);
			AccessoryMethod.checkForEquipDictionary(templateId);
		}
		
		RM_MessageBoxManager.showTextMessageBox (RM_StringEnum.text(StringEnum.YouGot) + ":" + award,MessageBoxType.onlyCancelMessageBox);
		Destroy (this.gameObject);
	}
	
	private string findAward (RM_Activity.actAward award)
	{
		// Starts with a space so that concatenated entries stay separated.
		string awardString = " ";
		
		// 普通页的奖励，标记为BIT16的奖励由costResult返回前端 ，跳过不作显示
		if (award.icon != 0)
			return string.Empty;
		switch (award.awardType)          
		{
		case 1:
			RM_Common.UserProperty.coin += award.amount;
			awardString += RM_StringEnum.text(StringEnum.Coins) + "x" + award.amount;
			break;
		case 2:
			RM_Common.UserProperty.diamond += award.amount;
			awardString += RM_StringEnum.text(StringEnum.Diamonds) + "x" + award.amount;
			break;
		case 4:
			// Only the low 8 bits of the amount are added, so 300 adds 44.
			RM_Common.UserProperty.energy += (byte)award.amount;
			awardString += RM_StringEnum.text(StringEnum.Energy) + "x" + award.amount;
			break;
		case 5:
			RM_Common.UserProperty.exp += award.amount;
			awardString += RM_StringEnum.text(StringEnum.Experience) + "x" + award.amount;
			break;
		case 6:
			RM_ConcertProperty._populationValue	+= (int)award.amount;
			awardString += RM_StringEnum.text(StringEnum.Popularity) + "x" + award.amount;
			break;
		case 7: //item
			RM_ItemProperty.addItem ((byte)award.param, (int)award.amount);
			awardString += RM_ItemProperty.GetItemConfig((byte)award.param).Name + "x" + award.amount;
			break;
		case 10: // 宠物奖励
			AccessoryMethod.getPet ((byte)award.param);
			awardString += RM_ConfigPet.GetConfigPet ((byte)award.param).name + "x" + award.amount;
			break;
		}
		
		return awardString;
	}
	
	/// <summary>
	/// Reads depth first. Each award is followed at once by its own children, so newAwards ends up
	/// in pre-order. parent holds the depth, which is 0 at top level.
	/// </summary>
	private void readCampaign (RM_ByteBuffer byteBuffer, int parent = -1)
	{
		parent++;
		ushort ChildrenCount = byteBuffer.readUInt16 ();
		for (int i = 0; i < ChildrenCount; i++)
		{
			RM_Activity.actAward newAward = new RM_Activity.actAward ();
			newAward.awardType = byteBuffer.readUInt8 ();
			newAward.amount = byteBuffer.readUInt32 ();
			newAward.param = byteBuffer.readUInt32 ();
			newAward.icon = byteBuffer.readUInt8 ();
			newAward.parent = parent;
			
			System.Array.Resize (ref newAwards, newAwards.Length + 1);
			newAwards [newAwards.Length - 1] = newAward;
			
			readCampaign (byteBuffer, parent);
		}
	}
}
