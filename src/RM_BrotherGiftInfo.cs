/*
 * A Unity panel that shows one gift pack at a time from RM_GlobalData.brotherGift.details, grouped
 * by title keyword into role, cloth, eqp, pet and car lists. Awake hides the panel, wires its
 * buttons and builds those lists. A gotoGift overload then picks the list and index; while
 * RM_GlobalData.goodsPrices is null it first fetches prices from the server and re-enters gotoGift
 * from the callback. showGiftInfo redraws the preview, labels, prices, award slots and buy button
 * for currentDetails[currentIndex]. The arrows cycle through unclaimed packs, and buying hands a
 * goods name to SdkChoice and destroys the panel.
 */
using UnityEngine;
using System.Collections;

public class RM_BrotherGiftInfo : MonoBehaviour {
	
	/// <summary>
	/// Holds the requested details index while prices are fetched, so addDiamondCallBack can call
	/// gotoGift again with it.
	/// </summary>
	private int					index;
	
	/// <summary>
	/// the atlases which must use
	/// </summary>
	public UIAtlas				allMeterial;
	/// <summary>
	/// Equipments supplies the Item and Eqp award icons in showAwards, pet supplies Pet icons and
	/// roles supplies Cloth icons.
	/// </summary>
	public UIAtlas				Equipments;
	public UIAtlas				pet;
	public UIAtlas				roles;
	
	/// <summary>
	/// Position inside currentDetails, not inside brotherGift.details; getCurrentDetail converts
	/// one to the other by matching titles.
	/// </summary>
	private int					currentIndex;
	/// <summary>
	/// Container for the pet, eqp and car layout: its care child holds the preview model and stars,
	/// and its numbered children are award slots.
	/// </summary>
	private GameObject			PetGifts;
	
	//gift info
	private RM_Activity.actDetail[]	roleDetails;
	private RM_Activity.actDetail[]	clothDetails;
	private RM_Activity.actDetail[]	equipDetails;
	private RM_Activity.actDetail[]	petDetails;
	private RM_Activity.actDetail[]	carDetails;

	/// <summary>
	/// Always refers to one of the five typed arrays, never to a copy, because the to* methods
	/// compare against them by reference to detect the current tab.
	/// </summary>
	private RM_Activity.actDetail[]	currentDetails;
	
	//preview object
	private GameObject			prefab;
	
	public GameObject			preStars;
	
	// gift name
	public UISprite				name;
	public UISprite				eqpSp;
	
	//gift pirce
	public UILabel				price;
	public UILabel				vipProcess;
	public UILabel				vipProcessLimited;
	
	///show if cloth is complete.
	public UILabel				clothName;
	public UILabel				clothDesc;
	
	public Transform			role;
	public Transform			gift;
	public Transform			light;
	public GameObject			closeBtn;
	public GameObject			leftBtn;
	public GameObject			rightBtn;
	public GameObject			buyBtn;
	public GameObject			dazhe;
	public GameObject			budazhe;
	public GameObject			tempBtn;
	
	
	
	/// <summary>
	/// The first showGiftInfo delays the model by 0.15s and skips cleanup. Later calls destroy the
	/// old preview before building a new one at once.
	/// </summary>
	private bool	firstShow = true;

	/// <summary>
	/// Both are overwritten by getPrice on every showGiftInfo and read again by buyGift. A discount
	/// entry whose price is 0 counts as no discount.
	/// </summary>
	private RM_GlobalData.GoodsPrice	mPrice;
	private RM_GlobalData.GoodsPrice	mDiscPrice;
	//防止礼品行数溢出的自动减一变量
	private int							fixNum;
	
	/// <summary>
	/// Stars child of the award slot being filled. showAwards switches on the child named after the
	/// item's quality.
	/// </summary>
	private GameObject					stars;	
	
	
	
	/// <summary>
	/// awake this instance.
	/// </summary>
	private void Awake(){
		// Starts hidden; it only becomes visible in gotoGift once prices are known.
		this.gameObject.SetActive(false);
		UIEventListener.Get(buyBtn).onClick = buyGift;
		UIEventListener.Get(closeBtn).onClick = closeBtnClick;
		UIEventListener.Get(leftBtn).onClick = leftGift;
		UIEventListener.Get(rightBtn).onClick = rightGift;
		
		PetGifts = transform.FindChild("PetGifts").gameObject;
		// The typed lists are built once here from brotherGift.details, so later changes to
		// details are not picked up by this panel.
		resetDetailByType();
		
	}

	/// <summary>
	/// Gotoes the gift_1.
	/// </summary>
	/// <param name='index'>Index.</param>
	/// 
	public void gotoGift(int index = 0){
		
		#region 检测服务器信息
		// Without prices the panel cannot show costs. The index is kept, the server is asked, and
		// the panel stays inactive until the callback runs.
		if(RM_GlobalData.goodsPrices == null) {

			this.index = index;
			addDiamond();
			
			return;
		}
		#endregion


		this.gameObject.SetActive(true);
		// getCurrentDetail picks the typed list and also draws the pack. The tab toggles below
		// only mark the matching tab as the starting one.
		getCurrentDetail(index);
		
		string	title = currentDetails[currentIndex].title;
		// The first keyword found in the title wins. This chain tests eqp before pet and cloth,
		// which differs from the order used in resetDetailByType.
		if (title.Contains("role"))
		{
			transform.FindChild("SwitchBtns").FindChild("role").GetComponent<UIToggle>().startsActive = true;
		}
		else if (title.Contains("eqp"))
		{
			transform.FindChild("SwitchBtns").FindChild("equip").GetComponent<UIToggle>().startsActive = true;
		}
		else if (title.Contains("pet"))
		{
			transform.FindChild("SwitchBtns").FindChild("pet").GetComponent<UIToggle>().startsActive = true;
		}
		else if (title.Contains("cloth"))
		{
			transform.FindChild("SwitchBtns").FindChild("cloth").GetComponent<UIToggle>().startsActive = true;
		}
		else if (title.Contains("car"))
		{
			transform.FindChild("SwitchBtns").FindChild("car").GetComponent<UIToggle>().startsActive = true;
		}
	}


	/// <summary>
	/// A byte argument binds to this overload instead of gotoGift(int), so a role id must be a byte
	/// to be looked up. An unmatched id falls back to details index 0.
	/// </summary>
	public void gotoGift(byte roleId)
	{
		gotoGift(getIndex(roleId));
	}
	
	
	/// <summary>
	/// Looks the cloth id up in the full details array; if no cloth title matches, index 0 is
	/// shown.
	/// </summary>
	public void gotoGiftByCloth(byte clothId)
	{
		gotoGift(getIndexByCloth(clothId));
	}
	
	public void gotoGiftByCar(byte carId)
	{
		gotoGift(getIndexByCar(carId));
	}
	
	/// <summary>
	/// Redraws the whole panel for currentDetails[currentIndex]. Each title is a keyword prefix
	/// plus a numeric id, then '#' and the goods name used for pricing and purchase.
	/// </summary>
	private void showGiftInfo()
	{
		if(firstShow)
		{
			StartCoroutine(createAnimation(getRoleId(currentDetails[currentIndex].title),0.15f));
			firstShow = false;
		}
		else
		{
			if(prefab != null)
			{
				Destroy(prefab);
			}
			// Clears any role models left under the second child, in reverse order so child
			// indices stay valid while destroying.
			if(transform.GetChild(1).childCount > 0)
			{
				for(int i = transform.GetChild(1).childCount -1 ; i >= 0 ; i--)
				{
					Destroy(transform.GetChild(1).GetChild(i).gameObject);
				}
			}
			StartCoroutine(createAnimation(getRoleId(currentDetails[currentIndex].title)));	
		}
		
		// All slogan children are hidden here; the one named after the title prefix is switched
		// back on near the end.
		for(int i = 0 ; i < transform.FindChild("Bg").FindChild("Biaoyu").childCount ; i ++)
		{
			if(transform.FindChild("Bg").FindChild("Biaoyu").GetChild(i).gameObject.activeSelf)
			{
				transform.FindChild("Bg").FindChild("Biaoyu").GetChild(i).gameObject.SetActive(false);
			}
		}				

		string	Title = currentDetails[currentIndex].title;
		
		// tempBtn is hidden by default and reappears only when a "_2" variant of this pack's goods
		// name is in the price list. For a goods name G, the loop looks for "G_2".
		if(tempBtn.activeSelf)
		{
			tempBtn.SetActive(false);
		}
		//针对安卓限时礼包在手机上无法购买现象设置的临时按钮
		for(int i = 0; i < RM_GlobalData.goodsPrices.Length; i ++)
		{
			if(RM_GlobalData.goodsPrices[i].GoodsName.Equals(Title.Split('#')[1] + "_2"))
			{
				UIEventListener.Get(tempBtn).onClick = buyTemp;
				(tempBtn).name = Title.Split('#')[1] + "_2";
				tempBtn.SetActive(true);
				break;
			}
		}
		
		if(PetGifts.transform.FindChild("Pet").gameObject.activeSelf)
		{
			PetGifts.transform.FindChild("Pet").gameObject.SetActive(false);
		}
		if(PetGifts.transform.FindChild("Eqp").gameObject.activeSelf)
		{
			PetGifts.transform.FindChild("Eqp").gameObject.SetActive(false);
		}

		#region		//name and desc
		if( Title.Contains("role") )
		{
			
			// The role id is the text from character 5 up to '#'. For a 7-character prefix that is
			// Substring(5, 2), the last two characters.
			name.spriteName = Title.Substring(5, Title.Split('#')[0].Length-5);
			
			clothName.gameObject.SetActive(false);
			
			name.gameObject.SetActive(true);
			
			
			clothDesc.transform.parent.gameObject.SetActive(false);
			
			PetGifts.SetActive(false);
			
			gift.transform.gameObject.SetActive(true);
		}
		else if( Title.Contains("cloth") )
		{
			//cloth ui desc
			byte	clothId = byte.Parse(Title.Substring(8, Title.Split('#')[0].Length-8));
			RM_Config.Cloth		clothConfig = RM_ConfigCloth.GetConfigCloth(clothId);
			
			clothName.text = clothConfig.name;
			
			name.gameObject.SetActive(false);
			
			clothName.gameObject.SetActive(true);

			clothDesc.text = clothName.text;
			clothDesc.transform.parent.gameObject.SetActive(true);
			
			// uiDesc is split at its first '#': the part before goes to the cloth slogan label,
			// the part after goes to its biaoyu child. For "ab#cd", IndexOf is 2, giving "ab" and
			// Substring(3, 5-1-2) = "cd".
			transform.FindChild("Bg").FindChild("Biaoyu").FindChild("cloth").GetComponent<UILabel>().text = clothConfig.uiDesc.Substring(0, clothConfig.uiDesc.IndexOf("#"));
			transform.FindChild("Bg").FindChild("Biaoyu").FindChild("cloth").FindChild("biaoyu").GetComponent<UILabel>().text = clothConfig.uiDesc.Substring(clothConfig.uiDesc.IndexOf("#")+1, clothConfig.uiDesc.Length-1-clothConfig.uiDesc.IndexOf("#"));
			transform.FindChild("Bg").FindChild("Biaoyu").FindChild("cloth").gameObject.SetActive(true);
			
			PetGifts.SetActive(false);
			gift.transform.gameObject.SetActive(true);

		}
		else if(Title.Contains("pet") || Title.Contains("eqp"))
		{
			// Pet and eqp share the LabelPet text slot, and LabelCar is hidden so only one label
			// shows.
			PetGifts.transform.FindChild("Label").FindChild("LabelPet").gameObject.SetActive(true);
			if(PetGifts.transform.FindChild("Label").FindChild("LabelCar").gameObject.activeSelf)
			{
				PetGifts.transform.FindChild("Label").FindChild("LabelCar").gameObject.SetActive(false);
			}
			if( Title.Contains("pet") )
			{
				byte		tempId = byte.Parse(Title.Substring(4, Title.Split('#')[0].Length-4));
				RM_Config.Pet		petConfig = RM_ConfigPet.GetConfigPet(tempId);
				
				clothName.text = petConfig.name;
				showPetStar(petConfig.quality);
				
				PetGifts.transform.FindChild("Pet").gameObject.SetActive(true);
			}
			else
			{
				byte		tempId1 = byte.Parse(Title.Substring(4 , Title.Split('#')[0].Length -4));
				RM_Config.Equipment		eqpConfig = RM_EqpProperty.GetConfigEqp(tempId1);
				clothName.text = eqpConfig.name;
				showPetStar(eqpConfig.quality);
				PetGifts.transform.FindChild("Eqp").gameObject.SetActive(true);
			}
			
			name.gameObject.SetActive(false);
			
			clothName.gameObject.SetActive(true);
			
			clothDesc.transform.parent.gameObject.SetActive(false);
			
			//preview asset
			PetGifts.SetActive(true);
			
			gift.transform.gameObject.SetActive(false);
		}
		else if( Title.Contains("car"))
		{
			byte		carId = byte.Parse(Title.Substring(4, Title.Split('#')[0].Length - 4));
			RM_Config.Car		carConfig = RM_CarProperty.getConfigCar(carId);

			// Cars use starLevel where pets and equipment use quality; all three go through
			// showPetStar.
			showPetStar(carConfig.starLevel);
			PetGifts.transform.FindChild("Label").FindChild("LabelCar").GetComponent<UILabel>().text = carConfig.description;
			PetGifts.transform.FindChild("Label").FindChild("LabelCar").gameObject.SetActive(true);
			
			if(PetGifts.transform.FindChild("Label").FindChild("LabelPet").gameObject.activeSelf)
			{
				PetGifts.transform.FindChild("Label").FindChild("LabelPet").gameObject.SetActive(false);
			}
			name.gameObject.SetActive(false);
			
			clothName.text = carConfig.name;
			clothName.gameObject.SetActive(true);
			
			clothDesc.transform.parent.gameObject.SetActive(false);
			
			//preview asset
			PetGifts.SetActive(true);
			gift.transform.gameObject.SetActive(false);
		}
		#endregion
		
		// getPrice also sets mPrice and mDiscPrice, which the lines below rely on. This shows the
		// discount price when one exists, else the original.
		price.text = getPrice(currentDetails[currentIndex].title.Split('#')[1]).GoodsPriceRMB.ToString();
		
		// disprice is the discount price when it is non-zero, otherwise the original. Equal values
		// mean no discount, so budazhe is shown.
		int	disprice = mDiscPrice.GoodsPriceRMB == 0 ? mPrice.GoodsPriceRMB : mDiscPrice.GoodsPriceRMB;
		
		if(mPrice.GoodsPriceRMB - disprice == 0)
		{
			budazhe.SetActive(true);
			dazhe.SetActive(false);
			budazhe.transform.GetChild(0).FindChild("Label").GetComponent<UILabel>().text = price.text;
			vipProcess.gameObject.SetActive(false);
			vipProcessLimited.gameObject.SetActive(false);
			
			// The VIP text is filled even though its label is hidden. It is empty when buying at
			// this price would not raise the VIP level.
			vipProcess.text = getVIPprocess(disprice)==(byte)RM_GlobalData.vipLevel ? string.Empty : RM_Config.charStrings[108].characterString + "VIP" + getVIPprocess(disprice);
			
		}
		else
		{
			budazhe.SetActive(false);
			dazhe.SetActive(true);

			// With a discount, price is overwritten with the original amount and the dazhe label
			// carries the reduced one.
			price.text = mPrice.GoodsPriceRMB.ToString();
			dazhe.transform.GetChild(0).FindChild("Label").GetComponent<UILabel>().text = disprice.ToString();
			vipProcess.gameObject.SetActive(false);
			vipProcessLimited.gameObject.SetActive(false);
			vipProcessLimited.text = getVIPprocess(disprice)==0 ? string.Empty : RM_Config.charStrings[108].characterString + "VIP" + getVIPprocess(disprice);
			
			// The limited-time label concatenates the pack's start and end times with no
			// separator.
			vipProcessLimited.transform.GetChild(0).GetComponent<UILabel>().text = RM_GlobalData.brotherGift.startTime + RM_GlobalData.brotherGift.endTime;
		}

		if(transform.FindChild("Bg").FindChild("Biaoyu").FindChild(currentDetails[currentIndex].title.Split('#')[0]) != null)
		{
			transform.FindChild("Bg").FindChild("Biaoyu").FindChild(currentDetails[currentIndex].title.Split('#')[0]).gameObject.SetActive(true);
		}
			
		
		for(int i = 0 ; i < gift.childCount ; i ++)
		{
			gift.GetChild(i).gameObject.SetActive(false);
		}
		
		//fixnum 修正行数溢出
		fixNum = 0;
		// Pet, eqp and car packs fill the slots under PetGifts; role and cloth packs fill the
		// slots under gift. Slots 1 to 5 are hidden first, so unused ones stay off.
		Transform	temp = (Title.Contains("pet") || Title.Contains("eqp") || Title.Contains("car")) ? PetGifts.transform : gift;
		for(int i = 1 ; i <= 5 ; i ++)
		{
			if(temp.FindChild(i + "") != null)
			{
				temp.FindChild(i + "").gameObject.SetActive(false);
			}
		}
		// Award i goes to slot i+1, shifted by fixNum when showAwards skips an award.
		for(int i = 0 ; i < currentDetails[currentIndex].awards.Length ; i ++)
		{
			showAwards(temp, currentDetails[currentIndex].awards[i] , i+1);
		}
		
		// Each pack owns bit param2-1 of progress, and a set bit means it is already claimed. For
		// param2 = 3 the mask is 1<<2 = 4; progress 5 has that bit set, so the button is disabled.
		if(((long)RM_GlobalData.brotherGift.progress & 1 << (int)(currentDetails[currentIndex].param2 - 1)) == 0)
		{
			buyBtn.GetComponent<UIButton>().isEnabled = true;
			buyBtn.transform.GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Purchase);
		}
		else
		{
			buyBtn.GetComponent<UIButton>().isEnabled = false;
			// The disabled caption is the first character of the AlreadyClaimed text followed by
			// the Purchase text.
			buyBtn.transform.GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed).Substring(0,1) + RM_StringEnum.text(StringEnum.Purchase);
		}
	}
	
	/// <summary>
	/// Createas the model.
	/// </summary>
	/// <returns>The model.</returns>
	private IEnumerator createAnimation(byte[] id,float time = 0){
		
		// Called with id from getRoleId: id[0] is the kind (0 role, 1 cloth, 255 pet, 254 eqp, 253
		// car) and id[1] is the parsed id.
		yield return new WaitForSeconds(time);
		
		// Equipment gets no model, only the eqpSp sprite "Eqp" plus the id. Any earlier prefab is
		// left as it was.
		if(id[0] == 254)
		{
			eqpSp.spriteName = "Eqp" + id[1];
		}
		else
		{
			eqpSp.spriteName = string.Empty;
		
			if(prefab != null){
				Destroy(prefab);
			}
		
			switch(id[0])
			{
				//pet
				case 255:
					prefab = RoleManager.createPet(id[1]);
					break;
				case 253:
					prefab = RoleManager.createCar(id[1]);
					break;
				default:
					// Role and cloth both use createRole. A role (kind 0) passes 0 as the last
					// argument, and a cloth passes its id.
					prefab = RoleManager.createRole("Accessory", id[1], id[0] == 0 ? (byte)0 : id[1]);
					break;
			}
			if(id[0] == 255 || id[0] == 253)
			{
				// Pet and car models go under PetGifts/care. Their sprite renderers get
				// sortingOrder 50, 51, … in child order, so they draw above the panel in hierarchy
				// order.
				prefab.transform.parent = transform.FindChild("PetGifts").FindChild("care");
				prefab.transform.localPosition = id[0] == 255 ? Vector3.zero : new Vector3(25,-40,0);
				// Pets use scale 80. Car id 1 uses 36, and any other car uses 10.
				prefab.transform.localScale = id[0] == 255 ? new Vector3(80,80,0) : id[1] == 1 ? new Vector3(36,36,0) : new Vector3(10,10,1);
				SpriteRenderer[]		srs = prefab.GetComponentsInChildren<SpriteRenderer>();
				for(int i = 0; i < srs.Length ; i ++)
				{
					srs[i].sortingLayerID = 0;
					srs[i].sortingOrder = 50 + i;
				}
			}
			else
			{
				prefab.transform.parent = transform.GetChild(1);
				// The role model's depth grows as the screen gets narrower than 16:9. At aspect
				// 1.778 view is 700; at 4:3 (1.333) it is 700 × 1.778 / 1.333 ≈ 933.
				float	_width = (float)Screen.width / (float)Screen.height;
				float	view = 700 * (16f / 9f / _width);
				float	value1 = -0.92f;
				float	value2 = -0.96f;
				// Offsets: -0.92/-0.96 at aspect 1.7 or above, -0.95/-1.05 from 1.5 to below 1.7,
				// and -1/-1.05 below 1.5.
				if(_width < 1.7f)
				{
					value1 = -0.95f;
					value2 = -1.05f;
				}
				if(_width < 1.5f)
				{
					value1 = -1f;
					value2 = -1.05f;
				}
				prefab.transform.localPosition = new Vector3(value1,value2,view);
			}

		}
	}
	
	
	void buyTemp(GameObject g)
	{
		// g is tempBtn, whose name showGiftInfo set to the "_2" goods name.
		SdkChoice.instance.setPayInfoGetOrder(g.name);
	}
	
	//购买或跳转打开充值界面
	private void buyGift(GameObject g){
		
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		// Cloth packs must pass three checks in order before payment: the wearer role is owned,
		// the required cloth is not locked, and this cloth is not already unlocked. Each failure
		// shows a message and returns without ordering.
		if(currentDetails[currentIndex].title.Contains("cloth"))
		{
			string		clothTitle = currentDetails[currentIndex].title;
			
			byte		clothid = byte.Parse(clothTitle.Substring(8, clothTitle.Split('#')[0].Length-8));
			RM_Config.Cloth		clothConfig = RM_ConfigCloth.GetConfigCloth(clothid);
			
			bool		canBuyCloth = false;
			foreach( RM_GlobalData.RoleInfo	ri in RM_GlobalData.roleInfos )
			{
				if( ri.roleId == clothConfig.charID)
				{
					//这里区分formor和现在的思维方式了，之前是以clothid作为检索是否是已购买服装。
					//那么加入新皮肤系统之后，以clothid进行增加元素的方式行不通了，改成以charId进行检索的方式。
					canBuyCloth = true;
					break;
				}
			}
			
			if(!canBuyCloth)
			{
				//启用或是购买右侧人物。
				RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.YesOrNoBuy).Substring(0,1) + RM_StringEnum.text(StringEnum.Unlock) + RM_ConfigRole.GetConfigRole(clothConfig.charID).name ,0);
				return;
			}

			if((RM_ConfigCloth.GetClothState(clothConfig.clothRequired) == RM_ConfigCloth.State.Lock))
			{
				//启用或是完成条件
				RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.YesOrNoBuy).Substring(0,1) + RM_StringEnum.text(StringEnum.Unlock) + RM_ConfigCloth.GetConfigCloth(clothConfig.clothRequired).name ,0);
				return;
			}

			
			if((RM_ConfigCloth.GetClothState(clothConfig.id) == RM_ConfigCloth.State.Unlocked))
			{
				//已完成购买
				RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.AlreadyFinished).Substring(0,1) + RM_StringEnum.text(StringEnum.Unlock) + RM_ConfigCloth.GetConfigCloth(clothConfig.id).name );
				return;
			}
		}
		//最新请求支付
		if (mDiscPrice.GoodsPriceRMB == 0)
		{
			SdkChoice.instance.setPayInfoGetOrder("giftPack_" + currentDetails[currentIndex].param2);
		}
		else
		{
			SdkChoice.instance.setPayInfoGetOrder("giftPack_" + currentDetails[currentIndex].param2 + "_1");
		}
		
		// The panel is destroyed as soon as the payment request is made, without waiting for its
		// result.
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Closes the button click.
	/// </summary>
	private void closeBtnClick( GameObject g ){
		RM_SoundManager.PlaySound("ClipButtonClick");
		Destroy(this.gameObject);
	}
	
	private void leftGift( GameObject g ){
		RM_SoundManager.PlaySound("ClipButtonClick");
		// A list of one pack has nowhere to move, so the redraw is skipped.
		if(currentDetails.Length == 1)return;
		leftCheck();
		showGiftInfo();
	}

	//左查找方法 
	private void leftCheck()
	{
		// Steps backward with wrap-around until it finds an unclaimed pack or returns to the
		// start. With length 3, start 0, index 2 claimed and 1 not, it visits 2, then stops at 1.
		// If every other pack is claimed, it stops back at the start.
		int	start = currentIndex;
		do
		{
			if(currentIndex > 0){
				currentIndex --;
			}else{
				currentIndex = currentDetails.Length-1;
			}
		}
		while(((long)RM_GlobalData.brotherGift.progress & 1 << (int)(currentDetails[currentIndex].param2 - 1)) != 0 && currentIndex != start);

	}
	
	private void rightGift( GameObject g ){
		RM_SoundManager.PlaySound("ClipButtonClick");
		if(currentDetails.Length == 1)return;
		rightCheck();
		showGiftInfo();
	}

	//右查找方法 
	private void rightCheck()
	{
		// Mirror of leftCheck, stepping forward and wrapping from the last index to 0.
		int	start = currentIndex;
		do
		{
			if(currentIndex < currentDetails.Length -1 ){
				currentIndex ++;
			}else{
				currentIndex = 0;
			}
		}
		while(((long)RM_GlobalData.brotherGift.progress & 1 << (int)(currentDetails[currentIndex].param2 - 1)) != 0 && currentIndex != start);
	}

	/// <summary>
	/// Shows the pet star.
	/// </summary>
	/// <param name='petQuality'>
	/// Pet quality.
	/// </param>
	private void showPetStar(int petQuality)
	{
		//make all star hide first
		for(int i = 0 ; i < 5 ; i++)
		{
			// Each call resets the five stars to x = 0, -30, 30, -60, 60 before any are shown, so
			// shifts from earlier calls do not add up.
			PetGifts.transform.FindChild("care").FindChild("Star").GetChild(i).gameObject.SetActive(false);
			switch (i)
			{
			case 0:
				PetGifts.transform.FindChild("care").FindChild("Star").GetChild(i).localPosition = Vector3.zero;
				break;
			case 1:
				PetGifts.transform.FindChild("care").FindChild("Star").GetChild(i).localPosition = new Vector3(-30, 0 ,0);
				break;
			case 2:
				PetGifts.transform.FindChild("care").FindChild("Star").GetChild(i).localPosition = new Vector3(30, 0 ,0);
				break;
			case 3:
				PetGifts.transform.FindChild("care").FindChild("Star").GetChild(i).localPosition = new Vector3(-60, 0 ,0);
				break;
			case 4:
				PetGifts.transform.FindChild("care").FindChild("Star").GetChild(i).localPosition = new Vector3(60, 0 ,0);
				break;
			}
		}
		
		for(int i = 0 ;i < petQuality ; i++)
		{
			PetGifts.transform.FindChild("care").FindChild("Star").GetChild(i).gameObject.SetActive(true);
			// For an even count every shown star moves right by 15 to centre the row. Quality 2
			// gives 0 and -30 shifted to 15 and -15; quality 4 gives -45, -15, 15, 45.
			if(petQuality%2 == 0)
			{
				PetGifts.transform.FindChild("care").FindChild("Star").GetChild(i).localPosition += new Vector3(15,0,0);
			}
		}
	}
	
	
	/// <summary>
	/// Gets the role identifier.
	/// </summary>
	/// <returns>
	/// The role identifier.
	/// </returns>
	/// <param name='giftName'>
	/// Gift name.
	/// </param>
	private byte[] getRoleId(string giftName)
	{
		// Starts as {0, 1}, so a title with no known keyword is treated as role 1. The kind codes
		// here are the ones createAnimation switches on.
		byte[]	result = {0,1};
		if(giftName.Contains("role"))
		{
			result[0] = 0;
			result[1] = byte.Parse(giftName.Substring(5, giftName.Split('#')[0].Length-5));
		}
		else if(giftName.Contains("cloth"))
		{
			result[0] = 1;
			result[1] = byte.Parse(giftName.Substring(8, giftName.Split('#')[0].Length-8));
		}
		else if(giftName.Contains("pet"))
		{
			result[0] = 255;
			result[1] = byte.Parse(giftName.Substring(4, giftName.Split('#')[0].Length-4));
		}
		else if(giftName.Contains("eqp"))
		{
			result[0] = 254;
			result[1] = byte.Parse(giftName.Substring(4, giftName.Split('#')[0].Length-4));
		}
		else if(giftName.Contains("car"))
		{
			result[0] = 253;
			result[1] = byte.Parse(giftName.Substring(4, giftName.Split('#')[0].Length-4));
		}
		return result;
	}
	
	
	/// <summary>
	/// Gets the position.
	/// </summary>
	/// <returns>
	/// The position.
	/// </returns>
	/// <param name='roleId'>
	/// Role identifier.
	/// </param>
	private int getIndex(byte roleId)
	{
		// Returns an index into the full brotherGift.details, not into the typed list;
		// getCurrentDetail maps it afterwards. The text after the first 5 prefix characters must
		// equal the id in decimal, so role 12 matches only a prefix ending in "12".
		for(int i = 0 ; i < RM_GlobalData.brotherGift.details.Length ; i ++)
		{
			if(RM_GlobalData.brotherGift.details[i].title.Contains("role"))
			{
				if(RM_GlobalData.brotherGift.details[i].title.Split('#')[0].Substring(5).Equals(roleId.ToString()))
				{
					return i;
				}
			}
		}
		return 0;
	}
	
	
	private int getIndexByCloth(byte clothId)
	{
		for(int i = 0 ; i < RM_GlobalData.brotherGift.details.Length ; i ++)
		{
			if(RM_GlobalData.brotherGift.details[i].title.Contains("cloth"))
			{
				if(RM_GlobalData.brotherGift.details[i].title.Split('#')[0].Substring(8).Equals(clothId.ToString()))
				{
					return i;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Car prefixes skip 4 characters. Unmatched ids fall back to index 0, whatever type that pack
	/// is.
	/// </summary>
	private int getIndexByCar(byte carId)
	{
		for(int i = 0 ; i < RM_GlobalData.brotherGift.details.Length ; i++)
		{
			if(RM_GlobalData.brotherGift.details[i].title.Contains("car"))
			{
				if(RM_GlobalData.brotherGift.details[i].title.Split('#')[0].Substring(4).Equals(carId.ToString()))
				{
					return i;
				}
			}
		}
		return 0;
	}
	
	
	//获得礼包原价和折扣价
	private RM_GlobalData.GoodsPrice getPrice(string id)
	{
		// Both prices are reset on each call, so a pack with no discount entry does not keep an
		// earlier pack's discount. On duplicate names the last entry in goodsPrices wins, since
		// the loop does not break.
		mPrice = new RM_GlobalData.GoodsPrice();
		mDiscPrice = new RM_GlobalData.GoodsPrice();
		
		foreach(RM_GlobalData.GoodsPrice gp in RM_GlobalData.goodsPrices)
		{
			if(gp.GoodsName.Equals(id + "_1"))
			{
				mDiscPrice = gp;
			}
			if(gp.GoodsName.Equals(id))
			{
				mPrice = gp;
			}
		}
		
		return mDiscPrice.GoodsPriceRMB == 0 ? mPrice : mDiscPrice;
	}
	
	//获得折扣后vip等级
	private byte getVIPprocess(int price)
	{
		// Adds the price to current progress and keeps the highest VIP index, from the current
		// level up, whose total is reached. With level 2, progress 80 and price 30 the total is
		// 110; if userVIPs[3].total is 100 and [4].total is 200, it returns 3. It never returns
		// below the current level.
		int	totalPrice = RM_GlobalData.vipProgress + price;
		byte v = RM_GlobalData.vipLevel;
		for(int i = v ; i < RM_Config.userVIPs.Length; i++)
 		{
			if(totalPrice >= RM_Config.userVIPs[i].total)
			{
				v = (byte)i;
			}
		}
		return v;
	}
	
	//获得分类标签详情
	private void resetDetailByType()
	{
		// Arrays grow by one per match, so every typed list keeps server order. A title matching
		// none of the five keywords is left out of all lists.
		roleDetails = new RM_Activity.actDetail[0];
		clothDetails = new RM_Activity.actDetail[0];
		equipDetails = new RM_Activity.actDetail[0];
		petDetails = new RM_Activity.actDetail[0];
		carDetails = new RM_Activity.actDetail[0];
		
		for(int i = 0 ; i < RM_GlobalData.brotherGift.details.Length ; i++)
		{
			if(RM_GlobalData.brotherGift.details[i].title.Contains("role"))
			{
				System.Array.Resize(ref roleDetails, roleDetails.Length+1);
				roleDetails[roleDetails.Length-1] = RM_GlobalData.brotherGift.details[i];
			}
			else if(RM_GlobalData.brotherGift.details[i].title.Contains("cloth"))
			{
				System.Array.Resize(ref clothDetails, clothDetails.Length + 1);
				clothDetails[clothDetails.Length-1] = RM_GlobalData.brotherGift.details[i];
			}
			else if(RM_GlobalData.brotherGift.details[i].title.Contains("eqp"))
			{
				System.Array.Resize(ref equipDetails, equipDetails.Length + 1);
				equipDetails[equipDetails.Length-1] = RM_GlobalData.brotherGift.details[i];
			} 
			else if(RM_GlobalData.brotherGift.details[i].title.Contains("pet"))
			{
				System.Array.Resize(ref petDetails, petDetails.Length + 1);
				petDetails[petDetails.Length-1] = RM_GlobalData.brotherGift.details[i];
			}
			else if(RM_GlobalData.brotherGift.details[i].title.Contains("car"))
			{
				System.Array.Resize(ref carDetails, carDetails.Length + 1);
				carDetails[carDetails.Length-1] = RM_GlobalData.brotherGift.details[i];
			}
		}
		
		currentDetails = roleDetails;
	}
	
	//设置限时礼包分类和当前下标
	private void getCurrentDetail(int index)
	{
		// index must be valid for brotherGift.details. If no typed entry has an equal title,
		// currentIndex keeps its previous value.
		string		Title = RM_GlobalData.brotherGift.details[index].title;
		if(Title.Contains("role"))
		{
			currentDetails = roleDetails;
			for(int i = 0 ; i < roleDetails.Length ; i ++)
			{
				if(roleDetails[i].title.Equals(Title))
				{
					currentIndex = i;
					break;
				}
			}
		}
		else if(Title.Contains("cloth"))
		{
			currentDetails = clothDetails;
			for(int i = 0 ; i < clothDetails.Length ; i ++)
			{
				if(clothDetails[i].title.Equals(Title))
				{
					currentIndex = i;
					break;
				}
			}
		}
		else if(Title.Contains("eqp"))
		{
			currentDetails = equipDetails;
			for(int i = 0 ; i < equipDetails.Length ; i ++)
			{
				if(equipDetails[i].title.Equals(Title))
				{
					currentIndex = i;
					break;
				}
			}
		}
		else if(Title.Contains("pet"))
		{
			currentDetails = petDetails;
			for(int i = 0 ; i < petDetails.Length ; i ++)
			{
				if(petDetails[i].title.Equals(Title))
				{
					currentIndex = i;
					break;
				}
			}
		}
		else if(Title.Contains("car"))
		{
			currentDetails = carDetails;
			for(int i = 0 ; i < carDetails.Length ; i ++)
			{
				if(carDetails[i].title.Equals(Title))
				{
					currentIndex = i;
					break;
				}
			}
		}
		showGiftInfo();
	}
	
	//分类赋值
	public void toRole()
	{
		// Reference check: clicking the active tab does nothing. An empty list shows a message and
		// keeps the current pack; otherwise the list starts at its first pack.
		if(currentDetails == roleDetails)return;
		if(roleDetails == null || roleDetails.Length == 0)
		{
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.NoThisTypeGift),0);
			return;
		}
		currentDetails = roleDetails;
		currentIndex = 0;
		showGiftInfo();
	}
	
	public void toCloth()
	{
		if(currentDetails == clothDetails)return;
		if(clothDetails == null || clothDetails.Length == 0)
		{
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.NoThisTypeGift),0);
			return;
		}
		currentDetails = clothDetails;
		currentIndex = 0;
		showGiftInfo();
	}
	
	public void toEqp()
	{
		if(currentDetails == equipDetails)return;
		if(equipDetails == null || equipDetails.Length == 0)
		{
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.NoThisTypeGift),0);
			return;
		}
		currentDetails = equipDetails;
		currentIndex = 0;
		showGiftInfo();
	}
	
	public void toPet()
	{
		if(currentDetails == petDetails)return;
		if(petDetails == null || petDetails.Length == 0)
		{
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.NoThisTypeGift),0);
			return;
		}
		currentDetails = petDetails;
		currentIndex = 0;
		showGiftInfo();
	}
	
	public void toCar()
	{
		if(currentDetails == carDetails)return;
		if(carDetails == null || carDetails.Length == 0)
		{
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.NoThisTypeGift),0);
			return;
		}
		currentDetails = carDetails;
		currentIndex = 0;
		showGiftInfo();
	}
	

	/// <summary>
	/// Set after an award with an icon is shown. Following awards with a non-zero parent are then
	/// hidden and take no slot, until one with parent 0 clears it.
	/// </summary>
	bool inBox = false;
	
	//设置展示礼品
	private void showAwards(Transform t, RM_Activity.actAward award, int n)
	{
		//防止行数溢出修正
		n += fixNum;
		// Only five slots exist; awards past slot 5 are not shown.
		if(n > 5)
		{
			return;
		}
		if(inBox)
		{
			if(award.parent != 0)
			{
				fixNum -- ;
				return ;
			}
			else
			{
				inBox = false;
			}
		}
		t.FindChild(n + "").gameObject.SetActive(true);
		stars = t.FindChild(n + "").FindChild("Stars").gameObject;
		for(int i = 0 ; i < stars.transform.childCount ; ++ i)
		{
			stars.transform.GetChild(i).gameObject.SetActive(false);
		}
		UISprite		sp = t.FindChild(n + "").FindChild("Ico").GetComponent<UISprite>();
		UILabel			lb = t.FindChild(n + "").FindChild("Label").GetComponent<UILabel>();
		// A non-zero icon shows a box sprite "gift" plus the icon number and clears the info type.
		// The awards that follow it are governed by inBox.
		if(award.icon != 0)
		{
			sp.atlas = allMeterial;
			sp.spriteName = "gift" + award.icon;
			sp.MakePixelPerfect();
			t.FindChild(n + "").FindChild("Ico").localScale = new Vector3(0.8f, 0.8f, 1f);
			lb.text = "x" + award.amount;
			inBox = true;
			sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{};
			return;
		}
		if(award.awardType == 8)
		{
			fixNum -- ;
			return ;
		}
		switch(award.awardType)
		{
			case 1:
				sp.atlas = allMeterial;
				sp.spriteName = "C1";
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{};
				break;
			case 2:
				sp.atlas = allMeterial;
				sp.spriteName = "D1";
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{};
				break;
			case 4:
				sp.atlas = allMeterial;
				sp.spriteName = "energied1";
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{};
				break;
			case 5:
				sp.atlas = allMeterial;
				sp.spriteName = "EXP";
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{};
				break;
			case 6:
				sp.atlas = allMeterial;
				sp.spriteName = "gift";
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{};
				break;
			case 7:
				sp.atlas = Equipments;
				sp.spriteName = "Item" + award.param;
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{7};
				sp.transform.parent.GetComponent<RM_IconInfo>().param = new uint[]{award.param};
				break;
			case 9:
				sp.atlas = Equipments;
				sp.spriteName = "Eqp" + award.param;
				// Equipment and pet awards switch on the star child named after their configured
				// quality.
				stars.transform.FindChild(RM_EqpProperty.GetConfigEqp((byte)award.param).quality + "").gameObject.SetActive(true);
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{9};
				sp.transform.parent.GetComponent<RM_IconInfo>().param = new uint[]{award.param};
				break;
			case 10:
				sp.atlas = pet;
				sp.spriteName = "Pet" + award.param;
				stars.transform.FindChild(RM_PetProperty.GetConfigPet((byte)award.param).quality + "").gameObject.SetActive(true);
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{10};
				sp.transform.parent.GetComponent<RM_IconInfo>().param = new uint[]{award.param};
				break;
			case 11:
				sp.atlas = roles;
				sp.spriteName = "Cloth" + award.param;
				sp.transform.parent.GetComponent<RM_IconInfo>().type = new byte[]{11};
				sp.transform.parent.GetComponent<RM_IconInfo>().param = new uint[]{award.param};
				break;			
		}
		sp.MakePixelPerfect();
		t.FindChild(n + "").FindChild("Ico").localScale = new Vector3(0.8f, 0.8f, 1f);
		// Item awards with param 200 or more are drawn at 0.6 instead of 0.8.
		if(award.awardType == 7 && award.param >= 200)
		{
			t.FindChild(n + "").FindChild("Ico").localScale = new Vector3(0.6f, 0.6f, 1f);
		}
		lb.text = "x" + award.amount;
	}
	
	private Vector3 gameToScreen(Transform target)
	{
		RM_GameManager	gameManager = RM_GameManager.instance;
		// Projects the target through the first camera under the UIroot-tagged object, raises it
		// on screen, then maps it back through this panel's second child camera with z set to 0.
		Camera					mainCamera = GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetComponent<Camera>();
		Camera					camera = transform.GetChild(1).GetComponent<Camera>();
		
		Vector3					vec = mainCamera.WorldToScreenPoint(target.position);
		
		float width = (float)(Screen.width)/Screen.height;
		// At aspect 1.5 or more the lift is 100 × height/640, and 100 at exactly 640. 960×640
		// gives 100 and 1280×720 gives 112.5. Narrower screens scale by aspect/1.5, so 1024×768
		// gives 1.333 × 100 × 1.2 / 1.5 ≈ 107.
		if( ( Screen.height > 640 && width>=1.5 ) || ( Screen.height < 640 && width>=1.5 ) )
		{
		    vec.y += 100 * ( Screen.height/640f );
		}
		else if( Screen.height == 640 && width>=1.5 )
		{
		    vec.y += 100;
		}
		else if( Screen.height > 640 )
		{
		    vec.y += width*100 * ( Screen.height/640f ) / 1.5f;
		}
		else if( Screen.height == 640 )
		{
		    vec.y += width*100 / 1.5f;
		}
		else
		{
		    vec.y += width*100 * ( Screen.height/640f ) / 1.5f;
		}
		
		vec = camera.ScreenToWorldPoint(vec);
		vec.z = 0;
		
		return vec;
	}
	
#region 添加强制获得钻石和vip等级接口
	/// <summary>
	/// Adds the diamond.
	/// </summary>
	void addDiamond()
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		// The waiting overlay stays up until addDiamondCallBack stops it.
		Waiting.instance.StartWaiting();
		
		// The request body is the data of a new 256-byte buffer with nothing written to it.
		RM_ByteBuffer   buffer = new RM_ByteBuffer(256);//data
		RM_Common.NetworkManager.SendPacket(54, buffer.data, addDiamondCallBack);
	}
	
	/// <summary>
	/// Adds the diamond call back.
	/// </summary>
	/// <param name='state'>
	/// State.
	/// </param>
	/// <param name='content'>
	/// Content.
	/// </param>
	void addDiamondCallBack(int state, byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		// On a failed state the method returns, so goodsPrices stays null and the panel is never
		// shown.
		if(!RM_NetworkManager.CheckState(state, content))
			return;
		
		RM_ByteBuffer   buff = new RM_ByteBuffer(content.Length);
		buff.writeBytes(content);
		
		//设置钻石数量
		ushort		mDiamond = buff.readUInt16();
        //vip等级还需要
        ushort 		mVipLevel = buff.readUInt16();
        // Fields are read in wire order: a ushort diamond count stored as vipProgress, a ushort
        // VIP level, then the price list.
        RM_GlobalData.vipProgress = mDiamond;
        //限时推广礼包
        ushort		length = buff.readUInt16();
        // Each entry is name, info, a ushort price, then a ushort count of key/value string pairs.
        // A repeated key within one entry makes Dictionary.Add throw.
        RM_GlobalData.goodsPrices = new RM_GlobalData.GoodsPrice[length];
        for(int k = 0; k < length; k++)
        {
            //添加获取限时推广礼包的server数据
            RM_GlobalData.goodsPrices[k] = new RM_GlobalData.GoodsPrice();
            RM_GlobalData.goodsPrices[k].GoodsName = buff.readString();
            RM_GlobalData.goodsPrices[k].GoodsInfo = buff.readString();
            RM_GlobalData.goodsPrices[k].GoodsPriceRMB = buff.readUInt16();
            RM_GlobalData.goodsPrices[k].ProductPayPoint = new System.Collections.Generic.Dictionary<string, string>();
            string  key = string.Empty;
            string  value = string.Empty;

            ushort	len2 = buff.readUInt16();
            for (int i = 0; i < len2; i++)
            {
                key = buff.readString();
                value = buff.readString();
                RM_GlobalData.goodsPrices[k].ProductPayPoint.Add(key, value);
            }
        }
        // goodsPrices is now set, so this second call passes the null check and opens the panel at
        // the saved index.
        gotoGift(this.index);
	}
#endregion

}
