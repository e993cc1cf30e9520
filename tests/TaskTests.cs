/*
 * Opens the main menu's task, campaign, VIP, shop, invest, login-award, achievement and gift-code
 * screens, as a guest or with an edited save from Play.GuestWithSave, and checks their labels
 * through Play.Show. While offline, the screens fill from RM_DataManager.userData and
 * RM_GlobalData. Buttons that claim or buy something are tapped inside Play.Online. TaskPlay.Sent
 * then returns the body of the packet with a given opcode as an RM_ByteBuffer, so its fields can
 * be read in order. A Play.Do reply containing "is not enabled" shows that a tapped button was
 * disabled. Where a claim is answered, the tests also check that no coins or diamonds were
 * credited.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's tasks, rewards and VIP screens: what the offline game answers from the save, and
/// the requests only the game server grants (their own checks first, then the packet they send).
/// </summary>
public class TaskTests
{
	/// <summary>
	/// These paths end in a slash, so a child's name is appended to them directly.
	/// </summary>
	const string RankList = "UI Root/_MainScene_RankList(Clone)/";
	const string RightMenu = "UI Root/_MainScene_RightMenu(Clone)/";
	const string Campaigns = "UI Root/CampaignDialog(Clone)/";
	/// <summary>
	/// The scroll grid that holds one ActivityInfo card for each campaign step; "#n" picks the n-th
	/// card.
	/// </summary>
	const string Cards = Campaigns + "Infos/Bg/Scroll/Grid";
	const string Vip = "UI Root/VIPDialog(Clone)/";

	/// <summary>
	/// Expected text comes from the localized table, so the assertions hold whatever language is
	/// loaded.
	/// </summary>
	static string Text(StringEnum s)
	{
		return RM_StringEnum.text(s);
	}

	[Fact]
	public void ANewProfilesDailyTaskShowsEveryStepDone()
	{
		Play.GuestOnMainMenu();

		// the activities dialog holds the daily task, which asks for its progress (41) at once
		Play.Do("click " + RankList + "campaignButton");

		// A fresh profile's daily task shows step 5 at 100% with the MissionClear text, and no get
		// button exists.
		string shown = Play.Show();
		Assert.Contains("Task/taskInfo: " + Text(StringEnum.MissionClear), shown);
		Assert.Contains("Task/taskStepLabel: 5", shown);
		Assert.Contains("PercentLabel: 100%", shown);
		Assert.Null(Play.Find(Campaigns + "Task/getButton"));
	}

	[Fact]
	public void TheDailyTaskRewardIsClaimedOnlyOnceTheStepIsFull()
	{
		// Step 2 with progress 100 is only half of that step's 200-coin goal.
		Play.GuestWithSave(save => { save.DailyTaskStep = 2; save.DailyTaskProgress = 100; });

		Play.Do("click " + RankList + "campaignButton");
		string shown = Play.Show();
		Assert.Contains("Task/taskInfo: " + Text(StringEnum.Accumulate) + "Collect 200 coins", shown);
		Assert.Contains("Task/taskStepLabel: 2", shown);
		// 100 of 200 gives the 50% shown.
		Assert.Contains("PercentLabel: 50%", shown);
		// the step's reward: award 16 (14 + step), 200 coins
		Assert.Contains("Task/taskReward/1/Label: x200", shown);
		// The get button stays disabled until the step's goal is reached.
		Assert.Contains("is not enabled", Play.Do("click " + Campaigns + "Task/getButton"));

		// The dialog is closed and reopened after progress reaches 200, so it is rebuilt from the
		// new value.
		Play.Do("frames 10", "click " + Campaigns + "closeBtn");
		RM_DataManager.userData.DailyTaskProgress = 200;
		Play.Do("click " + RankList + "campaignButton");
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Campaigns + "Task/getButton");
			// Two packets arrive, and Sent picks the one with opcode 27; its first byte is 3.
			Play.UntilReceived(server, 2);

			Assert.Equal(3, TaskPlay.Sent(server, 27).readUInt8());
			// The claim is only a request, so the coins stay at 0 without a granting answer.
			Assert.Equal(0u, RM_Common.UserProperty.coin);
		}
	}

	[Fact]
	public void TheActivitiesListTheCampaignsOfTheSave()
	{
		Play.GuestOnMainMenu();
		// Campaign 1 gets progress 2 out of its first goal of 3.
		RM_DataManager.userData.Campaigns[1].progress = 2;

		Play.Do("click " + RankList + "campaignButton", "frames 10");

		string shown = Play.Show();
		// campaign 1 (type 6, two steps); the gift-pack campaign (type 2) is not listed
		Assert.Contains("Grid/ActivityName(Clone)/Label: Star runner", shown);
		// Single proves that only one campaign name is listed.
		Assert.Single(Play.Find(Campaigns + "Names/Scroll/Grid").transform.Cast<Transform>());
		// "2/3" is the progress against the current step's goal, and "1/2" below is the current
		// step out of two.
		Assert.Contains("Type2/Label2: Log in 3 days: 2/3", shown);
		Assert.Contains("Type2/Step: 1/2", shown);
		Assert.Contains("Type2/1/Label: x50", shown);
	}

	[Fact]
	public void WithTooFewCampaignsTheActivitiesCloseWithTheNoCampaignMessage()
	{
		Play.GuestOnMainMenu();
		// Removing campaign 2 leaves too few campaigns, so the dialog closes itself and shows the
		// NoCampaign message.
		RM_DataManager.userData.Campaigns.Remove(2);

		Play.Do("click " + RankList + "campaignButton", "frames 10");

		Assert.Contains(Text(StringEnum.NoCampaign), Play.Show());
		Assert.Null(Play.Find("UI Root/CampaignDialog(Clone)"));

		// a VIP player is not offered the new player's gift, so no campaign is left
		Play.GuestWithSave(data => data.VipLevel = 1);
		Play.Do("click " + RankList + "campaignButton", "frames 10");

		Assert.Contains(Text(StringEnum.NoCampaign), Play.Show());
		Assert.Null(Play.Find("UI Root/CampaignDialog(Clone)"));
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void ACampaignStepIsClaimedOnlyWhenItIsTheCurrentOne()
	{
		Play.GuestOnMainMenu();
		// both steps' goals (3 and 5) are reached; step 1 is the current one
		RM_DataManager.userData.Campaigns[1].progress = 5;
		Play.Do("click " + RankList + "campaignButton", "frames 10");

		using (GameServer server = Play.Online())
		{
			// Step 2's goal is met, but it is not the current step, so only the charStrings[127]
			// message appears.
			Play.Do("click " + Cards + "/ActivityInfo(Clone)#2/Btn");
			Assert.Contains(RM_Config.charStrings[127].characterString, Play.Show());

			Play.Do("click " + Cards + "/ActivityInfo(Clone)#1/Btn");
			Play.UntilReceived(server);

			// The single opcode shows that the step 2 tap sent nothing. Step 1's claim is opcode
			// 50 with the step as a 16-bit 1.
			Assert.Equal(new short[] { 50 }, TaskPlay.Opcodes(server));
			Assert.Equal(1, TaskPlay.Sent(server, 50).readUInt16());
		}
	}

	[Fact]
	public void TheVipDialogShowsProgressAndAPageALevel()
	{
		Play.GuestOnMainMenu();

		Play.Do("click " + RightMenu + "vipButton", "frames 10");

		string shown = Play.Show();
		// With nothing paid the bar reads 0 of the 10 needed for VIP 1.
		Assert.Contains(Vip + "progressLevel: 0/10", shown);
		Assert.Contains(Vip + "nextCost: 10", shown);
		Assert.Contains(Vip + "nextLevel: VIP1", shown);
		// one page for each open level (1 to 3), with its reward from award 20
		Transform pages = Play.Find(Vip + "VipInfo/Pages/Scroll/grid").transform;
		// Three pages, one for each of levels 1 to 3.
		Assert.Equal(3, pages.childCount);
		Assert.Contains("VIPaward(Clone)#3/Scroll/Desc: VIP 3", shown);
		Assert.Contains("VIPaward(Clone)#3/Awards/1/Label: x10", shown);
		// With no VIP level reached, every page's claim button is disabled.
		Assert.All(pages.Cast<Transform>(), page => Assert.False(page.Find("Button").GetComponent<UIButton>().isEnabled));
	}

	[Fact]
	public void AVipRewardIsClaimedForAReachedLevelNotYetClaimed()
	{
		// paid 60: VIP 2; level 1's reward is claimed
		Play.GuestWithSave(save => { save.Payment.progress = 60; save.Payment.recivedState = 1; });
		Play.Do("click " + RightMenu + "vipButton", "frames 10");

		Assert.Contains(Vip + "levelLevel: 2", Play.Show());
		Assert.Contains("VIPaward(Clone)#1/Button/Label: " + Text(StringEnum.AlreadyClaimed), Play.Show());
		// Level 1 is claimed and level 3 is not reached, so both buttons are disabled. Only level
		// 2's child "2" can send a claim.
		Assert.Contains("is not enabled", Play.Do("click " + Vip + "VipInfo/Pages/Scroll/grid/VIPaward(Clone)#1/Button"));
		Assert.Contains("is not enabled", Play.Do("click " + Vip + "VipInfo/Pages/Scroll/grid/VIPaward(Clone)#3/Button"));

		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Vip + "VipInfo/Pages/Scroll/grid/VIPaward(Clone)#2/2");
			Play.UntilReceived(server);

			Assert.Equal(new short[] { 55 }, TaskPlay.Opcodes(server));
			// The VIP claim is opcode 55, and its first byte is the level, 2.
			Assert.Equal(2, TaskPlay.Sent(server, 55).readUInt8());
		}
	}

	[Fact]
	public void TheNewsPollEvery30SecondsClearsTheMailPointAndHidesTheEmptyMarquee()
	{
		Play.GuestOnMainMenu();
		GameObject mailPoint = Play.Find(RankList.TrimEnd('/')).GetComponent<RankListComponent>().RedPointOnEmail;
		mailPoint.SetActive(true);
		// 880 frames is just under 30 seconds at 30 frames a second, so the poll has not run and
		// the dot stays on.
		Play.Do("frames 880");
		Assert.True(mailPoint.activeSelf);

		// opcode 5 offline: no new mail, no notice, no marquee
		Play.Do("frames 30");

		// The next 30 frames pass the 30-second mark, and the offline answer to the poll clears
		// the mail dot.
		Assert.False(mailPoint.activeSelf);
		Assert.Null(Play.Find("UI Root/_MainScene_TopMenu(Clone)/Marquee"));
	}

	[Fact]
	public void ADiamondPackIsOrderedAndTheUnpaidAnswerGrantsNothing()
	{
		Play.GuestOnMainMenu();
		Play.Do("click " + RightMenu + "vipButton", "frames 10", "click " + Vip + "rechargeBtn");

		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Vip + "Recharge/diamondTwo");
			Play.UntilReceived(server);

			RM_ByteBuffer order = TaskPlay.Sent(server, 56);
			// The order names its product by string and follows it with the byte 10.
			Assert.Equal("diamondPack_5", order.readString());
			Assert.Equal(10, order.readUInt8());

			// were the order granted, the billing side would be asked, and it answers unpaid
			var reply = new RM_ByteBuffer(64);
			reply.writeString("order1");
			reply.writeUInt8(0);
			// State 0 with an order name and the byte 0 is fed to the order callback, as if the
			// server had answered.
			SdkChoice.instance.getOrderNameCallback(0, reply.data);
			Play.Do("frames 30");

			// The callback hands the order to the Android billing side through doTrade. No second
			// packet is sent and no diamonds are credited.
			Assert.Contains("doTrade", AndroidJavaObject.calls);
			Assert.Equal(new short[] { 56 }, TaskPlay.Opcodes(server));
			Assert.Equal(0u, RM_Common.UserProperty.diamond);
		}
	}

	[Fact]
	public void AGiftPackIsOrderedUnlessItWasBought()
	{
		Play.GuestOnMainMenu();
		// Progress 1 marks the gift pack as bought.
		RM_GlobalData.brotherGift.progress = 1;
		Play.Do("click " + RightMenu + "brotherGiftButton", "frames 10");

		Assert.Contains("BrotherGiftWindow(Clone)/price: 30", Play.Show());
		// A bought pack keeps its price on show but disables the buy button.
		Assert.Contains("is not enabled", Play.Do("click UI Root/BrotherGiftWindow(Clone)/buyBtn"));
		Play.Do("click UI Root/BrotherGiftWindow(Clone)/SwitchBtns/pet", "frames 3");
		// The pet tab has no pack of its kind, so a message appears and the window keeps the price
		// of 30.
		Assert.Contains("TextMessageBox(Clone)/tips: " + RM_StringEnum.text(StringEnum.NoThisTypeGift), Play.Show());
		Assert.Contains("BrotherGiftWindow(Clone)/price: 30", Play.Show());

		Play.Do("click UI Root/BrotherGiftWindow(Clone)/closeBtn");
		// Progress 0 makes the pack buyable again, and the window is reopened so it is rebuilt.
		RM_GlobalData.brotherGift.progress = 0;
		Play.Do("click " + RightMenu + "brotherGiftButton", "frames 10");
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/BrotherGiftWindow(Clone)/buyBtn");
			Play.UntilReceived(server);

			Assert.Equal("giftPack_1", TaskPlay.Sent(server, 56).readString());
			// Ordering closes the window at once and sends opcode 56 with "giftPack_1".
			Assert.Null(Play.Find("UI Root/BrotherGiftWindow(Clone)"));
		}
	}

	[Fact]
	public void WithoutAWeekCardItsButtonOffersTheCard()
	{
		Play.GuestOnMainMenu();

		Play.Do("click " + RightMenu + "weekCardButton");
		// the price list is asked for first (54, offline); 25 paid would make VIP 1
		Assert.Contains("BuyWeekCardPanel(Clone)/Bg/Info/VIP1: VIP1", Play.Show());
		// opened again: only a payment counts toward the VIP progress
		Play.Do("click " + RightMenu + "BuyWeekCardPanel(Clone)/Bg/CancelBtn", "click " + RightMenu + "weekCardButton");
		// Opening and closing the panel leaves the payment progress at 0.
		Assert.Equal(0, RM_DataManager.userData.Payment.progress);

		using (GameServer server = Play.Online())
		{
			Play.Do("click " + RightMenu + "BuyWeekCardPanel(Clone)/Bg/OkBtn");
			Play.UntilReceived(server);

			Assert.Equal(new short[] { 56 }, TaskPlay.Opcodes(server));
			// The panel's OK button orders the week card through the same order opcode 56.
			Assert.Equal("weekCard", TaskPlay.Sent(server, 56).readString());
		}
	}

	[Fact]
	public void WithWeekCardDaysLeftItsButtonClaimsTodaysDiamonds()
	{
		// Three days left on the week card turn its button into a claim.
		Play.GuestWithSave(save => save.WeekCardDays = 3);

		using (GameServer server = Play.Online())
		{
			Play.Do("click " + RightMenu + "weekCardButton");
			Play.UntilReceived(server);

			Assert.Null(Play.Find(RightMenu + "BuyWeekCardPanel(Clone)"));
			// No buy panel opens, and the claim is opcode 27 with first byte 12. The days left
			// come from the save.
			Assert.Equal(12, TaskPlay.Sent(server, 27).readUInt8());
			Assert.Equal(3, RM_GlobalData.weekCardResidue);
		}
	}

	[Fact]
	public void AnInvestPlanRewardIsClaimedOnlyFromABoughtPlan()
	{
		Play.GuestOnMainMenu();
		RM_Invest invest = Play.Find(RightMenu + "investButton").GetComponent<RM_Invest>();

		using (GameServer server = Play.Online())
		{
			Play.Do("click " + RightMenu + "investButton");
			Play.UntilReceived(server);
			// The first tap only asks for the invest state, opcode 69. The dialog waits for the
			// answer.
			Assert.Equal(new short[] { 69 }, TaskPlay.Opcodes(server));
			Assert.Null(Play.Find(RightMenu + "InvestDialog(Clone)"));

			// the state the game server would answer: the diamond plan (1) bought, nothing claimed
			var state = new RM_ByteBuffer(16);
			state.writeUInt16(1);
			state.writeUInt8(1);
			state.writeUInt16(0);
			// getInvestStateCallback is private, so reflection calls it with state 0 and the built
			// body, and the dialog opens as on a real answer.
			typeof(RM_Invest).GetMethod("getInvestStateCallback", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(invest, new object[] { 0, state.data });
			const string Dialog = RightMenu + "InvestDialog(Clone)/BlackBg/";

			// the nameplate plan is not bought: its reached level asks to buy the plan first
			Play.Do("click " + Dialog + "NameplateBtn");
			Play.Do("click " + Dialog + "Nameplate/NameplatePanel/Grid/InvestItem(Clone)#1/RewardBtn");
			// A reached level of an unbought plan shows the charStrings[135] message instead of
			// sending a claim.
			Assert.Contains(RM_Config.charStrings[135].characterString, Play.Show());
			// level 5 is not reached
			Play.Do("click " + Dialog + "DiamondBtn");
			const string Diamond = Dialog + "Diamond/DiamandPanel/Grid/InvestItem(Clone)";
			Assert.Contains("is not enabled", Play.Do("click " + Diamond + "#2/1_2"));
			// Still only opcode 69, so neither tap above sent anything.
			Assert.Equal(new short[] { 69 }, TaskPlay.Opcodes(server));

			Play.Do("click " + Diamond + "#1/1_1");
			Play.UntilReceived(server, 2);

			RM_ByteBuffer claim = TaskPlay.Sent(server, 70);
			// The claim is opcode 70 with two bytes: the plan, 1, then the level, 1.
			Assert.Equal(1, claim.readUInt8());
			Assert.Equal(1, claim.readUInt8());
		}
	}

	[Fact]
	public void TheDailyLoginAwardIsClaimedForTodayOnly()
	{
		// ContinueDay 2 makes day 2 today's award.
		Play.GuestWithSave(save => save.ContinueDay = 2);
		const string Award = "UI Root/EverydayReward(Clone)/";

		string shown = Play.Show();
		Assert.Contains(Award + "Day7/AwardAmounts: x700", shown);
		// Day 1, already past, shows its Get mark, while day 3, still ahead, cannot be tapped.
		Assert.True(Play.Find(Award + "Day1/Get").activeSelf);
		Assert.Contains("is not enabled", Play.Do("click " + Award + "Day3"));

		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Award + "Day2");
			Play.UntilReceived(server);

			Assert.Equal(new short[] { 27 }, TaskPlay.Opcodes(server));
			// Today's award is claimed with opcode 27 and first byte 2, and day 2 gets no Get mark
			// from the request alone.
			Assert.Equal(2, TaskPlay.Sent(server, 27).readUInt8());
			Assert.Null(Play.Find(Award + "Day2/Get"));
		}
	}

	[Fact]
	public void AnAchievementIsClaimedOnlyOnceFinished()
	{
		// Task 1 is finished at 100, and task 2 is still in progress at 10.
		Play.GuestWithSave(save => save.MainTasks = new[]
		{
			new RM_DataManager.MainTaskData { id = 1, progress = 100 },
			new RM_DataManager.MainTaskData { id = 2, progress = 10 },
		});
		const string Grid = "UI Root/Achievement(Clone)/Panel/Scroll/grid/";

		Play.Do("click " + RankList + "MainTaskButton");

		string shown = Play.Show();
		Assert.Contains(Grid + "mTask1/Item/Amounts: 100/100", shown);
		Assert.Contains(Grid + "mTask2/Item/DescribeL: Run 1000 m", shown);
		// The unfinished task's claim button is disabled.
		Assert.Contains("is not enabled", Play.Do("click " + Grid + "mTask2/Item/2"));
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Grid + "mTask1/Item/1");
			Play.UntilReceived(server);

			Assert.Equal(new short[] { 53 }, TaskPlay.Opcodes(server));
			// The finished task's claim is opcode 53 with the task id as a 16-bit 1.
			Assert.Equal(1, TaskPlay.Sent(server, 53).readUInt16());
		}
		// closed while the tutorial it reports to still exists
		Play.Do("click UI Root/Achievement(Clone)/closeBtn");
	}

	[Fact]
	public void AtTheTopLevelTheAchievementsShowEveryStar()
	{
		// The index of the last entry in userLevelUps is the highest level. Opening the
		// achievements there must build without logging an exception.
		Play.GuestWithSave(data => data.UserLevel = (byte)(RM_Config.userLevelUps.Length - 1));

		Play.Do("click " + RankList + "MainTaskButton");

		Assert.NotNull(Play.Find("UI Root/Achievement(Clone)"));
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void YesterdaysCompetitionAwardShowsItsTierAndIsClaimedOnline()
	{
		Play.GuestOnMainMenu();
		using (GameServer server = Play.Online())
		{
			// 5th yesterday in group 0: tier 4, award param 4
			RM_GlobalData.yesterdayRanking = 5;
			// Reloading the scene shows the competition award for the ranking that was set.
			Application.LoadLevel("MainScene");
			Play.Do("frames 5");
			const string Award = "UI Root/CompetionAward(Clone)/Panel/GetAwardBtn/";
			Assert.Contains(Award + "coin: x500", Play.Show());
			uint coin = RM_Common.UserProperty.coin;

			Play.Do("click " + Award.TrimEnd('/'));
			Play.UntilReceived(server);

			// The claim is opcode 27 with first byte 5.
			Assert.Equal(5, TaskPlay.Sent(server, 27).readUInt8());
			// the server refuses: nothing is credited and the ranking stays
			Assert.Equal(coin, RM_Common.UserProperty.coin);
			Assert.Equal(5, RM_GlobalData.yesterdayRanking);
		}
	}

	[Fact]
	public void AGiftCodeIsSentAsTyped()
	{
		Play.GuestOnMainMenu();
		Play.Do("click " + RankList + "settingButton", "click UI Root/SystemSettingDialog(Clone)/awardButton");
		// The code is typed into the panel's text field before the server starts listening.
		Play.Do("type UI Root/AwardKeyPanel(Clone)/text RUN2015");

		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/AwardKeyPanel(Clone)/okButton");
			Play.UntilReceived(server);

			// The code goes out exactly as typed, as the string in opcode 60.
			Assert.Equal("RUN2015", TaskPlay.Sent(server, 60).readString());
		}
	}
}
