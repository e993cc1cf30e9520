/*
 * Builds the scrollable car list screen, one card per configured car, and handles unlocking,
 * upgrading and choosing which role drives each car. Start finds the scroll parts, shows the
 * fragment counts and creates the cards, and showCarInfo fills each card from config and owned-car
 * data. Button handlers keep the pressed button or card in fields before sending a request,
 * because the network callbacks only receive a state and bytes. The callbacks then change the
 * local item counts, car records and role records to match the server, and redraw the affected
 * cards. Each card's name holds its car id, and every handler parses the id back from that name.
 */
using UnityEngine;

public class CarListController : MonoBehaviour {

	/// <summary>
	/// Id of the car whose Unlock or Upgrade button was pressed last; toBrotherGiftPanel uses it to
	/// open the gift page for that car.
	/// </summary>
	byte lastCarId = 1;
	public GameObject preCarItem;
	public GameObject preCarUpgrade;
	public GameObject preCarRules;

	public GameObject preBrotherGiftPanel;
	private GameObject mCarUpgrade;

	private GameObject mLeftArrow;
	private GameObject mRightArrow;

	/// <summary>
	/// These hold the button or card behind the request in flight, so carLevelUpCallback,
	/// carUnlockCallback and useCarCallback can find the right card.
	/// </summary>
	GameObject lastUpgradeBtn; 
	GameObject lastUnlockBtn;
	GameObject lastSeletedCar;
	Transform grid;
	UIPanel scrollPanel;

	private RMRoleController.DestroyCallback callback;
	/// <summary>
	/// The stored callback runs from OnDestroy when this list is destroyed.
	/// </summary>
	public void setDestroyCallback (RMRoleController.DestroyCallback callback){this.callback = callback;}

	void Start()
	{
		scrollPanel = transform.FindChild("CarScroll").GetComponent<UIScrollView>().panel;
		grid = transform.FindChild("CarScroll").GetChild(0);
		mLeftArrow = transform.FindChild("LeftArrow").gameObject;
		mRightArrow = transform.FindChild("RightArrow").gameObject;
		UIEventListener.Get(transform.FindChild("Rule").gameObject).onClick = showRules;
		showFragmentNum();
		initCars();

	}

	void Update()	
	{
		// Each arrow is hidden once the list scrolls past its end: at clipOffset.x 100 only the
		// right arrow shows, at 600 only the left, and between 220 and 520 both show.
		if(scrollPanel.clipOffset.x<220)
		{
			if(mLeftArrow.activeSelf)
				mLeftArrow.SetActive(false);
		}
		else
		{
			if(!mLeftArrow.activeSelf)
				mLeftArrow.SetActive(true);
		}
		
		if(scrollPanel.clipOffset.x>520)
		{
			if(mRightArrow.activeSelf)
				mRightArrow.SetActive(false);
		}
		else
		{
			if(!mRightArrow.activeSelf)
				mRightArrow.SetActive(true);
		}
	}

	void OnDestroy()
	{
		if(callback != null)
		{
			callback();
		}
	}

	void showFragmentNum()
	{
		// The Low, Mid and Hig labels show how many of items 6, 7 and 8 the player holds; the
		// callbacks call this again after spending items.
		transform.FindChild("Low").GetComponent<UILabel>().text = RM_ItemProperty.GetItem(6).itemCount.ToString();
		transform.FindChild("Mid").GetComponent<UILabel>().text = RM_ItemProperty.GetItem(7).itemCount.ToString();
		transform.FindChild("Hig").GetComponent<UILabel>().text = RM_ItemProperty.GetItem(8).itemCount.ToString();
	}

	void initCars()
	{
		// Creates one card for every entry in RM_Config.cars, then lays out the grid once after
		// all cards exist.
		for(int i=0;i<RM_Config.cars.Length;i++)
		{
			createCar(RM_Config.cars[i].id);
		}
		grid.GetComponent<GridContainer>().Reposition();
	}

	GameObject createCar(byte id)
	{
		GameObject car = Instantiate(preCarItem) as GameObject;
		// The card name holds the car id as text; showCarInfo, changeOwner and useCarCallback
		// parse it back, and the Upgrade and Unlock handlers parse their parent's name.
		car.name = id.ToString();
		car.transform.parent = grid;
		car.transform.localScale = Vector3.one;
		showCarInfo(car);
		return car;
	}

	/// <summary>
	/// Fills one card from the config car, the player's record and the level-up row, then wires its
	/// buttons; carLevelUpCallback calls it again to redraw a card.
	/// </summary>
	void showCarInfo(GameObject myCar)
	{
		byte carId = byte.Parse(myCar.name);
		RM_Config.Car car = RM_CarProperty.getConfigCar (carId);
		RM_GlobalData.Car mycar = RM_CarProperty.getCarData (carId);
		// A car level of 0 means the car is not unlocked, so the level-1 row supplies the oil
		// value and skill levels shown.
		RM_Config.CarLevelUp carLevelUp = RM_CarProperty.getConfigCarLevelUp (carId, mycar.carLevel == 0 ? (byte)1 : mycar.carLevel);

		myCar.transform.FindChild("Egg").GetComponent<UISprite>().spriteName = "Car"+carId;
		
		myCar.transform.FindChild("NameLevel").FindChild("Name").GetComponent<UILabel>().text = car.name;
		myCar.transform.FindChild ("Introduction").FindChild("LevelNum").GetComponent<UILabel>().text = "Lv"+(mycar.carLevel==0?"1":mycar.carLevel.ToString());
		myCar.transform.FindChild ("Introduction").FindChild ("Oil").GetComponent<UILabel>().text = carLevelUp.oil.ToString ();

		
		// Reads the fields skill1 to skill4 from the config car and skillLevel1 to skillLevel4
		// from the level-up row by name; a skill id of 0 leaves that label unchanged.
		for(int i=1;i<5;i++)
		{
			System.Type carType = car.GetType();
			System.Reflection.FieldInfo field = carType.GetField("skill"+i);
			byte instruction = (byte)field.GetValue(car);
			carType = carLevelUp.GetType();
			field = carType.GetField("skillLevel"+i.ToString());
			byte skillLv = (byte) field.GetValue(carLevelUp);

			if(instruction!=0)
			{
				myCar.transform.FindChild ("Introduction").FindChild ("IntroductionLabel" + i).GetComponent<UILabel>().text = AccessoryMethod.getSkillDescription(instruction, skillLv);
			}
		}
		
		for(int i = 0;i<=4;i++)
		{
			// Shows one star per star level out of five children, so starLevel 3 shows children 0
			// to 2.
			if(i>=car.starLevel)
			{
				myCar.transform.FindChild("Grid").GetChild(i).gameObject.SetActive(false);
			}
			else
				myCar.transform.FindChild("Grid").GetChild(i).gameObject.SetActive(true);
		}
		// Moves the star row left by 13 per star below five; starLevel 3 gives x = -88 - 39 =
		// -127.
		if(car.starLevel<5)
			myCar.transform.FindChild("Grid").localPosition
				= new Vector3(-88-13*car.starLevel,38,0);

		// Owner 0 means nobody drives the car; the Select marker appears only when the owner is
		// the current role.
		if(mycar.ownerId != 0)
		{
			myCar.transform.FindChild("Charactor").GetComponent<UISprite>().spriteName = "Role_S"+mycar.ownerId;
			if(mycar.ownerId == RM_Common.RoleProperty.id)
				myCar.transform.FindChild("Select").gameObject.SetActive(true);
		}
		else
			myCar.transform.FindChild("Charactor").gameObject.SetActive(false);
		
		UIEventListener.Get (myCar).onClick = changeOwner;
		UIEventListener.Get (myCar.transform.FindChild ("Upgrade").gameObject).onClick = upGardeCar;
		UIEventListener.Get (myCar.transform.FindChild ("Unlock").gameObject).onClick = unlockCar;
		if (mycar.carLevel > 0)
		{
			myCar.transform.FindChild ("Unlock").gameObject.SetActive (false);
			
			// The highest level listed for this car in RM_Config.carLevelUps is the cap; at or
			// above it the Upgrade button is disabled and reads MAX.
			byte maxLevel = 0;
			for (int i=0; i<RM_Config.carLevelUps.Length; i++) {
				if(RM_Config.carLevelUps[i].carId == carId && RM_Config.carLevelUps[i].level > maxLevel ){
					maxLevel = RM_Config.carLevelUps[i].level;
				}
			}
			if(mycar.carLevel >= maxLevel){
				myCar.transform.FindChild ("Upgrade").GetComponent<UIButton> ().isEnabled = false;
				myCar.transform.FindChild ("Upgrade").GetChild(0).GetComponent<UILabel>().text = "MAX";
			}
		} 
		else 
		{
			myCar.transform.FindChild("Unlock").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Item"+car.unLockItemId;
			myCar.transform.FindChild("Unlock").FindChild("Num").GetComponent<UILabel>().text = car.unLockItemNum.ToString();
			myCar.transform.FindChild ("Upgrade").gameObject.SetActive (false);
			
			// The red marker shows when the player already holds enough of the unlock item.
			if(RM_ItemProperty.GetItem(car.unLockItemId).itemCount >= car.unLockItemNum)
			{
				myCar.transform.FindChild("Unlock").FindChild("Red").gameObject.SetActive(true);
			}
		}
	}


	void showRules(GameObject g)
	{
		GameObject go = Instantiate(preCarRules) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}

	void unlockCar(GameObject g)
	{
		lastUnlockBtn = g;
		// The Unlock button is a child of the card, so the parent's name gives the car id.
		byte carId = byte.Parse (g.transform.parent.name);
		lastCarId = carId;
		RM_Config.Car car = RM_CarProperty.getConfigCar(carId);
		// Without enough unlock items, the message box's OK opens the gift panel; otherwise the
		// exchange request goes out and carUnlockCallback finishes the unlock.
		if (RM_ItemProperty.GetItem(car.unLockItemId).itemCount < car.unLockItemNum)
		{
			RM_MessageBoxManager.showOnlyOKMessageBox(toBrotherGiftPanel, RM_StringEnum.text(StringEnum.Chips) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.BuyGiftPlease));
			
			
		}else{
			RM_Request.exchangeCar(carId, 
			             new RM_NetworkManager.ReceivePacket(carUnlockCallback));
		}
	}

	void upGardeCar(GameObject g)
	{
		lastUpgradeBtn = g;
		byte carId = byte.Parse (g.transform.parent.name);
		lastCarId = carId;
		RM_Config.Car car = RM_CarProperty.getConfigCar(carId);
		RM_GlobalData.Car mycar = RM_CarProperty.getCarData (carId);
		RM_Config.CarLevelUp carLevelUp = RM_CarProperty.getConfigCarLevelUp(carId,mycar.carLevel==0?(byte)1:mycar.carLevel);



		// The upgrade panel is created once and then reused: the Close button only hides it, and
		// later calls show it again and refill every field.
		if (mCarUpgrade == null) {
			mCarUpgrade = Instantiate (preCarUpgrade) as GameObject;
			mCarUpgrade.transform.parent = transform;
			mCarUpgrade.transform.localScale = Vector3.one;
			mCarUpgrade.transform.localPosition = new Vector3(0, -32, 0);

			UIEventListener.Get(mCarUpgrade.transform.FindChild("Close").gameObject).onClick = (GameObject btn) => {
				mCarUpgrade.SetActive(false);
			};

			UIEventListener.Get(mCarUpgrade.transform.FindChild("Btn").gameObject).onClick = doUpgrade;
		}else{
			mCarUpgrade.SetActive(true);
		}

		mCarUpgrade.transform.FindChild ("Head").GetComponent<UISprite> ().spriteName = "Car" + carId;
		mCarUpgrade.transform.FindChild ("Name").GetComponent<UILabel> ().text = car.name;
		mCarUpgrade.transform.FindChild ("Level").GetComponent<UILabel> ().text = "Lv" + (mycar.carLevel == 0 ? "1": mycar.carLevel.ToString());
		mCarUpgrade.transform.FindChild ("Oil").GetComponent<UILabel> ().text = carLevelUp.oil.ToString ();

		// With maxLevel found this way, level 3 of 10 sets the slider to 0.3.
		byte maxLevel = 0;
		for (int i=0; i<RM_Config.carLevelUps.Length; i++) {
			if(RM_Config.carLevelUps[i].carId == carId && RM_Config.carLevelUps[i].level > maxLevel ){
				maxLevel = RM_Config.carLevelUps[i].level;
			}
		}
		mCarUpgrade.transform.FindChild ("Slider").GetComponent<UISlider> ().value = (float)((float)mycar.carLevel / (float)maxLevel);

		mCarUpgrade.transform.FindChild ("Btn").FindChild ("All").gameObject.SetActive (false);
		mCarUpgrade.transform.FindChild ("Btn").FindChild ("Eqp").gameObject.SetActive (false);
		
		
		if (mycar.carLevel >= maxLevel) {
			mCarUpgrade.transform.FindChild ("Btn").GetComponent<UIButton> ().isEnabled = false;
			mCarUpgrade.transform.FindChild ("Btn").FindChild ("Label").GetComponent<UILabel> ().text = "MAX";
		} else {
			mCarUpgrade.transform.FindChild ("Btn").GetComponent<UIButton> ().isEnabled = true;
			mCarUpgrade.transform.FindChild ("Btn").FindChild ("Label").GetComponent<UILabel>().text = carLevelUp.itemCostNum.ToString();
			
			// A cost item id of 1 shows the All icon; any other id shows that item's sprite as
			// Eqp.
			if(carLevelUp.itemCostId == 1)
			{
				mCarUpgrade.transform.FindChild ("Btn").FindChild ("All").gameObject.SetActive (true);
			}else{
				mCarUpgrade.transform.FindChild ("Btn").FindChild ("Eqp").GetComponent<UISprite>().spriteName = "Item"+carLevelUp.itemCostId;
				mCarUpgrade.transform.FindChild ("Btn").FindChild ("Eqp").gameObject.SetActive (true);
			}
		}
	
		for(int i=1;i<5;i++)
		{
			System.Type carType = car.GetType();
			System.Reflection.FieldInfo field = carType.GetField("skill"+i);
			byte instruction = (byte)field.GetValue(car);
			carType = carLevelUp.GetType();
			field = carType.GetField("skillLevel"+i);
			byte skillLv = (byte) field.GetValue(carLevelUp);
			
			if(instruction!=0)
			{
				mCarUpgrade.transform.FindChild ("Skill" + i).GetComponent<UILabel>().text = AccessoryMethod.getSkillDescription(instruction, skillLv);
			}
			else
			{
				// Unlike the card, the panel is shared between cars, so empty skill slots must be
				// cleared of the previous car's text.
				mCarUpgrade.transform.FindChild ("Skill" + i).GetComponent<UILabel>().text = "";
			}
		}		

		for(int i = 0;i<=4;i++)
		{
			if(i>=car.starLevel)
			{
				mCarUpgrade.transform.FindChild("Grid").GetChild(i).gameObject.SetActive(false);
			}
			else
				mCarUpgrade.transform.FindChild("Grid").GetChild(i).gameObject.SetActive(true);
		}

		// The star row moves 19 per star here, so starLevel 3 gives x = -147 - 57 = -204.
		mCarUpgrade.transform.FindChild("Grid").localPosition = new Vector3(-147-19*car.starLevel, 94, 0);
	}

	void doUpgrade(GameObject g)
	{
		// The car id comes from lastUpgradeBtn, which upGardeCar set before showing this panel.
		byte carId = byte.Parse (lastUpgradeBtn.transform.parent.name);
		RM_GlobalData.Car mycar = RM_CarProperty.getCarData (carId);
		RM_Config.CarLevelUp carLevelUp = RM_CarProperty.getConfigCarLevelUp(carId, mycar.carLevel == 0 ? (byte)1 : mycar.carLevel);
		
		// Cost id 1 is checked and reported as coins through AccessoryMethod.check; any other cost
		// is checked against the item count and, when short, offers the gift panel.
		if (carLevelUp.itemCostId == 1)
		{
			if(AccessoryMethod.check (1, (uint)carLevelUp.itemCostNum)){
				RM_Request.carLevelUp(carId,
				             new RM_NetworkManager.ReceivePacket(carLevelUpCallback));
			}else{
				RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), RM_Common.DialogBuyType.normal);
			}		
		}else
		{	
			if(RM_ItemProperty.GetItem(carLevelUp.itemCostId).itemCount >= carLevelUp.itemCostNum)
			{
				RM_Request.carLevelUp(carId,
				             new RM_NetworkManager.ReceivePacket(carLevelUpCallback));
			}
			else
			{
				RM_MessageBoxManager.showOnlyOKMessageBox(toBrotherGiftPanel, RM_StringEnum.text(StringEnum.Chips) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.BuyGiftPlease));
			}
		}
	}

	void changeOwner(GameObject g)
	{
		lastSeletedCar = g;
		

		RM_GlobalData.Car myCarOne = RM_CarProperty.getCarData(byte.Parse(g.name));
		
		// Locked cars (level 0) cannot be driven, so clicks on them send nothing.
		if(myCarOne.carLevel == 0) return;

		// Clicking the car the current role already drives sends car id 0 to release it; clicking
		// any other car asks to drive that one.
		RM_Request.useCar (RM_Common.RoleProperty.id, RM_Common.RoleProperty.carId == byte.Parse(g.name)?(byte)0:byte.Parse(g.name),new RM_NetworkManager.ReceivePacket (useCarCallback));
	}

	

	void carLevelUpCallback(int state, byte[] content)
	{
		if(!RM_NetworkManager.CheckState (state, content))
			return;
		byte carId = byte.Parse (lastUpgradeBtn.transform.parent.name);

		RM_GlobalData.Car mycar = RM_CarProperty.getCarData (carId);
		RM_Config.CarLevelUp car = RM_CarProperty.getConfigCarLevelUp(carId, mycar.carLevel == 0 ? (byte)1 : mycar.carLevel);
		// The cost is read from the row for the current level, so it must be deducted before the
		// level is incremented below.
		if (car.itemCostId == 1)
		{
			AccessoryMethod.consumption(1, (uint)car.itemCostNum);
		}
		else
		{
			RM_ItemProperty.GetItem(car.itemCostId).itemCount -= car.itemCostNum;
			showFragmentNum();
		}

		for(int i=0;i<RM_GlobalData.myCars.Length;i++)
		{
			if(RM_GlobalData.myCars[i].carId == carId)
			{
				RM_GlobalData.myCars[i].carLevel++;
				break;
			}
		}
		// Refills the open upgrade panel and the card at the new level, which may now show MAX.
		upGardeCar (lastUpgradeBtn);
		showCarInfo (lastUpgradeBtn.transform.parent.gameObject);
	}

	void carUnlockCallback(int state, byte[] content)
	{
		if(!RM_NetworkManager.CheckState (state, content))
			return;
		byte carId = byte.Parse (lastUnlockBtn.transform.parent.name);
		
		RM_Config.Car car = RM_CarProperty.getConfigCar(carId);
		
		// Spends the unlock items locally, then adds a level-1 record so getCarData finds the car
		// as owned.
		RM_ItemProperty.GetItem(car.unLockItemId).itemCount -= car.unLockItemNum;
		
		RM_CarProperty.getNewCar (carId);
		
		lastUnlockBtn.transform.parent.FindChild ("Upgrade").gameObject.SetActive (true);
		lastUnlockBtn.SetActive (false);
		showFragmentNum ();
		RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.Unlock) + RM_StringEnum.text(StringEnum.Succeeded));
	}
	
	void useCarCallback(int state, byte[] content)
	{
		if(!RM_NetworkManager.CheckState (state, content))
			return;
		byte carId = byte.Parse (lastSeletedCar.name);
		
		RM_GlobalData.Car myCarOne = RM_CarProperty.getCarData(carId);
		
		// The current role already drives this car, so the request released it: both the role and
		// the car are cleared and the markers hidden.
		if (myCarOne.ownerId == RM_Common.RoleProperty.id)
		{
			RM_Common.RoleProperty.carId = 0;
			RM_Common.RoleProperty.carLevel = 0;

			RM_GlobalData.RoleInfo roleInfoOne = RM_RoleProperty.getRoleInfo(RM_Common.RoleProperty.id);
			roleInfoOne.carId = 0;
			roleInfoOne.carLevel = 0;
			
			myCarOne.ownerId = 0;
			lastSeletedCar.transform.FindChild("Charactor").gameObject.SetActive(false);
			lastSeletedCar.transform.FindChild("Select").gameObject.SetActive(false);
			return;
		}
		else 
		{
			if (myCarOne.ownerId == 0) //没人驾驶的情况
			{
				if(RM_Common.RoleProperty.carId == 0) //我没驾驶
				{
					setCarData(ref myCarOne);
				}
				else
				{
					// The role's previous car is freed before the role takes the new one, and that
					// card loses its markers.
					byte previous = RM_Common.RoleProperty.carId;
					RM_GlobalData.Car previousCar = RM_CarProperty.getCarData(previous);
					previousCar.ownerId = 0;
					
					setCarData(ref myCarOne);
					
					lastSeletedCar.transform.parent.FindChild(previous.ToString()).FindChild("Charactor").gameObject.SetActive(false);
					lastSeletedCar.transform.parent.FindChild(previous.ToString()).FindChild("Select").gameObject.SetActive(false);
					
				}
			}
			else 
			{
				// Another role drives this car, so the two roles swap: that role gets the current
				// role's car and level, which may be none.
				RM_GlobalData.RoleInfo roleInfoOne = RM_RoleProperty.getRoleInfo(myCarOne.ownerId);

				roleInfoOne.carId = RM_Common.RoleProperty.carId;
				roleInfoOne.carLevel = RM_Common.RoleProperty.carLevel;
				
				for(int i = 0; i < RM_GlobalData.roleInfos.Length; i++)
				{
					if(RM_GlobalData.roleInfos[i].roleId == roleInfoOne.roleId)
					{
						// Writes the changed record back into the matching slot of
						// RM_GlobalData.roleInfos.
						RM_GlobalData.roleInfos[i] = roleInfoOne;
						break;
					}
				}

				// Tells the server about the other role's new car; its reply is ignored.
				RM_Request.useCar (roleInfoOne.roleId, RM_Common.RoleProperty.carId, new RM_NetworkManager.ReceivePacket ((int _state, byte[] _content) => {}));


				if(RM_Common.RoleProperty.carId == 0) //我没驾驶
				{
					setCarData(ref myCarOne);
				}
				else
				{
					byte myPreCarId = RM_Common.RoleProperty.carId;
					RM_GlobalData.Car myPreCar = RM_CarProperty.getCarData(myPreCarId);
					// The current role's previous car now belongs to the other role, and its card
					// shows that role's sprite without the Select marker.
					myPreCar.ownerId = roleInfoOne.roleId;
					
					setCarData(ref myCarOne);
					
					lastSeletedCar.transform.parent.FindChild(myPreCarId.ToString()).FindChild("Charactor").GetComponent<UISprite>().spriteName = "Role_S"+roleInfoOne.roleId;
					lastSeletedCar.transform.parent.FindChild(myPreCarId.ToString()).FindChild("Select").gameObject.SetActive(false);
				}
			}		
		}
		
		// Each path that did not return above ends with the current role driving the selected car,
		// so its card shows that role and the Select marker.
		lastSeletedCar.transform.FindChild ("Charactor").GetComponent<UISprite>().spriteName = "Role_S"+RM_Common.RoleProperty.id;
		lastSeletedCar.transform.FindChild("Charactor").gameObject.SetActive(true);
		lastSeletedCar.transform.FindChild("Select").gameObject.SetActive(true);
	}

	void toBrotherGiftPanel()
	{
		GameObject go = Instantiate(preBrotherGiftPanel) as GameObject;
		// The gift panel is placed under the object tagged UIroot, not under this list, and opens
		// at the gift for lastCarId.
		go.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
		go.transform.localScale = new Vector3(320,320,1);
		go.transform.localPosition = Vector3.zero;
		go.GetComponent<RM_BrotherGiftInfo>().gotoGiftByCar(lastCarId);
	}

	/// <summary>
	/// Makes the current role the driver of dataCar: copies the car's id and level into
	/// RM_Common.RoleProperty and the role's info record, then sets the car's owner.
	/// </summary>
	void setCarData(ref RM_GlobalData.Car dataCar)
	{
		RM_Common.RoleProperty.carId = dataCar.carId;
		RM_Common.RoleProperty.carLevel = dataCar.carLevel;
		
		RM_GlobalData.RoleInfo roleInfoOne = RM_RoleProperty.getRoleInfo(RM_Common.RoleProperty.id);
		roleInfoOne.carId = dataCar.carId;
		roleInfoOne.carLevel = dataCar.carLevel;
		
		dataCar.ownerId = RM_Common.RoleProperty.id;
	}
}
