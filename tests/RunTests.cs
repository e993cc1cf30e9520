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
		for (int i = 0; i < 5; i++)
		{
			Input.PressKey(KeyCode.DownArrow);
			PlayerLoop.RunFrame();
		}
		Assert.Equal(RM_Runner.STATE.Slip, runner.State);
		Assert.True(RunPlay.Until(() => runner.State == RM_Runner.STATE.Run, 10));

		Assert.True(height > 0.5f);
		Assert.True(runner.runnerProperty.distance > 0);
		Assert.True(runner.runnerProperty.coinGold > 0);
		Assert.Equal(3 * runner.runnerProperty.coinGold, runner.runnerProperty.coin);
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
		Assert.Contains("(1000)", Play.Show());
		Assert.Equal(30, RM_Common.UserProperty.energy);

		RM_Common.UserProperty.energy = 0;
		Play.Do("frames 150");
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/PrepareFight(Clone)/RunningButton", "frames 60");
			Assert.Contains(RM_StringEnum.text(StringEnum.Stamina).Substring(0, 2) + RM_StringEnum.text(StringEnum.NotEnough), Play.Show());
			Assert.Empty(server.packets);
		}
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
	public void TheTutorialRunStartsWithoutAPacketTeachesTheMovesAndReturnsToTheMenu()
	{
		RunPlay.Guest();
		// a new player's login: the tutorial is not done
		RM_GlobalData.tutorialState = 0;
		RM_GlobalData.isGQmodel = false;
		using (GameServer server = Play.Online())
		{
			RM_GameRequest.Start();
			Play.Do("frames 5");
			Assert.Empty(server.packets);
		}
		Assert.Equal("TutorialGame", Application.loadedLevelName);

		// the first lesson trigger pauses the run and greets
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/Dialog") != null));
		Assert.True(RM_GameManager.instance.IsPause);
		Assert.Equal(RM_TutorialTextEnum.text(RM_TutorialTextEnum.TutorialTextEnums[0]), Label("UI Root/Dialog/Bg/Label"));
		Play.Do("click UI Root/TutorialCon");
		Assert.False(RM_GameManager.instance.IsPause);

		// the next lesson: two texts, then the jump button, which unlocks and jumps
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/Dialog") != null));
		Play.Do("click UI Root/TutorialCon");
		Assert.Equal(RM_TutorialTextEnum.text(RM_TutorialTextEnum.TutorialTextEnums[2]), Label("UI Root/Dialog/Bg/Label"));
		Play.Do("click UI Root/TutorialCon");
		Assert.Null(Play.Find("UI Root/Dialog"));
		Play.Do("click UI Root/MoveButtons/JumpBtn");
		Assert.Equal(RM_Runner.STATE.Jump, RunPlay.Runner.State);
		Assert.NotNull(Play.Find("UI Root/Jump Button"));

		// then the slide
		Assert.True(RunPlay.Until(() => Play.Find("UI Root/Dialog") != null));
		Play.Do("click UI Root/TutorialCon", "click UI Root/MoveButtons/SliderBtn");
		Assert.Equal(RM_Runner.STATE.Slip, RunPlay.Runner.State);
		Assert.NotNull(Play.Find("UI Root/Slip Button"));

		// the end board's button
		GameObject endBoard = GameObject.FindGameObjectWithTag("UIroot").transform.Find("EndBoard").gameObject;
		endBoard.SetActive(true);
		Play.Do("click UI Root/EndBoard/EndTask", "frames 5");
		Assert.Equal("MainScene", Application.loadedLevelName);
	}
}
