/*
 * Runs the main menu screen: it builds the top bar, the rank-list panel and the right-hand menu
 * from prefabs, and keeps their labels in step with the player's coins, diamonds and energy
 * through property callbacks. Awake fixes the startup order: menus first, then cached component
 * references, then button handlers, then the label fill, then the tutorial and login-time dialogs.
 * Most buttons send a server request whose callback parses the reply into global data, hides the
 * side menus and pushes the new screen on the back-button stack. A 30-second poll refreshes the
 * mail red dot, the friend ranking, the notice board and the marquee.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ChannelSDK;

/// <summary>
/// Scene controller for the main menu; it owns the three menu panels and every sub-screen it opens
/// from them.
/// </summary>
public class MainSceneController : MonoBehaviour {
	
	/// <summary>
	/// Parent for nearly every panel and dialog created here; the prefab fields that follow are
	/// assigned in the Inspector and are used as templates for MenuSceneCommonMethod.initObject.
	/// </summary>
	public Transform UIRoot;
	public GameObject preMainTopMenu;
	public GameObject preMainRankList;
	public GameObject preMainRightMenu;
	public GameObject preRankListItem;
	public GameObject preCoinDiamodEnergyDialog;
	public GameObject preAddFriendsDialog;
	public GameObject preGroupIntrouctionDialog;
	public GameObject preWangzheRuleDialog;
	public GameObject preSystemSettingDialog;
	public GameObject preTaskAndActivityDialog;
	public GameObject preMainTaskDialog;
	public GameObject preCampaignDialog;
	public GameObject preEnergyAndEmailDialog;
	public GameObject preRoleScene;
	public GameObject preCarScene;
	public GameObject prePetScene;
	public GameObject preAssecoryScene;
	public GameObject preVIPDialog;
	public GameObject preConcertScene;
	public GameObject preReadyGameScene;
	public GameObject preModelselctScene;
	public GameObject preAchievement;
	public GameObject preNewNameObject;
	public GameObject preChangeCloth;
	public GameObject preBuyEnergy;
	public GameObject preBattlePanel;

	/**-----about children------*/
	private GameObject mMainTopMenuObject;						//top menu
	private GameObject mMainRankListObject;						//left  menu
	private GameObject mMainRightMenuObject;					//Right Menu

	/// <summary>
	/// Row objects created for the friend and wangzhe ranking lists; they are rebuilt on each list
	/// reply and indexed in the same order as the sorted data arrays.
	/// </summary>
	GameObject[] mRankListFriendsObject;
	GameObject[] mWangzheListObject;
	GameObject mCoinDiamondEnergyDialogObject;
	GameObject mAddFriendsDialogObject;
	GameObject mGroupIntrouctionDialogObject;
	GameObject mSystemSettingDialogObject;
	GameObject mTaskAndActivityDialogObject;
	GameObject mMainTaskDialogObject;
	GameObject mCampaignDialogObject;
	GameObject mVIPDialogObject;
	GameObject mEnergyAndEmailDialogObject;
	GameObject mAchievement;
	GameObject mEnergyObject;
	GameObject mBattlePanel;

	/// <summary>
	/// Filled by initComponent from the top menu and written by refreshData; hidden from the
	/// Inspector because it is set at runtime.
	/// </summary>
	[HideInInspector]
	public UILabel mVIPLevel;

	private UILabel mEnergyNum;
	private UILabel mEnergyTime;
	private UILabel mCoinsNum;
	private UILabel mDiamondNum;
	private UILabel mNoticeBoardLabel;
	private UILabel mGroupNameLabel;
	private UILabel mGroupActivityTimeLabel;
	private UISprite mGourpSprite;

	/// <summary>
	/// Content parents of the three ranking scroll lists; the friend and wangzhe lists are cleared
	/// and refilled under these.
	/// </summary>
	private Transform mQuizListWrapContent;
	private Transform mFriendsListWrapContent;
	private Transform mWangzheListWrapContent;

	/**-----buttons------*/
	private GameObject mAddEnergyButtonObject;		/*-----Top Menu------*/
	private GameObject mAddCoinsButtonObject;
	private GameObject mAddDiamondButtonObject;
	private GameObject mBackButton;
	private GameObject mLevelComponent;
	private GameObject mLevelButtonObjecct;
	private GameObject mRoleButtonObject;					/*-----Right Menu------*/
	private GameObject mCarButtonObject;
	private GameObject mPetButtonObject;
	private GameObject mAssecoryButtonObject;
	private GameObject mChangeClothButton; 
	private GameObject mVIPButtonObject;
	private GameObject mVIPObject;
	private GameObject mConcertButtonObject;
	private GameObject mRunningButtonObject;
	private GameObject mGQselectButtonObject;
	private GameObject mRandomStoreButtonObject;
	private GameObject mBattleModeButtonObject;
	private GameObject mEmailButtonObject;					/*-----RankListMenu------*/
	private GameObject mSettingButtonObject;
	private GameObject mTaskButtonObject;
	private GameObject mMainTaskButtonObject;
	private GameObject mCampaignButtonObject;
	private GameObject mQuizButtonObject;
	private GameObject mFriendsButtonObject;
	private GameObject mWangzheButtonObject;
	private GameObject mGroupButtonObject;
	private GameObject mWangzheRuleButtonObject;
	private GameObject mAddFriendsButtonObject;

	/**-----GameObject attribute------*/
	private GameObject Ranklist;

	/// <summary>
	/// Set in Awake to this component, so each newly created main scene replaces the reference held
	/// by the previous one.
	/// </summary>
	public static MainSceneController instance;

	/// <summary>
	/// Set in OnEnable for players below level 5; it becomes false as soon as any main achievement
	/// is finished.
	/// </summary>
	[HideInInspector]
	public bool showHand;

	/**-----other------*/
	private GameObject roleScene;		/*-----Right Menu------*/
	[HideInInspector]
	public GameObject carScene;
	private GameObject petScene;
	private GameObject accessoryScene;
	private GameObject vipDialog;
	private GameObject concertScene;	
	private GameObject readyScene;
	private bool _onlyOne = true;
	private bool first = true;
	/// <summary>
	/// Guards the first friend-list request made by friendsListShow; nothing in this class sets it
	/// back to false, so later friend-list updates come from the polling path in
	/// getNewInfoCallback.
	/// </summary>
	private bool isInvite = false;
	/// <summary>
	/// Same guard as isInvite, for the wangzhe list request.
	/// </summary>
	private bool isInviteForWangzhe = false;

	private static bool isCalculateTime = false;

	/***/
	private GameObject clothScene;

	/*通知板计数*/
	private int receiveNotice = 0;

	// Use this for initialization
	void Awake () {

		// Stores this component in the static field, which the rest of the menu code uses to reach
		// the controller.
		instance = GetComponent<MainSceneController>();

		//卸载内存
		Resources.UnloadUnusedAssets();
		// Runs after UnloadUnusedAssets so memory left over from the previous scene is reclaimed
		// before the menu prefabs are instantiated.
		GC.Collect();

		Waiting.instance.StopWaiting(true);

		RM_SoundManager.MuteSound(!RM_GlobalData.isSoundOn);
		RM_SoundManager.MuteMusic(!RM_GlobalData.isMusicOn);

		RM_SoundManager.Stop();						//Stop all 
		// Stop runs first so sounds from the previous scene end before the main theme starts.
		RM_SoundManager.PlayMusic("","ClipMainMenu");//stop backgroundSong & play main theme

		// The three menus must exist before initComponent, which reads its button and label
		// references from the components on these objects.
		mMainTopMenuObject = MenuSceneCommonMethod.initObject (preMainTopMenu,UIRoot,true);
		mMainRankListObject = MenuSceneCommonMethod.initObject (preMainRankList,UIRoot,true);
		mMainRightMenuObject = MenuSceneCommonMethod.initObject (preMainRightMenu,UIRoot,true);

		// Order matters: initButtonListener registers handlers on the button fields that
		// initComponent fills, and refreshData writes to the labels it caches.
		initComponent();
		initButtonListener();

		refreshData();
		
		// The first poll fires after 30 seconds and then repeats every 30 seconds while this
		// behaviour exists.
		InvokeRepeating("requestNewInfo",30,30);

		// Sets the mail red dot from the count held at login; later polls overwrite it from the
		// server flag.
		if(RM_GlobalData.newEmails > 0)
		{//邮件提示
			mMainRankListObject.GetComponent<RankListComponent>().setRedPointActive(true);     
		}
		else
		{
			mMainRankListObject.GetComponent<RankListComponent>().setRedPointActive(false);
		}
				
		// Past the first tutorial stages, at most one login dialog is shown here: the daily reward
		// takes priority over yesterday's ranking award, and each clears showNotice so the
		// chairman notice further down is skipped.
		if(RM_GlobalData.tutorialState > 1)
		{
			if(RM_Common.UserProperty.continueDayTime != 0)
			{//显示每日登录界面
				GameObject d = (GameObject)Instantiate(everydayReward);
				d.transform.parent = UIRoot;
				d.transform.localScale=Vector3.one;
				
				RM_GlobalData.showNotice = false;
			}
			else if(RM_GlobalData.yesterdayRanking != 0 && !RM_Common.NetworkManager.OFFLINMODE)
			{//显示昨天排行界面
				GameObject a = (GameObject)Instantiate(competionAward);
				a.transform.parent=UIRoot;
				a.transform.localScale=Vector3.one;
				// The award button's script is reached by name under the dialog's first child and
				// has to be initialised before the player can use it.
				a.transform.GetChild(0).FindChild("GetAwardBtn").GetComponent<CompetionAward>().initCompetionAward();
				
				RM_GlobalData.showNotice = false;
			}
		}
		else
		{
			// Tutorial states 2 and 3 are resumed here only when no tutorial dialog is already
			// running; OnEnable repeats the same check through checkTutorial.
			if(!TutorialDialogController.Instance.ongoing)
			{
				if(RM_GlobalData.tutorialState == 2)
				{
					TutorialDialogController.Instance.doTutorial();
				}
				else if(RM_GlobalData.tutorialState == 3)
				{
					// Main task 1 decides between moving the tutorial forward and replaying the
					// dialog set with forceTutorialId 2.
					if(TaskTool.getMainTaskData(1) != null)
					{
						if(TaskTool.getMainTaskData(1).isFinished)
						{
							TutorialDialogController.Instance.doTutorial();
						}
						else
						{
							List<RM_Config.TutorialText> l = new List<RM_Config.TutorialText>();
							
							for(int i = 0 ; i < RM_Config.tutorialTexts.Length ; i++)//教学对话
							{
								if(RM_Config.tutorialTexts[i].forceTutorialId == 2)
								{
									l.Add(RM_Config.tutorialTexts[i]);
								}
							}
							TutorialDialogController.Instance.initCurrentTutorial(l);
						}
					}
				}
			}
		}
			
		// A state of 0 or 1 means the player has no name yet: the naming panel is attached under
		// this object, the state is pinned to 1 and the tutorial begins.
		if(RM_GlobalData.tutorialState <= 1)//教学起始位置//首次检查//创建仅使用一次			
		{//创建新名字页面
			
			GameObject newNameObject = (GameObject)Instantiate(preNewNameObject);
			
			newNameObject.transform.parent = gameObject.transform;
			newNameObject.transform.localScale = Vector3.one;
			newNameObject.transform.localPosition = Vector3.zero;
			
			RM_GlobalData.tutorialState = 1;
						
			TutorialDialogController.Instance.doTutorial();
		}
		else if(RM_GlobalData.tutorialState > 1 && RM_GlobalData.showNotice)
		{//董事长的话对话框//登录时一次性
			// The notice dialog is created only when online, but showNotice is cleared in both
			// cases so it is offered once per login.
			if(!RM_Common.NetworkManager.OFFLINMODE)
			{
				GameObject n = (GameObject)Instantiate(notice);
				
				n.transform.parent = UIRoot;
				n.transform.localScale=Vector3.one;
			}
			
			RM_GlobalData.showNotice = false;
		}
		
		// Login-time checks that run while firstLogin is true; the flag is cleared at the end of
		// the block, so re-creating the scene later in the session skips them.
		if(RM_GlobalData.firstLogin)
		{//初始检查成就任务
			
			TaskTool.checkAllMainAchivement();
			
			//-----------C306---------
			RM_GlobalData.actTaskFinished = false;
			foreach(RM_Activity.campaign value in RM_GlobalData.myActivities)//查询可用活动
			{
				if(value.type == 5)
				{
					if(value.progress == 1)
					{
						mMainRankListObject.GetComponent<RankListComponent>().setRedPointActiveTask(true);                       
					}
				}
				else if(value.type == 3 || value.type == 6)// playgame || 动态趣味
				{
					// step is 1-based: with step 2 and three details, the check below compares
					// progress with details[1].param1; step 4 with three details means every
					// reward is already claimed and the campaign is not collected.
					if(value.step <= value.details.Length)//当前还有可领取的奖励
					{
						if(RM_GlobalData.myCT3s == null){
							RM_GlobalData.myCT3s = new List<RM_Activity.campaign>();
						}
						RM_GlobalData.myCT3s.Add(value);
						
						if(value.progress >= value.details[value.step - 1].param1)
						{
							RM_GlobalData.actTaskFinished = true;
						}
					}
				}
			}
			
			if(RM_GlobalData.actTaskFinished)
			{
				mMainRankListObject.GetComponent<RankListComponent>().setRedPointActiveTask(true);
			}
			
			// These run once per login, after the achievement and campaign checks.
			RM_UnlockClothController.checkClothState();
			
			mMainRightMenuObject.GetComponent<MainRightMenuComponent>().checkRedpoint();//礼物提示
			
			RM_GlobalData.firstLogin = false;
		}

		// Some distribution channels require the role to be reported again on each entry to the
		// main menu.
		if(SdkChoice.instance.detailClientType == DetialSdkType.M4399 || SdkChoice.instance.detailClientType == DetialSdkType.BAIDU
		   || SdkChoice.instance.detailClientType == DetialSdkType.YOUKU || SdkChoice.instance.detailClientType == DetialSdkType.ANZHI)
		{
			debuglogandroid.Log(new object[]{"doCreateRole"});
			RM_Common.instance.GetComponent<RM_SdkInvoker>().doCreateRole("isRelogin");
		}
		
		else if(SdkChoice.instance.detailClientType == DetialSdkType.EWAN)
		{
			// The EWAN call needs the player's nickname, taken from the competition entry whose
			// user id matches the network guid; if none matches, an empty name is sent.
			string name = string.Empty;
			
			for(int i = 0 ; i < RM_GlobalData.competions.Length ; i ++)
			{
				if(RM_GlobalData.competions[i].userId == (long)RM_Common.NetworkManager.guid)
				{
					name = RM_GlobalData.competions[i].roleNickName;
					break;
				}
			}
			// Exceptions from the SDK call are logged and swallowed so the menu continues to load.
			try{
				RM_Common.instance.GetComponent<RM_SdkInvoker>().doCreateRole("isRelogin",name,RM_Common.NetworkManager.guid.ToString(),
				                                          RM_Common.UserProperty.level.ToString(),false);
				debuglogandroid.Log(new object[]{"DoCreateRole Success"});
			}catch(Exception e){
				debuglogandroid.Log(new object[]{e.Message});
			}
		}

		// Offline mode has no network reply to clear the waiting overlay, so it is cleared here.
		if(RM_Common.NetworkManager.OFFLINMODE)
		{
			Waiting._StopWaiting(true);
		}

	}
	
	/// <summary>
	/// Write-only property that stores into _onlyOne; it has no getter.
	/// </summary>
	public bool onlyOne
	{
		set{
			_onlyOne = value;
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The back key on Android is reported as Escape; it hands control to the channel SDK's
		// exit flow instead of going back through the menu stack.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			//exit app 
			RM_Common.instance.GetComponent<ChannelSDK.RM_SdkInvoker>().doExit();
		}
	}
	
	/// <summary>
	/// Runs after Awake on the first activation and again each time the object is re-activated, for
	/// example after the outfit screen deactivates it in changeClothCallback.
	/// </summary>
	void OnEnable()
	{//show hand

		// Jump requests and the level-based hint are handled only when checkTutorial did not start
		// a tutorial step.
		if(!checkTutorial())				//教学未进行
		{
			if(RM_GlobalData.noticeShowed || RM_Common.NetworkManager.OFFLINMODE)
			{//公告已展示

				// jumpPanel is a request left in global data to open a sub-screen on return to the
				// menu: 1 role, 2 accessory, 3 pet, 4 the stage-select path of toReadyGameScene.
				// It is reset to 0 before navigating so the jump runs only once.
				if(RM_GlobalData.jumpPanel == 1)
				{
					RM_GlobalData.jumpPanel = 0;
					
					toRoleScene(null);
				}
				else if(RM_GlobalData.jumpPanel == 2)
				{
					RM_GlobalData.jumpPanel = 0;
					
					toAssecoryScene(null);
				}
				else if(RM_GlobalData.jumpPanel == 3)
				{
					RM_GlobalData.jumpPanel = 0;
					
					toPetScene(null);
				}
				else if(RM_GlobalData.jumpPanel == 4)
				{
					RM_GlobalData.jumpPanel = 0;
					
					toReadyGameScene(mGQselectButtonObject);
				}
				else if(RM_Common.UserProperty.level < 5)
				{
					showHand = true;
					
					foreach(RM_GlobalData.MainAchivement value in RM_GlobalData.myMainAchivements)
					{
						if(value.isFinished)
						{
							showHand = false;
							break;
						}
					}
					
					if(!RM_Common.NetworkManager.OFFLINMODE){
						mMainRightMenuObject.GetComponent<MainRightMenuComponent>().runningButton.transform.FindChild("Hand Animation").gameObject.SetActive(showHand);
					}else{
						mMainRightMenuObject.transform.FindChild("ChangeModel").FindChild("Hand Animation").gameObject.SetActive(true);
					}
				}


				// Runs whenever the no-tutorial branch is reached, so a gift window opened earlier
				// is closed when the menu returns.
				mMainRightMenuObject.GetComponent<MainRightMenuComponent>().ShowGiftWindow(false);//重置礼包界面				


			}
		}
	}

	/// <summary>
	/// Returns true when it has started or continued a tutorial step, which makes OnEnable skip its
	/// jumps and hints. Nothing happens until the login notice has been shown and no tutorial
	/// dialog is running; each state then chooses its dialog set by forceTutorialId.
	/// </summary>
	bool checkTutorial()
	{//检查教学步骤
		bool tutorialOngoing = false;
		
		if(RM_GlobalData.noticeShowed)
		{
			if(!TutorialDialogController.Instance.ongoing)
			{
			
				if(RM_GlobalData.tutorialState == 2)
				{
					tutorialOngoing = true;
						
					TutorialDialogController.Instance.doTutorial();
				}
				else if(RM_GlobalData.tutorialState == 3)
				{//从1开始的教学任务
					if(TaskTool.getMainTaskData(1) != null)
					{
						if(TaskTool.getMainTaskData(1).isFinished)
						{
							tutorialOngoing = true;
							
							TutorialDialogController.Instance.doTutorial();
						}
						else{
							List<RM_Config.TutorialText> l = new List<RM_Config.TutorialText>();
							
							for(int i = 0 ; i < RM_Config.tutorialTexts.Length ; i++)//教学对话
							{
								if(RM_Config.tutorialTexts[i].forceTutorialId == 2)
								{
									l.Add(RM_Config.tutorialTexts[i]);
								}
							}
							tutorialOngoing = true;
							TutorialDialogController.Instance.initCurrentTutorial(l);
						}
					}
				}
				
				else if(RM_GlobalData.tutorialState == 4)
				{
					tutorialOngoing = true;
					//read role info
					RM_Request.getRoleListRequest(new RM_NetworkManager.ReceivePacket(callback));
				}
				else if(RM_GlobalData.tutorialState == 5)
				{//角色等级达到所需要进行引导
					List<RM_Config.TutorialText> l = new List<RM_Config.TutorialText>();
					
					for(int i = 0 ; i < RM_Config.tutorialTexts.Length ; i++)//教学对话
					{
						if(RM_Config.tutorialTexts[i].forceTutorialId == 5)
						{
							l.Add(RM_Config.tutorialTexts[i]);
						}
					}
					
					tutorialOngoing = true;
					TutorialDialogController.Instance.initCurrentTutorial(l);
				}
				else if(RM_GlobalData.tutorialState == 6)
				{
					if(TaskTool.getMainTaskData(3) != null && TaskTool.getMainTaskData(3).isFinished
					   && TaskTool.getMainTaskData(1) == null && TaskTool.getMainTaskData(2) == null)
					{
						List<RM_Config.TutorialText> l = new List<RM_Config.TutorialText>();
						
						for(int i = 0 ; i < RM_Config.tutorialTexts.Length ; i++)
						{
							if(RM_Config.tutorialTexts[i].forceTutorialId == 6)
							{
								l.Add(RM_Config.tutorialTexts[i]);
							}
						}
						
						tutorialOngoing = true;
						TutorialDialogController.Instance.initCurrentTutorial(l);
					}
				}
				else
				{
					// Any other state is handed to the tutorial controller, whose return value
					// becomes this method's result.
					tutorialOngoing = TutorialDialogController.Instance.UpdateTutorialState();
				}
			}
		}
		
		return tutorialOngoing;
	}
	
	/// <summary>
	/// Finishes tutorial state 4 after the role list reply. Every forceTutorialId 4 text is added,
	/// but each "levelup" step counts one more level on role 2 and is dropped once that passes 5:
	/// with role 2 at level 3, the first two levelup steps (to 4 and 5) stay and the third (6) is
	/// removed.
	/// </summary>
	private void callback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		// A failed reply stops here, leaving the waiting overlay cleared and no tutorial dialog
		// set.
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_Response.RoleInfoResponse( content);

		byte levelUp = 0;
		
		List<RM_Config.TutorialText> l = new List<RM_Config.TutorialText>();
		
		for(int i = 0 ; i < RM_Config.tutorialTexts.Length ; i++)			
		{
			if(RM_Config.tutorialTexts[i].forceTutorialId == 4)
			{
				l.Add(RM_Config.tutorialTexts[i]);
				
				if(RM_Config.tutorialTexts[i].uiElement.Equals("levelup"))
				{
					levelUp++;
					
					if(RM_RoleProperty.getRoleInfo(2).roleLevel + levelUp > 5)
					{
						l.Remove(RM_Config.tutorialTexts[i]);
					}
				}
			}
		}
		
		TutorialDialogController.Instance.initCurrentTutorial(l);
	}

	void OnDisable()
	{
		CancelInvoke("requestFriendList");
	}

	// Clears the property callbacks when this menu goes. While it is only disabled under the outfit
	// screen, the top menu's labels stay shown and keep following the values.
	void OnDestroy()
	{
		// UserProperty can be gone during shutdown, so the callbacks are cleared only when it
		// still exists.
		if(RM_Common.UserProperty != null)
		{
			RM_Common.UserProperty.coinChangeCallback = null;
			RM_Common.UserProperty.diamondChangeCallback = null;
			RM_Common.UserProperty.energyChangeCallback = null;
			RM_Common.UserProperty.energyRecoveryCallback = null;
			RM_Common.UserProperty.expChangeCallback = null;
			RM_Common.UserProperty.levelChangeCallback = null;
		}
	}

	void Destroy()
	{
		CancelInvoke("requestNewInfo");
	}


	#region childrenComponent

	/// <summary>
	/// Caches the buttons, labels and list parents exposed by the three menu components; the
	/// handlers and refresh methods use these fields instead of searching the hierarchy. Must run
	/// after the menus are instantiated in Awake.
	/// </summary>
	void initComponent()
	{
		/*---------Top Menu---------*/
		mAddEnergyButtonObject = mMainTopMenuObject.GetComponent<TopMenuComponent>().addEnergyButton;//体力按钮
		mAddCoinsButtonObject = mMainTopMenuObject.GetComponent<TopMenuComponent>().addCoinsButton;
		mAddDiamondButtonObject = mMainTopMenuObject.GetComponent<TopMenuComponent>().addDiamondButton;
		
		mVIPLevel = mMainTopMenuObject.GetComponent<TopMenuComponent>().VIPLevel;
		mVIPObject = mMainTopMenuObject.GetComponent<TopMenuComponent>().VIPobject;//显示VIP等级
		
		mEnergyNum = mMainTopMenuObject.GetComponent<TopMenuComponent>().energyNum;
		mEnergyTime = mMainTopMenuObject.GetComponent<TopMenuComponent>().EnergyTime;//显示系统体力
		
		mCoinsNum = mMainTopMenuObject.GetComponent<TopMenuComponent>().coinsNum;//显示金币
		
		mDiamondNum = mMainTopMenuObject.GetComponent<TopMenuComponent>().diamondNum;//显示钻石
		
		mBackButton = mMainTopMenuObject.GetComponent<TopMenuComponent>().backButton;
		
		mLevelComponent = mMainTopMenuObject.GetComponent<TopMenuComponent>().levelComponent;
		mLevelButtonObjecct = mMainTopMenuObject.GetComponent<TopMenuComponent>().levelBTN;//成就目标
		
		/*---------Right Menu---------*/
		mRoleButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().roleButton;
		mCarButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().carButton;
		mPetButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().petButton;
		mAssecoryButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().assecoryButton;
		mVIPButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().vipButton;
		mConcertButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().concertButton;
		mRunningButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().runningButton;
		mGQselectButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().GQselectButton;
		mRandomStoreButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().storeButton;
		mChangeClothButton = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().changeClothButton;
		mBattleModeButtonObject = mMainRightMenuObject.GetComponent<MainRightMenuComponent>().battleModeButton;
		
		/*---------RankListTop menu---------*/
		mEmailButtonObject =  mMainRankListObject.GetComponent<RankListComponent>().emailButton;

		mSettingButtonObject =  mMainRankListObject.GetComponent<RankListComponent>().settingButton;

		mTaskButtonObject = mMainRankListObject.GetComponent<RankListComponent>().taskButton;

		mMainTaskButtonObject = mMainRankListObject.GetComponent<RankListComponent>().MainTaskButton;

		mCampaignButtonObject =  mMainRankListObject.GetComponent<RankListComponent>().campaignButton;
		
		/*---------RankListMenu----------------*/
		mQuizButtonObject = mMainRankListObject.GetComponent<RankListComponent>().quizListButton;
		
		mFriendsButtonObject = mMainRankListObject.GetComponent<RankListComponent>().friendsListButton;
		
		mWangzheButtonObject = mMainRankListObject.GetComponent<RankListComponent>().wangzheButton;

		mNoticeBoardLabel = mMainRankListObject.GetComponent<RankListComponent>().noticeBoardLabel;
		/*-----list(wrapContent)-----*/
		mQuizListWrapContent = mMainRankListObject.GetComponent<RankListComponent>().quizList;
		
		mFriendsListWrapContent = mMainRankListObject.GetComponent<RankListComponent>().friendsList;

		mWangzheListWrapContent = mMainRankListObject.GetComponent<RankListComponent>().wangzheList;
		/*-----Group------*/
		mGroupButtonObject = mMainRankListObject.GetComponent<RankListComponent>().groupButton;
		mWangzheRuleButtonObject = mMainRankListObject.GetComponent<RankListComponent>().wangzheRuleButton;
		mGroupNameLabel = mMainRankListObject.GetComponent<RankListComponent>().groupLabel;
		mGroupActivityTimeLabel = mMainRankListObject.GetComponent<RankListComponent>().activityTimeLabel;
		mGourpSprite = mMainRankListObject.GetComponent<RankListComponent>().groupSprite;
		
		/*----add friends button----*/
		mAddFriendsButtonObject = mMainRankListObject.GetComponent<RankListComponent>().AddFriendsButton;
		
		/*------Register call back--------*/
		RM_Common.UserProperty.energyChangeCallback = new RM_UserProperty.ValueChangeCallback(energyChangeCallback);
		RM_Common.UserProperty.energyRecoveryCallback = new RM_UserProperty.ValueChangeCallback(energyRecoveryCallback);
		RM_Common.UserProperty.coinChangeCallback = new RM_UserProperty.ValueChangeCallback(coinChangeCallback);
		RM_Common.UserProperty.diamondChangeCallback = new RM_UserProperty.ValueChangeCallback(diamondChangeCallback);
	}
	
	void coinChangeCallback()
	{
		mCoinsNum.text = RM_Common.UserProperty.coin.ToString();
	}
	
	void diamondChangeCallback()
	{
		mDiamondNum.text = RM_Common.UserProperty.diamond.ToString();
	}
	
	void energyChangeCallback()
	{
		mEnergyNum.text = RM_Common.UserProperty.energy.ToString();
	}
	
	/// <summary>
	/// A recovery time of 0 leaves the timer label empty instead of showing a formatted zero.
	/// </summary>
	void energyRecoveryCallback()
	{
		if(RM_Common.UserProperty.energyRecoveryTime == 0)
		{
			mEnergyTime.text = string.Empty;
		}
		else
		{
			mEnergyTime.text = TimeCalculator.timeFormat(RM_Common.UserProperty.energyRecoveryTime);
		}
	}
	
	#endregion



	#region Interface
	
	/*----Button Action Function--------*/
	void initButtonListener()
	{
		/*---Top Menu---*/
		UIEventListener.Get(mAddEnergyButtonObject).onClick = addEnergy;
		
		UIEventListener.Get(mAddCoinsButtonObject).onClick = addCoins;
		
		UIEventListener.Get(mAddDiamondButtonObject).onClick = addDiamond;
		
		UIEventListener.Get(mBackButton).onClick = back;
		
		UIEventListener.Get(mVIPObject).onClick = toVIPDialog;
		
		UIEventListener.Get(mLevelButtonObjecct).onClick = AchievementShow;
		
		/*---Right Menu---*/
		UIEventListener.Get(mRoleButtonObject).onClick = toRoleScene;
		
		UIEventListener.Get(mCarButtonObject).onClick = toCarScene;
		
		UIEventListener.Get(mPetButtonObject).onClick = toPetScene;
		
		UIEventListener.Get(mAssecoryButtonObject).onClick = toAssecoryScene;
		
		UIEventListener.Get(mVIPButtonObject).onClick = toVIPDialog;
		
		// Both buttons share toReadyGameScene, which tells them apart by the clicked object's
		// name.
		UIEventListener.Get(mRunningButtonObject).onClick = toReadyGameScene;
		
		UIEventListener.Get(mGQselectButtonObject).onClick = toReadyGameScene;
		
		UIEventListener.Get(mConcertButtonObject).onClick = toConcertScene;
		
		UIEventListener.Get(mRandomStoreButtonObject).onClick = toStoreScene;
		
		UIEventListener.Get(mChangeClothButton).onClick = toChangeClothScene;
		
		UIEventListener.Get(mBattleModeButtonObject).onClick = toBattleModePanel;
		
		/*---RankListTop menu---*/
		UIEventListener.Get(mEmailButtonObject).onClick = emailDialogShow;
		
		UIEventListener.Get(mSettingButtonObject).onClick = settingDialogShow;
		
		UIEventListener.Get(mCampaignButtonObject).onClick = campaignDialogShow;
		
		/*---RankListMenu---*/
		UIEventListener.Get(mFriendsButtonObject).onClick = friendsListShow;
		
		UIEventListener.Get(mWangzheButtonObject).onClick = wangzheListShow;
		
		UIEventListener.Get(mGroupButtonObject).onClick = groupListShow;
		
		UIEventListener.Get(mWangzheRuleButtonObject).onClick = wangzheRuleShow;
		
		UIEventListener.Get(mAddFriendsButtonObject).onClick = addFriendsDialogShow;
		
		UIEventListener.Get(mMainTaskButtonObject).onClick = AchievementShow;
	}
	
	
	/// <summary>
	/// Fills the top bar and the group panel from the values held at load time; later changes reach
	/// the labels through the callbacks registered in initComponent.
	/// </summary>
	void refreshData()
	{
		mVIPLevel.text = RM_GlobalData.vipLevel.ToString();
		mEnergyNum.text = RM_Common.UserProperty.energy.ToString();
		mEnergyTime.text = TimeCalculator.timeFormat(RM_Common.UserProperty.energyRecoveryTime);
		mCoinsNum.text = RM_Common.UserProperty.coin.ToString();
		mDiamondNum.text = RM_Common.UserProperty.diamond.ToString();

		// groupId indexes both the string table and the group sprite names, so it has to be a
		// valid index into each.
		mGroupNameLabel.text = RM_Config.charStrings[RM_GlobalData.groupId].characterString;
		mGourpSprite.spriteName = RM_GlobalData.groupSpriteName[RM_GlobalData.groupId];
		// The activity countdown is measured from now to the coming midnight.
		TimeCalculator.getDateDiff(mGroupActivityTimeLabel, TimeCalculator.getTomorrowZeroTime(DateTime.Now), DateTime.Now);
	}

	/// <summary>
	/// Sets the quiz list's lowest scroll index to minus (entries − 1): with 10 competition entries
	/// minIndex becomes -9.
	/// </summary>
	void refreshCompetionList()
	{
		RMCompetionWrapContent c = mQuizListWrapContent.GetComponent<RMCompetionWrapContent>();

		c.minIndex = -(RM_GlobalData.competions.Length - 1);
	}

	/// <summary>
	/// Creates one row per friend, sorts friendsInfo by score from highest to lowest, then fills
	/// row i from entry i, so row 0 holds the top score.
	/// </summary>
	void refreshFriendsList()
	{
		mRankListFriendsObject = MenuSceneCommonMethod.initObjects(preRankListItem,mFriendsListWrapContent,RM_GlobalData.friendsInfo.Length,true);
		
		// arrayFriends refers to the same array as friendsInfo, so the swaps below reorder the
		// global data in place.
		RM_GlobalData.FriendInfo[] arrayFriends = RM_GlobalData.friendsInfo;
		RM_GlobalData.FriendInfo tempInfo;
		// Exchange sort: each position i ends up holding the highest score among positions i
		// onward. Scores 10, 30, 20 become 30, 20, 10.
		for (int i = 0;i < RM_GlobalData.friendsInfo.Length;i++)
		{
			for (int j = i + 1;j < arrayFriends.Length;j++)
			{
				if (RM_GlobalData.friendsInfo[i].score < arrayFriends[j].score)
				{
					tempInfo = RM_GlobalData.friendsInfo[i];
					RM_GlobalData.friendsInfo[i] = arrayFriends[j];
					arrayFriends[j] = tempInfo;
				}
			}
		}
		
		for(int i = 0; i < RM_GlobalData.friendsInfo.Length; i++)
		{
			// Passes the row index i along with the friend's data, so the row can show its rank
			// position.
			ChildComponent obj = mRankListFriendsObject[i].GetComponent<ChildComponent>();
			obj.setInfomationForFriend(RM_GlobalData.friendsInfo[i].name,RM_GlobalData.friendsInfo[i].score,
			                           RM_GlobalData.friendsInfo[i].roleId,RM_GlobalData.friendsInfo[i].petId,
			                           RM_GlobalData.friendsInfo[i].clothId,
			                           RM_GlobalData.friendsInfo[i].level,i,RM_GlobalData.friendsInfo[i].id,
			                           RM_GlobalData.friendsInfo[i].time,RM_GlobalData.friendsInfo[i].vip);

			mMainRankListObject.GetComponent<RankListComponent>().scrollViewCheck();
		}
	}

	/// <summary>
	/// Same build, sort and fill as refreshFriendsList, applied to wangzheInfo and its own list
	/// parent.
	/// </summary>
	void refreshWangzheList()
	{
		mWangzheListObject = MenuSceneCommonMethod.initObjects(preRankListItem,mWangzheListWrapContent,RM_GlobalData.wangzheInfo.Length,true);
		
		RM_GlobalData.FriendInfo[] arrayFriends = RM_GlobalData.wangzheInfo;
		RM_GlobalData.FriendInfo tempInfo;
		for (int i = 0;i < RM_GlobalData.wangzheInfo.Length;i++)
		{
			for (int j = i + 1;j < arrayFriends.Length;j++)
			{
				if (RM_GlobalData.wangzheInfo[i].score < arrayFriends[j].score)
				{
					tempInfo = RM_GlobalData.wangzheInfo[i];
					RM_GlobalData.wangzheInfo[i] = arrayFriends[j];
					arrayFriends[j] = tempInfo;
				}
			}
		}
		
		for(int i = 0; i < RM_GlobalData.wangzheInfo.Length; i++)
		{
			ChildComponent obj = mWangzheListObject[i].GetComponent<ChildComponent>();
			obj.setInfomationForFriend(RM_GlobalData.wangzheInfo[i].name,RM_GlobalData.wangzheInfo[i].score,
			                           RM_GlobalData.wangzheInfo[i].roleId,RM_GlobalData.wangzheInfo[i].petId,
			                           RM_GlobalData.wangzheInfo[i].clothId,
			                           RM_GlobalData.wangzheInfo[i].level,i,RM_GlobalData.wangzheInfo[i].id,
			                           RM_GlobalData.wangzheInfo[i].time,RM_GlobalData.wangzheInfo[i].vip);
			
			mMainRankListObject.GetComponent<RankListComponent>().scrollViewCheck();
		}
	}
	
	/// <summary>
	/// Destroy is deferred until the end of the frame, so childCount stays constant while the loop
	/// runs; the old rows are still present during the same frame in which refreshFriendsList or
	/// refreshWangzheList adds the new ones.
	/// </summary>
	void clear(Transform parent)
	{
		for(int i = 0 ; i < parent.childCount ; i ++)
		{
			Destroy(parent.GetChild(i).gameObject);
		}
		
		parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// Opens the gift window and the energy purchase panel, adding the Energy behaviour to the new
	/// instance at runtime.
	/// </summary>
	public void addEnergy(GameObject obj)
	{

		RM_SoundManager.PlaySound("ClipButtonClick");
		mMainRightMenuObject.GetComponent<MainRightMenuComponent>().ShowGiftWindow(true);
		mEnergyObject = MenuSceneCommonMethod.initObject(preBuyEnergy,UIRoot,true);
		mEnergyObject.AddComponent<Energy>();
	}
	
	
	public void addCoins(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mMainRightMenuObject.GetComponent<MainRightMenuComponent>().ShowGiftWindow(true);
		mCoinDiamondEnergyDialogObject = MenuSceneCommonMethod.initObject(preCoinDiamodEnergyDialog,UIRoot,true);
		CoinAndDiamondDialogController d = mCoinDiamondEnergyDialogObject.GetComponent<CoinAndDiamondDialogController>();
		// Index 2 selects which purchase view the coin and diamond dialog opens with.
		d.initWithIndex(2);
	}
	
	/// <summary>
	/// Sends request 54 with an empty 256-byte buffer, the same request toVIPDialog sends; the
	/// reply is handled by addDiamondCallBack.
	/// </summary>
	public void addDiamond(GameObject obj)
	{//VIP界面
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		Waiting.instance.StartWaiting();
		
		RM_ByteBuffer _RM_ByteBuffer = new RM_ByteBuffer(256);
		
		RM_Common.NetworkManager.SendPacket(54, _RM_ByteBuffer.data, new RM_NetworkManager.ReceivePacket(addDiamondCallBack)); 			
	}			

	/// <summary>
	/// Parses the VIP reply and opens the VIP dialog straight into the recharge view. Layout: cost
	/// (uint16), VIP bit mask (uint16), goods count, then per item name, info, price, a pair count
	/// and that many key/value strings. vipDialogCallBack reads the same layout.
	/// </summary>
	private void addDiamondCallBack(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		mMainRightMenuObject.GetComponent<MainRightMenuComponent>().ShowGiftWindow(true);

		RM_ByteBuffer _RM_ByteBuffer=new RM_ByteBuffer(content.Length);
		// The reply is copied into a buffer sized to the content so the reads below walk it from
		// the start.
		_RM_ByteBuffer.writeBytes(content,0,uint.MaxValue);
		
		
		ushort cost = _RM_ByteBuffer.readUInt16();
		ushort vipActive = _RM_ByteBuffer.readUInt16();
		RM_GlobalData.vipProgress = cost;
		
		//setVipInfo
		ushort length = _RM_ByteBuffer.readUInt16();
		// Replaces the global price list on each reply instead of merging into it.
		RM_GlobalData.goodsPrices = new RM_GlobalData.GoodsPrice[length];
		for (int i = 0; i < length; i++) 
		{
			RM_GlobalData.goodsPrices[i] = new RM_GlobalData.GoodsPrice();
			RM_GlobalData.goodsPrices[i].GoodsName = _RM_ByteBuffer.readString();
			RM_GlobalData.goodsPrices[i].GoodsInfo = _RM_ByteBuffer.readString();
			RM_GlobalData.goodsPrices[i].GoodsPriceRMB = _RM_ByteBuffer.readUInt16();
			RM_GlobalData.goodsPrices[i].ProductPayPoint = new Dictionary<string, string>();
			
			string key = string.Empty;
			string value = string.Empty;
			ushort length2 = _RM_ByteBuffer.readUInt16();
			for (int j = 0; j < length2; j++) 
			{
				key = _RM_ByteBuffer.readString();
				value = _RM_ByteBuffer.readString();
				// Dictionary.Add throws on a repeated key, so each key may appear only once within
				// an item.
				RM_GlobalData.goodsPrices[i].ProductPayPoint.Add(key,value);
			}
		}

		
		// Expands the bit mask into one 0/1 flag per configured VIP level: a mask of 5 (binary
		// 101) gives 1, 0, 1, then zeros.
		int[] array = new int[RM_Config.userVIPs.Length];
		for (int i = 0; i < RM_Config.userVIPs.Length; ++i) 
		{
			array[i] = ((vipActive & (1 << i)) != 0) ? 1 : 0;
		}
		
		mVIPDialogObject = MenuSceneCommonMethod.initObject(preVIPDialog,UIRoot,true);
		mVIPDialogObject.transform.localScale = Vector3.one;
		mVIPDialogObject.GetComponent<RM_VIPController>().setVipInfo(array, cost);
		// Calls the dialog's own recharge handler with its recharge button, so it opens on that
		// view as though it had been clicked.
		mVIPDialogObject.GetComponent<RM_VIPController>().recharge(mVIPDialogObject.GetComponent<RM_VIPController>().rechargeBtn);//preRecord
	}
	
	/**----------Right Menu action------------*/
	void toRoleScene(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		RM_Request.getRoleListRequest(new RM_NetworkManager.ReceivePacket(_roleSceneGetRoleInfoCallback));
	}

	

	private void _roleSceneGetRoleInfoCallback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_Response.RoleInfoResponse( content);

		// Each sub-screen opener hides the side menus, creates the screen under UIRoot and pushes
		// it on the back stack; back pops it and restores the menus when the stack is empty.
		showBackButton();
		
		roleScene = MenuSceneCommonMethod.initObject(preRoleScene,UIRoot,true);
		// When the role screen is destroyed, roleSceneDestroyCallback copies the chosen role and
		// pet into the quiz list.
		roleScene.GetComponent<RMRoleController>().setDestroyCallback(roleSceneDestroyCallback);
		
		BackButtonScript.Push(roleScene);		
	}
	
	/// <summary>
	/// Copies the current role and pet ids into the player's competition entry and updates that
	/// player's row in the quiz list. The role sprite is "Role_S" + role id without an outfit (role
	/// 3 → "Role_S3") and "Cloth" + outfit id with one (outfit 12 → "Cloth12").
	/// </summary>
	void roleSceneDestroyCallback()
	{
		for(int i = 0 ; i < RM_GlobalData.competions.Length ; i ++)
		{
			if(RM_GlobalData.competions[i].userId == (int)RM_Common.NetworkManager.guid)
			{
				RM_GlobalData.competions[i].roleId = RM_Common.RoleProperty.id;
				RM_GlobalData.competions[i].petId = RM_Common.PetProperty.id;
				
				for(int j = 0 ; j < mQuizListWrapContent.childCount ; j ++)
				{
					GameObject tempObj = mQuizListWrapContent.transform.GetChild(j).gameObject;
					
					if(tempObj.GetComponent<ChildComponent>().RoleId == (int)RM_Common.NetworkManager.guid)
					{
						tempObj.GetComponent<ChildComponent>().roleSprite.spriteName = RM_Common.RoleProperty.clothId == 0
										? "Role_S" + RM_Common.RoleProperty.id : "Cloth" + RM_Common.RoleProperty.clothId;
						tempObj.GetComponent<ChildComponent>().petSprite.spriteName = "Pet" + RM_Common.PetProperty.id;
						break;
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Unlike the role, pet and accessory screens, the car screen opens without a server request.
	/// </summary>
	public void toCarScene(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		showBackButton();
		
		carScene = MenuSceneCommonMethod.initObject(preCarScene,UIRoot,true);
		
		BackButtonScript.Push(carScene);		
	}
	
	void toPetScene(GameObject obj)
	{
		// Below level 3 a message box built from localised strings explains the unlock level and
		// the method returns before the click sound.
		if(RM_Common.UserProperty._level < 3)
		{
			string sLevel = RM_StringEnum.text(StringEnum.Level);
			// Takes the first two characters of the localised level word for the message.
			string level = sLevel.Substring(0,2);
			
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.UserLevelRequire) + 3 + RM_StringEnum.text(StringEnum.JI) + RM_StringEnum.text(StringEnum.Unlock)  + RM_StringEnum.text(StringEnum.Petsystem) + "," + RM_StringEnum.text(StringEnum.Present) + level + RM_StringEnum.text(StringEnum.NotEnough), 0);
			
			return ;
		}
		
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		RM_Request.getRoleListRequest(new RM_NetworkManager.ReceivePacket(_petSceneGetRoleInfoCallback));
	}
	
	public void _petSceneGetRoleInfoCallback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_Response.RoleInfoResponse( content);
		
		showBackButton();
		petScene = MenuSceneCommonMethod.initObject(prePetScene,UIRoot,true);
		// Reuses the role screen's destroy callback, so leaving the pet screen also refreshes the
		// quiz list row.
		petScene.GetComponent<Getpetrequirst>().setDestroyCallback(roleSceneDestroyCallback);
		
		//just for rolescene visitor
		if(BackButtonScript.Actions.Count == 1)
		{
			petScene.GetComponent<Getpetrequirst>().setDestroyRoleCallback((GameObject.FindGameObjectWithTag("UIroot").transform.FindChild("_RoleScene_Main(Clone)")).
			                                                               GetComponent<RMRoleController>().
			                                                               CallbackFromAccessoryScene);
			
		}
		
		BackButtonScript.Push(petScene);
	}
	
	void toAssecoryScene(GameObject obj)
	{
		// Below level 2 a message is assembled from pieces cut out of two localised strings, and
		// the request is not sent.
		if(RM_Common.UserProperty._level < 2)
		{
			string sLevel = RM_StringEnum.text(StringEnum.Level);
			string level = sLevel.Substring(0,2);
			string mainAct = RM_StringEnum.text(StringEnum.MyAccessories);
			string main = mainAct.Substring(2,2);
			string prop = RM_StringEnum.text(StringEnum.Petsystem);
			string props = prop.Substring(2,2);
			
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.UserLevelRequire) + 2 + RM_StringEnum.text(StringEnum.JI) + RM_StringEnum.text(StringEnum.Unlock)  + main + props + "," + RM_StringEnum.text(StringEnum.Present) + level + RM_StringEnum.text(StringEnum.NotEnough), 0);
			
			return ;
		}
		
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		RM_Request.getRoleListRequest(new RM_NetworkManager.ReceivePacket(_assecorySceneGetRoleInfoCallback));
	}

	private void _assecorySceneGetRoleInfoCallback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_Response.RoleInfoResponse( content);
		
		showBackButton();
		
		accessoryScene = MenuSceneCommonMethod.initObject(preAssecoryScene,UIRoot,true);
		BackButtonScript.Push(accessoryScene);		
	}

	/// <summary>
	/// Sends the same request 54 as addDiamond, but vipDialogCallBack opens the dialog on its
	/// default view and leaves the gift window alone.
	/// </summary>
	public void toVIPDialog(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		Waiting.instance.StartWaiting();
		
		RM_ByteBuffer _RM_ByteBuffer = new RM_ByteBuffer(256);
		
		RM_Common.NetworkManager.SendPacket(54, _RM_ByteBuffer.data, new RM_NetworkManager.ReceivePacket(vipDialogCallBack)); 			
	}
	
	private void vipDialogCallBack(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_ByteBuffer _RM_ByteBuffer=new RM_ByteBuffer(content.Length);
		_RM_ByteBuffer.writeBytes(content,0,uint.MaxValue);
		
		
		ushort cost = _RM_ByteBuffer.readUInt16();
		ushort vipActive = _RM_ByteBuffer.readUInt16();
		RM_GlobalData.vipProgress = cost;
		
		//setVipInfo
		ushort length = _RM_ByteBuffer.readUInt16();
		RM_GlobalData.goodsPrices = new RM_GlobalData.GoodsPrice[length];
		for (int i = 0; i < length; i++) 
		{
			RM_GlobalData.goodsPrices[i] = new RM_GlobalData.GoodsPrice();
			RM_GlobalData.goodsPrices[i].GoodsName = _RM_ByteBuffer.readString();
			RM_GlobalData.goodsPrices[i].GoodsInfo = _RM_ByteBuffer.readString();
			RM_GlobalData.goodsPrices[i].GoodsPriceRMB = _RM_ByteBuffer.readUInt16();
			RM_GlobalData.goodsPrices[i].ProductPayPoint = new Dictionary<string, string>();
			
			string key = string.Empty;
			string value = string.Empty;
			ushort length2 = _RM_ByteBuffer.readUInt16();
			for (int j = 0; j < length2; j++) 
			{
				key = _RM_ByteBuffer.readString();
				value = _RM_ByteBuffer.readString();
				RM_GlobalData.goodsPrices[i].ProductPayPoint.Add(key,value);
			}
		}

		
		int[] array = new int[RM_Config.userVIPs.Length];
		for (int i = 0; i < RM_Config.userVIPs.Length; ++i) 
		{
			array[i] = ((vipActive & (1 << i)) != 0) ? 1 : 0;
		}
		
		// Created with false as initObject's last argument, while the other dialogs here pass
		// true.
		vipDialog = MenuSceneCommonMethod.initObject(preVIPDialog,UIRoot,false);
		vipDialog.transform.localScale = Vector3.one;
		vipDialog.GetComponent<RM_VIPController>().setVipInfo(array,cost);
	}

	//----------------------------------------------------------

	//演唱会按钮	
	public void toConcertScene(GameObject obj)
	{
		// Below level 5 the concert screen stays locked and a message names the required level.
		if(RM_Common.UserProperty._level < 5)
		{
			string sLevel = RM_StringEnum.text(StringEnum.Level);
			string level = sLevel.Substring(0,2);
			string prop = RM_StringEnum.text(StringEnum.Petsystem);
			string props = prop.Substring(2,2);
			
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.UserLevelRequire) + 5 + RM_StringEnum.text(StringEnum.JI) + RM_StringEnum.text(StringEnum.Unlock) + RM_StringEnum.text(StringEnum.xunyan) + props + "," + RM_StringEnum.text(StringEnum.Present) + level + RM_StringEnum.text(StringEnum.NotEnough), 0);
			
			return ;
		}
		
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		RM_Request.concertRequest(new RM_NetworkManager.ReceivePacket(_concertSceneCallback));
		
	}
	
	/// <summary>
	/// Parses the concert reply into RM_ConcertProperty before the screen opens. Order: popularity
	/// (uint32), popularity ranking (uint32), city id (uint16), area, country and world progress,
	/// flower level (bytes), reward points (uint16), then three bonus states (bytes).
	/// </summary>
	private void _concertSceneCallback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_ByteBuffer _RM_ByteBuffer=new RM_ByteBuffer(256);
		_RM_ByteBuffer.writeBytes(content,0,uint.MaxValue);
		
		RM_ConcertProperty._populationValue = (int)_RM_ByteBuffer.readUInt32();
		
		RM_GlobalData.Popularity = (uint)RM_ConcertProperty._populationValue;
		
		//Task--忠于粉丝
		for (int i = 0; i < RM_GlobalData.myMainAchivements.Count; ++i)
		{
			RM_Config.MainTask mainTask = TaskTool.getMainTaskConfig((short)RM_GlobalData.myMainAchivements[i].id);
			if (mainTask.questType == 23)
			{
				RM_GlobalData.myMainAchivements[i].process = (uint)RM_ConcertProperty._populationValue;
				if (RM_GlobalData.myMainAchivements[i].process < mainTask.param1)
				{
					RM_GlobalData.myMainAchivements[i].isFinished = false;
				}
				else
				{
					RM_GlobalData.myMainAchivements[i].isFinished = true;
				}
			}
		}
		//end Task
		
		RM_ConcertProperty._populationRanking = (int)_RM_ByteBuffer.readUInt32();
		
		RM_ConcertProperty._cityId = (short)_RM_ByteBuffer.readUInt16();
		
		// Finds the configured city for the reply's city id, then its province; with no matching
		// city the previous province id is kept.
		for(int i = 0 ; i < RM_Config.cityNames.Length ; i ++)
		{
			if(RM_Config.cityNames[i].id == RM_ConcertProperty._cityId)
			{
				
				for(int j = 0 ; j < RM_Config.provinceNames.Length ; j ++)
				{
					if(RM_Config.provinceNames[j].id == RM_Config.cityNames[i].provinceId)
					{
						RM_ConcertProperty._provinceId = (byte)RM_Config.provinceNames[j].id;
						break;
					}
				}
				
				break;
			}
		}
		
		//加权后百分比//0区域//1国家//2世界
		RM_ConcertProperty.areaDisplayProgress = (int)_RM_ByteBuffer.readUInt8();
		RM_ConcertProperty.countryDisplayProgress = (int)_RM_ByteBuffer.readUInt8();
		RM_ConcertProperty.worldDisplayProgress = (int)_RM_ByteBuffer.readUInt8();
		
		RM_ConcertProperty.FlowerLevel = (int)_RM_ByteBuffer.readUInt8();
		
		RM_ConcertProperty.rewardPoint = (short)_RM_ByteBuffer.readUInt16();
		
		RM_ConcertProperty.bonusOneState = (int)_RM_ByteBuffer.readUInt8();
		RM_ConcertProperty.bonusTwoState = (int)_RM_ByteBuffer.readUInt8();
		RM_ConcertProperty.bonusThreeState = (int)_RM_ByteBuffer.readUInt8();
		
		showBackButton();
		
		concertScene = MenuSceneCommonMethod.initObject(preConcertScene,UIRoot,true);
		BackButtonScript.Push(concertScene);
	}


	/// <summary>
	/// With a null object, used for the notice board path, the race preparation screen opens with
	/// no click sound. The button named "RunningButton" opens the same screen; any other button
	/// creates it with every child hidden and puts the model selection screen in front.
	/// </summary>
	public void toReadyGameScene(GameObject obj)
	{//准备比赛界面
		if(obj == null)//公告板
		{
			readyScene = MenuSceneCommonMethod.initObject (preReadyGameScene,UIRoot,true);
			showBackButton();
			RM_GlobalData.isGQmodel = false;
			BackButtonScript.Push(readyScene);
			return;
		}
		
		if(obj != null)//大过关条
		{
			RM_SoundManager.PlaySound("ClipButtonClick");
		}

		showBackButton();
		if("RunningButton" == obj.name)
		{
			readyScene = MenuSceneCommonMethod.initObject (preReadyGameScene,UIRoot,true);
		}
		else
		{
			readyScene = MenuSceneCommonMethod.initObject (preReadyGameScene,UIRoot,true);
			for(int i=0; i<readyScene.transform.childCount; i++)
				readyScene.transform.GetChild(i).gameObject.SetActive(false);
			// readyScene now refers to the model selection screen, so that screen is what the back
			// stack pops first.
			readyScene = MenuSceneCommonMethod.initObject (preModelselctScene,UIRoot,true);
			// GuanqiaModel is read from this controller's own GameObject, so it has to sit on the
			// same object.
			gameObject.GetComponent<GuanqiaModel>().SearchBTN();
		}
		RM_GlobalData.isGQmodel = false;
		BackButtonScript.Push(readyScene);
	}
	
	/// <summary>
	/// The mail red dot is cleared on click, before the mail list reply arrives.
	/// </summary>
	void emailDialogShow(GameObject obj)
	{
		mMainRankListObject.GetComponent<RankListComponent>().setRedPointActive(false);
		
		RM_SoundManager.PlaySound("ClipButtonClick");
		RM_Request.getEmail(new RM_NetworkManager.ReceivePacket(getEmailListCallback));
	}
	
	void settingDialogShow(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mSystemSettingDialogObject = MenuSceneCommonMethod.initObject(preSystemSettingDialog,UIRoot,true);
	}
	
	void taskDialogShow(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mTaskAndActivityDialogObject = MenuSceneCommonMethod.initObject(preTaskAndActivityDialog,UIRoot,true);
	}
	
	void mainTaskDialogShow(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mMainTaskDialogObject = MenuSceneCommonMethod.initObject(preMainTaskDialog,UIRoot,true);
	}
	
	void campaignDialogShow(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mCampaignDialogObject = MenuSceneCommonMethod.initObject(preCampaignDialog,UIRoot,true);
		// Opening the campaign dialog clears the task red dot that the login checks in Awake may
		// have set.
		mMainRankListObject.GetComponent<RankListComponent>().setRedPointActiveTask(false);
	}
	
	/// <summary>
	/// Only the first click sends a request; the button does nothing after that.
	/// </summary>
	public void friendsListShow(GameObject obj)
	{
		if(!isInvite)
		{
			RM_Request.getFriendListRequest(new RM_NetworkManager.ReceivePacket(getFriendListCallback));
			isInvite = true;
		}
	}

	public void wangzheListShow(GameObject obj)
	{
		if(!isInviteForWangzhe)
		{
			RM_Request.getWangzheListRequest(new RM_NetworkManager.ReceivePacket(getWangzheLstCallback));
			isInviteForWangzhe = true;
		}
	}
	
	void groupListShow(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mGroupIntrouctionDialogObject = MenuSceneCommonMethod.initObject(preGroupIntrouctionDialog,UIRoot,true);
	}
	void wangzheRuleShow(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mGroupIntrouctionDialogObject = MenuSceneCommonMethod.initObject(preWangzheRuleDialog,UIRoot,true);
	}
	
	void addFriendsDialogShow(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mAddFriendsDialogObject = MenuSceneCommonMethod.initObject(preAddFriendsDialog,UIRoot,true);
	}
	
	void AchievementShow(GameObject obj)//成就目标
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		mAchievement = MenuSceneCommonMethod.initObject(preAchievement,UIRoot,true);
	}
	
	/// <summary>
	/// Switches the menu into sub-screen mode: both side menus and the level component are hidden
	/// and the top bar's back button is shown.
	/// </summary>
	void showBackButton()
	{
		mMainRightMenuObject.SetActive(false);
		mMainRankListObject.SetActive(false);
		
		mLevelComponent.SetActive(false);
		mBackButton.SetActive(true);
	}
	
	/*this function is being called by all subWindow`s back button */
	public void back(GameObject obj)
	{
		BackButtonScript.Pop();
		RM_SoundManager.PlaySound("ClipButtonClick");
		if (BackButtonScript.Actions.Count == 0)
		{
			mMainRankListObject.SetActive(true);
			mMainRightMenuObject.SetActive(true);
			mLevelComponent.SetActive(true);
			mBackButton.SetActive(false);			
		}
	}
	
	/*-----------request functions----------*/
	private void getFriendListCallback(int state, byte[] content)
	{
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}
		
		RM_Response.FriendListResponse( content);
		
		clear(mFriendsListWrapContent);
		refreshFriendsList();
	}

	private void getWangzheLstCallback(int state, byte[] content)
	{
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}
		
		RM_Response.WangzheListResponse( content);
		
		clear(mWangzheListWrapContent);
		refreshWangzheList();
	}
	
	/*邮箱信息*/
	private void getEmailListCallback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}
		
		RM_Response.EmailListResponse( content);
		
		mEnergyAndEmailDialogObject = MenuSceneCommonMethod.initObject(preEnergyAndEmailDialog,UIRoot,true);
	}

	/// <summary>
	/// Poll started by InvokeRepeating in Awake; its reply drives the mail dot, friend list
	/// refresh, notice board and marquee.
	/// </summary>
	private void requestNewInfo()
	{
		RM_Request.newInfoRequest(new RM_NetworkManager.ReceivePacket(getNewInfoCallback));
	}
	
	/// <summary>
	/// Reads every field of the reply before the scene check: new-mail flag, friend ranking change
	/// flag, notice text and marquee text.
	/// </summary>
	private void getNewInfoCallback(int state, byte[] content)
	{
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_ByteBuffer _RM_ByteBuffer = new RM_ByteBuffer(content.Length);
		_RM_ByteBuffer.writeBytes(content,0,uint.MaxValue);
		
		byte hasNewEmail = _RM_ByteBuffer.readUInt8();
		byte friendsLevel = _RM_ByteBuffer.readUInt8();
		string noticeBoard = _RM_ByteBuffer.readString();
		string marquee = _RM_ByteBuffer.readString();//走马灯

		// A reply arriving after another scene has loaded is dropped before any UI is touched.
		if(!Application.loadedLevelName.Equals("MainScene"))
		{
			return;
		}

		if(hasNewEmail != 0)
		{//邮件提示
			mMainRankListObject.GetComponent<RankListComponent>().setRedPointActive(true);           
		}
		else
		{
			mMainRankListObject.GetComponent<RankListComponent>().setRedPointActive(false);
		}
		
		// A non-zero flag requests the friend list again, which rebuilds the friend ranking rows.
		if(friendsLevel != 0)
		{//好友排行榜
			requestFriendList();
		}
		
		// On alternate replies the server notice is shown when not empty; on the others, or when
		// it is empty, the locally built summary is used, and the typewriter effect restarts
		// either way.
		if(receiveNotice > 0)
		{
			if(noticeBoard.Length > 0)
			{
				mNoticeBoardLabel.text = noticeBoard;
				mNoticeBoardLabel.gameObject.GetComponent<TypewriterEffect>().ResetToBeginning();
			}
			else
			{
				setNoticeBoardText();
			}
			receiveNotice = 0;
		}
		else
		{
			setNoticeBoardText();
			receiveNotice ++;
		}
		
		// The marquee panel sits three levels above its label; it is shown while there is text and
		// hidden when the text is empty.
		if(marquee.Length > 0)
		{//走马灯
			mMainTopMenuObject.GetComponent<TopMenuComponent>().zoumadengLabel.text = marquee;
			
			if(!mMainTopMenuObject.GetComponent<TopMenuComponent>().zoumadengLabel.transform.parent.parent.parent.gameObject.activeSelf)
			{
				mMainTopMenuObject.GetComponent<TopMenuComponent>().zoumadengLabel.transform.parent.parent.parent.gameObject.SetActive(true);
			}
		}
		else
		{
			mMainTopMenuObject.GetComponent<TopMenuComponent>().zoumadengLabel.transform.parent.parent.parent.gameObject.SetActive(false);
		}
	}

	//公告板内容
	void setNoticeBoardText()
	{
		if(RM_Common.NetworkManager.OFFLINMODE)
		{
			return;
		}

		string noticeBoard = string.Empty;
		
		noticeBoard += RM_Config.charStrings[112].characterString + RM_Config.charStrings[113].characterString;
		
		int rank = 0;
		int coins = 0;
		byte groupId = RM_GlobalData.groupId;
		
		// rank is the 1-based position of the player's entry in the competition list and stays 0
		// when no entry matches.
		for(int i = 0 ; i < RM_GlobalData.competions.Length ; i ++)
		{
			if(RM_GlobalData.competions[i].userId == (long)RM_Common.NetworkManager.guid)
			{
				rank = i+1;
				
				noticeBoard += (i + 1) + ",";
				break;
			}
		}
		
		noticeBoard += RM_StringEnum.text(StringEnum.RunOut).Substring(0,1) + RM_StringEnum.text(StringEnum.Day) + RM_Config.charStrings[114].characterString.Substring(2,3) + " ";
		
		byte myGroup = 0;
		
		// A rank at or above promoteRank moves the player up one group; beyond demoteRank moves
		// down one unless already in group 0, in which case myGroup stays 0 and the result reads
		// as staying.
		if(rank <= RM_Config.groupRules[RM_GlobalData.groupId].promoteRank)
		{
			myGroup = (byte)(groupId + 1);
		}
		else if(rank > RM_Config.groupRules[RM_GlobalData.groupId].demoteRank)
		{
			if(groupId > 0)
			{
				myGroup = (byte)(groupId - 1);
			}
		}
		else
		{
			myGroup = groupId;
		}

		// Maps the rank to a reward bucket: 1, 2 and 3 get their own, then 4–5, 6–10, 11–20, 21–30
		// and everything beyond; rank 0 gives bucket 0.
		if(rank == 0)
		{
			coins = 0;
		}
		else if(rank == 1)
		{
			coins = 1;			
		}
		else if(rank == 2)
		{
			coins = 2;			
		}
		else if(rank == 3)
		{
			coins = 3;			
		}
		else if(rank >= 4 && rank <= 5)
		{
			coins = 4;			
		}
		else if(rank >= 6 && rank <= 10)
		{
			coins = 5;			
		}
		else if(rank >= 11 && rank <= 20)
		{
			coins = 6;			
		}
		else if(rank >= 21 && rank <= 30)
		{
			coins = 7;			
		}
		else
		{
			coins = 8;
		}
		
		// The award is found by type 5 and a parameter of group id × 100 + bucket: group 1 with
		// rank 15 (bucket 6) looks for 106. Only the first match is used, and a second reward is
		// added only when its type is not 0.
		foreach(RM_Config.Award award in RM_Config.awards)
		{
			if(award.type == 5 && award.param == (int)(groupId*100+coins))
			{
				noticeBoard += RM_StringEnum.text(StringEnum.Coins) + "x" + award.rewardAmount1 + ",";
				
				if(award.rewardType2 != 0)
				{
					noticeBoard += RM_Config.charStrings[award.rewardParam2 - 151].characterString.Substring(0,2) + RM_Config.charStrings[115].characterString + "x1,";
				}
				
				break;
			}
		}
		
		// Comparing myGroup with the current group picks the up, down or stay phrase, followed by
		// the name of the resulting group from the same string table refreshData uses.
		if(myGroup > groupId)
		{
			noticeBoard += RM_Config.charStrings[116].characterString + RM_Config.charStrings[myGroup].characterString;
		}
		else if(myGroup < groupId)
		{
			noticeBoard += RM_Config.charStrings[117].characterString + RM_Config.charStrings[myGroup].characterString;
		}
		else
		{
			noticeBoard += RM_Config.charStrings[118].characterString + RM_Config.charStrings[myGroup].characterString;
		}
		
		mNoticeBoardLabel.text = noticeBoard;
		mNoticeBoardLabel.gameObject.GetComponent<TypewriterEffect>().ResetToBeginning();
	}
	#endregion
	
	public GameObject randomStore;
	public GameObject everydayReward;
	
	//商店按钮
	public void toStoreScene(GameObject obj)
	{
		byte get = 0;
		RM_SoundManager.PlaySound("ClipButtonClick");
		mRandomStoreButtonObject = MenuSceneCommonMethod.initObject(randomStore,UIRoot,true);
		RM_Request.RandomStore(get,new RM_NetworkManager.ReceivePacket(mRandomStoreButtonObject.GetComponent<RandomStore>().getRandomstoreCallback));
		obj.transform.GetChild(1).gameObject.SetActive(false);
		obj.transform.GetChild(2).gameObject.SetActive(false);
	}
	
	public GameObject notice;
	public GameObject competionAward;
	
	/// <summary>
	/// Called from the poll reply, without the once-only guard that friendsListShow uses.
	/// </summary>
	private void requestFriendList()
	{
		RM_Request.getFriendListRequest(new RM_NetworkManager.ReceivePacket(getFriendListCallback));
	}
	
	/// <summary>
	/// Two-step load: the role list is fetched first, and its callback then fetches the outfit list
	/// before the outfit screen opens.
	/// </summary>
	void toChangeClothScene(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		RM_Request.getRoleListRequest(new RM_NetworkManager.ReceivePacket(_clothSceneGetRoleInfoCallback));
	}
	
	void toBattleModePanel(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		// The battle panel is created beside this menu under its parent, not under UIRoot, and is
		// not pushed on the back stack.
		mBattlePanel = MenuSceneCommonMethod.initObject(preBattlePanel,transform.parent,true);
	}

	private void _clothSceneGetRoleInfoCallback(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_Response.RoleInfoResponse( content);
		RM_Request.getClothList(new RM_NetworkManager.ReceivePacket(changeClothCallback));
	}


	/// <summary>
	/// Creates the outfit screen beside this menu, sets it to the current role and moves it 36
	/// units down. This object is then deactivated, so OnDisable runs now and OnEnable runs again
	/// when it is shown.
	/// </summary>
	private void changeClothCallback(int state,byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if (!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}

		RM_Response.ClothListResponse( content);
		showBackButton();
		
		clothScene = MenuSceneCommonMethod.initObject(preChangeCloth,transform.parent,true);
		clothScene.GetComponent<RMClothController>().SetRoleId(RM_Common.RoleProperty.id);
		// Shares roleSceneDestroyCallback, so closing the outfit screen updates the player's quiz
		// list sprites with the chosen outfit.
		clothScene.GetComponent<RMClothController>().setDestroyCallback(roleSceneDestroyCallback);
		clothScene.transform.localPosition = new Vector3(0,-36,0);
		this.gameObject.SetActive(false);
		BackButtonScript.Push(clothScene);
	}

}
