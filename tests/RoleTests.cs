/*
 * Tests of the role, outfit and car screens, and of the new-player name dialog, that run the whole
 * game through the Play and RolePlay helpers. Each test boots fresh, usually edits the new save
 * before the guest login, and clicks UI paths. It then checks three places: the save
 * (RM_DataManager.userData), the runtime properties under RM_Common, and the text printed by
 * "show". Requests only the game server grants go to a GameServer from Play.Online, and the test
 * waits with Play.UntilReceived. It then checks the single packet's opcode and bytes, and that the
 * refused request left the local state unchanged. Most tests end by asserting that
 * Debug.exceptions, which Play.Boot clears, stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The role, outfit and car screens, the name dialog and the guest account's bind button.</summary>
public class RoleTests
{
	/// <summary>
	/// Short alias of the role screen's root path, joined with child paths to build click targets.
	/// </summary>
	const string Role = RolePlay.RoleScene;
	// the outfit screen's cards, one from a prefab each (#1: the base outfit)
	const string Cloth = "UI Root/_ClothScene(Clone)/ClothList/Grid/ClothItem(Clone)";

	[Fact]
	public void SelectingAnOwnedRoleMakesItTheCurrentRoleWithItsCar()
	{
		// role 3 drives car 1
		Play.GuestWithSave(data =>
		{
			// Own comes first, so the GetRole(3) calls below reach the role it appends. data is
			// the same object as RM_DataManager.userData, because GuestWithSave passes that
			// object.
			RolePlay.Own(data, 3);
			// The link is set on both sides, the car's ownerId and the role's carId, so the save
			// agrees with itself before the login reads it.
			data.Cars = new[] { new RM_DataManager.CarData { id = 1, level = 1, ownerId = 3 } };
			RM_DataManager.GetRole(3).carId = 1;
			RM_DataManager.GetRole(3).carLevel = 1;
		});
		RolePlay.OpenRoleScene();

		// the role list holds every open role in order: role 3 is the third button
		Play.Do("click " + Role + "/roleScroll/Grid/2", "click " + Role + "/explation/explationL/selectButton");

		// Selecting must update the save, the runtime RoleProperty and the explanation label
		// together; each assert checks one of these copies.
		Assert.Equal(3, RM_DataManager.userData.CurrentRoleId);
		Assert.Equal(3, RM_Common.RoleProperty.id);
		Assert.Equal(1, RM_Common.RoleProperty.carId);
		Assert.Equal(1, RM_DataManager.userData.CurrentCarId);
		Assert.Contains(Role + "/explation/explationL/buiedExplationLabel: 已选择", Play.Show());
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void TheRoleScreenShowsAWornPieceInItsSlot()
	{
		// role 2 wears equipment 1 in its first slot
		Play.GuestWithSave(data =>
		{
			// position 1 is the first slot, and the screen shows it under acc0, so positions in
			// the save start at 1 while the slot objects start at 0.
			RM_DataManager.EquipmentData piece = RM_DataManager.NewEquipment(1);
			piece.ownerId = 2;
			piece.position = 1;
			RM_DataManager.GetRole(2).equipments = new[] { piece };
		});
		RolePlay.OpenRoleScene();

		// The worn piece's sprite name is built from its equipment id: equipment 1 gives Eqp1.
		Assert.Equal("Eqp1", Play.Find(Role + "/Info/First/acc0/eqpItem(Clone)").GetComponent<UISprite>().spriteName);
		// the slots above the role's level show the level that unlocks them
		Assert.Contains(Role + "/Info/First/acc1/Label: Lv10", Play.Show());
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void SelectingTheRelayRoleMakesTheFormerCurrentRoleTheRelay()
	{
		// Worked case: the guest save starts with role 2 as the current role. With relay 3,
		// selecting role 3 must swap them, giving current 3 and relay 2.
		Play.GuestWithSave(data =>
		{
			RolePlay.Own(data, 3);
			data.RelayRoleId = 3;
		});
		RolePlay.OpenRoleScene();

		Play.Do("click " + Role + "/roleScroll/Grid/2", "click " + Role + "/explation/explationL/selectButton");

		Assert.Equal(3, RM_DataManager.userData.CurrentRoleId);
		Assert.Equal(2, RM_DataManager.userData.RelayRoleId);
		// The runtime copy of the relay role follows the save, so both must change.
		Assert.Equal(2, RM_Common.UserProperty.nextRole);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void TheRelayPanelNeedsASecondOwnedRole()
	{
		// The plain guest save owns only role 2, so no role is left to act as relay.
		Play.GuestOnMainMenu();
		RolePlay.OpenRoleScene();

		Play.Do("click " + Role + "/JL");

		Assert.Contains(RM_StringEnum.text(StringEnum.NoRelayCharacter), Play.Show());
		// The tip is shown instead of the panel, so the panel object must not exist at all.
		Assert.Null(Play.Find(Role + "/JLPanel"));
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void ChoosingTheRelayRoleSetsItAndChoosingItAgainSendsNothing()
	{
		RolePlay.GuestOwning(3);
		RolePlay.OpenRoleScene();

		// the relay panel lists the owned roles other than the current one, each card named by its role
		Play.Do("click " + Role + "/JL", "click " + Role + "/JLPanel/Scroll/Grid/3");

		Assert.Equal(3, RM_DataManager.userData.RelayRoleId);
		Assert.Equal(3, RM_Common.UserProperty.nextRole);
		// The confirmation text is charStrings[70] followed by the chosen role's name.
		Assert.Contains(RM_Config.charStrings[70].characterString + "Role 3", Play.Show());
		// The server is opened only after the first choice. The repeated choice below would show
		// up as a packet if it were sent; an empty packet list proves nothing went out.
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Role + "/JL", "click " + Role + "/JLPanel/Scroll/Grid/3", "frames 10");
			Assert.Empty(server.packets);
		}
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void ARelayCardSendsItsEnumNamedOpcodeToTheOfflineHandlerOfThatNumber()
	{
		RolePlay.GuestOwning(3);
		RolePlay.OpenRoleScene();
		// the card list of the other owned roles, as the role screen keeps it
		GameObject list = Object.Instantiate(Play.Find(Role).GetComponent<RMRoleController>().preJlList);
		list.transform.parent = Play.Find("UI Root").transform;
		// SetRoleId receives the current role, so the list holds only the other owned role, 3, as
		// its single card.
		list.GetComponent<RMRoleJLController>().SetRoleId(RM_Common.RoleProperty.id);
		list.GetComponent<RMRoleJLController>().setDestroyCallback(() => { });
		// One frame runs so the card exists before the click path below is looked up.
		Play.Do("frames 1");

		// ClientPackEvent.CPE_SET_NEXT_ROLE is opcode 37: ResponseForOpCode37 sets the relay role
		Play.Do("click UI Root/_RoleScene_JL(Clone)/Grid/RoleItem(Clone)");

		Assert.Equal(3, RM_DataManager.userData.RelayRoleId);
		Assert.Equal(3, RM_Common.UserProperty.nextRole);
		// The tapped card also marks itself as selected.
		Assert.True(Play.Find("UI Root/_RoleScene_JL(Clone)/Grid/RoleItem(Clone)/_isSelect").activeSelf);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void WearingAnOutfitPutsItOnTheRole()
	{
		// One LockedClothes entry at level 1 makes outfit 1 wearable. Its card is #2, because #1
		// is the base outfit.
		Play.GuestWithSave(data => data.LockedClothes = new[] { new RM_DataManager.LockedClothData { id = 1, level = 1 } });
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/changeClothButton", "frames 10");

		Play.Do("click " + Cloth + "#2");

		// The current role is 2, so wearing outfit 1 must reach role 2's save entry, the current
		// outfit id and the runtime RoleProperty.
		Assert.Equal(1, RM_DataManager.GetRole(2).clothId);
		Assert.Equal(1, RM_DataManager.userData.CurrentRoleClothId);
		Assert.Equal(1, RM_Common.RoleProperty.clothId);
		Assert.True(Play.Find(Cloth + "#2").GetComponent<RMClothItemController>().isSelected.activeSelf);
		// back on the main menu, the top bar follows the coins again
		Play.Do("click UI Root/_MainScene_TopMenu(Clone)/backButton");
		// The coin value is changed only after returning, so the label can show 555 only if the
		// top bar reads the coins again.
		RM_Common.UserProperty.coin = 555;
		Assert.Contains("coinsNum: 555", Play.Show());
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void AnOutfitOfARoleNotOwnedCannotBeWorn()
	{
		Play.GuestOnMainMenu();
		RolePlay.OpenRoleScene();
		// role 3's outfits, from the role screen
		Play.Do("click " + Role + "/roleScroll/Grid/2", "click " + Role + "/CH", "frames 10");

		// The first card of role 3's outfit list, opened from the role screen while role 3 is not
		// owned.
		Play.Do("click " + Cloth);

		Assert.Contains("角色未解锁！", Play.Show());
		// Role 3 is absent from the save, so GetRole(3) still yields a role with id 0: nothing was
		// created for it.
		Assert.Equal(0, RM_DataManager.GetRole(3).id);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void DrivingACarGivesItToTheRoleAndALockedCarIgnoresTheTap()
	{
		const string Cars = "UI Root/_CarScene(Clone)/CarScroll/Grid/";
		// Car 1 is owned at level 1 and has no owner yet.
		Play.GuestWithSave(data => data.Cars = new[] { new RM_DataManager.CarData { id = 1, level = 1 } });
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/carButton", "frames 5");

		Play.Do("click " + Cars + "1");

		Assert.Equal(1, RM_DataManager.GetRole(2).carId);
		Assert.Equal(1, RM_DataManager.userData.CurrentCarId);
		// The car records the current role, 2, as its owner, matching the role's carId.
		Assert.Equal(2, RM_DataManager.GetCar(1).ownerId);
		Assert.Equal(1, RM_Common.RoleProperty.carId);
		Assert.True(Play.Find(Cars + "1/Select").activeSelf);
		// The server is opened before the locked tap, so an empty packet list shows the tap was
		// ignored and not sent.
		using (GameServer server = Play.Online())
		{
			// car 2 is not owned (level 0)
			Play.Do("click " + Cars + "2", "frames 10");
			Assert.Empty(server.packets);
		}
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void DrivingTheCarOfAnotherRoleHandsThatRoleTheCurrentRolesCar()
	{
		const string Cars = "UI Root/_CarScene(Clone)/CarScroll/Grid/";
		// role 2 (current) drives car 2, role 3 drives car 1
		Play.GuestWithSave(data =>
		{
			RolePlay.Own(data, 3);
			// Both cars are owned and each is tied to a role, so driving car 1 takes it from role
			// 3.
			data.Cars = new[] { new RM_DataManager.CarData { id = 1, level = 1, ownerId = 3 }, new RM_DataManager.CarData { id = 2, level = 1, ownerId = 2 } };
			data.RoleList[0].carId = 2;
			data.RoleList[0].carLevel = 1;
			data.CurrentCarId = 2;
			data.CurrentCarLevel = 1;
			RM_DataManager.GetRole(3).carId = 1;
			RM_DataManager.GetRole(3).carLevel = 1;
		});
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/carButton", "frames 5");

		// a second request hands role 3 the car role 2 leaves
		Play.Do("click " + Cars + "1");

		// Worked swap: role 2 takes car 1 and role 3 receives car 2. Each car's ownerId is flipped
		// to match, and car 2's card shows role 3's sprite.
		Assert.Equal(1, RM_DataManager.GetRole(2).carId);
		Assert.Equal(2, RM_DataManager.GetRole(3).carId);
		Assert.Equal(2, RM_DataManager.GetCar(1).ownerId);
		Assert.Equal(3, RM_DataManager.GetCar(2).ownerId);
		Assert.Equal(1, RM_DataManager.userData.CurrentCarId);
		Assert.Equal("Role_S3", Play.Find(Cars + "2/Charactor").GetComponent<UISprite>().spriteName);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void ANewPlayerNamesTheRunnerARandomNameFillsInAndAnEmptyOrTooLongNameGetsATip()
	{
		// a new player: the login starts the tutorial run, whose end board loads the menu (the run has its own test)
		Play.GuestWithSave(data => data.TutorialState = 1);
		// RunPlay.Until waits for the tutorial scene; the menu is then loaded directly instead of
		// playing the run.
		Assert.True(RunPlay.Until(() => Application.loadedLevelName == "TutorialGame"));
		Application.LoadLevel("MainScene");
		Play.Do("frames 5");
		// the menu asks for the runner's name
		GameObject dialog = Play.Find("UI Root/Controller/NewNameObject(Clone)");
		Assert.NotNull(dialog);
		const string Ok = "click UI Root/Controller/NewNameObject(Clone)/newNameButton";
		// The input is kept so the label text can be read after the random-name button.
		UIInput input = dialog.GetComponent<NewNameScript>().text.GetComponent<UIInput>();

		// the label still shows the prompt
		Play.Do(Ok);
		Assert.Contains(RM_StringEnum.text(StringEnum.InputName) + "!", Play.Show());
		// 19 bytes
		Play.Do("type UI Root/Controller/NewNameObject(Clone)/text abcdefghijklmnopqrs");
		Play.Do(Ok);
		Assert.Contains(RM_Config.charStrings[120].characterString, Play.Show());
		Assert.Equal("Player", RM_DataManager.userData.NickName);
		// the random-name button fills in a name of the table
		Play.Do("click UI Root/Controller/NewNameObject(Clone)/rename");
		// The filled-in name must be one of the entries of RM_Config.randomNames.
		Assert.Contains(input.label.text, RM_Config.randomNames.Select(name => name.nameString));

		Play.Do("type UI Root/Controller/NewNameObject(Clone)/text Runner");
		Play.Do(Ok);

		Assert.Equal("Runner", RM_DataManager.userData.NickName);
		// An accepted name reaches both the save and RM_GlobalData.me.
		Assert.Equal("Runner", RM_GlobalData.me);
		// the reply hands on to the menu's walkthrough, at its first step
		Assert.Equal(2, RM_GlobalData.tutorialState);
		Assert.Contains("TutorialDialog(Clone)/textPanel/text: " + TutorialDialogController.Instance.getTutorialText(20001).textString, Play.Show());
	}

	// Requests only the game server grants: the job's own checks first, then the packet it sends.

	[Fact]
	public void BindingTheGuestAccountSendsTheSdkUserAndKeepsTheButtonWhenRefused()
	{
		// Only Boot runs here, not GuestOnMainMenu, so guestMode can be set before the guest
		// button is pressed.
		Play.Boot();
		// guest mode, as a guest login sets it (LoadingController.loading)
		RM_GlobalData.guestMode = true;
		// guestMode is static, so the finally block resets it and later tests do not start in
		// guest mode.
		try
		{
			Play.Do("click IosLoginBtn/SwitchUserBtn", "frames 5");
			const string Bind = "UI Root/_MainScene_TopMenu(Clone)/BindButton";
			GameObject sdkCallback = Play.Find("RM_SdkCallback");
			using (GameServer server = Play.Online())
			{
				// The recorded calls are cleared so the doLogin check sees only this click.
				AndroidJavaObject.calls.Clear();
				Play.Do("click " + Bind, "frames 3");
				Assert.Contains("doLogin", AndroidJavaObject.calls);
				// the SDK's refusal brings no token and starts nothing
				Assert.Empty(Debug.exceptions);
				// the channel SDK answers a login through its callback object; during a relink nothing is bound
				RM_Common.instance.relink = true;
				sdkCallback.SendMessage("OnSELTENOR_LoginCallback", "user-7");
				Play.Do("frames 10");
				Assert.Empty(server.packets);

				RM_Common.instance.relink = false;
				// With relink off, the string passed to the callback becomes the packet's content,
				// read back below with readString.
				sdkCallback.SendMessage("OnSELTENOR_LoginCallback", "user-7");
				Play.UntilReceived(server);

				var sent = new RM_ByteBuffer();
				sent.writeBytes(server.packets.Single().content);
				Assert.Equal((short)3, server.packets.Single().opcode);
				Assert.Equal("user-7", sent.readString());
				// After the refusal the account is still a guest and the bind button stays
				// visible.
				Assert.True(RM_GlobalData.guestMode);
				Assert.True(Play.Find(Bind).activeSelf);
			}
		}
		finally
		{
			RM_GlobalData.guestMode = false;
		}
	}

	[Fact]
	public void BuyingARoleSendsItsIdAndTheRefusalLeavesItLocked()
	{
		Play.GuestOnMainMenu();
		RolePlay.OpenRoleScene();
		// The third card is role 3, which the plain guest save does not own.
		Play.Do("click " + Role + "/roleScroll/Grid/2");
		Assert.Contains(Role + "/explation/explation/isULock: 角色未解锁", Play.Show());

		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Role + "/explation/explation/buyButton");
			Play.UntilReceived(server);

			Assert.Equal((short)35, server.packets.Single().opcode);
			// The content is one byte, the role id.
			Assert.Equal(new byte[] { 3 }, server.packets.Single().content);
		}
		// After the refusal, role 3 is not marked as owned and no relay role was set.
		Assert.DoesNotContain(RM_GlobalData.roleInfos, r => r.roleId == 3 && r.roleState == 1);
		Assert.Equal(0, RM_Common.UserProperty.nextRole);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void LevellingUpARoleNeedsItsCardsAndThenSendsItsId()
	{
		const string LevelUp = "click " + Role + "/Info/First/levelUpButton";
		// level 1 of role 2 costs 10 of its cards (item 202)
		Play.GuestWithSave(data => RM_DataManager.GetItem(202).amount = 9);
		RolePlay.OpenRoleScene();
		using (GameServer server = Play.Online())
		{
			Play.Do(LevelUp, "frames 10");
			Assert.Contains(RM_Config.charStrings[71].characterString, Play.Show());
			Assert.Empty(server.packets);

			// The count is raised in the runtime item property, which the button reads, not in the
			// save.
			RM_ItemProperty.GetItem(202).itemCount = 10;
			Play.Do(LevelUp);
			Play.UntilReceived(server);

			Assert.Equal((short)10, server.packets.Single().opcode);
			Assert.Equal(new byte[] { 2 }, server.packets.Single().content);
			// refused: the button asks again
			Play.Do(LevelUp);
			// The count 2 makes the wait last until the second packet arrives.
			Play.UntilReceived(server, 2);
			Assert.Equal(2, server.packets.Count);
		}
		// Neither refused request raised the level or spent the ten cards.
		Assert.Equal(1, RM_RoleProperty.getRoleInfo(2).roleLevel);
		Assert.Equal(10, RM_ItemProperty.GetItem(202).itemCount);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void UnlockingAnOutfitNeedsItsThreePiecesAtFullLevelAndThenSendsItsId()
	{
		// An empty edit keeps the new save unchanged, so none of the outfit's pieces is owned.
		Play.GuestWithSave(data => { });
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/changeClothButton", "frames 10");
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Cloth + "#2/lockState/unlockButton");
			Play.Do("frames 10");
			Assert.Contains(RM_Config.charStrings[119].characterString, Play.Show());
			Assert.Empty(server.packets);
		}
		// the outfit's three pieces (equipment 1, 2, 3) at their full level 5
		Play.GuestWithSave(data =>
		{
			foreach (byte piece in new byte[] { 1, 2, 3 })
				RM_DataManager.NewEquipment(piece).level = 5;
		});
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/changeClothButton", "frames 10");
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Cloth + "#2/lockState/unlockButton");
			Play.UntilReceived(server);

			Assert.Equal((short)12, server.packets.Single().opcode);
			Assert.Equal(new byte[] { 1 }, server.packets.Single().content);
		}
		// The refusal leaves the outfit locked, although its three pieces loaded.
		Assert.Equal(RM_ConfigCloth.State.Lock, RM_ConfigCloth.GetClothState(1));
		Assert.Equal(3, RM_GlobalData.myequipments.Count);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void UpgradingAnOutfitBelowItsTopLevelSendsRoleAndOutfitAndAtTheTopLevelOffersNoButton()
	{
		// outfits have two levels: the base outfit is at the top, outfit 1 at level 1
		Play.GuestWithSave(data =>
		{
			// clothLevel 2 puts the base outfit at the top level, so its card has no upgrade
			// button.
			data.RoleList[0].clothLevel = 2;
			data.LockedClothes = new[] { new RM_DataManager.LockedClothData { id = 1, level = 1 } };
		});
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/changeClothButton", "frames 10");
		Assert.Null(Play.Find(Cloth + "#1/Aboutupgrade/UpdateBtn"));

		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Cloth + "#2/Aboutupgrade/UpdateBtn");
			Play.UntilReceived(server);

			Assert.Equal((short)59, server.packets.Single().opcode);
			// The content is the current role 2 followed by outfit 1.
			Assert.Equal(new byte[] { 2, 1 }, server.packets.Single().content);
		}
		Assert.Equal(1, RM_ConfigCloth.GetUnlockCloth(1).clothLevel);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void UnlockingACarNeedsItsChipsAndThenSendsItsId()
	{
		const string Unlock = "click UI Root/_CarScene(Clone)/CarScroll/Grid/2/Unlock";
		// car 2 takes 10 of item 7
		Play.GuestWithSave(data => RM_DataManager.GetItem(7).amount = 9);
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/carButton", "frames 5");
		using (GameServer server = Play.Online())
		{
			Play.Do(Unlock, "frames 10");
			Assert.Contains("tips: " + RM_StringEnum.text(StringEnum.Chips) + RM_StringEnum.text(StringEnum.NotEnough), Play.Show());
			Assert.Empty(server.packets);

			RM_ItemProperty.GetItem(7).itemCount = 10;
			Play.Do(Unlock);
			Play.UntilReceived(server);

			Assert.Equal((short)72, server.packets.Single().opcode);
			Assert.Equal(new byte[] { 2 }, server.packets.Single().content);
		}
		// Car 2 stays at level 0 (locked) and keeps its ten chips after the refusal.
		Assert.Equal(0, RM_CarProperty.getCarData(2).carLevel);
		Assert.Equal(10, RM_ItemProperty.GetItem(7).itemCount);
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void UpgradingACarNeedsItsCoinsAndThenSendsItsId()
	{
		const string Cars = "click UI Root/_CarScene(Clone)/";
		// car 1's level 1 costs 500 coins
		Play.GuestWithSave(data =>
		{
			data.Cars = new[] { new RM_DataManager.CarData { id = 1, level = 1 } };
			// 499 coins are one short of the 500 the upgrade costs.
			data.Coin = 499;
		});
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/carButton", "frames 5", Cars + "CarScroll/Grid/1/Upgrade");
		using (GameServer server = Play.Online())
		{
			Play.Do(Cars + "CarUpgrade(Clone)/Btn", "frames 10");
			Assert.Contains("tips: " + RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough), Play.Show());
			Assert.Empty(server.packets);

			RM_Common.UserProperty.coin = 500;
			Play.Do(Cars + "CarUpgrade(Clone)/Btn");
			Play.UntilReceived(server);

			Assert.Equal((short)73, server.packets.Single().opcode);
			Assert.Equal(new byte[] { 1 }, server.packets.Single().content);
		}
		Assert.Equal(1, RM_CarProperty.getCarData(1).carLevel);
		// The refused upgrade did not take the 500 coins.
		Assert.Equal(500u, RM_Common.UserProperty.coin);
		Assert.Empty(Debug.exceptions);
	}
}
