using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The run: level mode, pause, revive, items and relay, endless and battle starts, tutorial run.</summary>
public class RunTests
{
	static string Label(string path)
	{
		return Play.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>Taps the tutorial's buttons under the UI root in turn, each once it shows and takes touches.</summary>
	static void Taps(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			string path = "UI Root/" + button;
			Assert.True(RunPlay.Until(() => Play.Find(path) != null && Play.Find(path).GetComponent<Collider>().enabled), button);
			// a tap comes a frame after the button shows, once its scripts have started
			Play.Do("frames 1", "click " + path);
		}
	}

	// ---- jobs ----

	[Fact]
	public void ALevelPickedInTheMenuIsRunToItsGoalAndItsRewardIsCredited()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/GQEndScreen(Clone)/Succeed") != null, 900));

		// map 1 level 1: run 100 m (distance × π); its award 1 pays 100 coins
		Assert.Contains("100/100", Label("UI Root/GQEndScreen(Clone)/Taskdescribe"));
		Assert.Equal("x100", Label("UI Root/GQEndScreen(Clone)/Reward/1/Label"));
		Assert.Equal(100u, RM_Common.UserProperty.coin);
		Assert.Equal(1, RM_DataManager.userData.MapId);
		Assert.Equal(2, RM_DataManager.userData.LevelId);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void ReplayingAnEarlierLevelKeepsTheProgressMadeSince()
	{
		RunPlay.GuestWithSave(data => data.LevelId = 5);
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/GQEndScreen(Clone)/Succeed") != null, 900));

		Assert.Equal(1, RM_DataManager.userData.MapId);
		Assert.Equal(5, RM_DataManager.userData.LevelId);
	}

	[Fact]
	public void TheControlsJumpJumpAgainInTheAirAndSlideWhileDistanceAndCoinsGrow()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		RM_Runner runner = RunPlay.Runner;

		Play.Do("key UpArrow");
		Assert.Equal(RM_Runner.STATE.Jump, runner.State);
		float height = runner.transform.position.y;
		Play.Do("key UpArrow");
		Assert.Equal(RM_Runner.STATE.Jump2, runner.State);
		Assert.Equal(2u, runner.runnerProperty.jumpTimes);
		Assert.True(RunPlay.Until(RunPlay.Running));

		// a slide lasts while the slip control is held
		Play.Do("key DownArrow 5");
		Assert.Equal(RM_Runner.STATE.Slip, runner.State);
		Assert.True(RunPlay.Until(() => runner.State == RM_Runner.STATE.Run, 10));

		Assert.True(height > 0.5f);
		Assert.True(runner.runnerProperty.distance > 0);
		Assert.True(runner.runnerProperty.coinGold > 0);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void AFailedLevelReportsNothingWonAndOffersARetry()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		RunPlay.Runner.runnerProperty.health = 0;
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/Resurrection") != null));

		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/Resurrection/BackBtn");
			Play.UntilReceived(server);
			Assert.Equal(66, server.packets.Single().opcode);
			Assert.Equal(new byte[] { 0, 0 }, server.packets.Single().content);
		}
		Assert.NotNull(Play.Find("UI Root/GQEndScreen(Clone)/Faild"));
		Assert.Equal(1, RM_DataManager.userData.LevelId);

		RM_Common.NetworkManager.OFFLINMODE = true;
		Play.Do("click UI Root/GQEndScreen(Clone)/RetryBtn", "frames 5");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(RunPlay.Until(RunPlay.Running));
	}

	[Fact]
	public void PauseStopsTheRunnerContinueResumesAfterTheCountdownAndExitLeavesWithNothingSent()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		Play.Do("click UI Root/Pause Button");
		float x = RunPlay.Runner.transform.position.x;
		Play.Do("frames 30");
		Assert.Equal(RM_GameManager.STATE.Paused, RM_GameManager.instance.State);
		Assert.Equal(x, RunPlay.Runner.transform.position.x);
		Assert.NotNull(Play.Find("UI Root/PauseScreen"));

		Play.Do("click UI Root/PauseScreen/Continue", "frames 60");
		Assert.True(RM_GameManager.instance.IsPause);
		Play.Do("frames 40");
		Assert.False(RM_GameManager.instance.IsPause);
		Assert.True(RunPlay.Until(() => RunPlay.Runner.transform.position.x > x, 5));

		Play.Do("click UI Root/Pause Button");
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/PauseScreen/Exit", "frames 5");
			Assert.Equal("MainScene", Application.loadedLevelName);
			Assert.Empty(server.packets);
		}
	}

	[Fact]
	public void ARevivalCardRevivesWithoutOneTheRevivalIsOrderedAndNotGranted()
	{
		RunPlay.GuestWithSave(data => RM_DataManager.GetItem(100).amount = 1);
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		RunPlay.Runner.runnerProperty.health = 0;
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/Resurrection") != null));
		Assert.Equal("x1", Label("UI Root/Resurrection/Bg1/FriendCards"));

		Play.Do("click UI Root/Resurrection/ResurrectionBtn");
		Assert.True(RunPlay.Until(RunPlay.Running));
		Assert.Equal(0, RM_ItemProperty.GetItem(100).itemCount);
		Assert.Equal(1, RM_Common.UserProperty.reviveTimes);

		// no card left: the tap orders a paid revival (opcode 56), which the server does not grant
		RunPlay.Runner.runnerProperty.health = 0;
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/Resurrection") != null));
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/Resurrection/ResurrectionBtn");
			Play.UntilReceived(server);
			Assert.Equal(56, server.packets.Single().opcode);
		}
		Assert.True(RunPlay.Runner.IsDie);
		Assert.Equal(RM_GameManager.STATE.EndRevive, RM_GameManager.instance.State);
		Assert.Equal(1, RM_Common.UserProperty.reviveTimes);
	}

	[Fact]
	public void RevivalCardsBoughtOnTheReadyScreenAreOrderedAndNotGranted()
	{
		RunPlay.Guest();
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/RunningButton", "click UI Root/PrepareFight(Clone)/BeizhanList/Grid/ReviveItem/TaskBtn");
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/PrepareFight(Clone)/FuhuoPanel/Panel/buy");
			Play.UntilReceived(server);
			Assert.Equal(56, server.packets.Single().opcode);
		}
		Assert.Equal(0, RM_ItemProperty.GetItem(100).itemCount);
		Assert.Equal("0", Label("UI Root/PrepareFight(Clone)/BeizhanList/Grid/ReviveItem/Count"));
	}

	[Fact]
	public void PastTheRevivalLimitADeathEndsTheLevelAtOnce()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		// as after as many revivals as the VIP level allows
		RM_Common.UserProperty.reviveTimes = (byte)RM_VIPAddition.getRelifeNum();
		RunPlay.Runner.runnerProperty.health = 0;

		Assert.True(RunPlay.Until(() => Play.Find("UI Root/GQEndScreen(Clone)/Faild") != null, 30));
		Assert.Null(Play.Find("UI Root/Resurrection"));
	}

	[Fact]
	public void AnEndlessRunIsRefusedOfflineAndWithoutStaminaOnlyTheStaminaPromptShows()
	{
		RunPlay.Guest();
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/RunningButton", "click UI Root/PrepareFight(Clone)/RunningButton", "frames 60");
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Contains("离线模式下不可用", Play.Show());
		Assert.Equal(30, RM_Common.UserProperty.energy);

		RM_Common.UserProperty.energy = 0;
		Play.Do("frames 150");
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/PrepareFight(Clone)/RunningButton", "frames 60");
			Assert.Contains(RM_StringEnum.text(StringEnum.Stamina).Substring(0, 2) + RM_StringEnum.text(StringEnum.NotEnough), Play.Show());
			Assert.Empty(server.packets);
		}
		// the prompt's OK opens the buy-energy dialog, whose close button shuts it
		Play.Do("click UI Root/MessageBox/OnlyOkMessageBox(Clone)/okButton");
		Assert.NotNull(Play.Find("UI Root/BuyEnergy(Clone)"));
		Play.Do("click UI Root/BuyEnergy(Clone)/CloseButton");
		Assert.Null(Play.Find("UI Root/BuyEnergy(Clone)"));
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void TheEndlessStartSendsModeZero()
	{
		RunPlay.Guest();
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/RunningButton");
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/PrepareFight(Clone)/RunningButton");
			Play.UntilReceived(server);
			Assert.Equal(6, server.packets.Single().opcode);
			Assert.Equal(new byte[] { 0 }, server.packets.Single().content);
			Assert.Equal("MainScene", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheEndOfAnEndlessRunSendsTheRunsCounters()
	{
		RunPlay.Guest();
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/GQselectButton", "click UI Root/ModelSelect(Clone)/Levels/1",
			"click UI Root/PrepareFight(Clone)/RunningButton");
		// the run goes on as an endless run would once the server has started it
		RM_GlobalData.isGQmodel = false;
		Assert.True(RunPlay.Until(RunPlay.Running));
		Assert.True(RunPlay.Until(() => RunPlay.Runner.runnerProperty.coinGold >= 2));
		RM_Runner_Property run = RunPlay.Runner.runnerProperty;
		RM_Common.UserProperty.reviveTimes = (byte)RM_VIPAddition.getRelifeNum();
		run.health = 0;

		using (GameServer server = Play.Online())
		{
			Play.UntilReceived(server);
			Assert.Equal(7, server.packets.Single().opcode);
			var sent = new RM_ByteBuffer();
			sent.writeBytes(server.packets.Single().content);
			sent.readBytes(new byte[16], 0, 16);
			// the score shown last (it is refreshed every 0.05 s)
			Assert.InRange(sent.readUInt32(), (uint)run.distanceScore - 1, (uint)run.distanceScore);
			Assert.Equal((uint)Mathf.FloorToInt(run.coin), sent.readUInt32());
			Assert.Equal((uint)Mathf.CeilToInt(run.distance * Mathf.PI), sent.readUInt32());
			Assert.Equal(0, sent.readUInt8());
			Assert.Equal(RM_Common.UserProperty.reviveTimes, sent.readUInt8());
		}
		// refused: the end screen waits on
		Assert.True(RM_GameRequest.wait);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void TheTutorialRunStartsWithoutAPacketTeachesTheMovesTheRelayAndABattleAndReturnsToTheMenu()
	{
		RunPlay.Guest();
		// a new player's login: the tutorial is not done, the mode is the normal run's
		RM_GlobalData.tutorialState = 0;
		RM_GlobalData.isGQmodel = false;
		RM_GlobalData.GAMEMODE = RM_GlobalData.GameModeEnum.NORMAL;
		using (GameServer server = Play.Online())
		{
			RM_GameRequest.Start();
			Play.Do("frames 5");
			Assert.Empty(server.packets);
		}
		Assert.Equal("TutorialGame", Application.loadedLevelName);

		// the first stop pauses the run and greets; the guide's tap runs on, the moves still locked
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/Dialog") != null));
		Assert.True(RM_GameManager.instance.IsPause);
		Assert.Equal(RM_TutorialTextEnum.text(RM_TutorialTextEnum.TutorialTextEnums[0]), Label("UI Root/Dialog/Bg/Label"));
		Taps("TutorialCon");
		Assert.False(RM_GameManager.instance.IsPause);
		Play.Do("key UpArrow");
		Assert.Equal(RM_Runner.STATE.Run, RunPlay.Runner.State);

		// the next stop: two texts, then the jump button, which unlocks and jumps
		Taps("TutorialCon");
		Assert.Equal(RM_TutorialTextEnum.text(RM_TutorialTextEnum.TutorialTextEnums[2]), Label("UI Root/Dialog/Bg/Label"));
		Taps("TutorialCon", "MoveButtons/JumpBtn");
		Assert.Equal(RM_Runner.STATE.Jump, RunPlay.Runner.State);
		Assert.NotNull(Play.Find("UI Root/Jump Button"));
		// the slide; then a pit: the runner falls off its edge and the button jumps again in the air
		Taps("TutorialCon", "MoveButtons/SliderBtn");
		Assert.Equal(RM_Runner.STATE.Slip, RunPlay.Runner.State);
		Assert.NotNull(Play.Find("UI Root/Slip Button"));
		Taps("TutorialCon");
		Assert.Equal(RM_Runner.STATE.Fall, RunPlay.Runner.State);
		Taps("MoveButtons/DoubleJumpBtn");
		Assert.Equal(RM_Runner.STATE.Jump2, RunPlay.Runner.State);

		// the boards; low stamina: the runner's stamina is emptied and the relay runner takes over
		Taps("TutorialCon", "TwoButton/Ok", "TutorialCon", "TutorialCon", "TaskBoard/Ok", "TutorialCon", "TaskBoard/Ok",
			"TutorialCon", "TutorialCon", "FRelay");
		Assert.Equal(RM_Tutorial_GameManager_Player.instance.relayRoleId, RunPlay.Runner.roleID);

		// the guide calls a rival; once it is out, the last stop before it; the battle opens and the
		// guide explains it; its notes are answered with slide (left) and jump (right)
		Taps("TutorialCon", "MoveButtons/JumpBtn", "TutorialCon", "TutorialCon", "TutorialCon");
		RM_NameplateBattlePanel panel = Object.FindObjectsOfType<RM_NameplateBattlePanel>().Single(p => p.IsGaming);
		foreach (RM_NameplateBattleNote note in panel.GetComponentsInChildren<RM_NameplateBattleNote>())
			Play.Do(note.transform.localScale.x > 0 ? "key LeftArrow" : "key RightArrow");
		Assert.Equal(1u, RunPlay.Runner.runnerProperty.tearTimes);

		// after the battle, the last texts, the end board and its button back to the menu
		Taps("TutorialCon", "TutorialCon", "EndBoard/EndTask");
		Play.Do("frames 5");
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void AnOpeningItemIsUsedAtTheStartAndTheRelayRunnerTakesOverAfterDeath()
	{
		RunPlay.GuestWithSave(data =>
		{
			RM_DataManager.GetItem(18).amount = 1;
			RM_DataManager.GetItem(12).amount = 1;
			data.RoleList = data.RoleList.Concat(new[] { new RM_DataManager.RoleData { id = 1, level = 1, maxLevel = 10, clothLevel = 1,
				equipments = new RM_DataManager.EquipmentData[0] } }).ToArray();
			data.RelayRoleId = 1;
		});
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/GQselectButton", "click UI Root/ModelSelect(Clone)/Levels/1",
			"click UI Root/PrepareFight(Clone)/RunningButton");
		// the run goes on as an endless run would once the server has started it
		RM_GlobalData.isGQmodel = false;

		// the candy is offered at the start; taking it refills health to the potion's new maximum
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/OpeningItem/RelayProp(Clone)") != null));
		Play.Do("click UI Root/OpeningItem/RelayProp(Clone)");
		Assert.Equal(RM_Config.energyPlusPotions[0].energyPlusPotion, RM_Common.GameProperty.energyPlus);
		Assert.Equal(RunPlay.Runner.MaxHealth, (uint)RunPlay.Runner.runnerProperty.health);
		Assert.Equal(18, RM_Common.ItemProperty.usedItemToList().Single().itemId);

		// at death the relay is offered (first) beside the end item; the relay runner runs on
		Assert.True(RunPlay.Until(RunPlay.Running));
		RM_Runner main = RunPlay.Runner;
		main.runnerProperty.health = 0;
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/EndingItem/RelayProp(Clone)") != null));
		Play.Do("click UI Root/EndingItem/RelayProp(Clone)");
		Assert.NotSame(main, RunPlay.Runner);
		Assert.Equal(1, RunPlay.Runner.roleID);
		Assert.Equal(0, RM_ItemProperty.GetItem(12).itemCount);
		Assert.Equal(1, RM_Common.UserProperty.relayTimes);
		Assert.True(RunPlay.Until(RunPlay.Running));
	}

	[Fact]
	public void TheBattlePanelChecksTriesAndStaminaBeforeSendingItsMode()
	{
		RunPlay.Guest();
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/battleModeButton");
		using (GameServer server = Play.Online())
		{
			RM_GlobalData.battleModeTimes = 0;
			Play.Do("click UI Root/BattlePanel(Clone)/starNormal");
			Assert.Contains(RM_StringEnum.text(StringEnum.RunOut), Play.Show());

			RM_GlobalData.battleModeHardTimes = 1;
			RM_Common.UserProperty.energy = (byte)(RM_Config.nameCardBattles[1].cost - 1);
			Play.Do("click UI Root/BattlePanel(Clone)/starHard");
			Assert.Contains(RM_StringEnum.text(StringEnum.Stamina).Substring(0, 2) + RM_StringEnum.text(StringEnum.NotEnough), Play.Show());
			Play.Do("frames 10");
			Assert.Empty(server.packets);

			RM_Common.UserProperty.energy = RM_Config.nameCardBattles[1].cost;
			Play.Do("click UI Root/BattlePanel(Clone)/starHard");
			Play.UntilReceived(server);
			Assert.Equal(6, server.packets.Single().opcode);
			Assert.Equal(new byte[] { 2 }, server.packets.Single().content);
		}
	}

	[Fact]
	public void ABattleIsWonByMatchingItsNotesAndTheLastBattleReportsTheResult()
	{
		RunPlay.Guest();
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/GQselectButton", "click UI Root/ModelSelect(Clone)/Levels/1");
		// the scene a battle start builds: the start is accepted (as level mode offline), the mode is the battle's
		UICamera.Notify(Play.Find("UI Root/PrepareFight(Clone)/RunningButton"), "OnClick", null);
		RM_GlobalData.GAMEMODE = RM_GlobalData.GameModeEnum.BATTLEMODEx2;
		RM_GlobalData.isGQmodel = false;
		// the runner reaches the first rival: its panel (a star rival's or a plain one's) opens
		RM_NameplateBattlePanel panel = null;
		Assert.True(RunPlay.Until(() => (panel = Object.FindObjectsOfType<RM_NameplateBattlePanel>().FirstOrDefault(p => p.IsGaming)) != null, 900));
		RM_NameplateBattleManager battle = RM_NameplateBattleManager.instance;
		Assert.Equal(RM_Config.nameCardBattles[0].tearLimit - 1, battle.battleTimes);

		// a note facing left is answered with slip, one facing right with jump
		foreach (RM_NameplateBattleNote note in panel.GetComponentsInChildren<RM_NameplateBattleNote>())
			Play.Do(note.transform.localScale.x > 0 ? "key LeftArrow" : "key RightArrow");
		Assert.Equal(1u, RunPlay.Runner.runnerProperty.tearTimes);

		// the next battle is the last: leaving its zone ends the mode and reports it
		battle.battleTimes = 1;
		using (GameServer server = Play.Online())
		{
			Assert.True(RunPlay.Until(() => server.packets.Count > 0, 3000));
			Play.UntilReceived(server);
			Assert.Equal(65, server.packets.Single().opcode);
			Assert.Equal(1, server.packets.Single().content.Last());
		}
	}

	[Fact]
	public void SkillUpgradesAndRunItemsCheckTheCoinsBeforeTheirRequests()
	{
		RunPlay.Guest();
		// what an online login gives: the three common skills at level 1; level 2 allows level 2
		RM_GlobalData.skills = new[] { 1, 2, 3 }.Select(id => new RM_GlobalData.Skill { skilId = (byte)id, skillLevel = 1 }).ToArray();
		RM_Common.UserProperty.level = 2;
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/RunningButton");
		using (GameServer server = Play.Online())
		{
			// skill 1 is chosen when the screen opens, with its price
			Play.Do("click UI Root/PrepareFight(Clone)/skillBtn");
			Assert.Contains(RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough), Play.Show());
			Play.Do("click UI Root/PrepareFight(Clone)/skill2", "click UI Root/PrepareFight(Clone)/skillBtn");
			Assert.True(Play.Show().Contains(RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough)), Play.Show() + string.Join("\n", Debug.exceptions));
			Play.Do("click Item13");
			Play.Do("click Item12");
			Assert.Contains(RM_StringEnum.text(StringEnum.NoRelayCharacter), Play.Show());
			Play.Do("frames 10");
			Assert.Empty(server.packets);

			RM_Common.UserProperty.coin = 1000;
			Play.Do("click UI Root/PrepareFight(Clone)/skillBtn");
			Play.UntilReceived(server);
			Play.Do("click Item13");
			Play.UntilReceived(server, 2);
			Assert.Equal(new[] { 19, 31 }, server.packets.Select(p => (int)p.opcode));
			Assert.Equal(new byte[] { 2 }, server.packets[0].content);
			Assert.Equal(new byte[] { 13 }, server.packets[1].content);
		}
		// both refused: nothing is paid
		Assert.Equal(1000u, RM_Common.UserProperty.coin);
		Assert.Equal(1, RM_GlobalData.skills[1].skillLevel);
	}

	[Fact]
	public void TheReadyScreenOpensTheBag()
	{
		RunPlay.GuestWithSave(data =>
		{
			RM_DataManager.GetItem(13).amount = 2;
			data.Pets = new[] { new RM_DataManager.PetData { id = 1, level = 3, ownerId = 0 } };
			data.Cars = new[] { new RM_DataManager.CarData { id = 1, level = 1, ownerId = 0 } };
			data.Equipments = new[] { new RM_DataManager.EquipmentData { tampleId = 1, level = 1, guid = System.Guid.NewGuid() } };
		});
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/RunningButton");

		Assert.Equal(2, RM_ItemProperty.GetItem(13).itemCount);
		Assert.Equal("2", Play.Find("Item13").transform.parent.Find("Count").GetComponent<UILabel>().text);
		Assert.Equal(3, RM_GlobalData.mypet[1].petLevel);
		Assert.Equal(1, RM_GlobalData.myCars.Single().carId);
		Assert.Equal(1, RM_GlobalData.myequipments.Values.Single().templageId);
	}

	// ---- the rules the run rests on ----

	/// <summary>Puts a stage object the runner will touch just ahead of it.</summary>
	static GameObject Ahead(GameObject thing)
	{
		thing.transform.position = RunPlay.Runner.transform.position + new Vector3(2, 0, 0);
		thing.SetActive(true);
		return thing;
	}

	static GameObject Stab()
	{
		GameObject stab = new GameObject("Stab", typeof(BoxCollider), typeof(RM_Attack));
		stab.GetComponent<BoxCollider>().isTrigger = true;
		stab.GetComponent<RM_Attack>().damagePoint = 1;
		return stab;
	}

	[Fact]
	public void ACoinScoresAndPaysByItsConfigAndTheScoreAddsThreePerUnitRun()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		RM_Runner_Property run = RunPlay.Runner.runnerProperty;
		Assert.True(RunPlay.Until(() => run.coinGold == 3));

		// a gold coin's score, raised by the role's score bonuses, plus its gold bonus; its coins by the coin bonus
		RM_Config.CoinConfig gold = RM_Config.coinConfigs.Single(c => c.name == "CoinGold");
		RM_GameProperty bonus = RM_Common.GameProperty;
		float score = gold.score * (1 + bonus.scoreAdd + bonus.roleScoreAdd) + (bonus.goldAdd + bonus.scoreAdd + bonus.roleScoreAdd) * gold.score;
		Assert.Equal(3 * score, run.score, 3);
		Assert.Equal(3 * (float)gold.coin * (1 + bonus.coinAdd), run.coin, 3);
		Play.Do("click UI Root/Pause Button");
		Assert.Equal(Mathf.FloorToInt(run.score + run.distance * 3).ToString(), Label("UI Root/HUD/Score/uiScore"));
		Assert.Equal(Mathf.CeilToInt(run.distance * Mathf.PI) + " M", Label("UI Root/HUD/Distance/uiDistance"));
	}

	[Fact]
	public void AnObstacleHurtsOnceWhileTheRunnerRecoversAndAShieldTakesTheHitInstead()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		RM_Runner runner = RunPlay.Runner;
		float health = runner.runnerProperty.health;

		Ahead(Stab());
		Assert.True(RunPlay.Until(() => runner.runnerAnimation.IsHurtRecovery, 30));
		Assert.Equal(health - 1, runner.runnerProperty.health, 1);
		health = runner.runnerProperty.health;
		Ahead(Stab());
		Play.Do("frames 15");
		Assert.Equal(health, runner.runnerProperty.health, 1);

		Assert.True(RunPlay.Until(() => !runner.runnerAnimation.IsHurtRecovery, 60));
		Ahead(RM_Spawner.Create("ItemShield", Vector3.zero));
		Assert.True(RunPlay.Until(() => runner.IsShieldActive, 30));
		Assert.Equal(1u, runner.runnerProperty.itemShield);
		health = runner.runnerProperty.health;
		Ahead(Stab());
		Assert.True(RunPlay.Until(() => !runner.IsShieldActive, 30));
		Assert.Equal(health, runner.runnerProperty.health, 1);
	}

	[Fact]
	public void HealthDrainsAndAtZeroTheRunnerDies()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		RM_Runner runner = RunPlay.Runner;
		float health = runner.runnerProperty.health;
		Play.Do("frames 30");
		// 0.1 a second (the game manager's drain), one second
		Assert.Equal(health - 0.1f, runner.runnerProperty.health, 2);

		runner.runnerProperty.health = 0.01f;
		Assert.True(RunPlay.Until(() => runner.IsDie, 30));
		Assert.Equal(0f, RM_GameManager.instance.ForwardSpeed);
	}

	[Fact]
	public void AMagnetPullsTheCoinsAhead()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		RM_Runner runner = RunPlay.Runner;
		Ahead(RM_Spawner.Create("ItemMagnet", Vector3.zero));
		Assert.True(RunPlay.Until(() => runner.IsMagnetActive, 30));
		Assert.Equal(1u, runner.runnerProperty.itemMagnet);

		// a coin above the runner's path is pulled in
		uint gold = runner.runnerProperty.coinGold;
		GameObject coin = RM_Spawner.Create("CoinGold", runner.transform.position + new Vector3(3, 3, 0));
		coin.SetActive(true);
		Assert.True(RunPlay.Until(() => runner.runnerProperty.coinGold > gold, 90));
	}

	[Fact]
	public void FullFeverMeterRunsAFeverStageAndReturnsToTheNormalStage()
	{
		RunPlay.Guest();
		RunPlay.StartLevel(1);
		Assert.True(RunPlay.Until(RunPlay.Running));
		RM_GameManager game = RM_GameManager.instance;
		// what collected coins add to the meter, up to the pool
		RM_GameManager.AddFeverScore(RM_Config.feverTimePools[0].feverTimePool);
		Assert.True(game.feverController.IsFeverMode);

		Assert.True(RunPlay.Until(() => game.stageManager.IsFeverMode, 60));
		Assert.Equal(1u, RunPlay.Runner.runnerProperty.feverTimes);
		Assert.True(RunPlay.Until(() => !game.feverController.IsFeverMode, 300));
		Assert.False(game.stageManager.IsFeverMode);
		Assert.Equal(1u, RunPlay.Runner.runnerProperty.feverTimeFinish);
	}

	[Fact]
	public void ACoinGoalEndsItsLevelAndAgainStartsTheNextLevelWithItsGoal()
	{
		RunPlay.GuestWithSave(data => data.LevelId = 2);
		RunPlay.StartLevel(2);
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/GQEndScreen(Clone)/Succeed") != null, 900));

		// map 1 level 2: collect 10 coins; award 2 pays 200 coins and a revival card
		Assert.Contains("10/10", Label("UI Root/GQEndScreen(Clone)/Taskdescribe"));
		Assert.True(RunPlay.Runner.runnerProperty.coin >= 10);
		Assert.Equal(1, RM_DataManager.userData.MapId);
		Assert.Equal(3, RM_DataManager.userData.LevelId);
		Assert.Equal(1, RM_ItemProperty.GetItem(100).itemCount);

		// map 1 level 3: run 200 m
		Play.Do("click UI Root/GQEndScreen(Clone)/AgainButton");
		Assert.True(RunPlay.Until(RunPlay.Running));
		Assert.Equal("单局Run 200 m\n0/200", Label("UI Root/HUD/GQtips/Label"));
	}
}
