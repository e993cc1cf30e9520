// The start's scenes: the first scene, and a builder for each scene the code loads by name. Each
// builds the scene's root objects with the project's real components, the named children their code
// looks up and the inspector references it reads. Nothing is drawn; art is blank.
using System;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	// The screens of each part of the game, built in their own files.
	static partial void RegisterRunScenes();
	static partial void RoleScreens(MainSceneController main);
	static partial void ItemScreens(MainSceneController main);
	static partial void TaskScreens(MainSceneController main);
	static partial void SocialScreens(MainSceneController main);
	static partial void RunScreens(MainSceneController main);

	public static void Register()
	{
		PlayerLoop.RegisterScene("LoadingScene", LoadingScene);
		PlayerLoop.RegisterScene("MainScene", MainScene);
		RegisterRunScenes();
		// What a wait without an answer loads: the reconnect dialog and, in a run, the resend panel.
		GameObject link = Prefab("DialogLink");
		Button(link, "Relink", typeof(Relink));
		Resources.Register("DialogLink", link);
		GameObject resend = Prefab("ReSendPanel");
		Button(resend, "ReSendBtn");
		Resources.Register("Dialog/ReSendPanel", resend);
	}

	/// <summary>The persistent root object with the components the code expects on it, the SDK's callback object, and Jump.</summary>
	public static void BuildFirstScene()
	{
		GameObject common = Root("RM_Common", typeof(RM_Common), typeof(RM_UserProperty), typeof(ChannelSDK.RM_SdkInvoker),
			typeof(RM_SoundManager), typeof(Share), typeof(TalkingDataGameAnalytics));
		// The Android side calls the SDK back by this object's name.
		GameObject sdkCallback = Root("RM_SdkCallback", typeof(ChannelSDK.RM_SdkCallback));
		GameObject jump = Root("Jump", typeof(Jump));
		Activate(common, sdkCallback, jump);
	}

	/// <summary>The UI root every scene has (tag UIroot): its first child's first child is the black mask Waiting shows.</summary>
	public static GameObject UIRoot()
	{
		GameObject root = Root("UI Root", typeof(UIRoot));
		root.tag = "UIroot";
		Child(root, "Camera", typeof(Camera), typeof(UICamera));
		Child(root, "Camera/Black/Sprite", typeof(UISprite));
		Child(root, "Camera/Black").SetActive(false);
		Child(root, "MessageBox", typeof(RM_MessageBoxManager));
		RM_MessageBoxManager boxes = root.GetComponentInChildren<RM_MessageBoxManager>(true);
		boxes.preTextMB = Prefab("TextMessageBox", typeof(UIPanel), typeof(WraningPanel));
		boxes.preOnlyOkMB = Prefab("OnlyOkMessageBox", typeof(UIPanel), typeof(WraningOnlyOk));
		boxes.preConfirmAndCancelMB = Prefab("ConfirmAndCancelMessageBox", typeof(UIPanel), typeof(ConfirmAndCancelDialogController));
		boxes.preTimeMB = Prefab("TimeMessageBox", typeof(UIPanel), typeof(WraningTimeMB));
		boxes.preEnsure = Prefab("EnsurePanel", typeof(UIPanel), typeof(EnsurePanel));
		Child(boxes.preEnsure, "BoughtSprite", typeof(UISprite));
		Child(boxes.preEnsure, "DesLabel", typeof(UILabel));
		boxes.preCoinAnimation = Prefab("CoinAnimation");
		foreach (GameObject prefab in new[] { boxes.preTextMB, boxes.preOnlyOkMB, boxes.preConfirmAndCancelMB, boxes.preTimeMB })
			Wire(prefab);
		return root;
	}

	/// <summary>The login screen.</summary>
	static void LoadingScene()
	{
		GameObject ui = UIRoot();
		GameObject controller = Child(ui, "LoadingController", typeof(LoadingController));
		Child(controller, "IosLoginBtn/SwitchUserBtn/Info/Panel/Panel/Label_360", typeof(UILabel));
		Child(controller, "IosLoginBtn/SwitchUserBtn/Info/Panel/Panel/Label_kunlun", typeof(UILabel));
		Child(controller, "IosLoginBtn", typeof(BoxCollider), typeof(UIButton));
		Child(controller, "IosLoginBtn/SwitchUserBtn", typeof(BoxCollider), typeof(UIButton));
		// The offline help: its button opens the panel that holds the help texts, its close button shuts it.
		GameObject info = Child(controller, "IosLoginBtn/SwitchUserBtn/Info", typeof(OfflineIntroduce));
		OfflineIntroduce help = info.GetComponent<OfflineIntroduce>();
		help.infoBtn = Button(info, "InfoBtn");
		help.infoPanel = Child(info, "Panel");
		help.closeBtn = Button(help.infoPanel, "CloseBtn");
		Activate(ui);
	}

	/// <summary>The screens that open another part's screen: the gift shop and the accessory screen.</summary>
	static void LinkScreens(MainSceneController main)
	{
		GameObject giftShop = main.preMainRightMenu.GetComponent<MainRightMenuComponent>().preBrotherGiftWindow;
		GameObject clothItem = main.preChangeCloth.GetComponentInChildren<RMClothController>(true).ClothItem;
		foreach (GameObject screen in new[] { main.preRoleScene, main.preChangeCloth, clothItem, main.preCarScene })
		{
			foreach (RMRoleController role in screen.GetComponentsInChildren<RMRoleController>(true))
			{
				role.preBrotherGiftWindow = giftShop;
				role.preActivity = giftShop;
			}
			foreach (RMClothItemController cloth in screen.GetComponentsInChildren<RMClothItemController>(true))
			{
				cloth.preActivity = giftShop;
				cloth.preAssecoryScene = main.preAssecoryScene;
			}
			foreach (RMRoleInfoFristController info in screen.GetComponentsInChildren<RMRoleInfoFristController>(true))
				info.preAssecoryScene = main.preAssecoryScene;
			foreach (CarListController car in screen.GetComponentsInChildren<CarListController>(true))
				car.preBrotherGiftPanel = giftShop;
		}
	}

	/// <summary>The main menu.</summary>
	static void MainScene()
	{
		GameObject ui = UIRoot();
		// The tutorial's driver wakes before the menu's controller, which asks it on waking.
		Resources.Register("Dialog/TutorialDialog", TutorialDialog());
		Child(ui, "TutorialDialogController", typeof(TutorialDialogController));
		GameObject controller = Child(ui, "Controller", typeof(MainSceneController));
		MainSceneController main = controller.GetComponent<MainSceneController>();
		main.UIRoot = ui.transform;
		main.preMainTopMenu = Prefab("_MainScene_TopMenu", typeof(TopMenuComponent));
		Child(main.preMainTopMenu, "levelComponent", typeof(MS_LevelProgressController));
		main.preMainRankList = Prefab("_MainScene_RankList", typeof(RankListComponent));
		foreach (string list in new[] { "rankScroll", "friendScroll", "wangzheScroll" })
			Child(main.preMainRankList, list + "/Grid", typeof(UIGrid));
		main.preMainRightMenu = Prefab("_MainScene_RightMenu", typeof(MainRightMenuComponent));
		Child(main.preMainRightMenu, "ChangeModel/Hand Animation");
		foreach (string button in new[] { "assecoryButton", "petButton", "concertButton" })
			Child(main.preMainRightMenu, button + "/Lock");
		Child(main.preMainRightMenu, "brotherGiftButton/RedPoint");
		// The running button's hand is its second child, which the menu's tutorial hides.
		Child(main.preMainRightMenu, "runningButton/Background", typeof(UISprite));
		Child(main.preMainRightMenu, "runningButton/Hand Animation");
		foreach (GameObject prefab in new[] { main.preMainTopMenu, main.preMainRankList, main.preMainRightMenu })
			Wire(prefab);
		RoleScreens(main);
		ItemScreens(main);
		TaskScreens(main);
		SocialScreens(main);
		RunScreens(main);
		LinkScreens(main);
		Activate(ui);
	}
}
