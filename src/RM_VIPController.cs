using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RM_VIPController : MonoBehaviour
{
	// Public GameObject
	public GameObject closeBtn;
	public GameObject frontBtn;
	public GameObject nextBtn;

	public GameObject rechargeBtn;

	public UILabel levelLevel;
	public UILabel progressLevel;
	public UILabel nextCost;
	public UILabel nextLevel;

	public UISlider progressSlider;

    public GameObject nextLevelText;

	public Transform grid;
	public RM_VIP_CenterOnChild coc;

	public UILabel Diamond;

	public GameObject preVIPaward;
	public GameObject preCoinDiamodEnergyDialog;
	public GameObject preVipInfo;
    public GameObject preStars;
    public GameObject animation;
 
	// Atlas
	public UIAtlas Equipments;
	public UIAtlas allMeterial;
	public UIAtlas Pet;

	//private field
	private int[] items;
	private ushort progress;
	//自身vip等级
	private byte userLevel;
	//限制的最高等级
	private byte limitLevel;
	private bool firstTime;

	//NetWork
	public GameObject diamondOne, diamondTwo, diamondThree, diamondFour, diamondFive, diamondSix;

	// 异常处理
	private byte lastIndex;
	private GameObject lastBtn;

	// 盒子
	private bool inBox;
	private GameObject stars;

	private void Awake()
	{
		UIEventListener.Get (closeBtn).onClick = close;
		UIEventListener.Get (frontBtn).onClick = preInfo;
		UIEventListener.Get (nextBtn).onClick = nextInfo;
		UIEventListener.Get (rechargeBtn).onClick = recharge;

		UIEventListener.Get (diamondOne).onClick = sendFirstDiamond;
		UIEventListener.Get (diamondTwo).onClick = sendTwoDiamond;
		UIEventListener.Get (diamondThree).onClick = sendThreeDiamond;
		UIEventListener.Get (diamondFour).onClick = sendFourDiamond;
		UIEventListener.Get (diamondFive).onClick = sendFiveDiamond;
		UIEventListener.Get (diamondSix).onClick = sendSixDiamond;
		
		firstTime = true;
	}
	
	private void sendFirstDiamond(GameObject obj)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		//发送充值事件
		SdkChoice.instance.setPayInfoGetOrder("weekCard");
	}
	
	private void sendTwoDiamond(GameObject obj)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		//发送充值事件
		SdkChoice.instance.setPayInfoGetOrder("diamondPack_5");
	}
	
	private void sendThreeDiamond(GameObject obj)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		//发送充值事件
		SdkChoice.instance.setPayInfoGetOrder("diamondPack_4");
	}
	
	private void sendFourDiamond(GameObject obj)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		//发送充值事件
		SdkChoice.instance.setPayInfoGetOrder("diamondPack_3");
	}
	
	private void sendFiveDiamond(GameObject obj)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		//发送充值事件
		SdkChoice.instance.setPayInfoGetOrder("diamondPack_2");
	}
	
	private void sendSixDiamond(GameObject obj)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		//发送充值事件
		SdkChoice.instance.setPayInfoGetOrder("diamondPack_1");
	}

	private void close(GameObject btn)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		Destroy (this.gameObject);
	}

	private void preInfo(GameObject g)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		if (coc.centeredObject != null)
		{
			if (coc.centeredObject.transform.GetSiblingIndex () > 0)
			{
				coc.CenterOn(grid.GetChild(coc.centeredObject.transform.GetSiblingIndex () - 1));
			}
		}
		
		checkInfoBtn ();
	}
	
	private void nextInfo(GameObject g)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		// This relies on checkInfoBtn hiding the button on the last page, since GetChild throws
		// past the last child.
		coc.CenterOn (grid.GetChild (coc.centeredObject.transform.GetSiblingIndex () + 1));

		frontBtn.SetActive (true);
		
		checkInfoBtn ();
	}

	public void checkInfoBtn()
	{
		if (coc.centeredObject != null)
		{
			if (coc.centeredObject.transform.GetSiblingIndex () >= grid.transform.childCount - 1)
			{
				nextBtn.SetActive(false);
			}
			else
			{
				nextBtn.SetActive(true);
			}
			
			if (coc.centeredObject.transform.GetSiblingIndex () <= 0)
			{
				frontBtn.SetActive(false);
			}
			else
			{
				frontBtn.SetActive(true);
			}
		}
	}

	public void recharge(GameObject btn)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		// 替换
		if (!preCoinDiamodEnergyDialog.activeSelf)
		{
			preVipInfo.SetActive(false);
			preCoinDiamodEnergyDialog.SetActive(true);

			btn.transform.FindChild("Label").GetComponent<UILabel>().text = "VIP" + RM_Config.charStrings[92].characterString;
		}
		else
		{
			preCoinDiamodEnergyDialog.SetActive(false);
			preVipInfo.SetActive(true);

			btn.transform.FindChild("Label").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.MoreRecharge).Substring(2, 2);
		}
	}

	public void setVipInfo(int[] items, ushort progress)
	{
		this.items = items;
		this.progress = progress;
		initInfos ();
	}
	
	public ushort getVIPProcess()
	{
		return progress;
	}

	//初始化vip数据
	private void initInfos()
	{
		// userLevel ends as the highest level whose total the progress reaches, and is only ever
		// raised, never reset between calls. limitLevel becomes the level before the first entry
		// with isOpen 0, and the loop stops there. If no entry is closed, limitLevel keeps its
		// earlier value, which is 0 on the first call.
		for (byte i = 1; i < RM_Config.userVIPs.Length; i ++)
		{
			if (RM_Config.userVIPs[i].total <= progress)
			{
				userLevel = i;
				MainSceneController.instance.mVIPLevel.text = userLevel.ToString();
			}
			
			if (RM_Config.userVIPs[i].isOpen == 0)
			{
				limitLevel = (byte)(i - 1);
				break;
			}
		}
		
		// A level that is reached but not open is capped to the last open level, so the label is
		// written again.
		if (userLevel > limitLevel)
		{
			userLevel = limitLevel;
			MainSceneController.instance.mVIPLevel.text = userLevel.ToString();
		}

		this.Diamond.text = RM_Common.UserProperty.diamond.ToString ();
		levelLevel.text = userLevel.ToString();
		// userLevel + 1 must be a valid index into userVIPs. The cap to limitLevel keeps it at or
		// below the closed entry found above. Example: progress 150 with a next total of 300 shows
		// "150/300", sets the slider to 0.5 and leaves 150 to spend.
		progressLevel.text = progress.ToString () + "/" + RM_Config.userVIPs[userLevel + 1].total;
		
		progressSlider.value = progress / (float)RM_Config.userVIPs[userLevel + 1].total;
		
		if (userLevel != RM_Config.userVIPs.Length && userLevel < limitLevel)
		{
			nextCost.text = (RM_Config.userVIPs[userLevel + 1].total - progress).ToString ();
			nextLevel.text = "VIP" + (userLevel + 1).ToString ();
		}
		else
		{
			nextLevelText.SetActive(false);
		}

		// Pages are built only on the first call. Later calls refresh the labels and slider but
		// leave each page's claim button as it was.
		if (firstTime)
		{
			firstTime = false;
			GameObject temp;
			// There is one page per open level, 1 to limitLevel. items[i - 1] holds level i's
			// claim flag, so items needs at least limitLevel entries.
			for (int i = 1; i < limitLevel + 1; i ++)
			{
				temp = Instantiate(preVIPaward) as GameObject;
				temp.transform.parent = grid;
				temp.transform.localScale = Vector3.one;
				
				temp.transform.FindChild("Scroll").FindChild("Desc").GetComponent<UILabel>().text = RM_Config.userVIPs[i].desc;
				
				UIDragScrollView draw = temp.transform.FindChild("Scroll").FindChild("Desc").gameObject.AddComponent<UIDragScrollView>();
				draw.scrollView = grid.parent.GetComponent<UIScrollView>();
				
				if (i > 3)
				{
					temp.transform.FindChild("Scroll").FindChild("Desc").GetComponent<BoxCollider>().enabled = true;
				}
				
				temp.transform.FindChild("Label").GetComponent<UILabel>().text = i.ToString() + RM_Config.charStrings[92].characterString;
				
				// Items领取奖励后数组 0 没领取 1，领取
				if (items [i - 1] == 1)
				{
					temp.transform.FindChild("Button").GetComponent<UIButton>().isEnabled = false;
					temp.transform.FindChild ("Button").FindChild ("Label").GetComponent<UILabel> ().text = RM_StringEnum.text (StringEnum.AlreadyClaimed);
				}
				else if (items [i - 1] == 0 && userLevel >= i)
				{
					UIEventListener.Get(temp.transform.FindChild("Button").gameObject).onClick = getReward;
					// getReward parses this name back with byte.Parse, so it must stay the level
					// number (0–255).
					temp.transform.FindChild("Button").gameObject.name = i.ToString();
				}
				else
				{
					temp.transform.FindChild("Button").GetComponent<UIButton>().isEnabled = false;
				}

				showAwards(temp.transform.FindChild("Awards"), AccessoryMethod.findRewardConfig(RM_Config.userVIPs[i].awardId, 0));
			}
			
			this.gameObject.SetActive(true);
			StartCoroutine(relay());
		}
	}

	private IEnumerator relay()
	{
		yield return new WaitForSeconds(0.2f);
		grid.gameObject.SetActive(true);
	
		if (this.userLevel > 0)
		{
			// 780 is the page width. For userLevel 3 the panel moves to x = -1565 and the clip
			// offset to 1560, centring the level 3 page. Position and clip offset must change
			// together, or the view and the clipping disagree.
			grid.parent.localPosition = new Vector3(-780 * (this.userLevel - 1) - 5, -55);
			grid.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(780 * (this.userLevel - 1), 0);
		}
	}

	private IEnumerator relayAnimation()
	{
		animation.SetActive (true);
		TweenPosition.Begin(animation, 0.4f, new Vector3 (0,0,0));
		
		yield return new WaitForSeconds(0.4f);
		
		TweenPosition.Begin(animation, 0.4f, new Vector3 (-300,0,0));

		yield return new WaitForSeconds(0.4f);
		
		TweenPosition.Begin(animation, 0.4f, new Vector3 (0,0,0));

		yield return new WaitForSeconds(0.4f);
		
		TweenPosition.Begin(animation, 0.4f, new Vector3 (-300,0,0));

		yield return new WaitForSeconds(0.4f);
		
		TweenPosition.Begin(animation, 0.4f, new Vector3 (0,0,0));

		yield return new WaitForSeconds(0.4f);
		
		TweenPosition.Begin(animation, 0.4f, new Vector3 (-300,0,0));
		
		animation.SetActive (false);
	}

	#region NetWork

	private void getReward(GameObject btn)
	{
		RM_SoundManager.PlaySound (RM_SoundManager.ClipButtonClick);
		Waiting.instance.StartWaiting ();
		
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (256);

		// The level number comes from the button name. It and the button are kept for
		// rewardCallback, which uses them to look up the award and disable the button.
		lastIndex = byte.Parse (btn.name);
		byteBuffer.writeUInt8 (lastIndex);

		lastBtn = btn;

		// Packet 55 carries only that level byte. The waiting overlay stays up until the callback
		// runs.
		RM_Common.NetworkManager.SendPacket(55, byteBuffer.data, rewardCallback);
	}

	private void rewardCallback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting (true);
		// On a failed state the overlay is already closed and the button stays enabled, so the
		// claim can be sent again.
		if (!RM_NetworkManager.CheckState (state, content))
		{
			return;
		}

		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (content .Length);
		byteBuffer.writeBytes (content, 0, uint.MaxValue);

		// The reply is a ushort count, then for each equipment a one-byte template id and a
		// 16-byte Guid. Each one becomes a new level-1 equipment.
		ushort length = byteBuffer.readUInt16 ();
		string getString = string.Empty;
		
		for (int i = 0; i < length; i ++)
		{
			byte templageId = byteBuffer.readUInt8 ();
			byte[] equipId = new byte[16];
			byteBuffer.readBytes(equipId, 0, uint.MaxValue);
			Guid guid = new Guid (equipId);
			
			RM_GlobalData.Equip newEquip = new RM_GlobalData.Equip();
			
			newEquip.equipId = guid;
			newEquip.templageId = templageId;
			newEquip.equipLevel = 1;
			
			getString += "   " + RM_EqpProperty.GetConfigEqp(newEquip.templageId).name + "x1";
			
			RM_GlobalData.myequipments.Add(guid, newEquip);
			
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpAmount, 1, templageId);
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.EqpLevel, 1, templageId);
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.OverStarsEqps, 1, RM_EqpProperty.GetConfigEqp(newEquip.templageId).quality);
			TaskTool.checkMainAchivement (TaskTool.mainTaskType.LimitedStarEqpAmount, 1, RM_EqpProperty.GetConfigEqp(newEquip.templageId).quality);
			AccessoryMethod.checkForEquipDictionary(templageId);
		}

		// num counts the equipment entries (type 9) in this level's award config. When the server
		// returns a different number, an extra notice follows the list. When none is returned and
		// num is 0, no message is shown.
		byte num = 0;
		foreach(uint[] info in AccessoryMethod.findRewardConfig(RM_Config.userVIPs[lastIndex].awardId, 0))
		{
			if (info[0] == 9)
			{
				num ++;
			}
		}

		if (length == 0)
		{
			if (num != 0)
			{
				RM_MessageBoxManager.showTextMessageBox (RM_Config.charStrings[24].characterString + "," + RM_StringEnum.text(StringEnum.AlreadyFinished).Substring(0,1) + RM_Config.charStrings[68].characterString);
			}
		}
		else
		{
			if (num == length)
			{
				RM_MessageBoxManager.showTextMessageBox (RM_StringEnum.text (StringEnum.YouGot) + ":" + getString);
			}
			else
			{
				RM_MessageBoxManager.showTextMessageBox (RM_StringEnum.text (StringEnum.YouGot) + ":" + getString + "\n" + RM_Config.charStrings[24].characterString + RM_Config.charStrings[69].characterString 
				                                         + RM_Config.charStrings[10].characterString + RM_Config.charStrings[68].characterString);
			}
		}

		AccessoryMethod.getReward (RM_Config.userVIPs[lastIndex].awardId);
		// The button is disabled only after a successful reply, so the same level cannot be
		// claimed twice from this page.
		lastBtn.GetComponent<UIButton> ().isEnabled = false;
		lastBtn.transform.FindChild ("Label").GetComponent<UILabel> ().text = RM_StringEnum.text (StringEnum.AlreadyClaimed);
	}

	#endregion
	
	private void showAwards (Transform t, List<uint[]> mRewards)
	{
		UISprite ico;
		UILabel count, name;
		// Slots are children named "1" to "3", and index is the next free slot. Entry layout: [0]
		// type, [1] id, [2] count, [3] box id, where 0 means not in a box.
		int index = 1;
		inBox = false;
		foreach (uint[] info in mRewards)
		{
			// 最多显示三个
			if (index >= 4)
			{
				return;
			}

			if (info [3] == 0)
			{
				inBox = false;
			}

			// A box takes one slot, for its first entry. A following entry that also has a box id
			// stops the display. One with box id 0 resets the flag and is shown.
			if (inBox)
			{
				return;
			}

			ico = t.FindChild (index + "").FindChild ("Ico").GetComponent<UISprite> ();
			count = t.FindChild (index + "").FindChild ("Label").GetComponent<UILabel> ();
			name = t.FindChild (index + "").FindChild ("Name").GetComponent<UILabel> ();

			if (info [3] != 0)
			{
				// 盒子
				ico.atlas = allMeterial;
				ico.spriteName = "gift" + info [3];
				ico.MakePixelPerfect ();
				t.FindChild (index + "").FindChild ("Ico").localScale = new Vector3 (0.8f, 0.8f, 1);
				count.text = "x1";
				inBox = true;
				t.FindChild (index + "").gameObject.SetActive (true);
				index ++;
			}
			else
			{
				// Type 8 entries take no slot.
				if (info [0] == 8)
				{
					// 不显示
					continue;
				}

				t.FindChild (index + "").gameObject.SetActive (true);

				// 获得
				switch (info [0])
				{
					//金币
				case 1:
					ico.atlas = allMeterial;
					ico.spriteName = "C1";
					name.text = RM_StringEnum.text (StringEnum.Coins);
					break;
					//钻石
				case 2:
					ico.atlas = allMeterial;
					ico.spriteName = "D1";
					name.text = RM_StringEnum.text (StringEnum.Diamonds);
					break;
					//体力
				case 4:
					ico.atlas = allMeterial;
					ico.spriteName = "energied1";
					name.text = RM_StringEnum.text (StringEnum.Energy);
					break;
					//经验
				case 5:
					ico.atlas = allMeterial;
					ico.spriteName = "EXP";
					name.text = RM_StringEnum.text (StringEnum.Experience);
					break;
					//宝箱
				case 6:
					ico.atlas = allMeterial;
					ico.spriteName = "gift";
					name.text = "DaLiBao";
					break;
					//道具
				case 7:
					ico.atlas = Equipments;
					ico.spriteName = "Item" + info [1];
					name.text = (RM_ItemProperty.GetItemConfig ((byte)info [1])).Name;
					break;
					//装备
				case 9:
					ico.atlas = Equipments;
					ico.spriteName = "Eqp" + info [1];
					name.text = (RM_EqpProperty.GetConfigEqp ((byte)info [1]).name);

					// The star prefab goes under the icon's parent, and only the child named after
					// the quality is shown. The stars field keeps just the latest one.
					stars = Instantiate (preStars) as GameObject;
					stars.transform.parent = ico.transform.parent;
					stars.transform.localScale = Vector3.one;
					stars.transform.localPosition = new Vector3 (-70, 7, 0);
					stars.transform.FindChild (RM_EqpProperty.GetConfigEqp ((byte)info [1]).quality.ToString ()).gameObject.SetActive (true);

					break;
					//宠物
				case 10:
					ico.atlas = Pet;
					ico.spriteName = "Pet" + info [1];
					name.text = (RM_ConfigPet.GetConfigPet ((byte)info [1]).name);

					stars = Instantiate (preStars) as GameObject;
					stars.transform.parent = ico.transform.parent;
					stars.transform.localScale = Vector3.one;
					stars.transform.localPosition = new Vector3 (-70, 7, 0);
					stars.transform.FindChild (RM_ConfigPet.GetConfigPet ((byte)info [1]).quality.ToString ()).gameObject.SetActive (true);

					break;
				}

				ico.MakePixelPerfect ();
				t.FindChild (index + "").FindChild ("Ico").localScale = new Vector3 (0.8f, 0.8f, 1);
				count.text = "x" + info [2];
				index ++;
			}
		}
	}
}
