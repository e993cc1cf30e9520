// The start's social and information screens of the main menu: settings and language, mail,
// friends and the rank lists, the group and rule dialogs, the concert, the update download window,
// and the object the iOS SDK calls back (video ad).
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	static partial void SocialScreens(MainSceneController main)
	{
		// Settings: the four switches start on (0.9, "ON"); the dialog's Start turns off what the
		// preferences say is off. The language popup lists the languages offered.
		main.preSystemSettingDialog = Prefab("SystemSettingDialog", typeof(UIPanel), typeof(SystemSettingDialogController));
		foreach (string knob in new[] { "sound", "music", "mode", "show" })
		{
			Child(main.preSystemSettingDialog, knob + "Slider", typeof(UISlider)).GetComponent<UISlider>().value = 0.9f;
			Child(main.preSystemSettingDialog, knob + "OnOffLabel", typeof(UILabel)).GetComponent<UILabel>().text = "ON";
		}
		UIPopupList languages = Child(main.preSystemSettingDialog, "Language", typeof(UIPopupList), typeof(LanguageSelection)).GetComponent<UIPopupList>();
		languages.items.AddRange(new[] { "English", "Chinese" });
		languages.value = "English";
		Wire(main.preSystemSettingDialog);
		// Its other buttons: replay the intro (art), the notice (the main menu's), the gift code.
		SystemSettingDialogController settings = main.preSystemSettingDialog.GetComponent<SystemSettingDialogController>();
		settings.preAnim = Prefab("IntroAnimation");
		settings.preNotice = main.notice;
		settings.preAwardKeyPanel = AwardKeyPanel();

		// Mail: the list dialog and its letter.
		main.preEnergyAndEmailDialog = Prefab("EnergyAndEmailDialog", typeof(UIPanel));
		Child(main.preEnergyAndEmailDialog, "MailBoard", typeof(BoxCollider), typeof(CreateMailBoard)).GetComponent<CreateMailBoard>().MailBox = Prefab("MailBox", typeof(UIPanel));

		// Rank lists: each list's rows sit in its scroll view's grid; a row (competition, friend or
		// wangzhe) opens the player's info panel, where a friend is added or deleted.
		RankListComponent rankList = main.preMainRankList.GetComponent<RankListComponent>();
		rankList.quizList = Child(main.preMainRankList, "rankScroll/Grid").transform;
		rankList.friendsList = Child(main.preMainRankList, "friendScroll/Grid").transform;
		rankList.wangzheList = Child(main.preMainRankList, "wangzheScroll/Grid").transform;
		main.preRankListItem = Prefab("RankListItem", typeof(BoxCollider), typeof(ChildComponent));
		ChildComponent row = main.preRankListItem.GetComponent<ChildComponent>();
		Child(main.preRankListItem, "rankLabel", typeof(UILabel));
		// RankListComponent.OnEnable finds the role picture as the row's child 1 / Role.
		row.roleSprite = Child(main.preRankListItem, "Head/Role", typeof(UISprite)).GetComponent<UISprite>();
		Wire(main.preRankListItem);
		row.prePlayerInfo = Prefab("PlayerInfo", typeof(UIPanel), typeof(PlayerInfoController));
		foreach (string label in new[] { "playerName", "highestScore", "roleName", "level", "idLabel" })
			Child(row.prePlayerInfo, label, typeof(UILabel));
		Child(row.prePlayerInfo, "friendAddBtn", typeof(UISprite), typeof(BoxCollider));
		Child(row.prePlayerInfo, "friendAddBtn/Label", typeof(UILabel));
		Wire(row.prePlayerInfo);
		rankList.FriendItem = main.preRankListItem;
		main.preAddFriendsDialog = Prefab("AddFriendsDialog", typeof(UIPanel));
		main.preGroupIntrouctionDialog = Prefab("GroupIntroductionDialog", typeof(UIPanel));
		// CreatRule puts the rules three levels above its button: in the dialog.
		GameObject rules = Prefab("GroupRulesPanel", typeof(UIPanel));
		Child(main.preGroupIntrouctionDialog, "Panel/Rules/GroupRules", typeof(BoxCollider), typeof(CreatRule)).GetComponent<CreatRule>().GroupRules = rules;
		main.preWangzheRuleDialog = Prefab("WangzheRuleDialog", typeof(UIPanel));
		// Their scripts close nothing: each has a button that closes it.
		foreach (GameObject dialog in new[] { main.preAddFriendsDialog, main.preGroupIntrouctionDialog, rules, main.preWangzheRuleDialog })
			Button(dialog, "CloseBtn", typeof(CloseDialog));

		// Concert: the three shows (each button with its "Times" label), the locked tiers, the rank
		// panel with its three recycled lists, the reward panel and a show's result dialog.
		main.preConcertScene = Prefab("ConcertScene", typeof(UIPanel), typeof(ConcertController));
		foreach (string show in new[] { "areaDisplayButton", "countryDisplayButton", "worldDisplayButton" })
		{
			Child(main.preConcertScene, show, typeof(UISprite));
			Child(main.preConcertScene, show + "/Times", typeof(UILabel));
		}
		Child(main.preConcertScene, "countryLock/Sprite");
		Child(main.preConcertScene, "worldLock/Sprite");
		Wire(main.preConcertScene);
		ConcertController concert = main.preConcertScene.GetComponent<ConcertController>();
		concert.preRankingPanel = Prefab("ConcertRankPanel", typeof(UIPanel), typeof(ConcertRankPanelController));
		foreach (string grid in new[] { "provinceGrid", "countryGrid", "worldGrid" })
			Child(concert.preRankingPanel, grid, typeof(ConcertRankWrapContent));
		Wire(concert.preRankingPanel);
		concert.preRewardPanel = Prefab("ConcertRewardPanel", typeof(UIPanel));
		concert.preDisplayResultDialog = Prefab("ConcertDisplayResultDialog", typeof(UIPanel), typeof(ConcertDiaplayDialogController));
		Wire(concert.preDisplayResultDialog);
		// Short of energy, the concert offers the main menu's buy-energy dialog.
		concert.preaddenergy = main.preBuyEnergy;

		// The update download window: its button, progress bar (hidden until a download starts),
		// size text and state.
		RM_MessageBoxManager boxes = main.UIRoot.GetComponentInChildren<RM_MessageBoxManager>(true);
		boxes.DownloadWindown = Prefab("DownloadWindow", typeof(UIPanel));
		Download download = Child(boxes.DownloadWindown, "DownloadBtn", typeof(BoxCollider), typeof(RM_HttpFileDownloader), typeof(Download)).GetComponent<Download>();
		download.Jindu = Child(boxes.DownloadWindown, "Progress/Jindu", typeof(UISlider));
		Child(boxes.DownloadWindown, "Progress").SetActive(false);
		download.InfoText = Child(boxes.DownloadWindown, "InfoText", typeof(UILabel));
		download.State = Child(boxes.DownloadWindown, "State");

		// Video ad: the right menu's ad button, and the object the iOS SDK calls back by name.
		Child(main.preMainRightMenu, "AdBtn", typeof(BoxCollider), typeof(RM_AdAward));
		Child(main.UIRoot.gameObject, "IOS_360SDK", typeof(IOS_360SDK));
	}
}
