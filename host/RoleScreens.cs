// The role, outfit and car screens of the main menu, and the name dialog: prefabs with the game's
// components, the named children their code looks up and the inspector references it reads.
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	static partial void RoleScreens(MainSceneController main)
	{
		main.preRoleScene = RoleScene();
		main.preChangeCloth = ClothScene();
		main.preRoleScene.GetComponent<RMRoleController>().preClothList = main.preChangeCloth;
		main.preCarScene = CarScene();
		main.preNewNameObject = NameDialog();
		// The menu models of the roles (by id) and outfits (by art name): Spine skeletons that play
		// "show" then "animation", drawn in their own queue; the end screen's model takes taps. Their
		// shine draws in its own queue too.
		foreach (RM_Config.Role role in RM_Config.roles)
			Resources.Register("Cloths/Menu/" + role.id, MenuModel(role.id.ToString()));
		foreach (RM_Config.Cloth cloth in RM_Config.clothes)
			foreach (string art in new[] { cloth.uiResource, cloth.artResource })
				Resources.Register("Cloths/Menu/" + art, MenuModel(art));
		Resources.Register("Cloths/Menu/Shine", Prefab("Shine", typeof(ControlParticle)));
		// The outfit card relabels the one-button box's button ("Btn/Label").
		GameObject onlyOk = main.UIRoot.GetComponentInChildren<RM_MessageBoxManager>(true).preOnlyOkMB;
		Child(onlyOk, "Btn/Label", typeof(UILabel));
		// The guest account's bind button, on the top menu.
		Child(main.preMainTopMenu, "BindButton", typeof(BoxCollider), typeof(UIButton), typeof(RM_GuestBind));
	}

	static GameObject MenuModel(string name)
	{
		return Prefab(name, typeof(SkeletonAnimation), typeof(ControlParticle), typeof(BoxCollider));
	}

	/// <summary>The role screen: the owned roles' buttons, the info pages, the relay panel.</summary>
	static GameObject RoleScene()
	{
		GameObject scene = Prefab("_RoleScene_Main", typeof(RMRoleController));
		RMRoleController role = scene.GetComponent<RMRoleController>();
		foreach (string button in new[] { "CH", "JL", "CarButton", "left", "right", "_buyButton" })
			Child(scene, button, typeof(BoxCollider));
		// The role's text: an owned role's (explationL) with the select button, a locked role's
		// (explation) with the buy button.
		role.explation = Child(scene, "explation", typeof(RMRoleExplationController)).GetComponent<RMRoleExplationController>();
		role.explation.explationL = Child(scene, "explation/explationL");
		role.explation.explation = Child(scene, "explation/explation");
		role.explation.buiedExplationLabel = Child(role.explation.explationL, "buiedExplationLabel", typeof(UILabel)).GetComponent<UILabel>();
		role.explation.buiedYesIconSprite = Child(role.explation.explationL, "buiedYesIconSprite");
		role.explation.isULock = Child(role.explation.explation, "isULock", typeof(UILabel)).GetComponent<UILabel>();
		role.selectButton = Child(role.explation.explationL, "selectButton", typeof(BoxCollider), typeof(UIButton));
		role.selectLabel = Child(role.selectButton, "Label", typeof(UILabel)).GetComponent<UILabel>();
		role.buyButton = Child(role.explation.explation, "buyButton", typeof(BoxCollider));
		role.roleScroll = Child(scene, "roleScroll", typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		role.roleGrid = Child(scene, "roleScroll/Grid", typeof(UIGrid)).GetComponent<UIGrid>();
		role.roleListContainer = role.roleGrid.transform;
		role.preRoleBtn = Prefab("RoleBtn", typeof(UISprite), typeof(BoxCollider));
		Child(role.preRoleBtn, "NEW");
		Child(role.preRoleBtn, "_Sprite");
		role.giftBtn = Child(scene, "giftBtn", typeof(UISprite), typeof(BoxCollider));
		Child(role.giftBtn, "Label", typeof(UILabel));
		role.Gotopet = Child(scene, "Gotopet", typeof(BoxCollider), typeof(Gotopet));

		// The info pages sit two levels below the controller, which they read.
		role.roleinfo_FirstScene = Child(scene, "Info/First", typeof(RMRoleInfoFristController));
		RMRoleInfoFristController first = role.roleinfo_FirstScene.GetComponent<RMRoleInfoFristController>();
		first.levelUpButton = Child(role.roleinfo_FirstScene, "levelUpButton", typeof(BoxCollider), typeof(UIButton));
		first.accBG = new UISprite[3];
		first.accLabel = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			first.accBG[i] = Child(role.roleinfo_FirstScene, "acc" + i, typeof(UISprite), typeof(BoxCollider)).GetComponent<UISprite>();
			// the slot's own two children stay when the worn pieces are cleared
			Child(first.accBG[i].gameObject, "Frame");
			first.accLabel[i] = Child(first.accBG[i].gameObject, "Label", typeof(UILabel)).GetComponent<UILabel>();
		}
		// a worn piece's icon, copied into its slot: the row of its stars is its first child
		first.eqpItem = Child(role.roleinfo_FirstScene, "eqpItem", typeof(BoxCollider), typeof(UISprite));
		Child(first.eqpItem, "Stars/Star", typeof(UISprite));
		Child(first.eqpItem, "Stars", typeof(GridContainer));
		Child(role.roleinfo_FirstScene, "levelUpEffect").SetActive(false);

		role.roleinfo_SecondScene = Child(scene, "Info/Second", typeof(RMRoleInfoSecondController));
		RMRoleInfoSecondController second = role.roleinfo_SecondScene.GetComponent<RMRoleInfoSecondController>();
		second.data = new UILabel[8];
		for (int i = 0; i < second.data.Length; i++)
			second.data[i] = Child(role.roleinfo_SecondScene, "data" + i, typeof(UILabel)).GetComponent<UILabel>();
		second.buyButtonBG = Child(role.roleinfo_SecondScene, "buyButtonBG", typeof(BoxCollider), typeof(UIButton)).GetComponent<UIButton>();
		second.buyValue = Child(second.buyButtonBG.gameObject, "buyValue", typeof(UILabel)).GetComponent<UILabel>();

		// The relay panel: its first child's first child is the grid of the other owned roles' cards
		// (marker, art, relay sign). It starts open, so its first wake names the cards.
		role.JLPanel = Child(scene, "JLPanel", typeof(RMJLController));
		GameObject grid = Child(role.JLPanel, "Scroll/Grid", typeof(UIGrid));
		role.JLPanel.GetComponent<RMJLController>().Grid = grid;
		for (int i = 0; i < 5; i++)
		{
			GameObject item = new GameObject("item");
			item.transform.SetParent(grid.transform, false);
			item.AddComponent<UISprite>();
			item.AddComponent<BoxCollider>();
			foreach (string part in new[] { "Select", "Sprite", "Relay" })
				Child(item, part).SetActive(false);
			item.SetActive(false);
		}
		role.JLPlayTween = Child(scene, "JLPanel", typeof(UIPlayTween)).GetComponent<UIPlayTween>();

		// The relay cards of the role list: one per other owned role.
		role.preJlList = Prefab("_RoleScene_JL", typeof(RMRoleJLController));
		RMRoleJLController jl = role.preJlList.GetComponent<RMRoleJLController>();
		jl.gridTransform = Child(role.preJlList, "Grid", typeof(UIGrid)).transform;
		jl.item = Prefab("RoleItem", typeof(BoxCollider), typeof(RoleItem));
		RoleItem card = jl.item.GetComponent<RoleItem>();
		card._equip = new GameObject[3];
		for (int i = 0; i < 3; i++)
			card._equip[i] = Child(jl.item, "equip" + i, typeof(UISprite));
		card._title = Child(jl.item, "_title", typeof(UILabel));
		card._titleSprite = Child(jl.item, "_titleSprite", typeof(UISprite));
		card._level = Child(jl.item, "_level", typeof(UILabel));
		card._skill = Child(jl.item, "_skill", typeof(UILabel));
		Wire(jl.item);
		Wire(role.preJlList);
		Wire(scene);
		return scene;
	}

	/// <summary>The outfit screen: one card per outfit of the role, the attribute window.</summary>
	static GameObject ClothScene()
	{
		GameObject scene = Prefab("_ClothScene", typeof(RMClothController));
		RMClothController cloth = scene.GetComponent<RMClothController>();
		// ClothList/Grid: the cards, whose grandparent is the scroll view and whose great-grandparent
		// holds AllAtributes and the "new" window (its second child closes it).
		cloth.Grid = Child(scene, "ClothList/Grid", typeof(UIGrid));
		Child(scene, "ClothList", typeof(UIPanel), typeof(UIScrollView));
		cloth.AllAtributesBtn = Child(scene, "AllAtributes", typeof(BoxCollider));
		Child(scene, "new/Title");
		Child(scene, "new/Close", typeof(BoxCollider));
		cloth.AllAtributesWindow = Child(scene, "AllAtributesWindow");
		Child(cloth.AllAtributesWindow, "Scroll", typeof(UIPanel), typeof(UIScrollView));
		GameObject rows = Child(cloth.AllAtributesWindow, "Scroll/Grid", typeof(UIGrid));
		for (int i = 0; i < 8; i++)
			Child(rows, "row" + i, typeof(UILabel));
		cloth.AllAtributesWindow.SetActive(false);
		cloth.AtrWindowCloseBtn = Child(cloth.AllAtributesWindow, "Close", typeof(BoxCollider));
		cloth.roleName = Child(scene, "roleName", typeof(UILabel));
		Child(scene, "NPNumLabel", typeof(UILabel));
		Child(scene, "NPSprite", typeof(UISprite));

		cloth.ClothItem = Prefab("ClothItem", typeof(BoxCollider), typeof(RMClothItemController));
		GameObject item = cloth.ClothItem;
		RMClothItemController card = item.GetComponent<RMClothItemController>();
		// children 0..4 in order: the fifth holds the max-level mark as its first child
		foreach (string part in new[] { "isSelected", "titleLabel", "lockState", "unlockState", "Max/Mark" })
			Child(item, part);
		Child(item, "titleLabel", typeof(UILabel));
		Child(item, "unlockState/Desc", typeof(UILabel));
		foreach (string button in new[] { "selectButton", "DetailBtn", "lockIcon" })
			Child(item, button, typeof(BoxCollider));
		// the unlock button shows while the outfit can be unlocked
		card.unlockButton = Child(item, "lockState/unlockButton", typeof(BoxCollider));
		card.UpdateBtn = Child(item, "Aboutupgrade/UpdateBtn", typeof(UISprite), typeof(BoxCollider));
		card.Aboutupgrade = Child(item, "Aboutupgrade");
		Child(item, "Aboutupgrade/up/Label", typeof(UILabel));
		card.lockEqpSprite = new UISprite[3];
		card.lockshader = new UISprite[3];
		card.lockEqpLabel = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			card.lockEqpSprite[i] = Child(item, "lockState/eqp" + i, typeof(UISprite)).GetComponent<UISprite>();
			card.lockshader[i] = Child(item, "lockState/eqp" + i + "/shader", typeof(UISprite)).GetComponent<UISprite>();
			card.lockEqpLabel[i] = Child(item, "lockState/eqp" + i + "/Label", typeof(UILabel)).GetComponent<UILabel>();
		}
		// the quality stars: one child per quality, shown by its number
		card.preStars = Prefab("Stars");
		for (int q = 0; q <= 5; q++)
			Child(card.preStars, q.ToString()).SetActive(false);
		card.Effect = Child(item, "Effect");
		card.Effect.SetActive(false);
		// the outfit's detail page: name, popularity, its three pieces' and its skill's texts, its text
		card.DetailPanel = Prefab("ClothDetail");
		foreach (string label in new[] { "Label", "title/PopLabel", "Skill1/Label", "Skill2/Label", "Skill3/Label", "Skill4/Label", "Condition/Label" })
			Child(card.DetailPanel, label, typeof(UILabel));
		Wire(item);
		Wire(scene);
		return scene;
	}

	/// <summary>The car screen: one card per car row, the upgrade popup, the fragment counts.</summary>
	static GameObject CarScene()
	{
		GameObject scene = Prefab("_CarScene", typeof(CarListController));
		CarListController cars = scene.GetComponent<CarListController>();
		Child(scene, "CarScroll", typeof(UIPanel), typeof(UIScrollView));
		Child(scene, "CarScroll/Grid", typeof(GridContainer));
		foreach (string part in new[] { "LeftArrow", "RightArrow" })
			Child(scene, part);
		Child(scene, "Rule", typeof(BoxCollider));
		foreach (string label in new[] { "Low", "Mid", "Hig" })
			Child(scene, label, typeof(UILabel));

		cars.preCarItem = Prefab("CarItem", typeof(UISprite), typeof(BoxCollider));
		GameObject item = cars.preCarItem;
		Child(item, "Egg", typeof(UISprite));
		Child(item, "NameLevel/Name", typeof(UILabel));
		Child(item, "Introduction/LevelNum", typeof(UILabel));
		Child(item, "Introduction/Oil", typeof(UILabel));
		for (int i = 1; i < 5; i++)
			Child(item, "Introduction/IntroductionLabel" + i, typeof(UILabel));
		Stars(item);
		Child(item, "Charactor", typeof(UISprite));
		Child(item, "Select").SetActive(false);
		Child(item, "Upgrade", typeof(BoxCollider), typeof(UIButton));
		Child(item, "Upgrade/Label", typeof(UILabel));
		Child(item, "Unlock", typeof(BoxCollider));
		Child(item, "Unlock/Sprite", typeof(UISprite));
		Child(item, "Unlock/Num", typeof(UILabel));
		Child(item, "Unlock/Red").SetActive(false);

		cars.preCarUpgrade = Prefab("CarUpgrade");
		GameObject popup = cars.preCarUpgrade;
		Child(popup, "Close", typeof(BoxCollider));
		Child(popup, "Btn", typeof(BoxCollider), typeof(UIButton));
		Child(popup, "Btn/Label", typeof(UILabel));
		Child(popup, "Btn/All", typeof(UISprite));
		Child(popup, "Btn/Eqp", typeof(UISprite));
		Child(popup, "Head", typeof(UISprite));
		foreach (string label in new[] { "Name", "Level", "Oil", "Skill1", "Skill2", "Skill3", "Skill4" })
			Child(popup, label, typeof(UILabel));
		Child(popup, "Slider", typeof(UISlider));
		Stars(popup);
		cars.preCarRules = Prefab("CarRules");
		return scene;
	}

	/// <summary>Five star sprites under "Grid".</summary>
	static void Stars(GameObject parent)
	{
		for (int i = 0; i < 5; i++)
			Child(parent, "Grid/Star" + i, typeof(UISprite));
	}

	/// <summary>The name dialog: the input (its first child is the label), the OK and random-name buttons.</summary>
	static GameObject NameDialog()
	{
		GameObject dialog = Prefab("NewNameObject", typeof(NewNameScript));
		NewNameScript name = dialog.GetComponent<NewNameScript>();
		name.text = Child(dialog, "text", typeof(UIInput), typeof(BoxCollider));
		name.text.GetComponent<UIInput>().label = Child(name.text, "Label", typeof(UILabel)).GetComponent<UILabel>();
		name.newNameButton = Child(dialog, "newNameButton", typeof(BoxCollider));
		name.rename = Child(dialog, "rename", typeof(BoxCollider));
		return dialog;
	}
}
