using UnityEngine;
/// <summary>
/// Death screen: revive with item 100, the revive card, or by purchase, or go back. Awake sets
/// instance to the latest instance.
/// </summary>
public class ResurrectionContoller : MonoBehaviour
{
	public GameObject backBtn;
	public GameObject isoResurrectBtn;
	public GameObject resurrectionBtn;
	public GameObject gameEndDialog;
	
	public GameObject taskPanel;
	public GameObject Resurgence;
	
	public GameObject chayidian;
	public GameObject tiaojian;

	public GameObject GQendScreen;
	private int configparam;
	public RM_Config.RandomMission randomMission;
	public RM_Config.RandomMissionMultiplier randomMultiplier;

	public int resurrectionDiamond = 20;
	public static ResurrectionContoller instance;
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// The panel is reused on every death, so buttons and handlers are reset each time it is
	/// enabled.
	/// </summary>
	void OnEnable()
	{
		UIEventListener.Get(backBtn).onClick = backBtnClick;
		isoResurrectBtn.SetActive(false);
		resurrectionBtn.SetActive(true);
		UIEventListener.Get(resurrectionBtn).onClick = resurrectionBtnClick;
		UIEventListener.Get(isoResurrectBtn).onClick = iosResurrectionBtnClick;
		if (RM_GlobalData.isGQmodel==false)
		{
			uint totalDistance = (uint)Mathf.FloorToInt (RM_GameManager.instance.runner.runnerProperty.distanceScore);
			backBtn.GetComponent<UISprite>().spriteName="Button-h";
			// Shows the distance still needed, e.g. best 1200 and run 950 shows 250. A tie or
			// better shows NewRecord instead.
			if (totalDistance < RM_GlobalData.highestScore)
			{
				transform.FindChild("Record").GetComponent<UILabel>().text = "" + (RM_GlobalData.highestScore - totalDistance);
			}
			else
			{
				transform.FindChild("Record").gameObject.SetActive(false);
				transform.FindChild("NewRecord").gameObject.SetActive(true);
			}
			showTaskInfo();
		}
		if (RM_ItemProperty.GetItem(100).itemCount > 0)
			transform.FindChild("Bg1").FindChild("FriendCards").GetComponent<UILabel>().text = "x" + RM_ItemProperty.GetItem(100).itemCount.ToString();
		else
		{
			// With no cards, the button becomes a paid revive: the count is hidden and the cost is
			// shown.
			transform.FindChild("ResurrectionBtn").GetChild(0).GetComponent<UILabel>().text = "立即复活";
			transform.FindChild("ResurrectionBtn").GetChild(1).gameObject.SetActive(false);
			transform.FindChild("Bg1").FindChild("FriendCards").gameObject.SetActive(false);
			transform.FindChild("ResurrectionBtn").GetChild(0).localPosition = new Vector3(1.8f,0,0); 
			transform.FindChild("ResurrectionBtn").FindChild("Cost").gameObject.SetActive(true);
			transform.FindChild("Bg1").FindChild("FriendCards").GetComponent<UILabel>().text = "x1";
		}
		if (RM_GlobalData.isGQmodel == true)
		{
			transform.FindChild("Record").gameObject.SetActive(false);
			chayidian.transform.parent.gameObject.SetActive(true);
			// If no map level matches, configparam keeps its previous value.
			for (int i = 0; i < RM_Config.mapLevels.Length; i++)
			{
				if (RM_Config.mapLevels[i].id == RM_GlobalData.maplevelID)
				{
					configparam = RM_Config.mapLevels[i].param1;
					break;
				}
			}
			tiaojian.transform.GetComponent<UILabel>().text = GQcontroller.instance.Describe + ":" + ((int)RM_GlobalData.Distance) + "/" + configparam;
		}
		if (RM_GlobalData.isGQmodel == false)
		{		
			GameObject Runner = GameObject.Find("Runner").gameObject;
			// Seeds a per-account counter from reviveRewardMinNum the first time. int.Parse throws
			// if that entry is missing or not a number.
			if (!PlayerPrefs.HasKey ("reviveReward_"+RM_Common.NetworkManager.guid))
			{
				PlayerPrefs.SetInt ("reviveReward_"+RM_Common.NetworkManager.guid, int.Parse (RM_GlobalData.TutorialPaymentParams ["reviveRewardMinNum"]));
			}
			int i = 0;
			int num = PlayerPrefs.GetInt ("reviveReward_"+RM_Common.NetworkManager.guid);
			
			Vector3 cointPos = GameObject.Find ("Runner").transform.position;
			GameObject launcher = RM_PoolManager.GetObject ("ItemLauncher");
			// With no pooled launcher, the magnet and every bonus item are skipped.
			if (launcher == null)
				return;
			launcher.SetActive(true);
			launcher.transform.position = cointPos;
			RM_Launcher component = launcher.GetComponent<RM_Launcher> ();
			component.Launch ("ItemMagnet", true);
			
			for (; i < num; i++)
			{
				launcher = RM_PoolManager.GetObject ("ItemLauncher");
				launcher.SetActive(true);
				launcher.transform.position = cointPos;
				// The last loot's weight is treated as the total, so loots must hold ascending
				// cumulative weights. The roll covers 1 to total-1.
				int totalWeight = RM_Config.loots [RM_Config.loots.Length - 1].weight;
				int xx = UnityEngine.Random.Range (1, totalWeight);
				component = launcher.GetComponent<RM_Launcher> ();
				component.Launch (getBonusItem (xx), true);
			}
		}
	}
	
	/// <summary>
	/// Returns the first loot whose weight exceeds the roll, e.g. weights 10, 30, 60 and roll 25
	/// give the second. Otherwise it returns the first loot.
	/// </summary>
	static string getBonusItem (int weight)
	{
		RM_Config.Loot[] Loots = RM_Config.loots;
		foreach (RM_Config.Loot loot in Loots)
		{
			if (loot.weight > weight)
				return loot.prefabName;
		}
		return RM_Config.loots [0].prefabName;
	}
	
	void showTaskInfo()
	{
		if (RM_Common.GameProperty.randomTaskId != 0)
		{
			RM_GameManager game = RM_GameManager.instance;
			CreateRandomTask task = game._RandomTask.GetComponent<CreateRandomTask>();
			randomMission = task._randomTask;
			randomMultiplier = task._randomTaskMultiplier;
			if (game.runner.runnerProperty.randomTaskFinish != 1 && game.randomTaskStart == true)
			{
				// The fraction of the random task done since it started: the progress over param1
				// times conditionMultiplier.
				taskPanel.transform.FindChild("Slider").GetComponent<UISlider>().value = (task._currentParam - task._startParam) / (float)(task._randomTask.param1 * task._randomTaskMultiplier.conditionMultiplier);
				iTween.MoveTo(taskPanel, iTween.Hash ("position", new Vector3(0, 0.59f, 0), "time", 2));
			}
		}
	}
	
	void backBtnClick (GameObject b)
	{
		RM_SoundManager.PlaySound ("ClipButtonClick");
		if (RM_GlobalData.isGQmodel == true)
		{
			RM_GlobalData.GQtaskFailed = true;
			GameObject.FindGameObjectWithTag ("GameController").transform.FindChild ("GQcontroller").GetComponent<GQcontroller> ().EndCalculate ();
			this.gameObject.SetActive (false);
		}
		else
		{
			bool a = false;
			if (!PlayerPrefs.HasKey ("NoRevive_"+RM_Common.NetworkManager.guid))
			{
				PlayerPrefs.SetInt ("NoRevive_"+RM_Common.NetworkManager.guid, 0);
			}
			// Once the stored count reaches unreviveNum it goes back to 0, and Resurgence replaces
			// the end dialog.
			if (PlayerPrefs.GetInt ("NoRevive_"+RM_Common.NetworkManager.guid) >= int.Parse (RM_GlobalData.TutorialPaymentParams ["unreviveNum"]))
			{
				a = true;
				PlayerPrefs.SetInt ("NoRevive_"+RM_Common.NetworkManager.guid, 0);
			}
			if (a == true && Resurgence != null)//点击返回时，如果已经连续次数达到访复活界面的次数 转入复活界面
			{
				Resurgence.SetActive (true);
				this.gameObject.SetActive (false);
				return;
			}
			
			// For a normal runner the panel stays active with its children hidden; otherwise the
			// whole panel is deactivated.
			if (RM_GameManager.instance.runner.IsNormal)
			{
				gameEndDialog.SetActive(true);
				for (int i = 0; i < this.transform.childCount; i++)
				{
					this.transform.GetChild(i).gameObject.SetActive(false);
				}
				
			}
			else
			{
				gameEndDialog.SetActive(true);
				this.transform.gameObject.SetActive(false);
			}
		}
	}
	
	void resurrectionBtnClick (GameObject b)
	{
		RM_SoundManager.PlaySound ("ClipButtonClick");
		if (RM_ItemProperty.GetItem(100).itemCount == 0)
		{
			resurrectionBtnWithSMSPay();
		}
		else
		{
			RM_Common.TalkingDataGA.ItemUse (RM_ItemProperty.GetItemConfig (100).Name, 1);
			RM_Common.ItemProperty.addUsedItem(100);
			RM_ItemProperty.GetItem(100).itemCount --;
			RM_GameManager.instance.Revive();
			this.gameObject.SetActive(false);
		}
	}

	private void resurrectionBtnWithSMSPay()
	{
		// Set before ordering so the game can leave its paused state when the SDK returns.
		RM_GameManager.instance.releasePausedStateFromSDK = true;
		SdkChoice.instance.setPayInfoGetOrder("revive");
	}
	
	private void reviveCallback()
	{
		RM_GameManager.instance.Revive ();
		this.gameObject.SetActive(false);
	}

	private void iosResurrectionBtnClick(GameObject g)
	{
		RM_SoundManager.PlaySound ("ClipButtonClick");
		if(RM_ItemProperty.GetItem(100).itemCount>0)
		{
			RM_Common.TalkingDataGA.ItemUse (RM_ItemProperty.GetItemConfig (100).Name, 1);
			RM_Common.ItemProperty.addUsedItem(100);
			RM_ItemProperty.GetItem(100).itemCount --;
			RM_GameManager.instance.Revive();
			this.gameObject.SetActive(false);
		}
		else
		{
			RM_GameManager.instance.releasePausedStateFromSDK = true;
			SdkChoice.instance.setPayInfoGetOrder("item_201");
		}
	}

	/// <summary>
	/// Called after the "item_201" purchase. It spends one card, just as the card path does, and
	/// then revives.
	/// </summary>
	public void IosResurrectionCallback()
	{
		RM_Common.ItemProperty.addUsedItem(100);
		RM_ItemProperty.GetItem(100).itemCount --;
		reviveCallback();
	}
}
