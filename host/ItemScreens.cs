// The item screens of the main menu: the pet list (with its upgrade dialog and egg lottery), the
// accessory screen (bag, slots, reinforce, sell, bag expansion, dictionary, lottery), the star
// store, and the coin and energy shops. Children are made in the order the code counts them
// (GetChild); the objects a ray cast picks out get their own places on the screen.
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	static partial void ItemScreens(MainSceneController main)
	{
		main.prePetScene = ItemPrefabs.PetScene();
		main.preAssecoryScene = ItemPrefabs.AccessoryScene();
		main.randomStore = ItemPrefabs.StarStore();
		main.preCoinDiamodEnergyDialog = ItemPrefabs.CoinShop();
		main.preBuyEnergy = Prefab("BuyEnergy");
		Child(main.preBuyEnergy, "BuyButton", typeof(BoxCollider));
		Child(main.preBuyEnergy, "CloseButton", typeof(BoxCollider));
		DataPanel(main.UIRoot.gameObject);
		// Opening the store hides the store button's second and third children.
		foreach (string part in new[] { "Icon", "RedPoint", "Light" })
			Child(main.preMainRightMenu, "storeButton/" + part);
		// The pet upgrade dialog shows the pet's model: its first child carries the sprite.
		foreach (RM_Config.Pet pet in RM_Config.pets)
		{
			GameObject art = Prefab("Pet" + pet.id);
			Child(art, "Body", typeof(SpriteRenderer));
			Resources.Register("Pet/Prefebs/Pet" + pet.id, art);
		}
	}

	/// <summary>The data panel (RM_DataConfig): a button that shows its panel of inputs, popup lists and buttons.</summary>
	static void DataPanel(GameObject ui)
	{
		GameObject button = Button(ui, "DataConfig", typeof(RM_DataConfig));
		RM_DataConfig config = button.GetComponent<RM_DataConfig>();
		config.panel = Child(button, "panel");
		foreach (string part in new[] { "close", "get", "get_eqp", "get_cloth", "go" })
			typeof(RM_DataConfig).GetField(part).SetValue(config, Button(config.panel, part));
		foreach (string input in new[] { "input", "input_eqp", "map", "level" })
			typeof(RM_DataConfig).GetField(input).SetValue(config, Child(config.panel, input, typeof(UIInput)).GetComponent<UIInput>());
		config.popup = Child(config.panel, "popup", typeof(UIPopupList)).GetComponent<UIPopupList>();
		config.popup_cloth = Child(config.panel, "popup_cloth", typeof(UIPopupList)).GetComponent<UIPopupList>();
		config.panel.SetActive(false);
	}
}

/// <summary>The prefabs of the item screens.</summary>
static class ItemPrefabs
{
	/// <summary>Makes the named children of parent in this order (index i is GetChild(i)).</summary>
	static GameObject[] Children(GameObject parent, params string[] names)
	{
		var made = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
			made[i] = Child(parent, names[i]);
		return made;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static GameObject Stars(GameObject parent, string name)
	{
		GameObject stars = Child(parent, name);
		for (int i = 0; i < 5; i++)
			Child(stars, "Star" + i, typeof(UISprite));
		return stars;
	}

	/// <summary>The pet list (Getpetrequirst): PetWindow (child 2) holds the grid of pet cards.</summary>
	public static GameObject PetScene()
	{
		GameObject list = Prefab("PetList", typeof(Getpetrequirst));
		Children(list, "pop", "Bottom", "PetWindow");
		Add<UILabel>(Child(list, "pop"));
		Child(list, "PetWindow", typeof(UIScrollView));
		var pets = list.GetComponent<Getpetrequirst>();
		pets.grid = Child(list, "PetWindow/Grid", typeof(GridContainer));
		pets.item = PetCard();
		// GetPet hides the screen three levels up and opens the egg lottery.
		GameObject getPet = Child(list, "Bottom/Buttons/GetPet", typeof(BoxCollider), typeof(GetPet));
		Child(getPet, "Red");
		getPet.GetComponent<GetPet>().Getegg = PetEggs();
		Wire(list);
		return list;
	}

	/// <summary>A pet card (tag petitem): its children in the order AddMethod.createItem counts them.</summary>
	static GameObject PetCard()
	{
		GameObject card = Prefab("PetItem", typeof(ItemIco), typeof(BoxCollider), typeof(UsePet));
		card.tag = "petitem";
		GameObject[] c = Children(card, "Bg", "Frame", "NameBg", "Icon", "Info", "Owner", "Stars", "Pop", "Upgrade", "Light", "Using");
		Children(c[2], "Bg", "Name");
		Add<UILabel>(c[2].transform.GetChild(1).gameObject);
		Add<UISprite>(c[3]);
		Children(c[4], "IntroductionLabel", "Level", "Slider", "IntroductionLabel2", "IntroductionLabel3", "Extralabel");
		foreach (Transform label in c[4].transform)
			if (label.name != "Slider")
				Add<UILabel>(label.gameObject);
		Add<UISlider>(Child(c[4], "Slider"));
		Add<UISprite>(c[5]);
		Stars(card, "Stars");
		Add<UILabel>(c[7]);
		GameObject upgrade = c[8];
		foreach (System.Type t in new[] { typeof(UISprite), typeof(UIButton), typeof(BoxCollider), typeof(Upgrate) })
			upgrade.AddComponent(t);
		Child(upgrade, "Label", typeof(UILabel));
		upgrade.GetComponent<Upgrate>().Petupgrate = PetUpgrade();
		Wire(card);
		return card;
	}

	/// <summary>The pet upgrade dialog (tag PetUP): Info (child 0) with the upgrade button (Petup) at 7.</summary>
	static GameObject PetUpgrade()
	{
		GameObject dialog = Prefab("PetUpgrade");
		dialog.tag = "PetUP";
		GameObject info = Child(dialog, "Info");
		GameObject[] c = Children(info, "PetHolder", "Bg", "Frame", "Pop", "Data", "Slider", "Stars", "UpBtn", "LabelFT2", "LabelFT3", "Name", "Level", "LabelFT1", "Labelextra");
		Child(c[3], "Value", typeof(UILabel));
		foreach (string label in new[] { "Label1", "Label4", "Label2", "Label3" })
			Child(c[4], label, typeof(UILabel));
		Add<UISlider>(c[5]);
		Stars(info, "Stars");
		foreach (int i in new[] { 8, 9, 10, 11, 12, 13 })
			Add<UILabel>(c[i]);
		GameObject up = c[7];
		foreach (System.Type t in new[] { typeof(UIButton), typeof(BoxCollider), typeof(Petup) })
			up.AddComponent(t);
		Children(up, "Sprite", "Currency", "Price", "Light");
		Add<UISprite>(Child(up, "Sprite"));
		Add<UISprite>(Child(up, "Currency"));
		Add<UILabel>(Child(up, "Price"));
		up.GetComponent<Petup>().Extralabel = c[13].GetComponent<UILabel>();
		up.GetComponent<Petup>().LevelupEffect = Prefab("LevelupEffect", typeof(ParticleSystem));
		Button(dialog, "CloseBtn", typeof(CloseButton)).GetComponent<CloseButton>().uppet = dialog;
		Wire(dialog);
		return dialog;
	}

	/// <summary>The pet egg lottery: three boxes, each a Btn (PetLottery) with the box's sprite at 1 and its effect at 6.</summary>
	static GameObject PetEggs()
	{
		GameObject panel = Prefab("PetLottery");
		GameObject chips = Child(panel, "PetChip/ChipCount", typeof(UILabel));
		byte[] ids = { 1, 3, 4 };
		for (int i = 0; i < ids.Length; i++)
		{
			GameObject box = Child(panel, "Box" + (i + 1));
			GameObject[] c = Children(box, "Btn", "BoxSprite", "CooldownTime", "Needpart", "Times", "BiChu", "Effect");
			Children(c[6], "Light", "Box");
			var lottery = c[0].AddComponent<PetLottery>();
			c[0].AddComponent<BoxCollider>();
			lottery.id = ids[i];
			Child(c[0], "Label", typeof(UILabel));
			Child(c[0], "Sprite/Mark");
			Add<UISprite>(Child(c[0], "Sprite"));
			lottery.cooldownTime = Add<UILabel>(c[2]);
			Child(c[2], "Bg");
			lottery.Needpart = Add<UILabel>(c[3]);
			lottery.Times = Add<UILabel>(c[4]);
			lottery.petpart = chips.GetComponent<UILabel>();
		}
		Wire(panel);
		return panel;
	}

	/// <summary>An equipment icon (tag ItemIco): the star row with its panel at child 0, and the selection mark.</summary>
	static GameObject EquipmentIcon()
	{
		GameObject icon = Prefab("ItemSprite", typeof(ItemParameter), typeof(UISprite), typeof(BoxCollider));
		icon.tag = "ItemIco";
		Child(icon, "Stars/Star", typeof(UISprite));
		Child(icon, "Stars", typeof(GridContainer), typeof(UIPanel));
		Child(icon, "SelectEqp").SetActive(false);
		return icon;
	}

	/// <summary>
	/// The accessory screen (tag accessory): the role's three slots (item1..item3), the bag, the info
	/// panel and the use, reinforce and sell buttons, which ItemIcoClick finds by a ray cast.
	/// </summary>
	public static GameObject AccessoryScene()
	{
		GameObject scene = Prefab("Accessoy", typeof(ItemInfo), typeof(RoleEqpInfo), typeof(ItemIcoClick), typeof(AccessoryBtn), typeof(EquipmentRequest));
		scene.tag = "accessory";
		GameObject icon = EquipmentIcon();
		var info = scene.GetComponent<ItemInfo>();
		var click = scene.GetComponent<ItemIcoClick>();
		var buttons = scene.GetComponent<AccessoryBtn>();
		var bag = scene.GetComponent<EquipmentRequest>();

		GameObject[] slots = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject pad = Child(scene, "Slot" + (i + 1), typeof(UISprite));
			pad.transform.localPosition = new Vector3(-600, 200 - 200 * i, 0);
			slots[i] = Child(pad, "item" + (i + 1), typeof(BoxCollider));
			slots[i].tag = "ItemDress";
			Child(pad, "LockLabel", typeof(UILabel));
		}
		click.dressOne = slots[0];
		click.dressTwo = slots[1];
		click.dressThree = slots[2];
		string[] actions = { "AccessoryUseBtn", "AccessoryReinforceBtn", "SellBtn" };
		for (int i = 0; i < actions.Length; i++)
			Child(scene, actions[i], typeof(BoxCollider)).transform.localPosition = new Vector3(600 - 200 * i, -300, 0);
		Child(scene, "AccessoryUseBtn/Label", typeof(UILabel));
		click.dressBtn = click.useBtn = Child(scene, "AccessoryUseBtn");
		click.reinforceBtn = Child(scene, "AccessoryReinforceBtn");
		click.itemSprite = bag.itemSprite = info.mItemDressSprite = icon;
		click.reinforceDialog = ReinforcePanel(icon);
		click.sellDialog = SellPanel();

		GameObject items = Child(scene, "Bag/ItemContainer", typeof(GridContainer));
		items.tag = "itemContainer";
		items.transform.localPosition = new Vector3(-200, 100, 0);
		Child(scene, "Bag", typeof(UIScrollView));
		Child(scene, "Bag/ItemBgContainer", typeof(GridContainer)).tag = "itemBgContainer";
		bag.itemBg = Prefab("ItemBg", typeof(UISprite));
		info.cellContainer = buttons.cellContainer = items;

		info.InfoLabel = Child(scene, "InfoLabel");
		foreach (string label in new[] { "NameLabel", "PopLabel", "SellLabel", "SpecLabel1", "SpecLabel2", "SpecLabel3", "SpecLabel4" })
			Child(info.InfoLabel, label, typeof(UILabel));
		info.HeadSprite = Child(scene, "HeadSprite", typeof(UISprite));
		info.ItemSprite = Child(scene, "ItemSprite");
		scene.GetComponent<RoleEqpInfo>().RoleName = Child(scene, "RoleName", typeof(UILabel));
		foreach (string button in new[] { "FrontRoleBtn", "NextRoleBtn", "dictionaryBtn", "lotteryBtn", "expandBtn" })
			Child(scene, button, typeof(BoxCollider)).transform.localPosition = new Vector3(-800, 400, 0);
		Child(scene, "lotteryBtn/Red");
		buttons.countLabel = Child(scene, "countLabel", typeof(UILabel));
		buttons.accessoryLottery = AccessoryLottery(icon);
		buttons.accessoryDictionary = AccessoryDictionary(icon, buttons.accessoryLottery);
		buttons.expandDialog = Prefab("ExpandDialog");
		Child(buttons.expandDialog, "Window/CountLabel", typeof(UILabel));
		Child(buttons.expandDialog, "Window/OkBtn", typeof(BoxCollider), typeof(EqpExpandRequest));
		// closes the window, as OK does
		Button(buttons.expandDialog, "Window/CloseBtn", typeof(CloseDialog));
		Wire(scene);
		return scene;
	}

	/// <summary>The reinforce dialog: the icon's holder (three children before the icon), name, level, slider, the two buttons and the effect rows.</summary>
	static GameObject ReinforcePanel(GameObject icon)
	{
		GameObject dialog = Prefab("ReinforceDialog", typeof(ReinforceDialog));
		GameObject[] c = Children(dialog, "ItemHolder", "NameLabel", "LevelLabel", "Slider");
		Children(c[0], "Bg", "Frame", "Light");
		Add<UILabel>(c[1]);
		Add<UILabel>(c[2]);
		Add<UISlider>(c[3]);
		var reinforce = dialog.GetComponent<ReinforceDialog>();
		reinforce.itemSprite = icon;
		reinforce.DiamondBtn = Child(dialog, "DiamondBtn", typeof(UISprite), typeof(BoxCollider));
		Child(dialog, "DiamondBtn/DiamondLabel", typeof(UILabel));
		reinforce.Coinbtn = Child(dialog, "CoinBtn", typeof(UISprite), typeof(BoxCollider));
		Child(dialog, "CoinBtn/CoinLabel", typeof(UILabel));
		foreach (string row in new[] { "Spec1", "Spec1/Sprite2", "Spec1/Sprite3", "Spec1/Sprite4" })
			foreach (string label in new[] { "SpecLabel", "specNowLabel", "speclupLabel" })
				Child(dialog, row + "/" + label, typeof(UILabel));
		reinforce.reinforceCloseBtn = Child(dialog, "CloseBtn", typeof(BoxCollider));
		Wire(dialog);
		return dialog;
	}

	/// <summary>The sell dialog: the icon's holder (one child before the icon), the price at 1, and the sell button (tag sellEquipment).</summary>
	static GameObject SellPanel()
	{
		GameObject dialog = Prefab("SellDialog");
		Children(dialog, "ItemHolder", "PriceLabel");
		Child(dialog, "ItemHolder/Bg");
		foreach (string label in new[] { "PriceLabel", "CoinLabel", "ChipLabel" })
			Child(dialog, label, typeof(UILabel));
		Child(dialog, "SellButton", typeof(BoxCollider), typeof(EqpSellDialog)).tag = "sellEquipment";
		Button(dialog, "CloseBtn", typeof(CloseDialog));
		return dialog;
	}

	/// <summary>The equipment dictionary: the info panel and a grid (DictionaryContainer) of every equipment.</summary>
	static GameObject AccessoryDictionary(GameObject icon, GameObject lottery)
	{
		GameObject dialog = Prefab("AccessoryDictionary", typeof(EqpDictionaryInfo));
		foreach (string label in new[] { "ItemNameLabel", "PopLabel", "P1", "P2", "P3", "P4", "PriceLable", "DiscLable" })
			Child(dialog, "InfoSprite/" + label, typeof(UILabel));
		Child(dialog, "InfoSprite/_CellItem");
		GameObject cell = Prefab("DictionaryCell");
		GameObject[] c = Children(cell, "Bg", "SelectEqp", "DressItem");
		c[1].SetActive(false);
		foreach (System.Type t in new[] { typeof(UISprite), typeof(BoxCollider) })
			c[2].AddComponent(t);
		c[2].tag = "Item";
		Child(c[2], "Stars/Star", typeof(UISprite));
		Child(c[2], "Stars", typeof(GridContainer));
		Child(dialog, "ItemSprite/ScrollView", typeof(UIScrollView));
		Child(dialog, "ItemSprite/ScrollView/Grid", typeof(GridContainer), typeof(DictionaryContainer)).GetComponent<DictionaryContainer>().cellItem = cell;
		var info = dialog.GetComponent<EqpDictionaryInfo>();
		info.itemSprite = icon;
		info.accessoryLottery = lottery;
		info.lotteryBtn = Child(dialog, "lotteryBtn", typeof(BoxCollider));
		return dialog;
	}

	/// <summary>The equipment lottery: Box1..Box3, each with BoxSprite and a button (EqpLottoryRequest) BoxBtn1..3.</summary>
	static GameObject AccessoryLottery(GameObject icon)
	{
		GameObject panel = Prefab("AccessoryLottery");
		Child(panel, "EqpChip/ChipCount", typeof(UILabel));
		Child(panel, "DoubleLabel/Btn", typeof(BoxCollider));
		byte[] ids = { 5, 8, 7 };
		for (int i = 0; i < ids.Length; i++)
		{
			GameObject box = Child(panel, "Box" + (i + 1));
			Child(box, "BoxSprite");
			GameObject button = Child(box, "BoxBtn" + (i + 1), typeof(BoxCollider), typeof(EqpLottoryRequest));
			Child(button, "Label", typeof(UILabel));
			Child(button, "Sprite/Mark");
			Add<UISprite>(Child(button, "Sprite"));
			var lottery = button.GetComponent<EqpLottoryRequest>();
			lottery.id = ids[i];
			lottery.itemSprite = icon;
			lottery.cooldownTime = Child(box, "CooldownTime", typeof(UILabel)).GetComponent<UILabel>();
			Child(box, "CooldownTime/Bg/Amount", typeof(UILabel));
			lottery.chipLotteryTimes = Child(box, "ChipTimes", typeof(UILabel)).GetComponent<UILabel>();
			Child(box, "BiChu");
		}
		Wire(panel);
		return panel;
	}

	/// <summary>The star store: Window (child 0) with the six slots of Content/Grid, the timer and the refresh button F5.</summary>
	public static GameObject StarStore()
	{
		GameObject store = Prefab("RandomStore", typeof(RandomStore));
		GameObject window = Child(store, "Window");
		GameObject grid = Child(window, "Content/Grid");
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = Child(grid, "Slot" + i);
			GameObject[] c = Children(slot, "Title", "BuyBtn", "Goods", "Bg", "Frame", "Light", "Stars");
			Children(c[0], "Bg", "Name");
			Add<UILabel>(c[0].transform.GetChild(1).gameObject);
			Children(c[1], "CostNum", "CostIcon", "Sold", "SoldMark");
			Add<UILabel>(Child(c[1], "CostNum"));
			Add<UISprite>(Child(c[1], "CostIcon"));
			c[1].AddComponent<BoxCollider>();
			Child(c[2], "Icon", typeof(UISprite), typeof(RM_IconInfo));
			Child(c[2], "Num", typeof(UILabel));
			Stars(slot, "Stars");
		}
		Child(window, "Time", typeof(UILabel));
		Child(window, "F5", typeof(BoxCollider));
		Child(window, "Particle System");
		var random = store.GetComponent<RandomStore>();
		random.LabelNumber = Child(window, "RefreshTimes", typeof(UILabel));
		random.num = Child(window, "F5/Price", typeof(UILabel));
		Button(store, "CloseBtn", typeof(CloseDialog));
		Wire(store);
		return store;
	}

	/// <summary>The coin shop (CoinAndDiamondDialogController): a grid of goods, each with its amount and price.</summary>
	public static GameObject CoinShop()
	{
		GameObject dialog = Prefab("CoinDiamondEnergyDialog", typeof(CoinAndDiamondDialogController));
		var shop = dialog.GetComponent<CoinAndDiamondDialogController>();
		shop.grid = Child(dialog, "Grid", typeof(GridContainer)).GetComponent<GridContainer>();
		shop.closeButton = Child(dialog, "CloseButton", typeof(BoxCollider));
		shop.preGoodsItem = Prefab("GoodsItem", typeof(BoxCollider));
		Child(shop.preGoodsItem, "Amount", typeof(UILabel));
		Child(shop.preGoodsItem, "Price", typeof(UILabel));
		return dialog;
	}
}
