// The start's part for the run: the ready screen, level select and battle panel of the main menu, and
// the scenes of a run ("Loading", "Game", "TutorialGame") with the objects their code looks up. The
// runner, NPCs, pooled coins and items and the stage blocks are blank placeholders that carry the
// components and children the code takes from them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	static partial void RegisterRunScenes()
	{
		PlayerLoop.RegisterScene("Loading", LoadingGameScene);
		PlayerLoop.RegisterScene("Game", GameScene);
		PlayerLoop.RegisterScene("TutorialGame", TutorialGameScene);
	}

	/// <summary>An inspector field the script keeps private ([SerializeField]).</summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	// ---- the main menu: level select, ready screen, battle panel ----

	static partial void RunScreens(MainSceneController main)
	{
		// Level select beside the menu's controller, filling the select screen with a button per level.
		GuanqiaModel levels = main.gameObject.AddComponent<GuanqiaModel>();
		levels.preLevelButton = Prefab("LevelButton", typeof(BoxCollider), typeof(UISprite));
		Child(levels.preLevelButton, "Label", typeof(UILabel));
		main.preModelselctScene = Prefab("ModelSelect", typeof(UIPanel));
		Child(main.preModelselctScene, "Levels", typeof(GridContainer));

		// The running button is told apart from the level button by its name.
		main.preMainRightMenu.GetComponent<MainRightMenuComponent>().runningButton.name = "RunningButton";
		// The stamina icon of the top menu flies into the start button of an endless run.
		Child(main.preMainTopMenu, "EnergySprite", typeof(UISprite));
		main.preReadyGameScene = ReadyScreen(main);
		main.preBattlePanel = BattlePanel(main);
	}

	/// <summary>The ready screen (PrepareFightControl): skills, run items, revive cards, start button, daily task.</summary>
	static GameObject ReadyScreen(MainSceneController main)
	{
		GameObject ready = Prefab("PrepareFight", typeof(UIPanel), typeof(PrepareFightControl), typeof(TaskInfo));
		PrepareFightControl control = ready.GetComponent<PrepareFightControl>();
		Button(ready, "RunningButton");
		Child(ready, "RunningButton/Effect", typeof(ParticleSystem)).SetActive(false);
		Child(ready, "RunningButton/buffLabel", typeof(UILabel)).SetActive(false);
		Child(ready, "RunningButton/buffLabel/flash_X", typeof(ParticleSystem));
		Child(ready, "RunningButton/Hand Animation");
		control.buffLabel = ready.transform.Find("RunningButton/buffLabel").gameObject;
		foreach (string skill in new[] { "skill1", "skill2", "skill3" })
		{
			Button(ready, skill);
			Child(ready, skill + "/SelectEqp").SetActive(false);
			Child(ready, skill + "/Sanjiao").SetActive(false);
			Child(ready, skill + "/Lv", typeof(UILabel));
			Child(ready, skill + "/Sprite", typeof(UISprite));
			Child(ready, skill + "/bg", typeof(UISprite));
		}
		Button(ready, "skillBtn", typeof(UISprite));
		Child(ready, "skillBtn/skillPrice", typeof(UILabel));
		Child(ready, "skillIco", typeof(UISprite));
		Child(ready, "skillIco/SkillInfo", typeof(UILabel));
		Child(ready, "skillIco/SkillBar", typeof(UISlider));
		Child(ready, "skillIco/SkillLevel", typeof(UILabel));
		Child(ready, "skillIco/Bg", typeof(UISprite));
		Child(ready, "levelUp").SetActive(false);
		// The two tabs, told apart by name.
		control.BeizhanBTN = Button(ready, "Beizhanbutton");
		Child(ready, "Beizhanbutton/Label", typeof(UILabel));
		control.TongyongBTN = Button(ready, "Tongyongbutton");
		Child(ready, "Tongyongbutton/Label", typeof(UILabel));
		// The revive card entry is the first entry of the first list of the tab.
		GameObject revive = Child(ready, "BeizhanList/Grid/ReviveItem");
		Button(revive, "TaskBtn");
		foreach (string label in new[] { "ItemName", "Name", "Count", "ItemPrice" })
			Child(revive, label, typeof(UILabel));
		Child(ready, "FuhuoPanel/Panel");
		Button(ready, "FuhuoPanel/Panel/buy");
		Button(ready, "FuhuoPanel/Panel/no");
		Child(ready, "FuhuoPanel").SetActive(false);
		Child(ready, "itemList/Grid", typeof(GridContainer));
		Child(ready, "Tasklist", typeof(UIScrollView));
		Child(ready, "Tasklist/Grid", typeof(GridContainer));

		control.prepareItemSprite = Prefab("ItemSprite");
		Child(control.prepareItemSprite, "Icon", typeof(UISprite));
		Child(control.prepareItemSprite, "Count", typeof(UILabel));
		Button(control.prepareItemSprite, "TaskBtn", typeof(BuyItemRequest));
		Child(control.prepareItemSprite, "ItemName", typeof(UILabel));
		Child(control.prepareItemSprite, "Name", typeof(UILabel));
		Child(control.prepareItemSprite, "ItemPrice", typeof(UILabel));
		Child(control.prepareItemSprite, "ItemPrice/Sprite", typeof(UISprite));
		Child(control.prepareItemSprite, "Free").SetActive(false);
		control.TaskItem = Prefab("TaskItem");
		Child(control.TaskItem, "Icon", typeof(UISprite));
		Child(control.TaskItem, "Desc", typeof(UILabel));
		Child(control.TaskItem, "Progress", typeof(UILabel));
		Child(control.TaskItem, "yinzhang").SetActive(false);
		control.energyAnimation = Prefab("EnergyAnimation");
		// Short of stamina, the start offers the main menu's buy-energy dialog.
		control.preaddenergy = main.preBuyEnergy;
		// The daily task's line, its red point and the button to the main menu's task dialog.
		TaskInfo task = ready.GetComponent<TaskInfo>();
		task.taskBtn = Button(ready, "taskBtn");
		task.task = main.preTaskAndActivityDialog;
		Wire(ready);
		return ready;
	}

	/// <summary>The nameplate battle panel (RM_NameBattle_Panel): normal and hard start, star card.</summary>
	static GameObject BattlePanel(MainSceneController main)
	{
		GameObject panel = Prefab("BattlePanel", typeof(UIPanel), typeof(RM_NameBattle_Panel));
		RM_NameBattle_Panel control = panel.GetComponent<RM_NameBattle_Panel>();
		control.closeBtn = Button(panel, "closeBtn");
		control.buyBtn = Button(panel, "buyBtn");
		control.startBtn = Button(panel, "starNormal");
		control.hardBtn = Button(panel, "starHard");
		control.preaddenergy = main.preBuyEnergy;
		Wire(panel);
		return panel;
	}

	// ---- the run's art: runners, NPCs and stage blocks (blank placeholders) ----

	/// <summary>The layer of the ground the runner stands on.</summary>
	const int GroundLayer = 8;

	/// <summary>
	/// The runner prefabs Runner/Main/&lt;role art&gt; and Runner/Npc/&lt;role art&gt; of every role, and the
	/// stage blocks of the stage_block bundle named in the StageScene files and the battle tables.
	/// </summary>
	static void RegisterRunArt()
	{
		foreach (RM_Config.Role role in RM_Config.roles)
		{
			Resources.Register("Runner/Main/" + role.artResource, RunnerPrefab(role.artResource));
			Resources.Register("Runner/Npc/" + role.artResource, NpcPrefab(role.artResource));
		}
		Resources.Register("Runner/Npc/Runner", NpcPrefab("Runner"));
		ResourceManager.Register("stage_block", "StageA", StageBlock("StageA", false));
		ResourceManager.Register("stage_block", "StageB", StageBlock("StageB", true));
		ResourceManager.Register("stage_block", "BattleZone", StageBlock("BattleZone", false));
		// The tutorial course, its blocks in turn, each lesson a trigger the runner passes at its place
		// (the scripts of a plain pause and text serve at more than one stop): the greeting and the
		// jump; the slide, then a pit whose stop catches the runner falling, for the double jump.
		ResourceManager.Register("stage_block", "Tutorial1", TutorialBlock("Tutorial1", 20, (typeof(Trigger0), 6), (typeof(Triger1), 12)));
		GameObject pit = TutorialBlock("Tutorial2", 20, (typeof(Triger2), 4), (typeof(Triger3), 15.5f));
		Pit(pit, 14, 17);
		ResourceManager.Register("stage_block", "Tutorial2", pit);
		// The moves locked and unlocked at a hint, the two-button board; the mission box and its
		// board, low stamina, the mission's second page, then the hurt runner's relay.
		ResourceManager.Register("stage_block", "Tutorial3", TutorialBlock("Tutorial3", 20, (typeof(CloseSliderJump), 2), (typeof(Triger6), 6),
			(typeof(Triger4), 12)));
		ResourceManager.Register("stage_block", "Tutorial4", TutorialBlock("Tutorial4", 20, (typeof(TriggerBox), 2), (typeof(Triger00), 8),
			(typeof(Trigger5), 12)));
		// The battle: the stop where the guide calls the rival, and 28 further the button hint that
		// waits for the rival to come out; by then the battle zone is laid beyond this block (the
		// stage is laid 30 ahead of the runner). The end's stop lies in the block after the zone.
		ResourceManager.Register("stage_block", "Tutorial5", TutorialBlock("Tutorial5", 40, (typeof(TirggerChangeButton), 1), (typeof(Triger1), 2),
			(typeof(Trigger7), 30)));
		ResourceManager.Register("stage_block", "Tutorial6", TutorialBlock("Tutorial6", 20, (typeof(Triger2), 6)));
	}

	/// <summary>A tutorial block: a plain block with the lesson triggers at their places, each as tall as the screen.</summary>
	static GameObject TutorialBlock(string name, float length, params (Type script, float x)[] triggers)
	{
		GameObject block = StageBlock(name, false, length);
		GameObject effect = Prefab("LevelupEffect", typeof(ParticleSystem));
		for (int i = 0; i < triggers.Length; i++)
		{
			GameObject trigger = Child(block, "Triggers/" + triggers[i].script.Name, typeof(BoxCollider), triggers[i].script);
			trigger.transform.localPosition = new Vector3(triggers[i].x, 3, 0);
			trigger.GetComponent<BoxCollider>().isTrigger = true;
			trigger.GetComponent<BoxCollider>().size = new Vector3(0.5f, 10, 1);
			FieldInfo levelUp = triggers[i].script.GetField("LevelupEffect");
			if (levelUp != null)
				levelUp.SetValue(trigger.GetComponent(triggers[i].script), effect);
		}
		return block;
	}

	/// <summary>A pit from x to x2: the block's ground stops before it and goes on after it.</summary>
	static void Pit(GameObject block, float x, float x2)
	{
		float length = block.transform.Find("Ruler").localScale.x;
		GameObject before = block.transform.Find("Ground/terrain").gameObject;
		before.transform.localPosition = new Vector3(x / 2, -0.5f, 0);
		before.GetComponent<BoxCollider>().size = new Vector3(x, 1, 1);
		GameObject after = Child(block, "Ground/terrain2", typeof(SpriteRenderer), typeof(BoxCollider));
		after.transform.localPosition = new Vector3((x2 + length) / 2, -0.5f, 0);
		after.GetComponent<BoxCollider>().size = new Vector3(length - x2, 1, 1);
		after.layer = GroundLayer;
	}

	/// <summary>The runner: its scripts, a body that stands on the ground and the effect children.</summary>
	static GameObject RunnerPrefab(string name)
	{
		GameObject runner = Prefab(name, typeof(Rigidbody), typeof(SphereCollider), typeof(SmoothMoves.BoneAnimation),
			typeof(RM_Runner_Property), typeof(RM_Runner_Animation), typeof(RM_Runner_Physics), typeof(RM_Runner));
		runner.tag = "Player";
		// What its ground check and shadow look for below it.
		Set(runner.GetComponent<RM_Runner_Physics>(), "layerMask", (LayerMask)(1 << GroundLayer));
		// The feet keep the runner on the ground while the body (the sphere) is off in a slide.
		BoxCollider feet = runner.AddComponent<BoxCollider>();
		feet.center = new Vector3(0, -0.25f, 0);
		feet.size = new Vector3(0.6f, 0.5f, 0.6f);
		foreach (string child in new[] { "Root", "TopBlockCheck", "NPCDestroyerBig", "NPCDestroyerRush" })
			Child(runner, child);
		foreach (string effect in new[] { "EffectLifeUp", "EffectRunningSmoke", "EffectChan", "EffectBust", "EffectFalling", "EffectShadow",
			"EffectBaowu", "EffectBigThunder", "EffectBigThunderEnd", "EffectBustEnd" })
			Child(runner, "EffectRoot/" + effect).SetActive(false);
		Child(runner, "EffectRoot/EffectBust/Flame/Sparks");
		foreach (string effect in new[] { "EffectShield", "EffectShieldEnd", "EffectShield_Big", "EffectShieldEnd_Big", "EffectMagnet" })
			Child(runner, "EffectRoot/EffectBody/" + effect).SetActive(false);
		return runner;
	}

	static GameObject NpcPrefab(string name)
	{
		GameObject npc = Prefab(name, typeof(SmoothMoves.BoneAnimation), typeof(RM_NpcRunnerSkin), typeof(RM_NpcRunner),
			typeof(BoxCollider));
		npc.GetComponent<BoxCollider>().isTrigger = true;
		// a body from the ground up: it comes out at height 2 and meets the runner on the ground or above it
		npc.GetComponent<BoxCollider>().size = new Vector3(1, 4, 1);
		npc.GetComponent<RM_NpcRunnerSkin>().skin = new Texture2D[0];
		Child(npc, "Effect");
		Child(npc, "Out_Sign");
		return npc;
	}

	/// <summary>
	/// A stage block (20 long unless said): its ruler, the ground to run on (top at y 0), the gap and
	/// gap-filler groups, a row of gold coin spawners and, with obstacle, a stab that hurts on
	/// contact. What the run touches sits in groups, as the stage loader copies a block group by group.
	/// </summary>
	static GameObject StageBlock(string name, bool obstacle, float length = 20)
	{
		GameObject block = Prefab(name);
		Child(block, "Ruler").transform.localScale = new Vector3(length, 1, 1);
		GameObject terrain = Child(block, "Ground/terrain", typeof(SpriteRenderer), typeof(BoxCollider));
		terrain.transform.localPosition = new Vector3(length / 2, -0.5f, 0);
		terrain.GetComponent<BoxCollider>().size = new Vector3(length, 1, 1);
		terrain.layer = GroundLayer;
		Child(block, "Grounds");
		Child(block, "Gaps");
		for (int x = 4; x <= 12; x += 2)
			Child(block, "Coins/CoinGold" + x, typeof(RM_Spawner)).transform.localPosition = new Vector3(x, 0.5f, 0);
		foreach (Transform coin in block.transform.Find("Coins"))
			coin.name = "CoinGold";
		if (obstacle)
		{
			GameObject stab = Child(block, "Obstacles/Stab", typeof(BoxCollider), typeof(RM_Attack));
			stab.transform.localPosition = new Vector3(16, 0.5f, 0);
			stab.GetComponent<BoxCollider>().isTrigger = true;
			stab.GetComponent<RM_Attack>().damagePoint = 1;
		}
		return block;
	}

	// ---- the run's scenes ----

	/// <summary>The load screen before a run (LoadingGame: a tip, then "Game" or "TutorialGame").</summary>
	static void LoadingGameScene()
	{
		GameObject ui = UIRoot();
		Child(ui, "LoadingGame", typeof(LoadingGame));
		Activate(ui);
	}

	static void GameScene()
	{
		RunScene(false);
	}

	static void TutorialGameScene()
	{
		RunScene(true);
	}

	/// <summary>
	/// A run: the UI (HUD, pause, item, revive and end dialogs), the camera with its sweepers, the
	/// pools, and the game manager with its stage manager, stage scenes and level controller.
	/// </summary>
	static void RunScene(bool tutorial)
	{
		RegisterRunArt();
		GameObject ui = UIRoot();
		TutoGuaid guide = tutorial ? TutorialUI(ui) : null;
		GameObject hud = Child(ui, "HUD");
		Child(hud, "Distance/uiDistance", typeof(UILabel));
		Child(hud, "Score/uiScore", typeof(UILabel));
		Child(hud, "Health/Bar/uiHealth", typeof(UISlider), typeof(UISprite));
		Child(hud, "Health/Bar/redHealth", typeof(UISlider));
		Child(hud, "Health/Bar/uiHealthLabel", typeof(UILabel));
		Child(hud, "Health/Bar/uiHealthHPEffect");
		GameObject heart = Child(hud, "Health/heart", typeof(UISprite));
		Child(heart, "Icon");
		Child(heart, "Glow").SetActive(false);
		Child(heart, "BloodTooLow").SetActive(false);
		Child(hud, "Health/OilCan").SetActive(false);
		Child(hud, "Battle/battleTimes", typeof(UILabel));
		Child(hud, "Battle/LimitBar");
		Child(hud, "Battle").SetActive(false);
		Child(hud, "Fever/uiNormalPoolMeter", typeof(UISlider), typeof(UISprite));
		Child(hud, "Fever/uiFeverPoolMeter", typeof(UISlider), typeof(UISprite));
		Child(hud, "Fever/feverLabel", typeof(UILabel));
		Child(hud, "Potion/uiPotionMeter", typeof(UISlider));
		foreach (string tip in new[] { "feverTimeBeginTips", "feverTimeSpeedLine", "speedingTips", "bloodTooLow", "FeverStart", "FeverOver",
			"feverStartSprite", "NoticeBar", "BlackBoard" })
			Child(hud, tip, typeof(UISprite)).SetActive(false);
		Child(hud, "warningRed", typeof(UISprite)).SetActive(false);
		Child(hud, "warningRedEffect", typeof(UISprite)).SetActive(false);
		// The title pages shown before a run; at their end the game manager starts.
		GameObject intro = Child(hud, "Guochang", typeof(RM_GuochangController));
		intro.GetComponent<RM_GuochangController>().titalPages = new[] { Child(intro, "Page0") };
		intro.SetActive(false);
		GameObject gqTips = Child(hud, "GQtips");
		Child(gqTips, "Label", typeof(UILabel));
		gqTips.SetActive(false);

		// The controls: pause, and the slip and jump halves (a touch on each half of the screen).
		GameObject pause = Child(ui, "Pause Button", typeof(BoxCollider), typeof(UISprite));
		UIEventListener.Get(pause).onClick = delegate { RM_GameManager.instance.PauseScreenButton(); };
		GameObject controls = Child(ui, "Controller Buttons", typeof(RM_ControllerButtons));
		Button(controls, "leftPart/Slip Button");
		Button(controls, "leftPart/CarSlip Button").SetActive(false);
		Button(controls, "rightPart/Jump Button");
		Button(controls, "rightPart/CarJump Button").SetActive(false);

		GameObject pauseScreen = Child(ui, "PauseScreen", typeof(UIPanel), typeof(RM_PauseScreen));
		RM_PauseScreen pauseControl = pauseScreen.GetComponent<RM_PauseScreen>();
		pauseControl.CutDown = Prefab("CutDown", typeof(UILabel));
		UIEventListener.Get(Button(pauseScreen, "Continue")).onClick = delegate { pauseControl.OnClick_Continue(); };
		UIEventListener.Get(Button(pauseScreen, "Exit")).onClick = delegate { pauseControl.OnClick_Exit(); };
		pauseScreen.SetActive(false);

		GameObject relayProp = Prefab("RelayProp", typeof(BoxCollider), typeof(RM_Relay));
		Child(relayProp, "roleSprite", typeof(UISprite));
		Child(relayProp, "actionTimeBar", typeof(UISlider));
		Wire(relayProp);
		GameObject opening = Child(ui, "OpeningItem", typeof(RM_OpeningItem));
		Set(opening.GetComponent<RM_OpeningItem>(), "preRelayProp", relayProp);
		opening.SetActive(false);
		GameObject ending = Child(ui, "EndingItem", typeof(RM_EndingItem));
		Set(ending.GetComponent<RM_EndingItem>(), "preRelayRole", relayProp);
		Set(ending.GetComponent<RM_EndingItem>(), "preRelayProp", relayProp);
		ending.SetActive(false);

		GameObject gameEnd = GameEndDialog(ui);
		GameObject revive = ReviveDialog(ui, gameEnd);
		gameEnd.GetComponent<GameEndController>().rc = revive.GetComponent<ResurrectionContoller>();

		GameObject battleUI = Child(ui, "NameplateBattle");
		RM_NameplateBattlePanel battlePanel = BattlePanelUI(battleUI, "Panel");
		RM_NameplateBattlePanel starPanel = BattlePanelUI(battleUI, "StarPanel");

		// The camera and what rides with it.
		GameObject cameraRoot = Root("Main Camera", typeof(Camera), typeof(RM_CameraController));
		cameraRoot.tag = "MainCamera";
		cameraRoot.GetComponent<Camera>().orthographic = true;
		cameraRoot.GetComponent<Camera>().orthographicSize = 3.2f;
		cameraRoot.transform.position = new Vector3(0, 3, -10);
		Child(cameraRoot, "ReSpawnTrigger", typeof(RM_ReSpawnTrigger)).transform.localPosition = new Vector3(8, 0, 0);
		foreach ((string sweeper, RM_Catalyst.TYPE type) in new[] { ("ItemCollector", RM_Catalyst.TYPE.MagnetCollect),
			("CoinConverter", RM_Catalyst.TYPE.GoldConvert), ("LifeCollector", RM_Catalyst.TYPE.ItemLiftConvert) })
		{
			GameObject catalyst = Child(cameraRoot, sweeper, typeof(Rigidbody), typeof(BoxCollider), typeof(RM_Catalyst));
			catalyst.GetComponent<Rigidbody>().isKinematic = true;
			catalyst.GetComponent<BoxCollider>().isTrigger = true;
			catalyst.GetComponent<BoxCollider>().size = new Vector3(1, 10, 1);
			catalyst.GetComponent<RM_Catalyst>().type = type;
			catalyst.GetComponent<RM_Catalyst>().sweepTime = 0.5f;
			catalyst.SetActive(false);
		}
		Child(cameraRoot, "ScreenCleaner", typeof(RM_ScreenCleaner)).SetActive(false);
		Child(cameraRoot, "RoadBuilder", typeof(RM_RoadBuilder));
		Child(cameraRoot, "VDestroyer");

		GameObject pools = Root("Pools", typeof(RM_PoolManager));
		Pool(pools, Pickup("CoinOrdinary", "Coin", typeof(RM_CoinOrdinary)));
		Pool(pools, Pickup("CoinFly", "Coin", typeof(RM_CoinFly)));
		Pool(pools, Pickup("CoinGem", "Coin", typeof(RM_CoinGem)));
		Pool(pools, Pickup("ItemMagnet", "Item", typeof(RM_ItemMagnet)));
		Pool(pools, Pickup("ItemShield", "Item", typeof(RM_ItemShell)));
		GameObject life = Pickup("ItemLife", "Item", typeof(RM_ItemLife));
		Child(life, "life");
		Child(life, "chicken").SetActive(false);
		Pool(pools, life);
		Pool(pools, Prefab("ItemLauncher", typeof(RM_Launcher)));
		foreach (string effect in new[] { "EffectStar", "EffectFirstJump", "EffectSecondJump", "EffectRunningSmoke", "EffectCoinCvt", "EffectDanger" })
			Pool(pools, Prefab(effect));

		// The game manager: its stage manager first (the camera looks it up as child 0).
		GameObject manager = Root("Game Manager", typeof(RM_GameManager_Property),
			tutorial ? typeof(RM_Tutorial_GameManager_Player) : typeof(RM_GameManager_Player), typeof(RM_GameManager_UI),
			typeof(RM_FeverTimeController), typeof(RM_GameManager));
		manager.tag = "GameController";
		GameObject stage = Child(manager, "Stage Manager", typeof(RM_NameplateBattleManager), typeof(RM_StageManager));
		RM_StageManager stageManager = stage.GetComponent<RM_StageManager>();
		stageManager.stageSceneNormal = StageScene(stage, "Normal Scene", typeof(RM_StageParameterNormal), true);
		stageManager.stageSceneFever = StageScene(stage, "Fever Scene", typeof(RM_StageParameterFever), false);
		RM_NameplateBattleManager battle = stage.GetComponent<RM_NameplateBattleManager>();
		battle.controllerButtons = controls.GetComponent<RM_ControllerButtons>();
		battle.nameplateBattlePanel = battlePanel;
		battle.nameplateBattleStarPanel = starPanel;
		battle.NameBattleModeEnd = BattleEndScreen();
		battle.FinalFlag = Prefab("FinalFlag");
		foreach (string sign in new[] { "signBattleStart", "signBattleSuccessful", "signBattleFailed", "signBattleStarStart",
			"signBattleStarSuccessful", "signBattleStarFailed" })
			typeof(RM_NameplateBattleManager).GetField(sign).SetValue(battle, Child(battleUI, sign, typeof(UISprite)));
		foreach (string name in new[] { "si/Name", "faxian/Name" })
			Child(battle.signBattleStarStart, name, typeof(UISprite));
		foreach (Transform sign in battleUI.transform)
			if (sign.name.StartsWith("sign"))
				sign.gameObject.SetActive(false);
		battle.nameCard = NameCards(battleUI, "NameCard");
		battle.nameStarCard = NameCards(battleUI, "NameStarCard");

		GameObject levelControl = Child(manager, "GQcontroller", typeof(GQcontroller));
		GQcontroller gq = levelControl.GetComponent<GQcontroller>();
		gq.GQtips = gqTips;
		gq.Endscreen = LevelEndScreen();
		gq.preAdvancePanel = Prefab("AdvancePanel", typeof(UIPanel));

		RM_GameManager game = manager.GetComponent<RM_GameManager>();
		game.pauseScreen = pauseScreen;
		game.openingItemDialog = opening;
		game.endingItemDialog = ending;
		game.resurrectionDialog = revive;
		game.gameEndDialog = gameEnd;
		// The hard card battle's four buttons, shown instead of the two halves (children 0 and 1).
		game.NameBattleBtn = Child(controls, "NameBattleBtn");
		Button(game.NameBattleBtn, "Up").AddComponent<RM_NameBattle_UpBtn>();
		Button(game.NameBattleBtn, "Down").AddComponent<RM_NameBattle_DownBtn>();
		Button(game.NameBattleBtn, "Jump").AddComponent<RM_NameBattle_JumpBtn>();
		Button(game.NameBattleBtn, "Slip").AddComponent<RM_NameBattle_SlipBtn>();
		game.NameBattleBtn.SetActive(false);
		Child(game.other = Child(manager, "other"), "Balloon").SetActive(false);
		foreach (System.Reflection.FieldInfo field in typeof(RM_GameManager).GetFields())
			if (field.FieldType == typeof(GameObject) && field.GetValue(game) == null && hud.transform.Find(field.Name) != null)
				field.SetValue(game, hud.transform.Find(field.Name).gameObject);
		game.blackRunner = Child(manager, "blackRunner");
		game.blackRunner.SetActive(false);

		RM_GameManager_Player player = manager.GetComponent<RM_GameManager_Player>();
		player.lostHealthPerSec = 0.1f;
		player.hurtRecoveryTime = 1;
		player.firstJumpForce = 350;
		player.secondJumpForce = 300;
		player.keepUpSpeedMutiply = 1.2f;

		RM_GameManager_UI gameUI = manager.GetComponent<RM_GameManager_UI>();
		foreach (System.Reflection.FieldInfo field in typeof(RM_GameManager_UI).GetFields())
			if (field.GetValue(gameUI) == null && hud.GetComponentsInChildren<Transform>(true).Any(t => t.name == field.Name))
			{
				GameObject found = hud.GetComponentsInChildren<Transform>(true).First(t => t.name == field.Name).gameObject;
				field.SetValue(gameUI, field.FieldType == typeof(GameObject) ? found : (object)found.GetComponent(field.FieldType));
			}
		gameUI.heart = heart;
		gameUI.enabled = false;
		RM_FeverTimeController fever = manager.GetComponent<RM_FeverTimeController>();
		fever.uiNormalPanel = hud.transform.Find("Fever").gameObject;
		fever.uiFeverPanel = hud.transform.Find("Fever").gameObject;
		fever.uiNormalPoolMeter = hud.transform.Find("Fever/uiNormalPoolMeter").GetComponent<UISlider>();
		fever.uiFeverPoolMeter = hud.transform.Find("Fever/uiFeverPoolMeter").GetComponent<UISlider>();
		fever.feverLabel = hud.transform.Find("Fever/feverLabel").GetComponent<UILabel>();
		stageManager.stageSceneNormal.GetComponent<RM_StaminaPotionController>().uiPotionMeter = hud.transform.Find("Potion/uiPotionMeter").GetComponent<UISlider>();

		ui.transform.Find("MessageBox").SetAsLastSibling();
		var roots = new System.Collections.Generic.List<GameObject> { ui, cameraRoot, pools, manager };
		if (tutorial)
		{
			guide.camera = cameraRoot;
			GameObject runManager = Root("Tutorial Run Manager", typeof(RM_Tutorial_RunManager));
			runManager.tag = "TutorailRM";
			roots.Add(runManager);
		}
		Activate(roots.ToArray());
	}

	/// <summary>
	/// The tutorial run's overlay, in the order its code counts the UI root's children (child 1 the
	/// button hint, 14 the dialog, 15 the move buttons): the guide (TutorialCon), the lesson
	/// buttons, boards and hints.
	/// </summary>
	static TutoGuaid TutorialUI(GameObject ui)
	{
		Child(ui, "ButtonHint", typeof(UISprite));
		Child(ui, "ButtonHint2", typeof(UISprite));
		GameObject guideObject = Child(ui, "TutorialCon", typeof(BoxCollider), typeof(TutoGuaid));
		TutoGuaid guide = guideObject.GetComponent<TutoGuaid>();
		Child(ui, "Jump Button", typeof(BoxCollider), typeof(UISprite));
		Child(ui, "Slip Button", typeof(BoxCollider), typeof(UISprite));
		for (int i = 0; i < 9; i++)
			Child(ui, "Normal Mode/Hints/Hint" + i, typeof(UISprite)).SetActive(false);
		Child(ui, "TaskBoard/Pages/Page1", typeof(UISprite));
		Child(ui, "TaskBoard/Pages/Page2", typeof(UISprite));
		Button(ui, "TaskBoard/Ok", typeof(GuaidTask));
		Child(ui, "TaskBoard").SetActive(false);
		Button(ui, "FRelay", typeof(Frelay)).SetActive(false);
		Button(ui, "EndBoard/EndTask", typeof(EndTask));
		Child(ui, "EndBoard").SetActive(false);
		Child(ui, "TwoButton/Jump", typeof(UISprite));
		Child(ui, "TwoButton/Slide", typeof(UISprite));
		Button(ui, "TwoButton/Ok", typeof(GuaidTask));
		Child(ui, "TwoButton").SetActive(false);
		guide.leftJT = Child(ui, "LeftHint", typeof(TweenPosition));
		guide.rightJT = Child(ui, "RightHint", typeof(TweenPosition));
		guide.leftJT.SetActive(false);
		guide.rightJT.SetActive(false);
		Child(ui, "FeverHint", typeof(UISprite)).SetActive(false);
		Child(ui, "Dialog/Bg/Label", typeof(UILabel));
		Button(ui, "MoveButtons/JumpBtn", typeof(JumpBtn));
		Button(ui, "MoveButtons/SliderBtn", typeof(SliderBtn));
		Button(ui, "MoveButtons/DoubleJumpBtn", typeof(DoubleJumpBtn));
		Child(ui, "MoveButtons").SetActive(false);
		ui.transform.Find("MessageBox").SetAsLastSibling();
		if (ui.transform.GetChild(14).name != "Dialog" || ui.transform.GetChild(15).name != "MoveButtons")
			throw new InvalidOperationException("the tutorial overlay is out of order");
		guide.npcCollider = Prefab("NpcCollider", typeof(BoxCollider));
		return guide;
	}

	/// <summary>A pooled pickup: a trigger the runner touches, tagged Coin or Item.</summary>
	static GameObject Pickup(string name, string tag, Type script)
	{
		GameObject pickup = Prefab(name, typeof(SpriteRenderer), typeof(SphereCollider), typeof(RM_CoinSkin), typeof(RM_Floating),
			typeof(RM_Magnetization), script);
		pickup.tag = tag;
		pickup.GetComponent<SphereCollider>().isTrigger = true;
		pickup.GetComponent<RM_CoinSkin>().skins = new Sprite[0];
		pickup.GetComponent<RM_Floating>().ratio = 0;
		pickup.GetComponent<RM_Floating>().forwardMultiply = 0;
		// an item's effect lasts 5 s (a life item restores 1)
		if (pickup.GetComponent<RM_Item>() != null)
			pickup.GetComponent<RM_Item>().effectTime = name == "ItemLife" ? 1 : 5;
		return pickup;
	}

	static void Pool(GameObject pools, GameObject prefab)
	{
		RM_ObjectPool pool = (RM_ObjectPool)pools.AddComponent(typeof(RM_ObjectPool));
		pool.prefab = prefab;
		pool.poolAmount = 10;
		pool.willGrow = true;
	}

	/// <summary>A stage scene (normal or fever): theme, stage parameters, block sets and the stage streamer.</summary>
	static RM_StageScene StageScene(GameObject parent, string name, Type parameter, bool normal)
	{
		GameObject scene = Child(parent, name, typeof(RM_ThemeManager), parameter, typeof(RM_StageBlockBase), typeof(RM_SuitcaseController),
			typeof(RM_StageGapController));
		if (normal)
			scene.AddComponent<RM_StaminaPotionController>();
		scene.AddComponent<RM_StageScene>();
		scene.GetComponent<RM_ThemeManager>().themeData = new[] { new ThemeData { id = 1 } };
		scene.GetComponent<RM_StageBlockBase>().stageBlockEmptySpace = StageBlock("EmptySpace", false);
		return scene.GetComponent<RM_StageScene>();
	}

	/// <summary>The card counter a won battle flies its card into (RM_NameCards).</summary>
	static RM_NameCards NameCards(GameObject parent, string name)
	{
		GameObject cards = Child(parent, name, typeof(RM_NameCards));
		foreach (string point in new[] { "in", "out", "path/p1", "path/p2", "path/p3", "path/p4" })
			Child(cards, point);
		RM_NameCards control = cards.GetComponent<RM_NameCards>();
		control.nameCards = Child(cards, "Counter/nameCards", typeof(UISprite));
		Child(control.nameCards, "Label", typeof(UILabel));
		control.nameCard = Child(cards, "nameCard", typeof(UISprite));
		foreach (string particle in new[] { "particle1", "particle2", "particle3", "particle4", "bao1", "bao2" })
			typeof(RM_NameCards).GetField(particle).SetValue(control, Child(cards, particle, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
		return control;
	}

	/// <summary>The end screen of a battle mode run (BattleMode_EndController): sends the result, shows the cards.</summary>
	static GameObject BattleEndScreen()
	{
		GameObject end = Prefab("NameBattleModeEnd", typeof(UIPanel), typeof(BattleMode_EndController));
		BattleMode_EndController control = end.GetComponent<BattleMode_EndController>();
		for (int i = 0; i < 4; i++)
		{
			Child(end, "starCards/Card" + i + "/Label", typeof(UILabel));
			Child(end, "starCards/Card" + i, typeof(UISprite)).SetActive(false);
		}
		Child(end, "Panel/Title", typeof(UILabel));
		Child(end, "okBtn", typeof(BoxCollider), typeof(UISprite)).SetActive(false);
		Child(end, "colorPaper").SetActive(false);
		Wire(end);
		return end;
	}

	/// <summary>A note game panel of the nameplate battle: notes to match and a timer.</summary>
	static RM_NameplateBattlePanel BattlePanelUI(GameObject parent, string name)
	{
		GameObject panel = Child(parent, name, typeof(UIPanel));
		GameObject notes = Child(panel, "Notes");
		var noteList = new System.Collections.Generic.List<RM_NameplateBattleNote>();
		for (int i = 0; i < 8; i++)
		{
			GameObject note = Child(notes, "Note" + i, typeof(RM_NameplateBattleNote));
			foreach (string state in new[] { "Normal", "Right", "Wrong" })
				Child(note, state, typeof(UISprite));
			noteList.Add(note.GetComponent<RM_NameplateBattleNote>());
		}
		notes.AddComponent<RM_NameplateBattleNotes>().notes = noteList.ToArray();
		Child(panel, "Timer", typeof(UISlider), typeof(RM_NameplateBattleTimer));
		RM_NameplateBattlePanel control = panel.AddComponent<RM_NameplateBattlePanel>();
		control.battleNotes = notes.GetComponent<RM_NameplateBattleNotes>();
		control.battleTimer = panel.transform.Find("Timer").GetComponent<RM_NameplateBattleTimer>();
		return control;
	}

	/// <summary>The level end screen (GQcontroller.Endscreen): succeeded with its reward, or failed with retry.</summary>
	static GameObject LevelEndScreen()
	{
		GameObject screen = Prefab("GQEndScreen", typeof(UIPanel));
		Button(screen, "QuitButton");
		Button(screen, "AgainButton");
		Button(screen, "RetryBtn").SetActive(false);
		Child(screen, "Taskdescribe", typeof(UILabel));
		Child(screen, "Succeed").SetActive(false);
		Child(screen, "Faild").SetActive(false);
		GameObject reward = Child(screen, "Reward");
		foreach (string slot in new[] { "1", "2", "3" })
		{
			Child(reward, slot + "/Label", typeof(UILabel));
			Child(reward, slot, typeof(UISprite)).SetActive(false);
		}
		Child(reward, "Sprite").SetActive(false);
		reward.SetActive(false);
		return screen;
	}

	/// <summary>The revive dialog (ResurrectionContoller): revive card, paid revive, back.</summary>
	static GameObject ReviveDialog(GameObject ui, GameObject gameEnd)
	{
		GameObject revive = Child(ui, "Resurrection", typeof(UIPanel), typeof(ResurrectionContoller));
		ResurrectionContoller control = revive.GetComponent<ResurrectionContoller>();
		control.backBtn = Button(revive, "BackBtn");
		control.resurrectionBtn = Button(revive, "ResurrectionBtn");
		Child(revive, "ResurrectionBtn/Label", typeof(UILabel));
		Child(revive, "ResurrectionBtn/Card", typeof(UISprite));
		Child(revive, "ResurrectionBtn/Cost", typeof(UILabel)).SetActive(false);
		control.isoResurrectBtn = Button(revive, "IosResurrectionBtn");
		Child(revive, "Bg1/FriendCards", typeof(UILabel));
		Child(revive, "Record", typeof(UILabel));
		Child(revive, "NewRecord", typeof(UILabel)).SetActive(false);
		control.tiaojian = Child(revive, "Goal/tiaojian", typeof(UILabel));
		control.chayidian = Child(revive, "Goal/chayidian", typeof(UILabel));
		Child(revive, "Goal").SetActive(false);
		Child(revive, "taskPanel/Slider", typeof(UISlider));
		control.gameEndDialog = gameEnd;
		Wire(revive);
		// The paid-revival panel (its script is not in the tree) is left out: back goes to the end screen.
		control.Resurgence = null;
		revive.SetActive(false);
		return revive;
	}

	/// <summary>The end screen of an endless run (GameEndController): sends the run's result.</summary>
	static GameObject GameEndDialog(GameObject ui)
	{
		GameObject end = Child(ui, "GameEnd", typeof(UIPanel), typeof(GameEndController));
		GameEndController control = end.GetComponent<GameEndController>();
		Child(end, "Bg");
		Child(end, "RoleSprite");
		Child(end, "Label/Sprite", typeof(UISprite));
		GameObject left = Child(end, "leftPanel");
		foreach (string label in new[] { "Highest", "Distance", "Coin", "FriendCards", "RoadnameNum" })
			Child(left, label, typeof(UILabel));
		Child(left, "Score/Number", typeof(UILabel), typeof(NumberAnimation));
		Child(left, "Grade/Grades");
		foreach (RM_Config.Evaluation evaluation in RM_Config.evaluations ?? new RM_Config.Evaluation[0])
			Child(left, "Grade/Grades/" + evaluation.evaluation).SetActive(false);
		Child(left, "NormalCards/Card");
		Child(left, "Bg2/FriendCardLabel", typeof(UILabel)).SetActive(false);
		control.RoadnameSprite = Child(left, "RoadnameSprite");
		Child(left, "RoadnameSprite/Sprite", typeof(UISlider));
		Child(left, "RoadnameSprite/Luren/Label", typeof(UILabel));
		control.RoadnameNum = left.transform.Find("RoadnameNum").gameObject;
		control.detailsLabels = new UILabel[8];
		control.additionLabels = new UILabel[8];
		for (int i = 0; i < 8; i++)
		{
			control.detailsLabels[i] = Child(end, "detailPanel/Detail" + i, typeof(UILabel)).GetComponent<UILabel>();
			control.additionLabels[i] = Child(end, "detailPanel/Addition" + i, typeof(UILabel)).GetComponent<UILabel>();
		}
		control.preAdvancePanel = Prefab("AdvancePanel", typeof(UIPanel));
		control.preCompetion = Prefab("CompetionUpdate", typeof(UIPanel));
		control.preShareScreen = Prefab("ShareScreen", typeof(UIPanel));
		Wire(end);
		end.SetActive(false);
		return end;
	}
}
