// The start's task, reward and VIP screens of the main menu: the daily task, the activities, the
// achievements, the daily login and competition awards, the notice, the VIP and recharge dialog,
// the week card, the invest plans, the gift-pack shop and the gift-code panel: prefabs with the
// game's components, the named children their code looks up and the inspector references it reads.
using System.Linq;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	static partial void TaskScreens(MainSceneController main)
	{
		main.preCampaignDialog = CampaignDialog();
		main.preTaskAndActivityDialog = DailyTaskDialog(Prefab("TaskDialog", typeof(UIPanel)));
		main.preMainTaskDialog = Prefab("MainTaskDialog", typeof(UIPanel), typeof(MainTaskController));
		main.preAchievement = AchievementDialog();
		main.preVIPDialog = VIPDialog();
		main.notice = NoticeDialog();
		main.competionAward = CompetitionAwardDialog(main.notice);
		main.everydayReward = EverydayRewardDialog(main.competionAward, main.notice);

		// The marquee label sits three levels under the ticker panel, which the news poll shows or hides.
		main.preMainTopMenu.GetComponent<TopMenuComponent>().zoumadengLabel = Child(main.preMainTopMenu, "Marquee/Panel/Clip/zoumadengLabel", typeof(UILabel)).GetComponent<UILabel>();
		// The rank list's task red point (activities) and achievement red point.
		foreach (string point in new[] { "RedPointOnTask", "RedPointOnMainTask" })
			Child(main.preMainRankList, point).SetActive(false);

		// The right menu's gift-pack shop, week-card button and invest button.
		main.preMainRightMenu.GetComponent<MainRightMenuComponent>().preBrotherGiftWindow = GiftShop();
		GameObject weekCard = Child(main.preMainRightMenu, "weekCardButton", typeof(BoxCollider), typeof(RM_VIPWeekAward));
		weekCard.GetComponent<RM_VIPWeekAward>().preWeekCardPanel = WeekCardPanel();
		GameObject invest = Child(main.preMainRightMenu, "investButton", typeof(BoxCollider), typeof(RM_Invest));
		Child(invest, "RedPoint").SetActive(false);
		InvestScreens(invest.GetComponent<RM_Invest>());
	}

	static UILabel LabelAt(GameObject parent, string path)
	{
		return Child(parent, path, typeof(UILabel)).GetComponent<UILabel>();
	}

	/// <summary>A reward slot (named "1", "2", ...) with its icon and amount; inactive until filled.</summary>
	static GameObject RewardSlot(GameObject parent, string path, params string[] labels)
	{
		GameObject slot = Child(parent, path, typeof(RM_IconInfo));
		Child(slot, "Ico", typeof(UISprite));
		foreach (string label in labels.DefaultIfEmpty("Label"))
			LabelAt(slot, label);
		slot.SetActive(false);
		return slot;
	}

	/// <summary>The star marks of a reward icon, one child per quality.</summary>
	static GameObject StarMarks(string name)
	{
		GameObject stars = Prefab(name);
		for (int quality = 0; quality <= 5; quality++)
			Child(stars, quality.ToString()).SetActive(false);
		return stars;
	}

	/// <summary>
	/// The daily task dialog on go: step, goal, progress bar (the same slider as the bar the claim
	/// checks), two reward slots and the claim button (its sprite and label are children 0 and 1).
	/// </summary>
	static GameObject DailyTaskDialog(GameObject go)
	{
		TaskDialogController task = go.AddComponent<TaskDialogController>();
		task.taskStepLabel = LabelAt(go, "taskStepLabel").gameObject;
		task.taskInfo = LabelAt(go, "taskInfo").gameObject;
		task.taskCourseBar = Child(go, "taskCourseBar", typeof(UISlider));
		task.taskSliderBar = task.taskCourseBar.GetComponent<UISlider>();
		LabelAt(task.taskCourseBar, "PercentLabel");
		task.getButton = Button(go, "getButton", typeof(UIButton));
		Child(task.getButton, "Sprite", typeof(UISprite));
		LabelAt(task.getButton, "Label");
		task.taskReward = Child(go, "taskReward");
		for (int i = 1; i <= 2; i++)
			RewardSlot(task.taskReward, i.ToString());
		Child(go, "closeButton", typeof(BoxCollider));
		Wire(go);
		return go;
	}

	/// <summary>
	/// The activities dialog: the campaign names on the left, each campaign's cards in a centred
	/// scroll view (the centring sits four levels under the dialog), and the daily task.
	/// </summary>
	static GameObject CampaignDialog()
	{
		GameObject dialog = Prefab("CampaignDialog", typeof(UIPanel), typeof(RM_Activity));
		RM_Activity activity = dialog.GetComponent<RM_Activity>();
		activity.task = DailyTaskDialog(Child(dialog, "Task")).GetComponent<TaskDialogController>();
		Child(dialog, "Names/Scroll", typeof(UIPanel), typeof(UIScrollView));
		activity.nameContainer = Child(dialog, "Names/Scroll/Grid", typeof(GridContainer)).transform;
		Child(dialog, "Infos/Bg/Scroll", typeof(UIPanel), typeof(UIScrollView));
		activity.infoContainer = Child(dialog, "Infos/Bg/Scroll/Grid", typeof(GridContainer), typeof(RM_Activity_CenterOnchild)).transform;
		activity.coc = activity.infoContainer.GetComponent<RM_Activity_CenterOnchild>();
		activity.preNameBtn = Child(dialog, "preNameBtn", typeof(BoxCollider));
		foreach (string arrow in new[] { "preInfoBtn", "nextInfoBtn" })
			Child(dialog, arrow + "/Button", typeof(BoxCollider));
		activity.preInfoBtn = Child(dialog, "preInfoBtn");
		Child(dialog, "animation").SetActive(false);

		activity.activityName = Prefab("ActivityName", typeof(UISprite), typeof(BoxCollider), typeof(RM_Activity_CenterSelect));
		LabelAt(activity.activityName, "Label");
		Child(activity.activityName, "NEW").SetActive(false);

		// A campaign card: its claim button (label, highlight), and the three layouts the types use.
		activity.activityInfo = Prefab("ActivityInfo", typeof(RM_Activity_Info));
		LabelAt(activity.activityInfo, "Name");
		LabelAt(activity.activityInfo, "Date");
		GameObject claim = Child(activity.activityInfo, "Btn", typeof(BoxCollider), typeof(RM_Activity_Reward));
		LabelAt(claim, "Label");
		Child(claim, "Sprite", typeof(UISprite)).SetActive(false);
		foreach (string layout in new[] { "Type1", "Type2" })
		{
			GameObject set = Child(activity.activityInfo, layout);
			foreach (string label in new[] { "Label1", "Label2", "Step" })
				LabelAt(set, label);
			LabelAt(Child(set, "Slider", typeof(UISlider)), "Label");
			for (int i = 1; i <= 5; i++)
				RewardSlot(set, i.ToString());
			set.SetActive(false);
		}
		GameObject type3 = Child(activity.activityInfo, "Type3");
		LabelAt(type3, "Label");
		Child(type3, "Sprite", typeof(UISprite));
		type3.SetActive(false);
		activity.preStars = StarMarks("Stars");
		Wire(dialog);
		return dialog;
	}

	/// <summary>
	/// The achievement dialog: the player's level info, one star per experience point of the next
	/// level, the reward of the next level, and the list of main tasks.
	/// </summary>
	static GameObject AchievementDialog()
	{
		GameObject dialog = Prefab("Achievement", typeof(UIPanel), typeof(CreatAchieve));
		CreatAchieve achieve = dialog.GetComponent<CreatAchieve>();
		achieve.blackStars = Child(dialog, "blackStars", typeof(BoxCollider)).transform;
		// as many as the most any level asks (the last level's is the unreachable cap)
		for (int i = 0; i < RM_Config.userLevelUps.Where(l => l.reqEXP != uint.MaxValue).Max(l => l.reqEXP); i++)
		{
			GameObject star = Child(dialog, "blackStars/" + i, typeof(UISprite));
			Child(star, "Light");
			Child(star, "Shine", typeof(ParticleSystem));
			Child(star, "LevelUp", typeof(ParticleSystem));
		}
		achieve.grid = Child(dialog, "Panel/Scroll/grid", typeof(UIGrid)).transform;
		achieve.scroll = Child(dialog, "Panel/Scroll", typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		achieve.award = Child(dialog, "award").transform;
		foreach (string box in new[] { "_1", "_2" })
			LabelAt(Child(dialog, "award/" + box, typeof(UISprite)), "Label");

		// A main task row: its first child holds the text, the progress, the icon and the claim
		// button, whose stars show the experience it gives.
		achieve.preAchieveItem = Prefab("AchieveItem");
		GameObject row = Child(achieve.preAchieveItem, "Item");
		LabelAt(row, "DescribeL");
		LabelAt(row, "Amounts");
		Child(row, "DW/Logo", typeof(UISprite));
		GameObject button = Button(row, "Button", typeof(UIButton));
		for (int i = 0; i <= 5; i++)
			Child(button, "Star/s" + i).SetActive(false);
		achieve.preStar = Prefab("Star", typeof(UISprite));
		achieve.PreLevelUpPanel = Prefab("LevelUpPanel", typeof(UIPanel), typeof(RM_UserLevelUp));
		foreach (string label in new[] { "DescLabel", "LastLabel", "NowLabel" })
			LabelAt(achieve.PreLevelUpPanel, label);
		Wire(achieve.PreLevelUpPanel);
		Wire(dialog);
		return dialog;
	}

	/// <summary>
	/// The VIP dialog: progress, one page a VIP level (in a grid centred four levels under the
	/// dialog, shown once filled) and the recharge panel with the six diamond packs.
	/// </summary>
	static GameObject VIPDialog()
	{
		GameObject dialog = Prefab("VIPDialog", typeof(UIPanel), typeof(RM_VIPController));
		RM_VIPController vip = dialog.GetComponent<RM_VIPController>();
		LabelAt(Button(dialog, "rechargeBtn", typeof(UIButton)), "Label");
		vip.preVipInfo = Child(dialog, "VipInfo");
		Child(dialog, "VipInfo/Pages/Scroll", typeof(UIPanel), typeof(UIScrollView));
		vip.grid = Child(dialog, "VipInfo/Pages/Scroll/grid", typeof(UIGrid), typeof(RM_VIP_CenterOnChild)).transform;
		vip.grid.gameObject.SetActive(false);
		vip.coc = vip.grid.GetComponent<RM_VIP_CenterOnChild>();

		vip.preVIPaward = Prefab("VIPaward");
		Child(vip.preVIPaward, "Scroll/Desc", typeof(UILabel), typeof(BoxCollider)).GetComponent<BoxCollider>().enabled = false;
		LabelAt(vip.preVIPaward, "Label");
		LabelAt(Button(vip.preVIPaward, "Button", typeof(UIButton)), "Label");
		for (int i = 1; i <= 3; i++)
			RewardSlot(vip.preVIPaward, "Awards/" + i, "Label", "Name");
		vip.preStars = StarMarks("Stars");

		// The recharge panel (shown by the recharge tab); its packs' VIP labels are in AddDiamond,
		// two levels under the dialog.
		vip.preCoinDiamodEnergyDialog = Child(dialog, "Recharge");
		foreach (string pack in new[] { "diamondOne", "diamondTwo", "diamondThree", "diamondFour", "diamondFive", "diamondSix" })
			typeof(RM_VIPController).GetField(pack).SetValue(vip, Button(vip.preCoinDiamodEnergyDialog, pack, typeof(UIButton)));
		AddDiamond packs = Child(vip.preCoinDiamodEnergyDialog, "Packs", typeof(AddDiamond)).GetComponent<AddDiamond>();
		packs.VIP = Enumerable.Range(0, 6).Select(i => LabelAt(packs.gameObject, "VIP" + i)).ToArray();
		packs.Sell = Enumerable.Range(0, 6).Select(i => Child(packs.gameObject, "Sell" + i)).ToArray();
		packs.Partical = Enumerable.Range(0, 3).Select(i => Child(packs.gameObject, "Partical" + i)).ToArray();
		Wire(dialog);
		vip.preCoinDiamodEnergyDialog.SetActive(false);
		return dialog;
	}

	/// <summary>The notice (a web page) with its close button; its first child's first child is anchored to the UI root.</summary>
	static GameObject NoticeDialog()
	{
		GameObject notice = Prefab("Notice", typeof(UIPanel), typeof(RM_Notice));
		Child(notice, "Bg/Frame", typeof(UISprite));
		Wire(notice);
		return notice;
	}

	/// <summary>
	/// Yesterday's competition award: the claim button (CompetionAward) sits under the panel that
	/// holds the player's card; the dialog's second child holds the promotion and demotion views.
	/// </summary>
	static GameObject CompetitionAwardDialog(GameObject notice)
	{
		GameObject award = Prefab("CompetionAward", typeof(UIPanel));
		GameObject button = Child(award, "Panel/GetAwardBtn", typeof(BoxCollider), typeof(CompetionAward));
		GameObject group = Child(award, "Group");
		foreach (string view in new[] { "Up", "Down" })
		{
			LabelAt(group, view + "/Group");
			LabelAt(group, view + "/DescLabel");
			Child(group, view + "/Icon", typeof(UISprite));
			Child(group, view).SetActive(false);
		}
		CompetionAward competion = button.GetComponent<CompetionAward>();
		competion.notice = notice;
		competion.firework = Prefab("Firework");
		competion.panel = group;
		Child(LabelAt(button, "diamond").gameObject, "Icon", typeof(UISprite));
		Wire(award);
		return award;
	}

	/// <summary>
	/// The daily login award: four fixed children, then the seven days (children 4 to 10); each day
	/// takes a tap (GetEveryDayAward) once EveryAward enables today's collider.
	/// </summary>
	static GameObject EverydayRewardDialog(GameObject competionAward, GameObject notice)
	{
		GameObject reward = Prefab("EverydayReward", typeof(UIPanel), typeof(EveryAward));
		foreach (string part in new[] { "Bg", "Title", "Tip", "Frame" })
			Child(reward, part);
		for (int day = 1; day <= 7; day++)
		{
			GameObject slot = Child(reward, "Day" + day, typeof(BoxCollider), typeof(GetEveryDayAward));
			slot.GetComponent<BoxCollider>().enabled = false;
			GetEveryDayAward get = slot.GetComponent<GetEveryDayAward>();
			get.competionAward = competionAward;
			get.notice = notice;
			LabelAt(slot, "AwardAmounts");
			Child(slot, "AwardPic", typeof(UISprite));
			Child(slot, "Coin", typeof(UISprite));
			foreach (string mark in new[] { "Select", "Flash", "Get", "BlackBoard" })
				Child(slot, mark, typeof(UISprite)).SetActive(false);
			LabelAt(slot, "Sprite/Label");
			Child(slot, "Sprite").SetActive(false);
		}
		Button(reward, "CloseBtn", typeof(CloseDialog));
		Wire(reward);
		return reward;
	}

	/// <summary>The week card's purchase panel: its first child holds the OK and cancel buttons, and the VIP level the card leads to.</summary>
	static GameObject WeekCardPanel()
	{
		GameObject panel = Prefab("BuyWeekCardPanel", typeof(UIPanel));
		LabelAt(panel, "Bg/Info/VIP1");
		Child(panel, "Bg/OkBtn", typeof(BoxCollider));
		Child(panel, "Bg/CancelBtn", typeof(BoxCollider));
		return panel;
	}

	/// <summary>
	/// The invest dialog: the diamond and nameplate plans (buy button, reward rows in a grid) and
	/// the week card (buy and claim buttons).
	/// </summary>
	static void InvestScreens(RM_Invest invest)
	{
		GameObject dialog = invest.preInvestDialog = Prefab("InvestDialog", typeof(UIPanel));
		foreach (string button in new[] { "CloseBtn", "NameplateBtn", "DiamondBtn" })
			Child(dialog, "BlackBg/" + button, typeof(BoxCollider));
		foreach (string plan in new[] { "Diamond/investPlan_1", "Nameplate/investPlan_2", "WeekCard/weekCard", "WeekCard/RewardButton" })
			LabelAt(Button(dialog, "BlackBg/" + plan, typeof(UIButton)), "Label");
		foreach (string panel in new[] { "Diamond/DiamandPanel", "Nameplate/NameplatePanel" })
		{
			Child(dialog, "BlackBg/" + panel, typeof(UIPanel), typeof(UIScrollView));
			Child(dialog, "BlackBg/" + panel + "/Grid", typeof(UIGrid));
		}
		LabelAt(dialog, "BlackBg/WeekCard/Sprite1/VIP1");

		invest.preInvestItem = Prefab("InvestItem");
		LabelAt(invest.preInvestItem, "RewardLabel").text = "级";
		for (int i = 1; i <= 3; i++)
			RewardSlot(invest.preInvestItem, "Rewards/" + i);
		LabelAt(Button(invest.preInvestItem, "RewardBtn", typeof(UIButton)), "Label");
		invest.preStars = StarMarks("Stars");
		Wire(invest.gameObject);
	}

	/// <summary>
	/// The gift-pack shop: the pack's name, price (full or discounted), rewards and buy button;
	/// child 1 holds the model of a role or outfit pack, PetGifts the pet, equipment and car packs.
	/// </summary>
	static GameObject GiftShop()
	{
		GameObject shop = Prefab("BrotherGiftWindow", typeof(UIPanel), typeof(RM_BrotherGiftInfo));
		Child(shop, "Bg/Biaoyu");
		Child(shop, "Model");
		RM_BrotherGiftInfo gift = shop.GetComponent<RM_BrotherGiftInfo>();
		LabelAt(Child(shop, "Bg/Biaoyu/cloth"), "biaoyu");
		GameObject pets = Child(shop, "PetGifts");
		foreach (string part in new[] { "Pet", "Eqp" })
			Child(pets, part).SetActive(false);
		LabelAt(pets, "Label/LabelPet");
		LabelAt(pets, "Label/LabelCar");
		for (int i = 0; i < 5; i++)
			Child(pets, "care/Star/" + i).SetActive(false);
		gift.gift = Child(shop, "gift").transform;
		foreach (GameObject slots in new[] { pets, gift.gift.gameObject })
			for (int i = 1; i <= 5; i++)
			{
				GameObject slot = RewardSlot(slots, i.ToString());
				for (int quality = 0; quality <= 5; quality++)
					Child(slot, "Stars/" + quality);
			}
		// Each category tab shows its first pack on a tap (the toggle's onChange would also run as the window opens).
		string[] tabs = { "role", "equip", "pet", "cloth", "car" };
		string[] handlers = { "toRole", "toEqp", "toPet", "toCloth", "toCar" };
		for (int i = 0; i < tabs.Length; i++)
			Child(shop, "SwitchBtns/" + tabs[i], typeof(UIToggle), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(gift, handlers[i]));
		gift.clothDesc = LabelAt(shop, "ClothDesc/clothDesc");
		LabelAt(shop, "vipProcessLimited/Time");
		gift.buyBtn = Button(shop, "buyBtn", typeof(UIButton));
		LabelAt(gift.buyBtn, "Label");
		foreach (string price in new[] { "dazhe", "budazhe" })
			LabelAt(shop, price + "/Price/Label");
		Wire(shop);
		return shop;
	}

	/// <summary>
	/// The tutorial's dialog (mTutorialView), which a tap moves on: the speaker's text and picture,
	/// the cover, and the panel that holds the copy of the button a step points at with the hand.
	/// </summary>
	static GameObject TutorialDialog()
	{
		GameObject dialog = Prefab("TutorialDialog", typeof(BoxCollider), typeof(mTutorialView));
		mTutorialView view = dialog.GetComponent<mTutorialView>();
		view.textPanel = Child(dialog, "textPanel");
		view.text = LabelAt(view.textPanel, "text");
		view.rolePanel = Child(dialog, "rolePanel");
		view.sprite = Child(view.rolePanel, "sprite", typeof(UISprite)).GetComponent<UISprite>();
		view.cover = Child(dialog, "cover");
		view.panel = Child(dialog, "panel").transform;
		view.handHint = Prefab("HandAnimation", typeof(BoxCollider), typeof(mTutorialLight));
		return dialog;
	}

	/// <summary>The gift-code panel: the code's input (with its label) and the OK and cancel buttons.</summary>
	public static GameObject AwardKeyPanel()
	{
		GameObject panel = Prefab("AwardKeyPanel", typeof(UIPanel), typeof(RM_AwardKeyController));
		UIInput input = Child(panel, "text", typeof(UIInput)).GetComponent<UIInput>();
		input.label = LabelAt(panel, "text/Label");
		Wire(panel);
		return panel;
	}
}
