/*
 * Drives the main menu as a guest through the Play helper and checks what the player would see or
 * cause: PlayerPrefs values, label text from Play.Show, calls made to the Android side, and
 * packets caught by a GameServer from Play.Online. A test that expects a request waits with
 * Play.UntilReceived before reading server.packets. A test that expects none runs frames and then
 * asserts the list is empty. Several tests set global state (RM_GlobalData,
 * RM_Common.UserProperty, RM_ConcertProperty) before reloading the scene or opening a screen,
 * because the screens read it when they are built.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's social and information jobs: settings and language, mail, friends, rank lists,
/// concert, share and ad rewards, the update download and leaving the game.
/// </summary>
public class SocialTests
{
	/// <summary>
	/// Has no trailing slash, so every use adds "/" before the child's name.
	/// </summary>
	const string RankList = "UI Root/_MainScene_RankList(Clone)";

	/// <summary>
	/// Holds the packets list's lock while reading, and ToArray gives the assertion a fixed array
	/// rather than the live list.
	/// </summary>
	static short[] Opcodes(GameServer server)
	{
		lock (server.packets)
			return server.packets.Select(p => p.opcode).ToArray();
	}

	[Fact]
	public void SettingsSwitchesWriteTheirPreferencesAndMuteAndTheLanguageIsChosen()
	{
		Play.GuestOnMainMenu();
		Play.Do("click " + RankList + "/settingButton");
		// Each tap flips one switch once: sound, music, work mode and button visibility.
		foreach (string knob in new[] { "sound", "music", "mode", "show" })
			Play.Do("click UI Root/SystemSettingDialog(Clone)/" + knob);

		// Sound, music and button visibility read 0 after one tap, so each was on before it. The
		// two mute flags below follow the sound and music switches.
		Assert.Equal(0, PlayerPrefs.GetInt("isSoundOn"));
		Assert.Equal(0, PlayerPrefs.GetInt("isMusicOn"));
		// work mode starts off: the tap turns it on
		Assert.Equal(1, PlayerPrefs.GetInt("isWorkMode"));
		Assert.Equal(0, PlayerPrefs.GetInt("isButtonVisible"));
		Assert.True(RM_SoundManager.instance.soundMute);
		Assert.True(RM_SoundManager.instance.musicMute);

		// the dialog opened again shows the saved switches
		Play.Do("click UI Root/SystemSettingDialog(Clone)/closeButton", "click " + RankList + "/settingButton");
		// Play.Show returns the visible labels as "name: value" text, so a saved switch is checked
		// by its label.
		string shown = Play.Show();
		Assert.Contains("soundOnOffLabel: OFF", shown);
		Assert.Contains("modeOnOffLabel: ON", shown);

		// a language picked from the popup
		Play.Do("type UI Root/SystemSettingDialog(Clone)/Language Chinese");
		// Typing into the Language popup sets the Localization language directly.
		Assert.Equal("Chinese", Localization.language);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void MailClearsTheRedDotAndAsksForTheMailList()
	{
		Play.GuestOnMainMenu();
		RankListComponent rankList = Play.Find(RankList).GetComponent<RankListComponent>();
		// The red dot is forced on first, so its clearing by the mail tap can be seen.
		rankList.setRedPointActive(true);
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + RankList + "/emailButton");
			Play.UntilReceived(server);

			Assert.False(rankList.RedPointOnEmail.activeSelf);
			// Single also proves that exactly one packet went out: the mail list request, opcode
			// 20, with an empty body.
			Assert.Equal(20, server.packets.Single().opcode);
			Assert.Empty(server.packets.Single().content);
		}
	}

	[Fact]
	public void TheFriendAndWangzheListsAreAskedForOnlyOnce()
	{
		Play.GuestOnMainMenu();
		using (GameServer server = Play.Online())
		{
			// Each list button is tapped twice, but the wait is for one packet only.
			Play.Do("click " + RankList + "/friendsListButton", "click " + RankList + "/friendsListButton");
			Play.UntilReceived(server);
			Play.Do("click " + RankList + "/wangzheButton", "click " + RankList + "/wangzheButton");
			// After the wangzhe taps the wait is for two packets in all, one for each list.
			Play.UntilReceived(server, 2);

			// Exactly 23 then 71, so the second tap on each button sent nothing.
			Assert.Equal(new short[] { 23, 71 }, Opcodes(server));
		}
	}

	[Fact]
	public void ARankRowAsksForThePlayerAndAddingAFriendStopsAtTheCap()
	{
		Play.GuestOnMainMenu();
		// a competition list as a run's end brings it, shown when the main menu comes back
		RM_GlobalData.competions = new[] { new RM_GlobalData.CompetionList { userId = 77, roleNickName = "Rival", roleId = 2 } };
		// Reloading the scene builds the rank rows from RM_GlobalData.competions, and three frames
		// let the row appear.
		Application.LoadLevel("MainScene");
		Play.Do("frames 3");
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + RankList + "/rankScroll/Grid/RankListItem(Clone)");
			Play.UntilReceived(server);
			Assert.Equal(44, server.packets[0].opcode);
			// The player request carries the row's userId, 77, as a 32-bit value at the start of
			// the body.
			Assert.Equal(77u, BitConverter.ToUInt32(server.packets[0].content, 0));

			// the info panel shows only with the player's data; its add button as tapped there
			GameObject add = Play.Find("UI Root").transform.Find("PlayerInfo(Clone)").GetComponent<PlayerInfoController>().friendAddBtn;
			// Twenty friends is treated as the cap: the add is refused with a message, and Single
			// shows that no packet was sent.
			RM_GlobalData.friendsInfo = new RM_GlobalData.FriendInfo[20];
			UIEventListener.Get(add).onClick(add);
			Assert.Contains("好友数量已达上限", Play.Show());
			Assert.Single(server.packets);

			// With 19 friends the same button sends opcode 24 with the same user id 77.
			RM_GlobalData.friendsInfo = new RM_GlobalData.FriendInfo[19];
			UIEventListener.Get(add).onClick(add);
			Play.UntilReceived(server, 2);
			Assert.Equal(new short[] { 44, 24 }, Opcodes(server));
			Assert.Equal(77u, BitConverter.ToUInt32(server.packets[1].content, 0));
		}
	}

	[Fact]
	public void GroupAndRuleDialogsOpen()
	{
		Play.GuestOnMainMenu();
		Play.Do("click " + RankList + "/groupButton", "click UI Root/GroupIntroductionDialog(Clone)/Panel/Rules/GroupRules",
			"click " + RankList + "/wangzheRuleButton");

		// The rules panel is created as a child of the group dialog, not under the UI Root.
		Assert.NotNull(Play.Find("UI Root/GroupIntroductionDialog(Clone)/GroupRulesPanel(Clone)"));
		Assert.NotNull(Play.Find("UI Root/WangzheRuleDialog(Clone)"));
	}

	[Fact]
	public void TheConcertOpensFromLevelFive()
	{
		Play.GuestOnMainMenu();
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/_MainScene_RightMenu(Clone)/concertButton", "frames 10");
			// At the guest's starting level the tap shows the unlock message, and ten frames pass
			// without a request.
			Assert.Contains("需要玩家等级5级解锁巡演系统", Play.Show());
			Assert.Empty(server.packets);

			// Level 5 exactly is enough to send the concert info request, opcode 38.
			RM_Common.UserProperty.level = 5;
			Play.Do("click UI Root/_MainScene_RightMenu(Clone)/concertButton");
			Play.UntilReceived(server);
			Assert.Equal(38, server.packets.Single().opcode);
		}
	}

	/// <summary>The concert screen, as the concert info reply (op 38) opens it.</summary>
	static void OpenConcert()
	{
		MainSceneController main = MainSceneController.instance;
		MenuSceneCommonMethod.initObject(main.preConcertScene, main.UIRoot, true);
		// Two frames let the instantiated concert screen run its setup before its labels are read.
		Play.Do("frames 2");
	}

	[Fact]
	public void AConcertShowNeedsItsEnergy()
	{
		Play.GuestOnMainMenu();
		RM_Common.UserProperty.level = 5;
		OpenConcert();
		// area show: 5 energy less the VIP discount of 1, the first free
		Assert.Contains("ConcertScene(Clone)/areaStamina: 4", Play.Show());
		Assert.Contains("ConcertScene(Clone)/areaDisplayLabel: 免费", Play.Show());
		using (GameServer server = Play.Online())
		{
			// An energy of 3 is below the cost of 4, so a message appears and no packet is sent.
			RM_Common.UserProperty.energy = 3;
			Play.Do("click UI Root/ConcertScene(Clone)/areaDisplayButton", "frames 10");
			Assert.Contains("体力不足", Play.Show());
			Assert.Empty(server.packets);

			// Energy equal to the cost passes, and opcode 29 goes out with a one-byte body of 1.
			RM_Common.UserProperty.energy = 4;
			Play.Do("click UI Root/ConcertScene(Clone)/areaDisplayButton");
			Play.UntilReceived(server);
			Assert.Equal(29, server.packets.Single().opcode);
			Assert.Equal(new byte[] { 1 }, server.packets.Single().content);
		}
	}

	[Fact]
	public void TheConcertRankWithoutAGpsFixAsksToTurnOnGps()
	{
		Play.GuestOnMainMenu();
		// no city known from the concert info
		RM_ConcertProperty._cityId = 0;
		// No city and no earlier fix make the rank panel depend on the phone's location.
		ConcertRankPanelController.located = false;
		OpenConcert();
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/ConcertScene(Clone)/rankButton", "click UI Root/ConcertRankPanel(Clone)/locationButton");
			// The location button asks the Android side for a fix through doGetLocation.
			Assert.Contains("doGetLocation", AndroidJavaObject.calls);
			// one poll a second, 15 polls
			Play.Do("frames " + (16 * 30));

			// 16 * 30 is 480 frames, 16 seconds at 30 frames a second and one more than the 15
			// polls, after which the GPS message shows and nothing is sent.
			Assert.Contains("请打开手机的GPS功能来确保定位的成功", Play.Show());
			Assert.Empty(server.packets);
		}
	}

	[Fact]
	public void TheLocatedConcertRankAsksForTheProvinceListThenEachTabsList()
	{
		Play.GuestOnMainMenu();
		// the concert info reply names the player's city
		RM_ConcertProperty._cityId = 1;
		OpenConcert();
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/ConcertScene(Clone)/rankButton");
			// A known city id fills the province name at once, without waiting for a location.
			Assert.Contains("ConcertRankPanel(Clone)/provinceName: 北京", Play.Show());
			Play.UntilReceived(server);
			Play.Do("click UI Root/ConcertRankPanel(Clone)/countryListButton");
			Play.UntilReceived(server, 2);

			Assert.Equal(new short[] { 36, 36 }, Opcodes(server));
			// The first request, sent when the panel opens, has body 2. The country tab then sends
			// the same opcode, 36, with body 1.
			Assert.Equal(new byte[] { 2 }, server.packets[0].content);
			Assert.Equal(new byte[] { 1 }, server.packets[1].content);
		}
	}

	[Fact]
	public void TheShareRewardIsAskedForAndRefusedCreditsNothing()
	{
		Play.GuestOnMainMenu();
		var reward = new GameObject("ShareReward").AddComponent<GetsharedReward>();
		using (GameServer server = Play.Online())
		{
			// A null argument is enough to start the share reward request, opcode 62.
			reward.SharedReward(null);
			Play.UntilReceived(server);

			Assert.Equal(62, server.packets.Single().opcode);
			// The server's answer grants nothing, so the share count and the coins stay at 0.
			Assert.Equal(0, RM_GlobalData.Sharenum);
			Assert.Equal(0u, RM_Common.UserProperty.coin);
		}
	}

	[Fact]
	public void AWatchedAdAsksForItsRewardOnlyThreeTimesADay()
	{
		Play.GuestOnMainMenu();
		using (GameServer server = Play.Online())
		{
			// the iOS SDK calls back by the object's name when a video ends
			PlayerPrefs.SetInt("AdTimes", 3);
			// SendMessage calls the same method the native SDK would call by name. A stored count
			// of 3 fails the "below 3" check, so no packet is sent and the wait cursor never
			// appears.
			Play.Find("UI Root/IOS_360SDK").SendMessage("csVideoADPlayVideoADFinished");
			Play.Do("frames 10");
			Assert.Empty(server.packets);
			Assert.False(Waiting.waitCursor.activeSelf);

			PlayerPrefs.SetInt("AdTimes", 2);
			// A stored count of 2 passes the check, so the waiting cursor starts and opcode 67 is
			// sent.
			Play.Find("UI Root/IOS_360SDK").SendMessage("csVideoADPlayVideoADFinished");
			Play.UntilReceived(server);
			Assert.Equal(67, server.packets.Single().opcode);
		}
	}

	[Fact]
	public void TheUpdateDownloadWithNoNetworkStartsNoDownload()
	{
		Play.GuestOnMainMenu();
		// A listing of the data folder taken first lets the end of the test prove that no file was
		// written.
		string[] before = Directory.GetFiles(Play.DataDir);
		// the window, as RM_MessageBoxManager opens it; the update site cannot be reached here
		RM_MessageBoxManager.showDownloadwin();
		Play.Do("frames 1", "click UI Root/MessageBox/DownloadWindow(Clone)/DownloadBtn", "frames 30");

		// With no network the download button stays and no progress bar is created.
		Assert.NotNull(Play.Find("UI Root/MessageBox/DownloadWindow(Clone)/DownloadBtn"));
		Assert.Null(Play.Find("UI Root/MessageBox/DownloadWindow(Clone)/Progress"));
		Assert.Equal(before, Directory.GetFiles(Play.DataDir));
	}

	[Fact]
	public void EscapeOnTheMainMenuLeavesThroughTheChannelSdk()
	{
		Play.GuestOnMainMenu();
		Play.Do("key Escape", "frames 2");

		// Escape on the main menu exits through the Android SDK's doExit and also asks Unity to
		// quit.
		Assert.Contains("doExit", AndroidJavaObject.calls);
		Assert.True(Application.quitRequested);
	}
}
