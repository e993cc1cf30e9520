/*
 * Drives the game's screens through Play and checks the results. Each test builds a guest save
 * with a setup lambda, then opens a screen by clicking or touching object paths under UI Root. It
 * then checks one of three things: the save in RM_DataManager, the "path: text" labels that
 * Play.Show lists, or the packets collected by the GameServer that Play.Online returns. Each
 * purchase test first clicks with too little currency and asserts the warning text and an empty
 * packet list. It then raises the value on RM_Common.UserProperty (not in the save) and clicks
 * again, expecting exactly one packet with a given opcode and content. That second click passing
 * proves the price checks read the live property.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The item screens of the main menu: pets, equipment, the star store, the coin and energy shops and
/// the data panel. Offline jobs change the save; the others are checked by what the code decides
/// before its request and by the packet it sends to the game server.
/// </summary>
public class ItemTests
{
	/// <summary>
	/// Path prefixes that the Play commands join to child names. Each ends with a slash so a name
	/// can follow, except PetUpButton, which is a full path to the upgrade button.
	/// </summary>
	const string RightMenu = "UI Root/_MainScene_RightMenu(Clone)/";
	const string PetCard = "UI Root/PetList(Clone)/PetWindow/Grid/";
	const string PetUpButton = "UI Root/PetUpgrade(Clone)/Info/UpBtn";
	const string Accessory = "UI Root/Accessoy(Clone)/";

	/// <summary>
	/// Returns right after the click; the tests then expect PetList(Clone) under UI Root.
	/// </summary>
	static void OpenPets()
	{
		Play.Do("click " + RightMenu + "petButton");
	}

	/// <summary>
	/// Five frames pass after the click before the caller goes on, unlike OpenPets, which returns
	/// after the click alone.
	/// </summary>
	static void OpenAccessories()
	{
		Play.Do("click " + RightMenu + "assecoryButton", "frames 5");
	}

	/// <summary>
	/// Waits until the server has received a packet, then returns the only one. Single throws when
	/// the list holds none or more than one, so a screen that sends twice fails the test here.
	/// </summary>
	static (short opcode, byte[] content) Sent(GameServer server)
	{
		Play.UntilReceived(server);
		return server.packets.Single();
	}

	[Fact]
	public void TappingAPetGivesItToTheRoleAndTappingAgainTakesItOff()
	{
		// Role 2 is the role that every pet and equipment assertion in this class reads.
		Play.GuestWithSave(u => { u.UserLevel = 3; RM_DataManager.NewPet(1); });
		// TotalPop is recorded before the pet is given, so the checks compare a difference (pop +
		// 10) rather than a fixed total.
		uint pop = RM_DataManager.userData.TotalPop;
		OpenPets();

		// One tap links both ways: the role's petId and the pet's ownerId. RM_Common.PetProperty
		// follows the chosen pet.
		Play.Do("click " + PetCard + "1");
		Assert.Equal(1, RM_DataManager.GetRole(2).petId);
		Assert.Equal(2, RM_DataManager.GetPet(1).ownerId);
		Assert.Equal(1, RM_Common.PetProperty.id);
		// pet 1 (quality 1) at level 1: pop1 of petUpgradeCost level 1
		Assert.Equal(pop + 10, RM_DataManager.userData.TotalPop);
		// Play.Show lists each label as its path, a colon and its text, so the pet list's pop
		// label must read 10.
		Assert.Contains("PetList(Clone)/pop: 10", Play.Show());

		// A second tap on the same card undoes every change of the first, back to the recorded
		// TotalPop.
		Play.Do("click " + PetCard + "1");
		Assert.Equal(0, RM_DataManager.GetRole(2).petId);
		Assert.Equal(0, RM_DataManager.GetPet(1).ownerId);
		Assert.Equal(0, RM_Common.PetProperty.id);
		Assert.Equal(pop, RM_DataManager.userData.TotalPop);
	}

	[Fact]
	public void APetUpgradeNeedsItsPriceAndSendsThePetId()
	{
		// 99 coins are one short of the 100-coin price asserted below.
		Play.GuestWithSave(u => { u.UserLevel = 3; RM_DataManager.NewPet(1); u.Coin = 99; });
		OpenPets();
		// Opens the upgrade screen for pet 1 before the server starts.
		Play.Do("click " + PetCard + "1/Upgrade");
		Assert.Contains("UpBtn/Price: 100", Play.Show());
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + PetUpButton);
			// The coin warning appears and no packet goes out.
			Assert.Contains("金币不足", Play.Show());
			Assert.Empty(server.packets);

			// Coins are raised on RM_Common.UserProperty, not in the save, and the next click goes
			// through.
			RM_Common.UserProperty.coin = 100;
			Play.Do("click " + PetUpButton);
			var packet = Sent(server);
			// Opcode 14 carries the pet id as one byte, here 1.
			Assert.Equal(14, packet.opcode);
			Assert.Equal(new byte[] { 1 }, packet.content);
		}
	}

	[Fact]
	public void AnUpgradePricedInDiamondsChecksTheDiamonds()
	{
		// pet 2 (quality 2) costs 10 diamonds and no coins at level 1
		Play.GuestWithSave(u => { u.UserLevel = 3; RM_DataManager.NewPet(2); u.Coin = 100; u.Diamond = 9; });
		OpenPets();
		Play.Do("click " + PetCard + "2/Upgrade");
		using (GameServer server = Play.Online())
		{
			// 100 coins would cover a coin price, yet the click is refused with the diamond
			// warning: 9 diamonds are one short of 10.
			Play.Do("click " + PetUpButton);
			Assert.Contains("钻石不足", Play.Show());
			Assert.Empty(server.packets);

			// Coins drop to 0 as diamonds reach 10; the packet then shows that coins are not
			// checked for this price.
			RM_Common.UserProperty.coin = 0;
			RM_Common.UserProperty.diamond = 10;
			Play.Do("click " + PetUpButton);
			// The content is pet id 2; the opcode is not asserted here.
			Assert.Equal(new byte[] { 2 }, Sent(server).content);
		}
	}

	[Fact]
	public void APetAtItsCapShowsMaxAndIsNotUpgraded()
	{
		// Level 2 is pet 1's cap in this test, and 1000 coins rule out a refusal for money.
		Play.GuestWithSave(u => { u.UserLevel = 3; RM_DataManager.NewPet(1); RM_DataManager.GetPet(1).level = 2; u.Coin = 1000; });
		OpenPets();
		Assert.Contains("Grid/1/Upgrade/Label: MAX", Play.Show());
		Play.Do("click " + PetCard + "1/Upgrade");
		using (GameServer server = Play.Online())
		{
			// Ten frames pass after the click, so any request has time to reach the server before
			// the empty check.
			Play.Do("click " + PetUpButton, "frames 10");
			Assert.Contains("UpBtn/Price: MAX", Play.Show());
			Assert.Empty(server.packets);
		}
	}

	[Fact]
	public void APetEggNeedsItsPriceAndSendsTheLotteryId()
	{
		Play.GuestWithSave(u => { u.UserLevel = 3; u.Coin = 999; });
		OpenPets();
		// GetPet opens PetLottery(Clone), whose boxes carry the egg prices.
		Play.Do("click UI Root/PetList(Clone)/Bottom/Buttons/GetPet");
		using (GameServer server = Play.Online())
		{
			// 999 coins fall short of box 1. Box 3 is refused for lack of chips (碎片不足) rather than
			// coins.
			Play.Do("click UI Root/PetLottery(Clone)/Box1/Btn");
			Assert.Contains("金币不足", Play.Show());
			Play.Do("click UI Root/PetLottery(Clone)/Box3/Btn");
			Assert.Contains("碎片不足", Play.Show());
			Assert.Empty(server.packets);

			RM_Common.UserProperty.coin = 1000;
			Play.Do("click UI Root/PetLottery(Clone)/Box1/Btn");
			var packet = Sent(server);
			// Opcode 13 with lottery id 1; the equipment box test below also sends 13, with id 5.
			Assert.Equal(13, packet.opcode);
			Assert.Equal(new byte[] { 1 }, packet.content);
		}
	}

	[Fact]
	public void TheUseButtonPutsTheChosenEquipmentInASlotAndTakesItOff()
	{
		// UserLevel 2 with one piece of equipment template 1 in the bag.
		Play.GuestWithSave(u => { u.UserLevel = 2; RM_DataManager.NewEquipment(1); });
		uint pop = RM_DataManager.userData.TotalPop;
		OpenAccessories();

		// the first piece in the bag is chosen when the screen opens
		Play.Do("touch " + Accessory + "AccessoryUseBtn");
		// Equipments[0] is read again after each touch, and ownerId and position are checked on
		// that fresh read.
		RM_DataManager.EquipmentData piece = RM_DataManager.userData.Equipments[0];
		// Worn by role 2 in slot position 1, and the role's own list holds the same guid.
		Assert.Equal(2, piece.ownerId);
		Assert.Equal(1, piece.position);
		Assert.Equal(piece.guid, RM_DataManager.GetRole(2).equipments.Single().guid);
		// Wearing this piece adds 5 to TotalPop.
		Assert.Equal(pop + 5, RM_DataManager.userData.TotalPop);
		// An ItemSprite clone appears under Slot1/item1 for the worn piece.
		Assert.NotNull(Play.Find(Accessory + "Slot1/item1/ItemSprite(Clone)"));
		// The count label shows bag pieces against the limit: 0 of 15 while the piece is worn, 1
		// of 15 once it is back in the bag.
		Assert.Contains("countLabel: 装备 0/15", Play.Show());

		// The worn piece is still the chosen one, so the same button now takes it off.
		Play.Do("touch " + Accessory + "AccessoryUseBtn");
		piece = RM_DataManager.userData.Equipments[0];
		Assert.Equal(0, piece.ownerId);
		Assert.Empty(RM_DataManager.GetRole(2).equipments);
		Assert.Equal(pop, RM_DataManager.userData.TotalPop);
		Assert.Contains("countLabel: 装备 1/15", Play.Show());
	}

	[Fact]
	public void WithEveryOpenSlotFullTheUseButtonAsksToTakeOneOff()
	{
		// a role below level 10 has one slot
		Play.GuestWithSave(u => { u.UserLevel = 2; RM_DataManager.NewEquipment(1); RM_DataManager.NewEquipment(2); });
		OpenAccessories();
		// Fills the single slot with the first piece.
		Play.Do("touch " + Accessory + "AccessoryUseBtn");

		// Touching the bag's only item chooses the second piece, shown as Equipment 2 Lv1.
		Play.Do("touch " + Accessory + "Bag/ItemContainer/ItemSprite(Clone)");
		Assert.Contains("NameLabel: Equipment 2 Lv1", Play.Show());
		Play.Do("touch " + Accessory + "AccessoryUseBtn");

		// With the slot full, the take-off tip appears. The second piece stays in the bag with
		// ownerId 0, and the role keeps one piece.
		Assert.Contains("tips: 请卸下装备", Play.Show());
		Assert.Equal(0, RM_DataManager.userData.Equipments[1].ownerId);
		Assert.Single(RM_DataManager.GetRole(2).equipments);
	}

	[Fact]
	public void AReinforceNeedsItsPriceAndSendsThePieceAndTheCurrency()
	{
		Play.GuestWithSave(u => { u.UserLevel = 2; RM_DataManager.NewEquipment(1); u.Coin = 99; });
		// The guid is read before the screen opens; the packet must begin with its bytes.
		Guid piece = RM_DataManager.userData.Equipments[0].guid;
		OpenAccessories();
		Play.Do("touch " + Accessory + "AccessoryReinforceBtn");
		// The coin button of the reinforce dialog shows 100, one above the 99 coins set.
		Assert.Contains("CoinBtn/CoinLabel: 100", Play.Show());
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Accessory + "ReinforceDialog(Clone)/CoinBtn");
			Assert.Contains("金币不足", Play.Show());
			Assert.Empty(server.packets);

			RM_Common.UserProperty.coin = 100;
			Play.Do("click " + Accessory + "ReinforceDialog(Clone)/CoinBtn");
			var packet = Sent(server);
			Assert.Equal(15, packet.opcode);
			// Opcode 15 content: the 16 bytes of Guid.ToByteArray, then one currency byte, 1 for
			// this coin-button click.
			Assert.Equal(piece.ToByteArray().Concat(new byte[] { 1 }), packet.content);
		}
	}

	[Fact]
	public void APieceAtItsMaxLevelIsNotReinforced()
	{
		// NewEquipment returns the piece, so its level is set to 2 at once, the max for template 1
		// here. 1000 coins rule out a refusal for money.
		Play.GuestWithSave(u => { u.UserLevel = 2; RM_DataManager.NewEquipment(1).level = 2; u.Coin = 1000; });
		OpenAccessories();
		Play.Do("touch " + Accessory + "AccessoryReinforceBtn");
		Assert.Contains("CoinBtn/CoinLabel: MAX", Play.Show());
		using (GameServer server = Play.Online())
		{
			// Both currency buttons are clicked and ten frames pass, yet nothing is sent.
			Play.Do("click " + Accessory + "ReinforceDialog(Clone)/CoinBtn", "click " + Accessory + "ReinforceDialog(Clone)/DiamondBtn", "frames 10");
			Assert.Empty(server.packets);
		}
	}

	[Fact]
	public void SellingSendsThePieceInTheBagButAWornPieceMustComeOffFirst()
	{
		Play.GuestWithSave(u => { u.UserLevel = 2; RM_DataManager.NewEquipment(1); RM_DataManager.NewEquipment(2); });
		OpenAccessories();
		// Wears the first piece, which stays the chosen one.
		Play.Do("touch " + Accessory + "AccessoryUseBtn");
		using (GameServer server = Play.Online())
		{
			// the worn piece is chosen
			Play.Do("touch " + Accessory + "SellBtn");
			// Selling the worn piece is refused with the take-off tip, and no sell dialog opens.
			Assert.Contains("tips: 请卸下装备", Play.Show());
			Assert.Null(Play.Find(Accessory + "SellDialog(Clone)"));

			Play.Do("touch " + Accessory + "Bag/ItemContainer/ItemSprite(Clone)");
			Play.Do("touch " + Accessory + "SellBtn");
			// Choosing the bag piece, Equipments[1], opens the sell dialog with price 80.
			Assert.Contains("SellDialog(Clone)/PriceLabel: 80", Play.Show());
			Play.Do("click " + Accessory + "SellDialog(Clone)/SellButton");
			var packet = Sent(server);
			Assert.Equal(34, packet.opcode);
			// Opcode 34 carries only the 16 guid bytes of the second piece.
			Assert.Equal(RM_DataManager.userData.Equipments[1].guid.ToByteArray(), packet.content);
		}
	}

	[Fact]
	public void ExpandingTheBagNeedsDiamondsAndStopsAtFifty()
	{
		Play.GuestWithSave(u => { u.UserLevel = 2; u.Diamond = 19; });
		OpenAccessories();
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + Accessory + "expandBtn");
			// The expand dialog asks 20 diamonds, one above the 19 set.
			Assert.Contains("ExpandDialog(Clone)/Window/CountLabel: 20", Play.Show());
			Play.Do("click " + Accessory + "ExpandDialog(Clone)/Window/OkBtn");
			Assert.Contains("钻石不足", Play.Show());
			Assert.Empty(server.packets);

			RM_Common.UserProperty.diamond = 20;
			Play.Do("click " + Accessory + "ExpandDialog(Clone)/Window/OkBtn");
			var packet = Sent(server);
			Assert.Equal(33, packet.opcode);
			// Opcode 33 carries no content.
			Assert.Empty(packet.content);
		}
	}

	[Fact]
	public void ABagOfFiftyIsNotExpanded()
	{
		// With BagLimit at 50, the button shows the limit tip instead of opening the dialog,
		// whatever the diamonds.
		Play.GuestWithSave(u => { u.UserLevel = 2; u.BagLimit = 50; u.Diamond = 1000; });
		OpenAccessories();
		Play.Do("click " + Accessory + "expandBtn");
		Assert.Contains("tips: 数量已达扩展上限", Play.Show());
		Assert.Null(Play.Find(Accessory + "ExpandDialog(Clone)"));
	}

	[Fact]
	public void AnEquipmentBoxNeedsRoomInTheBagAndSendsTheLotteryId()
	{
		// BagLimit 1 with one piece in it: the bag is full.
		Play.GuestWithSave(u => { u.UserLevel = 2; u.BagLimit = 1; RM_DataManager.NewEquipment(1); u.Coin = 1000; });
		OpenAccessories();
		Play.Do("click " + Accessory + "lotteryBtn");
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/AccessoryLottery(Clone)/Box1/BoxBtn1");
			Assert.Contains("tips: 背包已满", Play.Show());
			Assert.Empty(server.packets);

			// a bigger bag
			RM_GlobalData.equipLimit = 2;
			// The value raised is RM_GlobalData.equipLimit, not the save's BagLimit, and the box
			// click now passes its room check.
			Play.Do("click UI Root/AccessoryLottery(Clone)/Box1/BoxBtn1");
			var packet = Sent(server);
			Assert.Equal(13, packet.opcode);
			// Opcode 13 again, now with lottery id 5 for box 1 of this screen.
			Assert.Equal(new byte[] { 5 }, packet.content);
		}
	}

	[Fact]
	public void TheDictionaryShowsEveryPieceAndFadesThoseNeverOwned()
	{
		Play.GuestWithSave(u => { u.UserLevel = 2; RM_DataManager.NewEquipment(2); });
		OpenAccessories();
		Play.Do("click " + Accessory + "dictionaryBtn");

		Transform grid = Play.Find("UI Root/AccessoryDictionary(Clone)/ItemSprite/ScrollView/Grid").transform;
		// One cell per entry of the equipment table, whatever the save holds.
		Assert.Equal(RM_Config.equipments.Length, grid.childCount);
		// Cells follow table order: the first cell holds a child named 1, the second a child named
		// 2.
		GameObject first = grid.GetChild(0).Find("1").gameObject, second = grid.GetChild(1).Find("2").gameObject;
		// Alpha 0.2 marks piece 1, never owned; piece 2, owned, stays at 1.
		Assert.Equal(0.2f, first.GetComponent<UISprite>().color.a);
		Assert.Equal(1f, second.GetComponent<UISprite>().color.a);
		// The info panel starts on the first piece.
		Assert.Contains("InfoSprite/ItemNameLabel: Equipment 1", Play.Show());

		// Touches piece 2 in the second cell, which moves the info panel and its pop label to that
		// piece.
		Play.Do("touch UI Root/AccessoryDictionary(Clone)/ItemSprite/ScrollView/Grid/DictionaryCell(Clone)#2/2");
		Assert.Contains("InfoSprite/ItemNameLabel: Equipment 2", Play.Show());
		Assert.Contains("InfoSprite/PopLabel: 8", Play.Show());
		// The chosen cell's SelectEqp marker turns active.
		Assert.True(second.transform.parent.Find("SelectEqp").gameObject.activeSelf);
	}

	[Fact]
	public void TheStarStoreAsksForItsListAndARefreshNeedsDiamonds()
	{
		// 9 diamonds are one short of the 10 a refresh needs below.
		Play.GuestWithSave(u => { u.Diamond = 9; });
		// the time the store was put up (nothing in the game's code records it)
		PlayerPrefs.SetString("lastsystemtime", RM_Common.UserProperty.GetTimeStamp().ToString());
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + RightMenu + "storeButton");
			// Opening the store sends opcode 51 with 0; the refresh later sends 51 with 1.
			Assert.Equal(new byte[] { 0 }, Sent(server).content);
			Assert.Equal(51, server.packets[0].opcode);

			Play.Do("click UI Root/RandomStore(Clone)/Window/F5");
			Assert.Contains("钻石不足", Play.Show());
			// The refused refresh leaves only the opening request in the list.
			Assert.Single(server.packets);

			RM_Common.UserProperty.diamond = 10;
			Play.Do("click UI Root/RandomStore(Clone)/Window/F5");
			// Waits for the second packet, the paid refresh.
			Play.UntilReceived(server, 2);
			Assert.Equal(51, server.packets[1].opcode);
			Assert.Equal(new byte[] { 1 }, server.packets[1].content);
		}
		// both refused: nothing of the replies is read as a list
		Assert.Empty(Debug.exceptions);
	}

	[Fact]
	public void AStarStoreSlotNeedsItsPriceAndSendsItsNumber()
	{
		Play.GuestWithSave(u => { u.Coin = 99; });
		PlayerPrefs.SetString("lastsystemtime", RM_Common.UserProperty.GetTimeStamp().ToString());
		Play.Do("click " + RightMenu + "storeButton");
		// the list the game server would send: one slot, number 4, of 2 pieces of item 5 for 100 coins
		var list = new RM_ByteBuffer(64);
		// Write order of the list: count (UInt16), slot number (UInt8), goods type (UInt8), item
		// id (UInt16), amount (UInt32), price (UInt32), then a UInt32 0 and a UInt8 0.
		list.writeUInt16(1);
		list.writeUInt8(4);
		list.writeUInt8((byte)RM_PacketDefine.RndStrGoodsType.EET_Item);
		list.writeUInt16(5);
		list.writeUInt32(2);
		list.writeUInt32(100);
		list.writeUInt32(0);
		list.writeUInt8(0);
		// The store's callback is called directly with result 0 and the buffer's bytes, as if the
		// server had replied.
		Play.Find("UI Root/RandomStore(Clone)").GetComponent<RandomStore>().getRandomstoreCallback(0, list.data);
		string slot = "UI Root/RandomStore(Clone)/Window/Content/Grid/Slot0/";
		// Item 5 is shown in Slot0 under the name Equipment chip.
		Assert.Contains(slot + "Title/Name: Equipment chip", Play.Show());
		using (GameServer server = Play.Online())
		{
			// The slot's button is its child 0; 99 coins fall short of the 100 written above.
			Play.Do("click " + slot + "0");
			Assert.Contains("金币不足", Play.Show());
			Assert.Empty(server.packets);

			RM_Common.UserProperty.coin = 100;
			Play.Do("click " + slot + "0");
			var packet = Sent(server);
			Assert.Equal(52, packet.opcode);
			// Opcode 52 carries slot number 4 from the list, not the slot's screen position 0.
			Assert.Equal(new byte[] { 4 }, packet.content);
		}
	}

	[Fact]
	public void CoinsAreBoughtWithDiamonds()
	{
		Play.GuestWithSave(u => { u.Diamond = 9; });
		Play.Do("click UI Root/_MainScene_TopMenu(Clone)/addCoinsButton");
		string goods = "UI Root/CoinDiamondEnergyDialog(Clone)/Grid/GoodsItem(Clone)";
		// The first goods item sells 1000 coins; its diamond price makes 9 too few and 10 enough.
		Assert.Contains(goods + "/Amount: 1000", Play.Show());
		using (GameServer server = Play.Online())
		{
			Play.Do("click " + goods);
			Assert.Contains("钻石不足", Play.Show());
			Assert.Empty(server.packets);

			RM_Common.UserProperty.diamond = 10;
			Play.Do("click " + goods);
			var packet = Sent(server);
			// Opcode 9 with goods id 1; the energy purchase below also uses opcode 9, with 2.
			Assert.Equal(9, packet.opcode);
			Assert.Equal(new byte[] { 1 }, packet.content);
		}
	}

	[Fact]
	public void EnergyIsBoughtAsManyTimesADayAsTheVipLevelAllows()
	{
		// VIP 0 buys energy 3 times a day
		Play.GuestWithSave(u => { u.Diamond = 20; u.BuyStaminaTimes = 3; });
		Play.Do("click UI Root/_MainScene_TopMenu(Clone)/addEnergyButton");
		using (GameServer server = Play.Online())
		{
			Play.Do("click UI Root/BuyEnergy(Clone)/BuyButton");
			// BuyStaminaTimes 3 uses up the daily count, so the tip appears and nothing is sent.
			Assert.Contains("tips: 今日次数已用完", Play.Show());
			Assert.Empty(server.packets);

			// another day: one purchase left
			RM_GlobalData.buyStaminaNum = 1;
			// Only RM_GlobalData.buyStaminaNum changed, while BuyStaminaTimes in the save is still
			// 3, and the purchase now goes through.
			Play.Do("click UI Root/BuyEnergy(Clone)/BuyButton");
			var packet = Sent(server);
			Assert.Equal(9, packet.opcode);
			// Content 2, where the coin purchase sent 1.
			Assert.Equal(new byte[] { 2 }, packet.content);
		}
	}

	/// <summary>
	/// Prefix of the inputs and buttons of the data panel, which opens on a click on UI
	/// Root/DataConfig.
	/// </summary>
	const string Panel = "UI Root/DataConfig/panel/";

	[Fact]
	public void TheDataPanelWritesTheSave()
	{
		Play.GuestWithSave(u => { });
		Play.Do("click UI Root/DataConfig");

		// A popup left unchosen gives its first item: the diamond, the first outfit.
		Play.Do("type " + Panel + "input 7", "click " + Panel + "get");
		// The popup choice 2-Coin sends the next 500 to Coin instead of Diamond.
		Play.Do("type " + Panel + "popup 2-Coin", "type " + Panel + "input 500", "click " + Panel + "get");
		Play.Do("type " + Panel + "input_eqp 2", "click " + Panel + "get_eqp");
		Play.Do("click " + Panel + "get_cloth");
		// The map and level fields take effect on the go button.
		Play.Do("type " + Panel + "map 2", "type " + Panel + "level 3", "click " + Panel + "go");

		// userData is set to null before CheckData, so the asserted values come from CheckData
		// rather than from the objects the panel changed.
		RM_DataManager.userData = null;
		RM_DataManager.CheckData();
		RM_DataManager.UserData saved = RM_DataManager.userData;
		Assert.Equal(7u, saved.Diamond);
		Assert.Equal(500u, saved.Coin);
		// RM_Common.UserProperty.coin holds the same 500.
		Assert.Equal(500u, RM_Common.UserProperty.coin);
		Assert.Equal(2, saved.Equipments.Single().tampleId);
		// get_cloth with no popup choice gives outfit 1 in LockedClothes.
		Assert.Equal(1, saved.LockedClothes.Single().id);
		Assert.Equal(2, saved.MapId);
		Assert.Equal(3, saved.LevelId);
	}

	[Fact]
	public void TheDataPanelRejectsBadNumbers()
	{
		Play.GuestWithSave(u => { });
		Play.Do("click UI Root/DataConfig");

		// five is not a number, which must surface as a FormatException in Debug.exceptions.
		Play.Do("type " + Panel + "popup 2-Coin", "type " + Panel + "input five", "click " + Panel + "get");
		// 256 is one past the byte range and must raise an OverflowException.
		Play.Do("type " + Panel + "input_eqp 256", "click " + Panel + "get_eqp");
		// With map left empty, the go step must not change LevelId, even though level 3 is typed.
		Play.Do("type " + Panel + "map", "type " + Panel + "level 3", "click " + Panel + "go");

		Assert.Contains(Debug.exceptions, e => e is FormatException);
		Assert.Contains(Debug.exceptions, e => e is OverflowException);
		RM_DataManager.userData = null;
		RM_DataManager.CheckData();
		// Coin is still 0 and the bag empty: the rejected entries changed nothing.
		Assert.Equal(0u, RM_DataManager.userData.Coin);
		Assert.Empty(RM_DataManager.userData.Equipments);
		Assert.Equal(1, RM_DataManager.userData.LevelId);
	}
}
