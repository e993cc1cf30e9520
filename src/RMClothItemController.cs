using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One outfit card. Cloth id 0 stands for the character's base outfit, whose level is kept on the
/// role info; other ids keep their level in RM_GlobalData.clothesULock.
/// </summary>
public class RMClothItemController : MonoBehaviour
{
    public GameObject isSelected;   
    public GameObject titleLabel;
    private GameObject roleBG;
    public GameObject unlockButton;
    public GameObject selectButton;
    public GameObject DetailBtn;
    public GameObject UpdateBtn;
    private GameObject AllAtributesBtn;
    public GameObject lockIcon;
    public GameObject lockState;
    public GameObject unlockState;
    public GameObject DetailPanel;
    private GameObject backbutton;
    private GameObject backBTN;
    public UISprite[] lockEqpSprite;
    public UISprite[] lockshader;
    public UILabel[] lockEqpLabel;
    public UILabel Updateattrbute;
    public UILabel Clothlevel;
    public UILabel NeedcardNum;

    public GameObject preStars;

    public UILabel firstClothDescription;

	public delegate void ResetState();
	
    private ResetState resetState;
    
    private byte roleId; 
    private byte clothId;
    private byte ClothLV;
    private byte maxLevel=1;
    private byte FirstclothLV = 1;
    private RM_Config.Cloth configCloth;
    private RM_ConfigCloth.State clothState;




    public GameObject Effect;
    public GameObject preAssecoryScene;
    public GameObject preActivity;
    private Transform UIroot;
    
    private GameObject accessoryScene;

    private GameObject myrole;
    private GameObject detailpanel;
    public GameObject Aboutupgrade;
    private bool isdone;
    private byte isClothCanUnlock;

    private bool ownRole;
    private int myindex;
    private string att;
    private int costcard;
    private GameObject Dtitle;
    private GameObject skill1;
    private GameObject skill2;
    private GameObject skill3;
    private GameObject skill4;
    private GameObject Describe;
    private GameObject stars;
    private bool needClip;
    private UIScrollView scroll;
    private Vector3[] pos;
    public static cloth[] clothes;
    private int unLockValue;
    private GameObject activity;
    /// <summary>
    /// The unlock effect is switched on after a successful unlock and turned off here so it does
    /// not play again when the card is shown next time.
    /// </summary>
    void OnDisable()
    {
        Effect.SetActive(false);
    }

    /// <summary>
    /// Only the cards of the five roles listed in SetClothData poll the scroll offset. Once the
    /// card is scrolled past the threshold, its role model is hidden and the controller shows the
    /// arrow for that side.
    /// </summary>
    void Update()
    {
        if (!needClip)
        {
            return;
        }

        if (roleBG == null)
            return;

        // The base outfit card uses the left arrow (-1) and hides its model past an offset of 130.
        // The listed cloth ids use the right arrow (1) and hide their model below an offset of
        // 200.
        if (clothId == 0)
        {
            if (scroll.panel.clipOffset.x > 130)
            {
                roleBG.SetActive(false);
                RMClothController.instance.showArraw(-1);
            }
            else
            {
                roleBG.SetActive(true);
                RMClothController.instance.hideArrow(-1);
            }
        }
        else if (clothId == 11 || clothId == 12 || clothId == 13 || clothId == 15 || clothId==16)
        {
            if (scroll.panel.clipOffset.x < 200)
            {
                roleBG.SetActive(false);
                RMClothController.instance.showArraw(1);
            }
            else
            {
                roleBG.SetActive(true);
                RMClothController.instance.hideArrow(1);
            }
        }
    }
    /// <summary>
    /// Called once per card before it is shown. It relies on transform.parent.parent being the
    /// UIScrollView and on parent.parent.parent holding the AllAtributes child and the
    /// RMClothController.
    /// </summary>
    public void SetClothData(byte roleId, byte clothId, ResetState resetState, int index)
    {
        this.resetState = resetState;
        this.roleId = roleId;
        this.clothId = clothId;
        // maxLevel starts at 1 and only grows, so a cloth with no upgrade rows stays capped at
        // level 1. The base outfit (id 0) is matched by role id rather than by cloth id.
        foreach (RM_Config.ClothUpdate clothUpdate in RM_Config.clothupdates)
        {
            if (clothId != 0)
            {
                if (clothUpdate.clothId == clothId)
                {
                    if (clothUpdate.level > maxLevel)
                    {
                        maxLevel = clothUpdate.level;
                    }
                }

            }
            else
            {
                if (clothUpdate.roleId == roleId)
                {
                    if (clothUpdate.level > maxLevel)
                    {
                        maxLevel = clothUpdate.level;
                    }
                }
            }
        }
        if (roleId == (byte)RMRoleEnum.Azhu || roleId == (byte)RMRoleEnum.Angela || roleId == (byte)RMRoleEnum.Hansel || roleId == (byte)RMRoleEnum.Chen || roleId == (byte)RMRoleEnum.Leblanc)
        {
            needClip = true;
            scroll = transform.parent.parent.GetComponent<UIScrollView>();
        }
        // UIroot must be found before the buttons are wired, because the detail and accessory
        // views are created under it.
        UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;
        initButtonListener();
        InitClothState();

		// Role creation is delayed so the scroll view can be disabled while the model is created.
		// myindex is set after the coroutine starts, but the coroutine receives index directly.
		StartCoroutine(relayInitRole(index));
        myindex = index;
        GetclothInfocallback();
        if (!ownRole)
        {
            firstClothDescription.gameObject.SetActive(true);
            Aboutupgrade.gameObject.SetActive(false);
        }

    }

    void initButtonListener()
    {
        AllAtributesBtn = transform.parent.parent.parent.FindChild("AllAtributes").gameObject;
        // The close button is located by position: child 1 of the "new" node next to AllAtributes.
        // Reordering that prefab breaks this lookup.
        GameObject AllAtributesClosebtn = AllAtributesBtn.transform.parent.FindChild("new").GetChild(1).gameObject;
        UIEventListener.Get(AllAtributesClosebtn).onClick = closeallattributeswindow;
        UIEventListener.Get(unlockButton).onClick = unlockCloth;
        UIEventListener.Get(lockIcon).onClick = Ensuretoaccessory;
        UIEventListener.Get(UpdateBtn).onClick = clothupback;
        // Only pos[0] is read from the label's world position; the second entry is a fixed
        // local-looking point.
        pos = new Vector3[] { Updateattrbute.gameObject.transform.position, new Vector3(-107, 28, 0) };
        if (clothId > 0)
        {
            UIEventListener.Get(DetailBtn).onClick = toDetail;
        }
        else
        {
            DetailBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Refreshes the level, the attribute text and the max-level view. At max level, both children
    /// of Aboutupgrade are hidden and the description (base outfit) or child 4/0 of the card (other
    /// cloths) is shown instead.
    /// </summary>
    private void GetclothInfocallback()
    {
		if (clothId == 0) {

			for (int i=0; i<RM_GlobalData.roleInfos.Length; i++) {
				if (RM_GlobalData.roleInfos [i].roleId == roleId) {

					FirstclothLV = RM_GlobalData.roleInfos [i].clothLevel;
					SetclothAttri (FirstclothLV);
					if (FirstclothLV >= maxLevel) {
						Aboutupgrade.SetActive (true);
						Aboutupgrade.transform.GetChild (0).gameObject.SetActive (false);
						Aboutupgrade.transform.GetChild (1).gameObject.SetActive (false);
						firstClothDescription.gameObject.SetActive (true);
					} else {
						Aboutupgrade.SetActive (true);
						firstClothDescription.gameObject.SetActive (false);
					}
				}
			}

		} else {
			// If the cloth has no entry in clothesULock, ClothLV keeps its previous value and
			// nothing is refreshed.
			RM_GlobalData.ClothULock[] clothes = RM_GlobalData.clothesULock;
			for (int i=0; i<clothes.Length; i++) {
				if (clothes [i].clothId == clothId) {
					ClothLV = clothes [i].clothLevel;
					SetclothAttri (ClothLV);

					if (ClothLV >= maxLevel) {
						Aboutupgrade.SetActive (true);
						Aboutupgrade.transform.GetChild (0).gameObject.SetActive (false);
						Aboutupgrade.transform.GetChild (1).gameObject.SetActive (false);
						transform.GetChild (4).GetChild (0).gameObject.SetActive (true);
					} else {
						Aboutupgrade.SetActive (true);
						transform.GetChild (4).GetChild (0).gameObject.SetActive (false);
					}

				}
			}
		}
    }
    void Ensuretoaccessory(GameObject obj) { 
		RM_MessageBoxManager.showConfirmAndCancelMessageBox(toAccessoryScene, null, RM_StringEnum.text(StringEnum.EnsureToAccessory), 0);
    
    }
    /// <summary>
    /// ownRole ends up true only when roleId appears in roleInfos; when roleInfos is empty it keeps
    /// its previous value, false by default.
    /// </summary>
    public void InitClothState()
    {
        foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
        {
            if (roleId == roleInfo.roleId)
            {
                ownRole = true;
                break;
            }
            else
            {
                ownRole = false;
            }
        }
		if ( clothId > 0) {
		
			this.configCloth = RM_ConfigCloth.GetConfigCloth(clothId);

			if (configCloth != null)
			{
				this.titleLabel.GetComponent<UILabel>().text = configCloth.name;
			}
		} else {
			this.titleLabel.GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(roleId).name;
		}

        // A cloth in any state other than Available or Lock gets neither view here. It can still
        // be marked selected below if the role is currently wearing it.
        clothState = RM_ConfigCloth.GetClothState(clothId);

        switch (clothState)
        {
            case RM_ConfigCloth.State.Available:
                this.clothUnselected();
                break;
            case RM_ConfigCloth.State.Lock:
                this.clothLocked();
                break;
        }
        foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
        {
            if (roleId == roleInfo.roleId && clothId == roleInfo.clothId)
            {
                this.clothSelected();
            }
        }
    }
	private IEnumerator relayInitRole(int index) {
        if (scroll != null)
            scroll.enabled = false;

		// This delay and the 0.1 s delay in relay both have to pass before the scroll view is
		// enabled again, so the model is parented to the card about 0.25 s after SetClothData.
		yield return new WaitForSeconds(0.15f);

		initRole(index);
	}

    public void initRole(int index)
    {

		roleBG = RoleManager.createRole ("RoleCH" + index, roleId, clothId);
		// Scales the model to 26/32 of its size, for example a local scale of 32 becomes 26; z is
		// forced to 1.
		roleBG.transform.localScale=new Vector3(roleBG.transform.localScale.x*26/32, roleBG.transform.localScale.y*26/32, 1.0f);

        StartCoroutine("relay");
    }
    IEnumerator relay()
    {

        yield return new WaitForSeconds(0.1f);
        roleBG.transform.parent = transform;
        if (scroll != null)
            scroll.enabled = true;
    }

    private void clothSelected()
    {
        this.isSelected.SetActive(true);
        UIEventListener.Get(gameObject).onClick = this.btnSelect;

        if (clothId == 0)
        {
            RM_Config.Role[] Firstroles = RM_Config.roles;
            foreach (RM_Config.Role role in Firstroles)
            {
                if (role.id == roleId)
                {
                    this.firstClothDescription.text = role.description;
                }
            }
            this.lockState.SetActive(false);
            this.unlockState.SetActive(false);
        }
        else
        {
           
            this.lockState.SetActive(false);
            this.unlockState.SetActive(true);
            this.unlockState.transform.GetChild(0).GetComponent<UILabel>().text = RM_ConfigCloth.GetConfigCloth(clothId).desc;
            this.setEquipmentsDescription();
        }
        GetclothInfocallback();
    }

    private void clothUnselected()
    {
        this.isSelected.SetActive(false);
        UIEventListener.Get(gameObject).onClick = this.btnSelect;

        if (clothId == 0)
        {
            RM_Config.Role[] Firstroles = RM_Config.roles;
            foreach (RM_Config.Role role in Firstroles)
            {
                if (role.id == roleId)
                {
                    this.firstClothDescription.text = role.description;
                }
            }
            this.lockState.SetActive(false);
            this.unlockState.SetActive(false);
        }
        else
        {
            this.lockState.SetActive(false);
            this.unlockState.SetActive(true);
            this.unlockState.transform.GetChild(0).GetComponent<UILabel>().text = RM_ConfigCloth.GetConfigCloth(clothId).desc;
            this.setEquipmentsDescription();
        }
        
    }
    /// <summary>
    /// Runs only after the server accepts request 59. It mirrors the level increase and the
    /// nameplate-card cost locally instead of reloading them.
    /// </summary>
    private void UpgradeCloth(GameObject go)
    {

        UILabel name=go.transform.parent.FindChild("up").GetChild(0).GetComponent<UILabel>();
		if (clothId == 0) {
			for (int i=0; i<RM_GlobalData.roleInfos.Length; i++) {
				if (roleId == RM_GlobalData.roleInfos [i].roleId) {

					// clothLevel is a byte, so it wraps past 255; clothupback keeps it below
					// maxLevel before sending the request.
					RM_GlobalData.roleInfos [i].clothLevel++;
					FirstclothLV = RM_GlobalData.roleInfos [i].clothLevel;
					Debug.Log ("firstlv" + FirstclothLV);
					SetclothAttri (RM_GlobalData.roleInfos [i].clothLevel);
				}
			}

			if (FirstclothLV < maxLevel) {
				firstClothDescription.gameObject.SetActive (false);
				Aboutupgrade.SetActive (true);
			} else {
				firstClothDescription.gameObject.SetActive (true);
				Aboutupgrade.SetActive (true);
				Aboutupgrade.transform.GetChild (0).gameObject.SetActive (false);
				Aboutupgrade.transform.GetChild (1).gameObject.SetActive (false);
			}
			// Nameplate cards are item id 200 + roleId. costcard is the cost of the level just
			// left (set by SetclothAttri from level - 1), and the count is clamped at 0 rather
			// than going negative.
			if (RM_ItemProperty.GetItem ((byte)(200 + roleId)).itemCount >= costcard) {
				RM_ItemProperty.GetItem ((byte)(200 + roleId)).itemCount -= costcard;
			} else {
				RM_ItemProperty.GetItem ((byte)(200 + roleId)).itemCount =0 ;
			}
		} else {
			RM_GlobalData.ClothULock[] Nomalclothes = RM_GlobalData.clothesULock;
			for (int i=0; i<Nomalclothes.Length; i++) {
				if (clothId == Nomalclothes [i].clothId) {
					
					Nomalclothes [i].clothLevel++;
					ClothLV = Nomalclothes [i].clothLevel;
					Debug.Log ("clothlv" + ClothLV);
					SetclothAttri (Nomalclothes [i].clothLevel);
				}
			}


			if (ClothLV < maxLevel) {
				transform.GetChild (4).GetChild (0).gameObject.SetActive (false);
				Aboutupgrade.SetActive (true);
			} else {
				transform.GetChild (4).GetChild (0).gameObject.SetActive (true);
				Aboutupgrade.SetActive (true);
				Aboutupgrade.transform.GetChild (0).gameObject.SetActive (false);
				Aboutupgrade.transform.GetChild (1).gameObject.SetActive (false);
			}

			if (RM_ItemProperty.GetItem ((byte)(200 + roleId)).itemCount >= costcard) {
				RM_ItemProperty.GetItem ((byte)(200 + roleId)).itemCount -= costcard;
			} else {
				RM_ItemProperty.GetItem ((byte)(200 + roleId)).itemCount =0;
			}


		}
		RMClothController.instance.refreshNameplateNum ();
        // Flies a copy of the "up" label toward the AllAtributes button while it shrinks, then
        // removes the copy after 3.5 s.
        GameObject item = Instantiate(name.gameObject) as GameObject;
        item.transform.parent = name.transform.parent;
        item.transform.localPosition = name.transform.localPosition;
        iTween.MoveTo(item, iTween.Hash("position", AllAtributesBtn.transform.position, "time", 1f));
        item.gameObject.AddComponent<TweenScale>();
        item.gameObject.GetComponent<TweenScale>().from = new Vector3(1, 1, 1);
        item.gameObject.GetComponent<TweenScale>().to = new Vector3(0, 0, 0);
        Destroy(item.gameObject, 3.5f);
    }
    public void clothupback(GameObject go)
    {
        if (clothId == 0)
        {

            for (int j = 0; j < RM_GlobalData.roleInfos.Length; j++)
            {
                if (RM_GlobalData.roleInfos[j].roleId == roleId)
                {
                    // Allows a request only while level <= maxLevel - 1. Otherwise the button is
                    // greyed out and its collider is disabled.
                    if (RM_GlobalData.roleInfos[j].clothLevel <= maxLevel - 1)
                    {
                        Waiting.instance.StartWaiting();
                        RM_ByteBuffer buffer = new RM_ByteBuffer(256);
                        buffer.writeUInt8(this.roleId);
                        buffer.writeUInt8(this.clothId);
                        RM_Common.NetworkManager.SendPacket(59, buffer.data, getclothupback);
                    }
                    else
                    {
                        go.GetComponent<UISprite>().spriteName = "Button-h";
                        go.GetComponent<BoxCollider>().enabled = false;
                        Debug.Log("level to 20");
                    }
                }
            }

        }
        else
        {
            RM_GlobalData.ClothULock[] Nomalclothes = RM_GlobalData.clothesULock;
            for (int i = 0; i < Nomalclothes.Length; i++)
            {
                if (Nomalclothes[i].clothId == clothId)
                {
                    if (Nomalclothes[i].clothLevel <= maxLevel - 1)
                    {
                        Waiting.instance.StartWaiting();
                        RM_ByteBuffer buffer = new RM_ByteBuffer(256);
                        buffer.writeUInt8(this.roleId);
                        buffer.writeUInt8(this.clothId);
                        RM_Common.NetworkManager.SendPacket(59, buffer.data, getclothupback);
                    }
                    else
                    {
                        go.GetComponent<UISprite>().spriteName = "Button-h";
                        go.GetComponent<BoxCollider>().enabled = false;
                        Debug.Log("level to 20");
                    }
                }
            }

        }
    }
   
    private void getclothupback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
        UpgradeCloth(UpdateBtn);
    }
    /// <summary>
    /// For the given level, the row at level+1 supplies the next-attribute text, the row at level
    /// supplies the displayed cost and level, and the row at level-1 sets costcard. For example, at
    /// level 3 costcard comes from the level-2 row.
    /// </summary>
    void SetclothAttri(byte level)
    {
        if (clothId == 0)
        {

            foreach (RM_Config.ClothUpdate clothupdate in RM_Config.clothupdates)
            {
                if (clothupdate.roleId == roleId && clothupdate.clothId == clothId)
                {
                    if (clothupdate.level == level + 1)
                    {
                        att = "" + AccessoryMethod.showSpecialInfo(clothupdate.specAttr, clothupdate.param1) + "" +
                         AccessoryMethod.showSpecialData(1, clothupdate.specAttr, clothupdate.param1, 0, clothupdate.param2, 0);
                        Updateattrbute.text = att;
                    }
                    if (clothupdate.level == level)
                    {
                        NeedcardNum.text = "×" + clothupdate.nameCardCost;
                        Clothlevel.text = "时装等级： LV" + level;
                    }
                    if (clothupdate.level == level - 1)
                    {
                        costcard = clothupdate.nameCardCost;
                    }
                }
            }
        }
        else
        {
            foreach (RM_Config.ClothUpdate clothupdate in RM_Config.clothupdates)
            {
                if (clothupdate.roleId == roleId && clothupdate.clothId == clothId)
                {
                    if (clothupdate.level == level + 1)
                    {
                        Updateattrbute.text = "" + AccessoryMethod.showSpecialInfo(clothupdate.specAttr, clothupdate.param1) + "" +

                              AccessoryMethod.showSpecialData(1, clothupdate.specAttr, clothupdate.param1, 0, clothupdate.param2, 0);
                    }
                    if (clothupdate.level == level)
                    {
                        NeedcardNum.text = "×" + clothupdate.nameCardCost;
                        Clothlevel.text = "时装等级： LV" + level;
                    }
                    if (clothupdate.level == level - 1)
                    {
                        costcard = clothupdate.nameCardCost;
                    }

                }
            }
        }
    }
    private void clothLocked()
    {
        this.isSelected.SetActive(false);

        if (!ownRole)
        {
            // The prompt text is built from fixed slices of config strings, so changing those
            // strings shifts the text; Substring throws if a string is shorter than the slice.
            this.firstClothDescription.text = RM_Config.charStrings[93].characterString.Substring(0, 2) + RM_Config.charStrings[10].characterString + RM_ConfigRole.GetConfigRole(roleId).name;
            firstClothDescription.gameObject.SetActive(true);
            this.lockState.SetActive(false);
        }
        else if (RM_ConfigCloth.GetClothState(configCloth.clothRequired) == RM_ConfigCloth.State.Lock)
        {
            this.firstClothDescription.text = RM_Config.charStrings[93].characterString.Substring(0, 2) + RM_Config.charStrings[64].characterString.Substring(11, 2) + RM_ConfigCloth.GetConfigCloth(configCloth.clothRequired).name;
            firstClothDescription.gameObject.SetActive(true);            
            this.lockState.SetActive(false);
        }
        else
        {
            firstClothDescription.gameObject.SetActive(false);
            this.lockState.SetActive(true);
            
        }
        this.unlockState.SetActive(false);
        this.setEquipmentsDescription();
    }

    private void setEquipmentsDescription()
    {
        // Counts the required equipment pieces that are owned at max level. Unlocking is offered
        // only when all 3 are.
        isClothCanUnlock = 0;
        if (clothId != 0)
        {
		
			// Ids stay 0 if no config cloth matches both clothId and roleId.
			byte[] eqpID = new byte[3];
            RM_Config.Cloth[] clothes = RM_Config.clothes;
            foreach (RM_Config.Cloth cloth in clothes)
            {
                if (cloth.id == clothId && cloth.charID == roleId)
                {
                    eqpID[0] = cloth.eqpId1;
                    eqpID[1] = cloth.eqpId2;
                    eqpID[2] = cloth.eqpId3;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                lockEqpSprite[i].spriteName = "Eqp" + eqpID[i];
                // A new stars object is added under each sprite on every call, and this method
                // runs on every state refresh.
                stars = Instantiate(preStars) as GameObject;
                stars.transform.parent = lockEqpSprite[i].transform;

                stars.transform.localScale = Vector3.one;
                stars.transform.localPosition = new Vector3(0, 10, 0);
                stars.transform.FindChild(RM_EqpProperty.GetConfigEqp(eqpID[i]).quality.ToString()).gameObject.SetActive(true);
                // -1 means no owned copy was found; otherwise it holds the highest level among the
                // owned copies of that template.
                float lowlevel = -1;

                foreach (var item in RM_GlobalData.myequipments)
                {
                    if (item.Value.templageId == eqpID[i])
                    {
                        if (lowlevel < item.Value.equipLevel)
                        {
                            lowlevel = item.Value.equipLevel;
                        }
                    }
                }
                RM_Config.Equipment equipment = RM_EqpProperty.GetConfigEqp(eqpID[i]);
                string name = equipment.name;
                if (lowlevel == -1)
                {
                    lockEqpLabel[i].text = "([c7c7c7]未获得[-])";
                    continue;
                }
                else
                {
                    foreach (RM_Config.MaxEquipmentLevel maxEquipmentLevel in RM_Config.maxEquipmentLevels)
                    {
						if (maxEquipmentLevel.eqpID == eqpID [i]) {
							if (maxEquipmentLevel.maxLevel > lowlevel) {
                                lockEqpLabel[i].text = "([ff0000]未满级[-])";
								lockshader[i].depth = 14; 
								lockshader[i].color = new Color( 0f, 0f, 1f, 130f / 255f );
							
							} else {
                                lockEqpLabel[i].text = "([00ff00]已满级[-])";
								lockshader[i].depth = 14; 
								lockshader[i].color = new Color( 0f, 0f, 1f, 130f / 255f );
								if (isClothCanUnlock < 3) {
									isClothCanUnlock++;
								
								}
							}
							break;
						}
                    }
                }
            }
        }
            
    }

    private void btnSelect(GameObject obj)
    {
        if (!ownRole)
        {
            RM_MessageBoxManager.showTextMessageBox("角色未解锁！", 0);
            return;
        }
        Waiting.instance.StartWaiting();
        // Request 11 carries role id then cloth id. A reply state of 18 means the role is not
        // unlocked.
        RM_ByteBuffer buffer = new RM_ByteBuffer(2);
        buffer.writeUInt8(roleId);
        buffer.writeUInt8(clothId);
        RM_Common.NetworkManager.SendPacket(11, buffer.data, clothOnResponse);
    }
    private void clothOnResponse(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (state == 18)
        {
            RM_MessageBoxManager.showTextMessageBox("角色未解锁！", 0);
            return;
        }
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
        for (int i = 0; i < RM_GlobalData.roleInfos.Length; i++)
        {
            // When this role is the active one, the global role property and the competition cloth
            // are updated as well as roleInfos.
            if (roleId == RM_GlobalData.roleInfos[i].roleId && RM_Common.RoleProperty.id == roleId)
            {
                RM_GlobalData.roleInfos[i].clothId = clothId;
                RM_Common.RoleProperty.clothId = clothId;
                RM_RoleProperty.setCompetionCloth(clothId);
                break;
            }
            else if (roleId == RM_GlobalData.roleInfos[i].roleId && RM_Common.RoleProperty.id != roleId)
            {
                RM_GlobalData.roleInfos[i].clothId = clothId;
                break;
            }
        }
        // The delegate is not null-checked and must be set through SetClothData.
        resetState();       
    }




    private void unlockCloth(GameObject obj)
    {
        bool isOwned = false;
        RM_SoundManager.PlaySound(SoundEnum.ClipButtonClick);
        foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
        {
            if (roleInfo.roleId == roleId)
            {
                isOwned = true;
                break;
            }
        }
        if (isOwned)
        {
            if (RM_ConfigCloth.GetClothState(configCloth.clothRequired) == RM_ConfigCloth.State.Lock)
            {
                RM_MessageBoxManager.showTextMessageBox(RM_Config.charStrings[103].characterString + RM_StringEnum.text(StringEnum.Unlock) + RM_ConfigCloth.GetConfigCloth(configCloth.clothRequired).name, 0);
                return;
            }
            if (isClothCanUnlock == 3)
            {
                Waiting.instance.StartWaiting();
                // Request 12 sends only the cloth id. The reply holds three 16-byte equipment
                // GUIDs, which are read in order.
                RM_ByteBuffer buffer = new RM_ByteBuffer(2);
                buffer.writeUInt8(clothId);
                RM_Common.NetworkManager.SendPacket(12, buffer.data, this.unlockClothCallback);
            }
            else {
                GameObject unlockobj=RM_MessageBoxManager.showOnlyOKMessageBox(() => toActivity(), RM_Config.charStrings[119].characterString,0);
                unlockobj.transform.FindChild("Btn").FindChild("Label").GetComponent<UILabel>().text = RM_Config.charStrings[128].characterString;
            }

        }
        else
        {
            RM_MessageBoxManager.showTextMessageBox("角色未解锁", 0);
        }

    }

    private void unlockClothCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            if (state == 48)
            {
                RM_MessageBoxManager.showTextMessageBox("角色未解锁！", 0);
            }
            return;
        }
        RM_SoundManager.PlaySound(SoundEnum.shizhuanghd);
        RM_ByteBuffer unlockClothReturn = new RM_ByteBuffer(content.Length);
        unlockClothReturn.writeBytes(content);
        for (int i = 0; i < 3; i++)
        {
            byte[] _uid = new byte[16];
            unlockClothReturn.readBytes(_uid);
            Guid uid = new Guid(_uid);
            // The consumed equipment may still be worn. It is taken off its role, and the
            // remaining pieces are packed to the front, with empty Equip entries after them.
            if (RM_GlobalData.myequipments[uid].dressed != 0)
            {
                RM_GlobalData.Equip[] equips = RM_RoleProperty.getRoleInfo(RM_GlobalData.myequipments[uid].dressed).equipments;
                RM_GlobalData.Equip[] dressed1 = new RM_GlobalData.Equip[equips.Length];
                for (int k = 0; k < equips.Length; k++)
                {
                    dressed1[k] = new RM_GlobalData.Equip();
                    if (equips[k].equipPosition == RM_GlobalData.myequipments[uid].equipPosition)
                    {
                        equips[k] = new RM_GlobalData.Equip();
                    }
                }
                int _i = 0;
                for (int j = 0; j < equips.Length; j++)
                {
                    if (equips[j].templageId != 0)
                    {
                        dressed1[_i] = equips[j];
                        _i++;
                    }
                }
                RM_RoleProperty.setRoleEqp(RM_GlobalData.myequipments[uid].dressed, dressed1);
            }
            RM_GlobalData.myequipments.Remove(uid);
        }
        Effect.SetActive(true);
        this.clothState = RM_ConfigCloth.State.Available;
        RM_ConfigCloth.SetClothState(clothId, clothState);
        TaskTool.checkMainAchivement(TaskTool.mainTaskType.UnlockRoleCloth, 1, clothId);
        this.clothUnselected();

        RM_GlobalData.ClothULock[] Nomalclothes = RM_GlobalData.clothesULock;
        for (int i = 0; i < Nomalclothes.Length; i++)
        {
            if (Nomalclothes[i].clothId == clothId)
            {

                Nomalclothes[i].clothLevel = 1;
                ClothLV = 1;
                Debug.Log("clothlv" + ClothLV);
            }
        }
        Aboutupgrade.SetActive(true);
        GetclothInfocallback();
        transform.parent.parent.parent.GetComponent<RMClothController>().resetClothesState();
        RM_UnlockClothController.changeClothState(clothId);


        // Completing the first unlock moves the tutorial on to step 17.
        if (RM_GlobalData.tutorialState <= 16)
        {
            AccessoryMethod.returnTutorialStateRequest(17);
            RM_GlobalData.tutorialState = 17;
            TutorialDialogController.Instance.initCurrentTutorial();
        }
    }
    public void toAccessoryScene()
    {
        // toAccessory is set only while the controller is being deactivated, so its OnDisable can
        // tell why it is closing.
        transform.parent.parent.parent.GetComponent<RMClothController>().toAccessory = true;
        transform.parent.parent.parent.gameObject.SetActive(false);
        accessoryScene = initObject(preAssecoryScene, UIroot);
        BackButtonScript.Push(accessoryScene);
        transform.parent.parent.parent.GetComponent<RMClothController>().toAccessory = false;
    }

    private void toActivity(GameObject g=null)
    {
        RM_SoundManager.PlaySound(SoundEnum.ClipButtonClick);
        activity = Instantiate(preActivity) as GameObject;
        activity.transform.parent= GameObject.FindGameObjectWithTag("UIroot").transform;
        activity.transform.localScale = new Vector3(320,320,1);
        activity.transform.localPosition = Vector3.zero;
        activity.GetComponent<RM_BrotherGiftInfo>().gotoGiftByCloth(clothId);
    }
    public void toDetail(GameObject obj)
    {
        RM_SoundManager.PlaySound(SoundEnum.ClipButtonClick);
        transform.parent.parent.parent.gameObject.SetActive(false);
        detailpanel = initObject(DetailPanel, UIroot);
        detailpanel.AddComponent<RM_RoleClothDetail>();
        detailpanel.GetComponent<RM_RoleClothDetail>().setRoleInfo(roleId, clothId);
        BackButtonScript.Push(detailpanel);
    }

    private void closeallattributeswindow(GameObject go)
    {
        go.transform.parent.gameObject.SetActive(false);
    }
    private GameObject initObject(GameObject prefab, Transform parents)
    {
        GameObject item = Instantiate(prefab) as GameObject;
        item.transform.parent = parents.transform;
        // This copies the parent's own local position into the child's local space, not its world
        // position.
        item.transform.localPosition = parents.localPosition;
        item.transform.localRotation = parents.localRotation;
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        return item;
    }
    public struct cloth
    {
        public byte clothID;
        public byte clothLevel;

    }

}
