using UnityEngine;
using System;

/// <summary>
/// Equipment upgrade dialog. getUpgrade must run before Start, because Start looks up
/// myequipments[eqpId].
/// </summary>
public class ReinforceDialog : MonoBehaviour
{
	public GameObject itemSprite;
	public GameObject DiamondBtn;
	public GameObject Coinbtn;
	public GameObject reinforceCloseBtn;
	public GameObject upSuccess;
	public GameObject Fail;
	public GameObject Success;
	public GameObject UpEffect;
	private Guid eqpId;
	private byte id;
	private byte costType;
	private GameObject lastSprite;
	
	void Start ()
	{
		UIEventListener.Get(reinforceCloseBtn).onClick =   reinforceCloseBtnClick;
		id = RM_GlobalData.myequipments [eqpId].templageId;
		UIEventListener.Get(DiamondBtn).onClick = diamondBtnClick;
		UIEventListener.Get(Coinbtn).onClick = coinbtnClick;
	}

	public void getUpgrade (Guid g)
	{
		eqpId = g;
	}
	
	void diamondBtnClick (GameObject dBtn)
	{
		RM_SoundManager.PlaySound ("zhuangbeisj");
		costType = 2;
		upgradeRequest ();
	}
	
	void coinbtnClick (GameObject cBtn)
	{
		costType = 1;
		upgradeRequest ();
	}
	
	void reinforceCloseBtnClick (GameObject rBtn)
	{
		RM_SoundManager.PlaySound ("ClipButtonClick");
		Destroy (this.gameObject);
	}
	
	void upgradeRequest ()
	{
		// At max level no request is sent and the click does nothing.
		if (RM_GlobalData.myequipments [eqpId].equipLevel >= RM_EqpProperty.getEqpMaxLevel (id).maxLevel)
		{
			return;
		}
		// costType 1 is coins and 2 is diamonds. When funds are short, a buy prompt appears
		// instead of a request.
		if (!AccessoryMethod.check (costType, AccessoryMethod.getEqpUpgradeCost (costType, eqpId)))
		{
			if (costType == 1)
			{
				RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy),costType);
			}
			else if (costType == 2)
			{
				RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy),costType);
			}
			
			return ;
		}
		
		// The wait indicator is stopped in isSuccess.
		Waiting.instance.StartWaiting();
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (256);
		byteBuffer.writeBytes(eqpId.ToByteArray(), 0, uint.MaxValue);
		byteBuffer.writeUInt8 (costType);
		RM_Common.NetworkManager.SendPacket(15, byteBuffer.data, upgradeCallback);
	}
	
	private void upgradeCallback (int state, byte[] content)
	{
		if (!RM_NetworkManager.CheckState(state, content))
			return ;

		switch (costType)
		{
		case 1:
			RM_Common.TalkingDataGA.GameStatus(RM_StringEnum.text(StringEnum.EquipmentUpgradeCoin), 1);
			break;
		case 2:
			RM_Common.TalkingDataGA.GameStatus(RM_StringEnum.text(StringEnum.EquipmentUpgradeDiamond), 1);
			break;
		}
		
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (content.Length);
		byteBuffer.writeBytes (content, 0, uint.MaxValue);
		
		byte success = byteBuffer.readUInt8 ();
		// The cost is deducted for both outcomes. It is computed before isSuccess raises the
		// level, so it is the price of this attempt.
		AccessoryMethod.consumption (costType, AccessoryMethod.getEqpUpgradeCost (costType, eqpId));
		
		if (success == 1)
		{
			// Turning it off and on restarts ReinforceEffect through OnEnable, even if the effect
			// is still playing.
			UpEffect.SetActive (false);
			UpEffect.SetActive (true);
			isSuccess (true);
		}
		else
		{
			isSuccess (false);
		}
	}
	
	private void isSuccess (bool b)
	{
		// Hides the previous result so only one of Success or Fail is shown.
		if (lastSprite != null)
			lastSprite.SetActive (false);
		
		if (b)
		{
			RM_SoundManager.PlaySound ("zhuangbeisj");
			Success.SetActive (true);
			lastSprite = Success;
			
			RM_GlobalData.myequipments [eqpId].equipLevel ++;
			// Equality makes the max-level checks fire only on the step that reaches the cap.
			if (RM_GlobalData.myequipments [eqpId].equipLevel == RM_EqpProperty.getEqpMaxLevel (id).maxLevel)
			{
				RM_UnlockClothController.checkClothState ();
				TaskTool.checkMainAchivement (TaskTool.mainTaskType.MaxLevelEqps, 1, RM_EqpProperty.GetConfigEqp (id).quality);
			}
			TaskTool.updateTaskCourse (TaskTool.taskType.Eqpup, 1);
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.Eqpup, 1);
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.EqpLevel, 1, id);
			AccessoryMethod.showReinforceInfo (itemSprite, this.gameObject, eqpId, id);
			GameObject.FindGameObjectWithTag ("accessory").GetComponent<ItemInfo> ().showItemInfo (eqpId);
		}
		else
		{
			Fail.SetActive (true);
			lastSprite = Fail;
		}
		Waiting.instance.StopWaiting (true);
	}
}
