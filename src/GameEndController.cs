/*
 * Runs the end-of-run results screen for a runner game: it waits for the end-game request, fills
 * the result panels from the runner's stats, credits coins, experience and levels, and reports
 * progress to TaskTool. Start either shows the random-task clearing panel or calls EndGame
 * directly. EndGame records the player's competition rank, sends RM_GameRequest.End and starts
 * endRequest, which polls until the request finishes and then calls showInfo. showInfo fills
 * labels, updates PlayerPrefs counters and starts the staged reveal (wait_1, then showFireWork)
 * and the nameplate count-up (cardConvert). The OK button then opens a rank-up panel, an advance
 * panel or the main scene, using preRank, newRank and needAdvancePanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEndController : MonoBehaviour
{


	public GameObject preAdvancePanel;
	public ResurrectionContoller rc;
	public GameObject RandomTaskClearing;
	public GameObject RandomTaskPanel;
	private GameObject grade;
	private GameObject highest;
	private GameObject score;
	private GameObject dictance;
	private GameObject friendCards;
	private GameObject normalCards;
	private GameObject coin;
	private GameObject roleSprite;
	private GameObject randomTaskPanel;
	public GameObject shareBtn;
	public GameObject okBtn;
	public GameObject leftPanel;
	public GameObject btn;
	public GameObject cardEffect;
	public GameObject firework;
	public GameObject paper;
	public GameObject preCompetion;
	public GameObject preShareScreen;

	//等待时间
	public byte waitTime = 30;
	/// <summary>
	/// Keeps endRequest polling while true; it is cleared once RM_GameRequest.wait goes false and
	/// is never set back to true.
	/// </summary>
	private bool waiting = true;

	//路人牌概念
	public GameObject RoadnameSprite;
	public GameObject RoadnameNum;
	/// <summary>
	/// Count of item 161 read in Start, before this run's nameplates are added; it is the base the
	/// progress bar counts up from.
	/// </summary>
	private int RoadNameplateNum;
	/// <summary>
	/// Nameplates torn this run that were not friend cards: tearTimes minus the sum of friend card
	/// counts.
	/// </summary>
	private int RoadNameplateGot;   

	//详细分数明细
	public GameObject showDetailBtn;
	public GameObject detailPanel;
	public UILabel[] detailsLabels;
	public UILabel[] additionLabels;
	public  GameObject CloseBtn;
	/// <summary>
	/// Distance score of this run, used for the best-score check, the detail labels and task
	/// progress.
	/// </summary>
	private uint myScore;
	private uint animationScore;

	//competion
	private byte preRank;
	/// <summary>
	/// One-based positions in RM_GlobalData.competions from findPlayer, taken before and after the
	/// end request; 0 means not in the list.
	/// </summary>
	private byte newRank;

	/// <summary>
	/// Set in showInfo when enough runs in a row fall below the best score; okBtnClick reads it to
	/// pick the advance panel.
	/// </summary>
	bool needAdvancePanel;
	void setNeedAdvancePanel(bool b){
		needAdvancePanel=b;

	}

	/// <summary>
	/// Clears the low-health warning effects, hooks up the detail buttons, then branches on whether
	/// a random task was set and finished.
	/// </summary>
	void Start()
	{
		setNeedAdvancePanel(false);
		// Ensure the in warning state is false
		RM_GameManager.instance.gameManagerUI.inWarning = false;
		RM_GameManager.instance.gameManagerUI.showEffect = false;
		RM_GameManager.instance.gameManagerUI.setBloodTooLow(false);
		RM_GameManager.instance.gameManagerUI.setUIHealthBloodEffect(false);
		UIEventListener.Get(showDetailBtn).onClick=showDetailPanel;
		UIEventListener.Get(CloseBtn).onClick=closeDetailPanel;
		if(RM_Common.GameProperty.randomTaskId!=0 && RM_GameManager.instance.runner.runnerProperty.randomTaskFinish==1)
		{
			RM_Config.RandomMission mission=rc.randomMission;
			RM_Config.RandomMissionMultiplier multi=rc.randomMultiplier;
			// The target count is param1 scaled by the multiplier's conditionMultiplier and
			// truncated to uint, e.g. 10 × 1.5 gives 15.
			string condition=AccessoryMethod.conditionInfo(mission.questType,mission.isAccumulate,(uint)(mission.param1*multi.conditionMultiplier),(byte)mission.param2);
			// Shows the scaled target on both sides of the slash, e.g. "15/15".
			string conditionNum=((uint)(mission.param1*multi.conditionMultiplier)).ToString()+"/"+((uint)(mission.param1*multi.conditionMultiplier));
			RandomTaskClearing.GetComponent<RM_RandomTaskClearing>().setInfo(condition,conditionNum);
			RandomTaskClearing.SetActive(true);
		}
		else
			EndGame();
	
		
		// Read here, before showInfo runs, so the progress display starts from the count held
		// before this run.
		RoadNameplateNum = RM_ItemProperty.GetItem(161).itemCount;		
		if (RoadNameplateNum > RM_Config.initializeUsers[0].mingpaiConvertNum) 
		{
			RM_ItemProperty.GetItem(161).itemCount++;
		}
	}
	
	void OnEnable()
	{
		
	}

	/// <summary>
	/// In GQ mode this marks the task as failed, hands scoring to the GQcontroller, hides this
	/// panel and skips the normal result flow.
	/// </summary>
	public void EndGame()
	{
		if(RM_GlobalData.isGQmodel){
			RM_GlobalData.GQtaskFailed=true;
			GameObject.FindGameObjectWithTag("GameController").transform.FindChild("GQcontroller").GetComponent<GQcontroller>().EndCalculate();
			this.gameObject.SetActive(false);
			return;
		}
		// Turn off the nameplate battle panel if it previously existed
		if (GameObject.Find ("NameplateBattle") != null && GameObject.Find ("NameplateBattle").activeSelf)
			GameObject.Find ("NameplateBattle").SetActive (false);
		
		// Taken before the request, so okBtnClick can tell whether the player moved up once the
		// server answers.
		preRank=findPlayer();
		Waiting.instance.StartWaiting();
		RM_GameRequest.End();
		// Started by name, so it can also be stopped by name.
		StartCoroutine("endRequest");
	}
	
	/// <summary>
	/// Polls RM_GameRequest.wait once per second, then hides the "Bg" backdrop and either shows
	/// results or returns to the main scene.
	/// </summary>
	System.Collections.IEnumerator endRequest()
	{
		while(waiting)
		{
			if(RM_GameRequest.wait)
				yield return new WaitForSeconds(1);
			else
				waiting=false;
		}
		Waiting.instance.StopWaiting(true);
		transform.FindChild("Bg").gameObject.SetActive(false);
		
		// After the loop this only fails when the loop was skipped because waiting was already
		// false from an earlier run while a request is pending again.
		if(!RM_GameRequest.wait)
		{
			try
			{
				newRank=findPlayer();
				showInfo();
			}
			catch (UnityException e)
			{
				// Any UnityException thrown while showing results, e.g. a missing child from
				// FindChild, sends the player back to MainScene with wait cleared.
				Debug.Log (e.Message);
				RM_GameRequest.wait=false;
				Application.LoadLevel("MainScene");
			}
			
		}
		else
		{
			// The request is still pending, so after a 2 second pause the flag is cleared and the
			// main scene is loaded.
			yield return new WaitForSeconds(2.0f);
			RM_GameRequest.wait=false;
			Application.LoadLevel("MainScene");
		}
	}
	
	/// <summary>
	/// Thirty rounds, each with two bursts 0.1 s apart and then a 1.9 s pause: 60 fireworks over
	/// about 60 seconds.
	/// </summary>
	System.Collections.IEnumerator showFireWork()
	{
		int i=0;
		while(i<30)
		{
			createFire();
			yield return new WaitForSeconds(0.1f);
			createFire();
			yield return new WaitForSeconds(1.9f);
			i++;
		}
	}
	
	
	/// <summary>
	/// Fills every result widget and applies rewards, then starts wait_1 for the staged reveal; it
	/// must run after the end request because it reads server exp and rank data.
	/// </summary>
	void showInfo()
	{
		highest=leftPanel.transform.FindChild("Highest").gameObject;
		grade=leftPanel.transform.FindChild("Grade").gameObject;
		score=leftPanel.transform.FindChild("Score").gameObject;
		dictance=leftPanel.transform.FindChild("Distance").gameObject;
		coin=leftPanel.transform.FindChild("Coin").gameObject;
		friendCards=leftPanel.transform.FindChild("FriendCards").gameObject;
		roleSprite=transform.FindChild("RoleSprite").gameObject;

		normalCards=leftPanel.transform.FindChild("NormalCards").GetChild(0).gameObject;
		
		UIEventListener.Get(shareBtn).onClick=shareBtnClick;
		UIEventListener.Get(okBtn).onClick=okBtnClick;
		// The share button shows only for the listed client types; for the others the OK button is
		// moved into the space it leaves.
		if(SdkChoice.instance.clientType==SdkType.SDK360 || SdkChoice.instance.clientType==SdkType.IOS || 
		   SdkChoice.instance.clientType==SdkType.SMS_SDK360 || SdkChoice.instance.clientType==SdkType.YIDONGMM)
			shareBtn.SetActive(true);
		else{
			shareBtn.SetActive(false);
			okBtn.transform.localPosition=new Vector3(-0.34f,-0.7f,0);
		}
		RM_Runner myRole=RM_GameManager.instance.runner;
		
		
		// Grade
		string evaluation = "E";
		// Assumes evaluations are sorted by rising score: it keeps the last threshold met and
		// stops at the first one missed. With thresholds 1000 "D" and 5000 "C", a score of 3000
		// gives "D"; below 1000 it stays "E".
		for (int i = 0; i < RM_Config.evaluations.Length; i++)
		{
			if (myRole.runnerProperty.score >=  RM_Config.evaluations[i].score)
				evaluation = RM_Config.evaluations[i].evaluation;
			else
			{
				break;
			}
		}
		// The grade holder has one child per evaluation letter, looked up by name.
		grade.transform.GetChild(0).FindChild(evaluation).gameObject.SetActive(true);
		
		myScore=(uint)myRole.runnerProperty.distanceScore;
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.HighestScore,myScore);
		// A new record replaces highestScore here, so the later myScore < highestScore check is
		// false on a new record or a tie.
		if(RM_GlobalData.highestScore>=myScore)
			highest.GetComponent<UILabel>().text=""+RM_GlobalData.highestScore;
		else
		{
			highest.GetComponent<UILabel>().text=""+myScore;
			RM_GlobalData.highestScore=myScore;
		}
		
		// Sum of every score bonus source; it is computed here but not read further in this
		// method.
		float myScoreRatio=RM_Common.GameProperty.scoreAdd+CalcAdd.sceneScoreAdd(myRole.gameManager.stageManager.Id)+
			RM_Common.GameProperty.flyCoinScoreAdd+RM_Common.GameProperty.bonusAdd+RM_Common.GameProperty.feverTimeScore+
				RM_Common.GameProperty.roleScoreAdd+RM_Common.GameProperty.destroyEnemyScoreAdd+RM_Common.GameProperty.collectPropsScoreAdd;
		// Score from coins by type, weighted by coinConfigs entries, plus distance × 3 and
		// bonusScore; this is the part shown as the base score.
		uint otherScore=(uint)(myRole.runnerProperty.coinGold*RM_Config.coinConfigs[0].score+
			myRole.runnerProperty.coinSilver*RM_Config.coinConfigs[1].score+
				myRole.runnerProperty.coinGoldFly*RM_Config.coinConfigs[3].score+
				myRole.runnerProperty.coinCopper*RM_Config.coinConfigs[2].score+
				myRole.runnerProperty.coinSilverFly*RM_Config.coinConfigs[4].score+
				myRole.runnerProperty.coinCopperFly*RM_Config.coinConfigs[5].score+
				myRole.runnerProperty.coinGemGold*RM_Config.coinConfigs[6].score+
				myRole.runnerProperty.coinGemSilver*RM_Config.coinConfigs[7].score+
				myRole.runnerProperty.coinGemCopper*RM_Config.coinConfigs[8].score+
				myRole.runnerProperty.distance*3f
				+myRole.runnerProperty.bonusScore);
		// The rest of the distance score, shown as the addition from multipliers.
		uint addScore=myScore-otherScore;
		additionLabels[0].text=otherScore.ToString();
		additionLabels[1].text=addScore.ToString();
		
		additionLabels[6].text=myScore.ToString();
		score.transform.GetChild(0).GetComponent<NumberAnimation>().setAnimation(myScore);
		
		// Shown distance is the raw distance × π rounded up, e.g. 10 gives 32; the RunDistance
		// tasks use the same value.
		dictance.GetComponent<UILabel>().text=""+Mathf.CeilToInt(myRole.runnerProperty.distance*Mathf.PI);
		// Shown and credited coins are run coins × coinAddition rounded down, e.g. 55 × 1.2 = 66.
		coin.GetComponent<UILabel>().text=""+Mathf.FloorToInt(myRole.runnerProperty.coin*RM_Common.GameProperty.coinAddition);
		RM_Common.UserProperty.coin+=(uint)Mathf.FloorToInt(myRole.runnerProperty.coin*RM_Common.GameProperty.coinAddition);
		RM_Common.UserProperty.exp+=(uint)RM_GameRequest.exp;
		int i2=RM_Common.UserProperty.level;
		// Uses the current level as an index into userLevelUps and spends exp level by level. At
		// level 2 with 350 exp, reqEXP 100 at index 2 and 200 at index 3 gives level 4 with 50 exp
		// left.
		while(true)
		{
			// Levelling stops at the last entry of userLevelUps.
			if(i2<RM_Config.userLevelUps.Length && RM_Config.userLevelUps[i2].reqEXP<=RM_Common.UserProperty.exp)
			{
				RM_Common.UserProperty.exp-=(RM_Config.userLevelUps[i2].reqEXP);
				RM_Common.UserProperty.level+=1;
			}
			else break;
			i2++;
		}
		
		// Nameplates
		byte[] nameplates=myRole.runnerProperty.nameplates;
		// nameplates holds pairs (friend id, count); a trailing odd byte is ignored.
		int cardslength=nameplates.Length/2;
		int tempAllCardNum=0;
		// The friend card label appears only if there are cards, and moves left when there are
		// more than three.
		if(cardslength>0)
		{
			leftPanel.transform.FindChild("Bg2").FindChild("FriendCardLabel").gameObject.SetActive(true);
			if(cardslength>3)
				leftPanel.transform.FindChild("Bg2").FindChild("FriendCardLabel").localPosition=new Vector3(-60,0,0);
		}
		
		for(int j=0;j<cardslength;j++)
		{
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.TearCards,nameplates[j*2+1],nameplates[j*2]);
			tempAllCardNum+=nameplates[j*2+1];
			// With {3,2,7,1} the first card shows sprite "Item203" with "x2" and the second
			// "Item207" with "x1", and tempAllCardNum becomes 3.
			friendCards.transform.GetChild(j).GetComponent<UISprite>().spriteName="Item"+(200+nameplates[j*2]);
			friendCards.transform.GetChild(j).GetChild(0).GetComponent<UILabel>().text="x"+nameplates[j*2+1];
			friendCards.transform.GetChild(j).gameObject.SetActive(true);
			// Cards start at scale zero; wait_1 scales active ones up to 0.8 one at a time.
			friendCards.transform.GetChild(j).localScale=Vector3.zero;
		}
		// With tearTimes 5 and 3 friend cards, 2 nameplates go to the count-up.
		RoadNameplateGot = (int)myRole.runnerProperty.tearTimes - tempAllCardNum; 
		// Shows the count before this run against the conversion target, e.g. "8/10" with the
		// slider at 0.8.
		RoadnameNum.GetComponent<UILabel>().text=RoadNameplateNum + "/" + RM_Config.initializeUsers[0].mingpaiConvertNum;
		RoadnameSprite.transform.FindChild("Sprite").GetComponent<UISlider>().value = RoadNameplateNum/(float)RM_Config.initializeUsers[0].mingpaiConvertNum;
		
		// Only a positive remainder starts cardConvert; otherwise the "Luren" badge stays hidden.
		if(RoadNameplateGot>=1)
		{
			RoadnameSprite.transform.FindChild("Luren").GetChild(0).GetComponent<UILabel>().text="x"+RoadNameplateGot;
			RoadnameSprite.transform.FindChild("Luren").gameObject.SetActive(true);
			StartCoroutine("cardConvert");
		}
		else
			RoadnameSprite.transform.FindChild("Luren").gameObject.SetActive(false);
		
		// 随机任务
		if(RM_Common.GameProperty.randomTaskId!=0 && RM_GameManager.instance.randomTaskStart)
		{
			// Set only in this branch, so it stays null when no random task ran; wait_1 and the
			// render queues test that.
			randomTaskPanel=leftPanel.transform.FindChild("RandomTaskPanel").gameObject;
			// On success the first award of type 7 whose param matches the task id fills the
			// reward icon and label; reward types other than 1, 2 and 7 leave the label empty.
			if(myRole.runnerProperty.randomTaskFinish==1)
			{ 
				foreach (RM_Config.Award award in RM_Config.awards)
				{
					if (award.type == 7 && award.param == RM_Common.GameProperty.randomTaskId)
					{
						string awardLabel=string.Empty;
						
						UISprite awardSprite=randomTaskPanel.transform.FindChild("Sprite1").GetComponent<UISprite>();
						switch(award.rewardType1)
						{
						case 1:
							awardLabel=RM_StringEnum.text(StringEnum.Coins)+award.rewardAmount1;
							awardSprite.spriteName="coin";
							break;
						case 2:
							awardLabel=RM_StringEnum.text(StringEnum.Diamonds)+award.rewardAmount1;
							awardSprite.spriteName="diamond";
							break;
						case 7:
							awardLabel=RM_ItemProperty.GetItemConfig((byte)award.rewardParam1).Name+award.rewardAmount1;
							awardSprite.spriteName="Item"+award.rewardParam1;
							break;
						}
						randomTaskPanel.transform.FindChild("Award1").GetComponent<UILabel>().text=awardLabel;
						TaskTool.checkMainAchivement(TaskTool.mainTaskType.RandomTasks,1);
						break;
					}
					
				}
			}
			else
			{
				// On failure every child from index 2 on is hidden and child 0 is shown; child 1
				// is left as it was.
				for(int ii=2;ii<randomTaskPanel.transform.childCount;ii++)
				{
					randomTaskPanel.transform.GetChild(ii).gameObject.SetActive(false);
				}
				randomTaskPanel.transform.GetChild(0).gameObject.SetActive(true);
			}
		}
		// The standalone random task panel is hidden during results.
		if(RandomTaskPanel.activeSelf)
			RandomTaskPanel.SetActive(false);
		
		//Set Role Images
		GameObject rolePrefab = RoleManager.createRole("Main", RM_Common.RoleProperty.id, RM_Common.RoleProperty.clothId);
		// The role model is placed under roleSprite and scaled to 100; roles 5 and 6 and clothes
		// 11 and up use scale 30 and a moved "Shine(Clone)" child.
		rolePrefab.transform.parent=roleSprite.transform;
		rolePrefab.transform.localPosition=new Vector3(0f, -156, 0f);
		rolePrefab.transform.localScale=new Vector3(100, 100, 1f);
		if(RM_Common.RoleProperty.id==5 || RM_Common.RoleProperty.id==6 || RM_Common.RoleProperty.clothId>=11)
		{
			rolePrefab.transform.localScale=new Vector3(30, 30, 1f);
			rolePrefab.transform.FindChild("Shine(Clone)").localPosition=new Vector3(0f, 6, 1f);
		}
		rolePrefab.layer=5;
		// The render queues are one step lower when the random task panel exists (3005 and 3004,
		// otherwise 3006 and 3005).
		rolePrefab.GetComponent<ControlParticle>().renderQueue=(randomTaskPanel==null)?3006:3005;
		rolePrefab.transform.GetChild(0).GetComponent<ControlParticle>().renderQueue=(randomTaskPanel==null)?3005:3004;
		// Lowers the depth of the label's first sprite by one, each time showInfo runs.
		transform.FindChild("Label").GetChild(0).GetComponent<UISprite>().depth-=1;
		
		// Slides the left panel and the role into place over one second while the numbers are set.
		iTween.MoveTo(leftPanel, iTween.Hash("position",new Vector3(0, 0, 0),"time",1));
		iTween.MoveTo(roleSprite, iTween.Hash("position",new Vector3(1.2f, 0.1f, 0),"time",1));
		
		
		// Kills count small, big and blocker NPCs together.
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.KillEnemy,myRole.runnerProperty.npcSmall+myRole.runnerProperty.npcBig+myRole.runnerProperty.npcBlocker);
		
		TaskTool.updateTaskCourse(TaskTool.taskType.PlayGame,1);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PlayGame,1,RM_Common.RoleProperty.id);
		// Coin tasks use the raw run coins rounded down, without coinAddition, while distance uses
		// the same π-scaled value as the label.
		TaskTool.updateTaskCourse(TaskTool.taskType.GetCoin,(uint)Mathf.FloorToInt(myRole.runnerProperty.coin));
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.GetCoin,(uint)Mathf.FloorToInt(myRole.runnerProperty.coin));
		TaskTool.updateTaskCourse(TaskTool.taskType.RunDistance,(uint)Mathf.CeilToInt(myRole.runnerProperty.distance*Mathf.PI));
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.RunDistance,(uint)Mathf.CeilToInt(myRole.runnerProperty.distance*Mathf.PI),RM_Common.RoleProperty.id);
		TaskTool.updateTaskCourse(TaskTool.taskType.GetScore,myScore);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.GetScore,myScore);
		TaskTool.updateTaskCourse(TaskTool.taskType.PickupItems,(uint)(myRole.runnerProperty.itemBig+
		                                                               myRole.runnerProperty.itemCloud+myRole.runnerProperty.itemGoldCvt+myRole.runnerProperty.itemLife+
		                                                               myRole.runnerProperty.itemMagnet+myRole.runnerProperty.itemRush+myRole.runnerProperty.itemShield));
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PickupItems,(uint)(myRole.runnerProperty.itemBig+
		                                                                      myRole.runnerProperty.itemCloud+myRole.runnerProperty.itemGoldCvt+myRole.runnerProperty.itemLife+
		                                                                      myRole.runnerProperty.itemMagnet+myRole.runnerProperty.itemRush+myRole.runnerProperty.itemShield));
		// Each item type is also checked on its own with a fixed id as the third argument.
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PickupItems,myRole.runnerProperty.itemBig,60);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PickupItems,myRole.runnerProperty.itemCloud,58);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PickupItems,myRole.runnerProperty.itemGoldCvt,59);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PickupItems,myRole.runnerProperty.itemLife,55);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PickupItems,myRole.runnerProperty.itemMagnet,56);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PickupItems,myRole.runnerProperty.itemRush,57);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.PickupItems,myRole.runnerProperty.itemShield,54);
		TaskTool.updateTaskCourse(TaskTool.taskType.Jumps,myRole.runnerProperty.jumpTimes);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.Jumps,myRole.runnerProperty.jumpTimes);
		TaskTool.updateTaskCourse(TaskTool.taskType.Transcend,myRole.runnerProperty.tearTimes);
		TaskTool.checkMainAchivement(TaskTool.mainTaskType.Transcend,myRole.runnerProperty.tearTimes);
		
		// Counts played runs in memory and in PlayerPrefs "runtimes", creating the key at 0 first.
		RM_GlobalData.randomchance++;
		if(!PlayerPrefs.HasKey("runtimes"))
		{
			PlayerPrefs.SetInt("runtimes",0);
		}
		PlayerPrefs.SetInt("runtimes",PlayerPrefs.GetInt("runtimes")+1);
		
		// PlayerPrefs counters here are kept per player by appending the network guid to the key.
		if(!PlayerPrefs.HasKey("NotHeighest_"+RM_Common.NetworkManager.guid.ToString())){
			PlayerPrefs.SetInt("NotHeighest_"+RM_Common.NetworkManager.guid.ToString(), 0);
		}
		// Counts runs in a row below the best score. When the count reaches
		// TutorialPaymentParams["unNewHighScore"] it resets to 0 and the advance panel is
		// requested; a record or a tie resets it.
		if(myScore<RM_GlobalData.highestScore){
			PlayerPrefs.SetInt("NotHeighest_"+RM_Common.NetworkManager.guid.ToString(), PlayerPrefs.GetInt("NotHeighest_"+RM_Common.NetworkManager.guid.ToString())+1);
			if(PlayerPrefs.GetInt("NotHeighest_"+RM_Common.NetworkManager.guid.ToString())>=int.Parse(RM_GlobalData.TutorialPaymentParams["unNewHighScore"])){
				PlayerPrefs.SetInt("NotHeighest_"+RM_Common.NetworkManager.guid.ToString(), 0);
				setNeedAdvancePanel(true);
			}
		}
		else
		{
			PlayerPrefs.SetInt("NotHeighest_"+RM_Common.NetworkManager.guid.ToString(), 0);
		}
		// Both revive keys are created on first use, the reward starting at reviveRewardMinNum.
		if(!PlayerPrefs.HasKey("NoRevive_"+RM_Common.NetworkManager.guid.ToString())){
			PlayerPrefs.SetInt("NoRevive_"+RM_Common.NetworkManager.guid.ToString(), 0);
		}
		if(!PlayerPrefs.HasKey("reviveReward_"+RM_Common.NetworkManager.guid.ToString())){
			PlayerPrefs.SetInt("reviveReward_"+RM_Common.NetworkManager.guid.ToString(), int.Parse(RM_GlobalData.TutorialPaymentParams["reviveRewardMinNum"]));
		}
		// A run with no revives increases the no-revive streak and raises the reward by
		// reviveRewardAddNum while it is below reviveRewardMaxNum. With min 10, add 5 and max 20
		// it goes 10, 15, 20 and then stays.
		if(RM_GameManager.instance.runner.runnerProperty.reviveTimes==0){
			PlayerPrefs.SetInt("NoRevive_"+RM_Common.NetworkManager.guid.ToString(), PlayerPrefs.GetInt("NoRevive_"+RM_Common.NetworkManager.guid.ToString())+1);
			if(PlayerPrefs.GetInt("reviveReward_"+RM_Common.NetworkManager.guid.ToString())<int.Parse(RM_GlobalData.TutorialPaymentParams["reviveRewardMaxNum"])){
				PlayerPrefs.SetInt("reviveReward_"+RM_Common.NetworkManager.guid.ToString(), PlayerPrefs.GetInt("reviveReward_"+RM_Common.NetworkManager.guid.ToString())+int.Parse(RM_GlobalData.TutorialPaymentParams["reviveRewardAddNum"]));
			}	
		}
		else
		{
			// Any revive clears the streak and puts the reward back to its minimum.
			PlayerPrefs.SetInt("NoRevive_"+RM_Common.NetworkManager.guid.ToString(), 0);	
			PlayerPrefs.SetInt("reviveReward_"+RM_Common.NetworkManager.guid.ToString(), int.Parse(RM_GlobalData.TutorialPaymentParams["reviveRewardMinNum"]));
		}
		// Started by name after all widgets are filled, since wait_1 reads dictance, coin, grade
		// and friendCards.
		StartCoroutine("wait_1");		
	}
	
	/// <summary>
	/// Reveals the results in stages: distance, then friend cards 0.3 s apart, then grade, random
	/// task panel and buttons, then coins, paper and fireworks.
	/// </summary>
	System.Collections.IEnumerator wait_1()
	{

		yield return new WaitForSeconds(1.5f);
		dictance.SetActive(true);
		iTween.ScaleTo(dictance, iTween.Hash("scale", new Vector3(0.0026f , 0.0026f, 1),"time",0.6f));
		yield return new WaitForSeconds(0.5f);
		int i=0;
		// Only cards activated in showInfo wait their turn, so the delay grows with the card
		// count.
		while(i<friendCards.transform.childCount)
		{
			if(friendCards.transform.GetChild(i).gameObject.activeSelf)
			{
				iTween.ScaleTo(friendCards.transform.GetChild(i).gameObject, iTween.Hash("scale", new Vector3(0.8f , 0.8f, 0.8f),"time",0.3f));
				yield return new WaitForSeconds(0.3f);
			}
			i++;
		}
		// Plays the grade animation on the holder whose letter child was turned on in showInfo.
		grade.transform.GetChild(0).gameObject.SetActive(true);
		grade.transform.GetChild(0).GetComponent<Animation>().Play();
		if(randomTaskPanel!=null)
			iTween.MoveTo(randomTaskPanel, iTween.Hash("position",new Vector3(0.9f, -0.2f, 0),"time",0.5f));
		
		if(SdkChoice.instance.clientType==SdkType.KUNLUN)
			iTween.MoveTo(btn, iTween.Hash("position",new Vector3(-0f, -0.11f, 0),"time",1));
		else
			iTween.MoveTo(btn, iTween.Hash("position",new Vector3(0f, -0.11f, 0),"time",1));
		// The KUNLUN and other clients use the same target position for btn.
		yield return new WaitForSeconds(0.5f);
		coin.SetActive(true);
		iTween.ScaleTo(coin, iTween.Hash("scale", new Vector3(0.0033f , 0.0033f, 1),"time",0.6f));
		yield return new WaitForSeconds(0.5f);
		
		// Fireworks begin last and keep running for about a minute in showFireWork.
		paper.SetActive(true);
		
		StartCoroutine("showFireWork");
		
	}
	
	/// <summary>
	/// Counts this run's nameplates onto the bar every 0.5 s, then converts when full. With a
	/// target of 10, a start of 8 and 3 gained, the label goes 9/10, 10/10, 11/10; the bar is then
	/// at least 1, so it counts down 10 steps to 1/10 and adds one item 161.
	/// </summary>
	IEnumerator cardConvert()
	{
		int num = 1;
		// Number of countdown steps for one conversion, taken before any waiting.
		int count = RM_Config.initializeUsers[0].mingpaiConvertNum;
		yield return new WaitForSeconds(1f);
		
		cardEffect.SetActive(true);
		cardEffect.GetComponent<ParticleSystem>().Play();
		// The badge count goes down as the bar goes up, reaching "x0" at the end.
		while(num <= RoadNameplateGot)
		{
			RoadnameNum.GetComponent<UILabel>().text=(RoadNameplateNum + num)+ "/"+RM_Config.initializeUsers[0].mingpaiConvertNum;
			RoadnameSprite.transform.FindChild("Sprite").GetComponent<UISlider>().value =(RoadNameplateNum + num)/(float)(RM_Config.initializeUsers[0].mingpaiConvertNum);		
			RoadnameSprite.transform.FindChild("Luren").GetChild(0).GetComponent<UILabel>().text="x"+(RoadNameplateGot - num);
			yield return new WaitForSeconds(0.5f);
			num++;
		}
		RoadnameSprite.transform.FindChild("Luren").gameObject.SetActive(false);
		yield return new WaitForSeconds(2f);
		// The slider value decides whether a conversion happens.
		if(RoadnameSprite.transform.FindChild("Sprite").GetComponent<UISlider>().value>=1)
		{
			// The countdown starts from the full total, not from the shown slider value.
			int temp = RoadNameplateNum + RoadNameplateGot;
			while(count>0)
			{
				temp--;
				RoadnameNum.GetComponent<UILabel>().text=temp+ "/"+RM_Config.initializeUsers[0].mingpaiConvertNum;
				RoadnameSprite.transform.FindChild("Sprite").GetComponent<UISlider>().value = temp/(float)(RM_Config.initializeUsers[0].mingpaiConvertNum);		
				yield return new WaitForSeconds(0.05f);
				count--;
			}
			// Only one item is added however far the total went past the target.
			GameObject addOne = RoadnameSprite.transform.FindChild("+1").gameObject;

			addOne.SetActive(true);
			RM_ItemProperty.addItem(161, 1);
			TweenPosition.Begin(addOne, 1f, new Vector3(0, 60, 0));
			TweenAlpha.Begin (addOne, 1f, 1f);
			yield return new WaitForSeconds(2f);
			addOne.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Creates the share screen as a sibling, gives it a copy of this panel's first child as the
	/// result image, and hides this panel until shareCallback shows it again.
	/// </summary>
	private void shareBtnClick(GameObject s)
	{
		RM_SoundManager.PlaySound("ClipButtonClick",false);
		GameObject obj=(GameObject)Instantiate(preShareScreen);
		obj.name="ShareScreen";
		obj.transform.parent=gameObject.transform.parent;
		obj.transform.localPosition=preShareScreen.transform.localPosition;
		obj.transform.localRotation=preShareScreen.transform.localRotation;
		obj.transform.localScale=Vector3.one;
		
		obj.GetComponent<ShareScript>().Callback=shareCallback;
		// The clone is made while this panel is still active, before it is hidden.
		GameObject tempResultObj=Instantiate(gameObject.transform.GetChild(0).gameObject) as GameObject;
		obj.GetComponent<ShareScript>().setResultPanel(tempResultObj);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Picks the next screen: a rank-up panel if the player moved up, else the main scene, or the
	/// advance panel when it was requested.
	/// </summary>
	public void okBtnClick(GameObject o)
	{
		RM_SoundManager.PlaySound("ClipButtonClick",false);
		// A smaller one-based rank is a better place; a player absent before (preRank 0) never
		// matches, since no byte is below 0.
		if(newRank!=0 && newRank<preRank)
		{
			GameObject obj=Instantiate(preCompetion) as GameObject;
			obj.transform.parent=transform.parent;
			obj.transform.localPosition=Vector3.zero;
			obj.transform.localScale=Vector3.one;
			// "up" shows the player's entry at zero-based index newRank − 1.
			obj.GetComponent<RM_CompetionUpdatePanelController>().setItemInfomationWithName("up",newRank,RM_GlobalData.competions[newRank-1]);
			// "down" shows the entry just below, at zero-based index newRank, labelled rank
			// newRank + 1.
			obj.GetComponent<RM_CompetionUpdatePanelController>().setItemInfomationWithName("down",(byte)(newRank+1),RM_GlobalData.competions[(int)(newRank)]);
			Destroy(gameObject);
		}
		else if(!needAdvancePanel)
			Application.LoadLevel("MainScene");
		else{
			// Both panels are placed as siblings at the origin, and this panel is destroyed.
			GameObject obj=Instantiate(preAdvancePanel) as GameObject;
			obj.transform.parent=transform.parent;
			obj.transform.localPosition=Vector3.zero;
			obj.transform.localScale=Vector3.one;
			Destroy(gameObject);	
		
		}
	}
	
	/// <summary>
	/// The detail panel only toggles visibility; its labels were filled in showInfo.
	/// </summary>
	void showDetailPanel(GameObject o)
	{
		RM_SoundManager.PlaySound("ClipButtonClick",false);
		detailPanel.SetActive(true);
	}
	
	void closeDetailPanel(GameObject o)
	{
		detailPanel.SetActive(false);
	}
	
	/// <summary>
	/// Spawns one firework at a random spot within ±1 horizontally and ±0.5 vertically, destroyed
	/// after one second.
	/// </summary>
	void createFire()
	{
		GameObject obj=(GameObject)Instantiate(firework);
		obj.transform.parent=transform;
		obj.transform.localPosition=new Vector3(UnityEngine.Random.Range(-1f,1f),UnityEngine.Random.Range(-0.5f,0.5f),0);
		Destroy(obj,1f);
	}
	
	/// <summary>
	/// Scans competions from the last entry to the first for the player's guid and returns the
	/// one-based position, or 0 if not found; with the player at index 2 it returns 3.
	/// </summary>
	byte findPlayer()
	{
		for (byte i = (byte)RM_GlobalData.competions.Length; i > 0; i--)
		{
			if(RM_GlobalData.competions[i-1].userId==RM_Common.NetworkManager.guid)
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Passed to ShareScript in shareBtnClick to show this results panel again when sharing ends.
	/// </summary>
	void shareCallback()
	{
		gameObject.SetActive(true);
	}
}
