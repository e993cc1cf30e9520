/*
 * Drives a role-selection screen. Awake builds one button per unlocked role id plus a trailing
 * placeholder, and keeps two byte maps between a role id and its button position. Start and every
 * later focus change go through setPersonState, which updates the enlarged button, name label,
 * select button, spawned role model and pet, and the info panel chosen by whether the role appears
 * in RM_GlobalData.roleInfos. Buttons, arrows and swipes change the focused position; select, buy
 * and cloth actions send requests whose callbacks update shared RM_Common state and re-render
 * through setPersonState. indexOfRole[groupId] is read throughout, so groupId has to be one of the
 * unlocked ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RMRoleController : MonoBehaviour
{
	public delegate void DestroyCallback();
	
	public GameObject CH;
	public GameObject JL;
	public GameObject CarButton;
	public GameObject person;
	public GameObject isLockSprite;
	public RMRoleExplationController explation;
	public GameObject redPointOnCH;
	/// <summary>
	/// The "NEW" child of each role button, indexed by button position; checkRedPoint turns these
	/// on and off.
	/// </summary>
	private GameObject[] redPointOnRoles;
	
	public GameObject right;
	public GameObject left;
	
	public Transform roleListContainer;
	public UIScrollView roleScroll;
	public UIGrid roleGrid;
	
	public GameObject preRoleBtn;
	/// <summary>
	/// Indexed by button position; the placeholder button is never stored, so the length equals the
	/// unlocked role count.
	/// </summary>
	private GameObject[] roleBtns;
	
	public GameObject preClothList;
	public GameObject preJlList;
	
	private GameObject mClothList;
	private GameObject mJlList;
	
	public GameObject roleinfo_FirstScene;
	public GameObject roleinfo_SecondScene;
	
	public GameObject selectButton;
	public UILabel selectLabel;
	public GameObject buyButton;
	public GameObject _buyButton;
	public GameObject preBrotherGiftWindow;
	
	
	public UILabel name;
	
	private DestroyCallback callback;
	public GameObject warningPanel;
	private GameObject mWarningPanel;
	
	/// <summary>
	/// indexOfRole maps role id to button position, and roleIdOfIndex maps position back to id. For
	/// example, unlockRoleId {3,1,5} gives {3:0, 1:1, 5:2} and {0:3, 1:1, 2:5}. A duplicate id
	/// would make Add throw.
	/// </summary>
	private Dictionary<byte, byte> indexOfRole = new Dictionary<byte, byte>();
	private Dictionary<byte, byte> roleIdOfIndex = new Dictionary<byte, byte>();
	
	/// <summary>
	/// Id of the focused role; it starts as the active role and is not necessarily the one in use.
	/// </summary>
	private byte groupId;
	
	/// <summary>
	/// Static so the static setPetSprite can find and replace the pet it created last.
	/// </summary>
	private static GameObject shownPet = null;
	
	
	
	void Awake()
	{
		// Runs before the maps are filled; Start then looks this id up, so the active role must be
		// among the unlocked ids.
		setId (RM_Common.RoleProperty.id);
		
		for (byte i = 0; i < RM_Common.UserProperty.unlockRoleId.Length; i++) 
		{
			indexOfRole.Add (RM_Common.UserProperty.unlockRoleId [i], i);
			roleIdOfIndex.Add (i, RM_Common.UserProperty.unlockRoleId [i]);
		}

		roleBtns = new GameObject[RM_Common.UserProperty.unlockRoleId.Length];
		redPointOnRoles = new GameObject[RM_Common.UserProperty.unlockRoleId.Length];
		
		// Runs one step past the unlocked count, so the last button is a locked placeholder with a
		// black sprite and no click handler.
		for (byte i = 0;i < RM_Common.UserProperty.unlockRoleId.Length + 1;i++) 
		{
			GameObject btn = Instantiate (preRoleBtn) as GameObject;
			btn.name = i.ToString();
			btn.transform.parent = roleListContainer;
			btn.transform.localScale = Vector3.one;
			btn.SetActive (true);
			
			if (i < RM_Common.UserProperty.unlockRoleId.Length) {
				redPointOnRoles[i] = btn.transform.FindChild("NEW").gameObject;
			}

			// The i != Length test comes first, so roleIdOfIndex is never read for the
			// placeholder, which has no key there. A role whose info has a nonzero roleId and
			// clothId shows its cloth sprite; otherwise it shows its default "Role_S" sprite.
			if(i!=RM_Common.UserProperty.unlockRoleId.Length&&RM_RoleProperty.getRoleInfo(roleIdOfIndex[i]).roleId!=0 && RM_RoleProperty.getRoleInfo(roleIdOfIndex[i]).clothId!=0)
			{
				btn.GetComponent<UISprite>().spriteName="Cloth"+RM_RoleProperty.getRoleInfo(roleIdOfIndex[i]).clothId.ToString();
				roleBtns[i] = btn;
				UIEventListener.Get(btn).onClick = selectPerson;
			}
			else
			{
				if(i==RM_Common.UserProperty.unlockRoleId.Length)
				{
					btn.GetComponent<UISprite>().spriteName="Role_S4_2";
                    btn.GetComponent<UISprite>().color = Color.black;
				}
				else
				{
					btn.GetComponent<UISprite>().spriteName="Role_S"+RM_Common.UserProperty.unlockRoleId[i].ToString();
					roleBtns[i] = btn;
					UIEventListener.Get(btn).onClick = selectPerson;
				}
				
			}
			btn.GetComponent<UISprite>().MakePixelPerfect();
		}
		
		// The child count includes the placeholder, so scrolling stays off while there are at most
		// three unlocked roles.
		if(roleListContainer.childCount<5)
		{
			roleScroll.enabled = false;
		}
		
	}
	
	void Start () 
	{
		// Passing the current position makes setPersonState shrink and then enlarge the same
		// button, which sets up the first highlight.
		yesIconToVisible (indexOfRole [groupId]);
		setButtonListener ();
		setPersonState (indexOfRole [groupId]);
	}
	
	void setId(byte _id)
	{
		groupId = _id;
	}
	
	private void setButtonListener()
	{
		UIEventListener.Get (left).onClick = prePersonShow;
		UIEventListener.Get (right).onClick = nextPersonShow;
		UIEventListener.Get (CH).onClick = changeCloth;
		UIEventListener.Get (JL).onClick = runWithFriends;
		UIEventListener.Get (CarButton).onClick = toCarScene;
		UIEventListener.Get (selectButton).onClick = SelectRole;
		UIEventListener.Get (buyButton).onClick  = BuyRole;
        UIEventListener.Get(giftBtn).onClick = toActivity;
	}
	
	/// <summary>
	/// Position of the button enlarged last, compared against the new position to choose the scroll
	/// direction.
	/// </summary>
	private byte lastHeadId = 0;
	private void scaleToNormal(byte id)
	{
		// Returns the button to normal size and hides its "_Sprite" highlight child.
		TweenScale.Begin(roleBtns[id],0.3f,new Vector3(1.0f,1.0f,1));
		roleBtns [id].transform.FindChild ("_Sprite").gameObject.SetActive (false);
	}
	
	private void scaleToBig(byte id)
	{
		TweenScale.Begin(roleBtns[id],0.3f,new Vector3 (1.3f,1.3f,1));
		roleBtns [id].transform.FindChild ("_Sprite").gameObject.SetActive (true);
		
		// A step right scrolls the grandparent scroll view by 1, and a step left scrolls it by -1.
		// A jump of more than one to the last button scrolls 5, and a jump from the last button to
		// the first scrolls -5. For example, with 6 roles, lastHeadId 5 and id 0, the call is
		// Scroll(-5).
		if(id > lastHeadId)
		{
			roleBtns[id].transform.parent.parent.GetComponent<UIScrollView>().Scroll((id == roleBtns.Length-1 && id-lastHeadId>1)?5:1);
		}
		else if(id < lastHeadId)
		{
			roleBtns[id].transform.parent.parent.GetComponent<UIScrollView>().Scroll((id==0 && lastHeadId == roleBtns.Length-1)?-5:-1);
		}
		
		lastHeadId = id;
	}
	private void yesIconToVisible(byte index)
	{
	}
	
	private void yesIconToUVisible(byte index)
	{
	}
	
	
	
	/// <summary>
	/// The clone keeps the prefab's local position and rotation under the new parent, gets unit
	/// scale, and is activated as requested.
	/// </summary>
	private GameObject initObject(GameObject prefab, Transform parents, bool isVisible)
	{
		GameObject temp = (GameObject)Instantiate (prefab);
		temp.transform.parent = parents;
		temp.transform.localPosition = prefab.transform.localPosition;
		temp.transform.localRotation = prefab.transform.localRotation;
		temp.transform.localScale = new Vector3 (1, 1, 1);
		temp.SetActive (isVisible);
		return temp;
	}
	
	
	//	设置界面状态
	public void setPersonState(byte newIndex)
	{
		// Closes the open companion panel before the focused role changes.
		if(JLPanel.activeSelf)
		{
			JLPlayTween.Play(false);
		}
		// Runs first, so groupId already holds the new role when the model, pet and panel lookups
		// below read it.
		setPersonStaticState(newIndex);
		Gotopet.GetComponent<Gotopet>().getroleid(groupId);
		
		// An owned role gets its pet and cloth model. The first info panel is shown only when
		// roleState is 1; other states leave the panels as they were.
		bool isExist = false;
		foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
		{
			if (roleInfo.roleId == groupId)
			{
				isExist = true;
				
				setPetSprite(roleInfo.petId);
				setPersonAnimation(roleInfo.roleId, roleInfo.clothId);

                if (roleInfo.roleState == 1)//角色剧情未解锁
				{
					setRoleInfoFirstPanel(groupId);
				}
				
				checkRedPoint();
				break;
			}
		}
		
		// A role that is not owned is looked up in the config instead: it gets no pet, the default
		// cloth 0 and the locked second panel.
		if (!isExist)
		{
			foreach (RM_Config.Role roleConfig in RM_Config.roles)
			{
				if (roleConfig.id == groupId)
				{
					setPetSprite(0);
					setPersonAnimation(roleConfig.id, 0);
					setRoleInfoSecondPanel(groupId, newIndex);
					break;
				}
			}
		}
		
		// Runs last so that tutorial mode can override the panels just chosen.
		checkTutorial1();
		
	}
	
	private void setPersonStaticState(byte newIndex)
	{
		ushort pop = 0;
		
		foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
		{
			pop += RM_RoleProperty.getRoleLevelUp (roleInfo.roleId, roleInfo.roleLevel).popularity;
		}
		
		// Must run before groupId changes, because the old button is found through the old id.
		scaleToNormal (indexOfRole [groupId]);
		
		groupId = roleIdOfIndex[newIndex];
		
		scaleToBig (indexOfRole [groupId]);
		
		// The name comes from the config entry whose id matches the focused role.
		foreach (RM_Config.Role roleConfig in RM_Config.roles)
		{
			if (roleConfig.id == groupId)
			{
				name.text = roleConfig.name;
				break;
			}
		}
		
		setSelectedLabel ();
	}
	
	public static void setPetSprite(byte petId)
	{
		// Replaces any existing pet; petId 0 means no pet, and shownPet is cleared so the next call
		// does not destroy an object that is already gone.
		if (shownPet == null) 
		{
			if (petId > 0)
			{
				UserPet = RoleManager.createPet(petId);
				shownPet = UserPet;
				UserPet.transform.localPosition = new Vector3(-65, -50, 0);
			}
		} 
		else 
		{
			// Unity destroys the object at the end of the frame, so the reference is reassigned or
			// cleared straight away.
			Destroy (shownPet);
			
			if(petId>0)
			{
				UserPet = RoleManager.createPet(petId);
				UserPet.transform.localPosition = new Vector3(-65, -50, 0);
				shownPet = UserPet;
			}
			else
			{
				shownPet = null;
			}
		}
	}
    
	
	private void setSelectedLabel()
	{
		// Every focus change passes through here, so this plays the head-switch sound each time.
		RM_SoundManager.PlaySound("touxiang");
		if (groupId == RM_Common.RoleProperty.id) 
		{
			// When the focused role is already active, the button is disabled and the label joins
			// the first character of one string-table entry with two characters of another. Both
			// strings must be long enough, or Substring throws.
			selectLabel.text = RM_StringEnum.text (StringEnum.AlreadyFinished).Substring (0, 1) + RM_StringEnum.text (StringEnum.SelectAnEquipment).Substring (1, 2);
			selectButton.GetComponent<UIButton>().isEnabled = false;
		} 
		else 
		{
			selectLabel.text = RM_StringEnum.text (StringEnum.SelectAnEquipment).Substring (1, 2);
			selectButton.GetComponent<UIButton>().isEnabled = true;
		}
	}
	
	private GameObject temp;
	public static GameObject UserPet;
	public GameObject JLPanel;
	public UIPlayTween JLPlayTween;
	public GameObject Gotopet;
    public GameObject giftBtn;
    public GameObject preActivity;
	
	/// <summary>
	/// first makes OnEnable skip its refresh on the first enable, because Awake has just built the
	/// buttons. firstAnimation delays the first model creation by 0.15 seconds through a coroutine.
	/// </summary>
	private bool first = true;
	private bool firstAnimation = true;
	
	private void setPersonAnimation(byte roleId, byte clothId)
	{
		if (firstAnimation) 
		{
			firstAnimation = false;
			StartCoroutine(relayPersonAnimation (roleId, clothId));
		} 
		else 
		{
			// temp holds the previous model so that it can be destroyed before the replacement is
			// created.
			if (temp == null) 
			{
				person = RoleManager.createRole ("Role", roleId, clothId);
				temp = person;
			}
			else 
			{
				Destroy(temp);
				person = RoleManager.createRole ("Role", roleId, clothId);
				temp = person;
			}
			// Lets horizontal swipes on the model switch roles through dragPerson.
			UIEventListener.Get (person).onDrag = dragPerson;
		}
	}

	IEnumerator relayPersonAnimation(byte roleId, byte clothId)
	{
		// Same replacement as the immediate path, run once after a short delay.
		yield return new WaitForSeconds (0.15f);
		if (temp == null) 
		{
			person = RoleManager.createRole ("Role", roleId, clothId);
			temp = person;
		}
		else 
		{
			Destroy(temp);
			person = RoleManager.createRole ("Role", roleId, clothId);
			temp = person;
		}
	}
	
	private void setRoleInfoFirstPanel(byte id)
	{
		isLockSprite.SetActive (false);
		roleinfo_FirstScene.SetActive (true);
		
		RMRoleInfoFristController temp = roleinfo_FirstScene.GetComponent<RMRoleInfoFristController> ();
		temp.setId (id);
		temp.refreshData ();
		
		roleinfo_SecondScene.SetActive (false);
		
		// The description shows the selected state only for the role that is currently active.
		if (RM_Common.RoleProperty.id != id)
		{
			explation.setBuiedState (false);
		}
		else
		{
			explation.setBuiedState (true);
		}
	}
	
	private void setRoleInfoSecondPanel(byte id, byte newIndex)
	{
		// A locked role shows the lock sprite and the second panel, whose data is refreshed with
		// tutorial mode off.
		isLockSprite.SetActive (true);
		roleinfo_FirstScene.SetActive (false);
		roleinfo_SecondScene.SetActive (true);
		
		RMRoleInfoSecondController temp = roleinfo_SecondScene.GetComponent<RMRoleInfoSecondController> ();
		temp.setId (id);
		temp.refreshData (false);
		
		explation.setUBuiedState ();
	}
	
	//	角色选择
	private void selectPerson(GameObject o)
	{
		// Button names are their positions, set in Awake, so parsing the name gives the index.
		// Clicking the already focused role does nothing.
		byte newIndex = (byte)int.Parse (o.name);
		
		if (indexOfRole [groupId] != newIndex)
		{
			setPersonState (newIndex);
		}
	}
	
	//	拖拽角色（左右滑动切换角色）
	private void dragPerson(GameObject g, Vector2 direction)
	{
		// A swipe must move more than 20 units horizontally; a rightward swipe shows the next
		// role.
		if(direction.x > 20)
		{
			nextPersonShow(null);
		}
		else if(direction.x < -20)
		{
			prePersonShow(null);
		}
	}
	
	//	切换角色
	private void prePersonShow(GameObject o)
	{
		RM_SoundManager.PlaySound("touxiang");
		// Steps back one position and wraps from the first role to the last.
		if (indexOfRole [groupId] > 0) 
		{
			byte newIndex = indexOfRole [groupId];
			newIndex --;
			setPersonState (newIndex);
		} 
		else if (indexOfRole [groupId] <= 0)
		{
			// The id-to-position round trip gives Length-1 again. For example, with 4 roles,
			// newIndex 3 leads to unlockRoleId[3], whose position is 3.
			byte newIndex = (byte)(RM_Common.UserProperty.unlockRoleId.Length - 1);
			// The wrap target is the position of the last owned role.
			newIndex = indexOfRole[RM_Common.UserProperty.unlockRoleId[newIndex]];
			setPersonState (newIndex);
		}
	}
	
	private void toCarScene(GameObject g)
	{
		// Hides this screen; the car list's destroy callback re-renders the focused role when that
		// list closes.
		gameObject.SetActive (false);
		MainSceneController.instance.toCarScene (g);
		MainSceneController.instance.carScene.GetComponent<CarListController>().setDestroyCallback (ChangeClothCallback);
	}
	
	private void nextPersonShow(GameObject o)
	{
		RM_SoundManager.PlaySound("touxiang");
		// Steps forward and wraps from the last role to position 0.
		if (indexOfRole [groupId] < RM_Common.UserProperty.unlockRoleId.Length-1) 
		{
			byte newIndex = indexOfRole [groupId];
			newIndex ++;
			setPersonState (newIndex);
		} 
		else 
		{
			setPersonState (0);
		}
	}
	
	
	
	//	换装
	public void changeCloth (GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		// The cloth list window is built only when the server response arrives in
		// changeClothCallback.
		RM_Request.getClothList (changeClothCallback);
	}
	
	//	换装回调
	private void changeClothCallback (int state, byte[] content)
	{
		// Stops the waiting indicator even on failure; a failed CheckState returns without
		// changing the screen.
		Waiting.instance.StopWaiting (true);
		if (!RM_NetworkManager.CheckState (state, content)) return;
		RM_Response.ClothListResponse (content);
		
		// The cloth list becomes a sibling of this screen. It is told the focused role and gets a
		// callback that re-renders the role when the list is destroyed. It is then pushed onto the
		// back-button stack.
		mClothList = initObject (preClothList, transform.parent, true);
		mClothList.GetComponent<RMClothController> ().SetRoleId (groupId);
		mClothList.GetComponent<RMClothController> ().setDestroyCallback (ChangeClothCallback);
		
		gameObject.SetActive (false);
		
		BackButtonScript.Push (mClothList);
	}
	
	private GameObject activity;
	private void toActivity(GameObject g = null)
	{
		RM_SoundManager.PlaySound ("ClipButtonClick");
		// Opens the activity window under the "UIroot"-tagged object and points it at the focused
		// role.
		activity = (GameObject)Instantiate (preActivity);
		activity.transform.parent = GameObject.FindGameObjectWithTag ("UIroot").transform;
		activity.transform.localScale = new Vector3 (320.0f, 320.0f, 1);
		activity.transform.localPosition = Vector3.zero;
		activity.GetComponent<RM_BrotherGiftInfo> ().gotoGift (groupId);
	}
	
	//	结伴同行
	private void runWithFriends(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		
		// The companion panel needs more than one owned role and is given the active role, not the
		// focused one. Otherwise a message box appears whose OK opens the brother-gift window.
		if (RM_GlobalData.roleInfos.Length> 1)
		{
			JLPanel.GetComponent<RMJLController>().SetRoleId(RM_Common.RoleProperty.id);
			JLPanel.SetActive(true);
		}
		else
		{
			JLPanel.SetActive(false);
			RM_MessageBoxManager.showOnlyOKMessageBox(tobrothergift, RM_StringEnum.text(StringEnum.NoRelayCharacter)+"\n"+RM_StringEnum.text(StringEnum.YesOrNoBuy)+RM_StringEnum.text(StringEnum.UnlockMoreRoles).Substring(2,4));
		}
	}
	
	IEnumerator pausetime(GameObject jlpanel)
	{
		
		yield return new WaitForSeconds(0.3f);
		jlpanel.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
		
	}
	
	private void tobrothergift()
	{
		GameObject activity = (GameObject)Instantiate (preBrotherGiftWindow);
		activity.transform.parent = GameObject.FindGameObjectWithTag ("UIroot").transform;
		activity.transform.localScale = new Vector3 (320.0f, 320.0f, 1);
		activity.transform.localPosition = Vector3.zero;
		activity.GetComponent<RM_BrotherGiftInfo> ().gotoGift (0);
	}
	
	//	选择角色
	void SelectRole(GameObject obj)
	{
		// Requests that the focused role become the active one; changeRoleCallback applies the
		// result.
		RM_Request.changeRole(groupId, changeRoleCallback);
	}
	
	void BuyRole(GameObject obj)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		RM_Request.BuyRoleRequest(groupId, buyRoleCallback);
	}
	
	/// <summary>
	/// Used by both the cloth list and the car list, so closing either one re-renders the focused
	/// role.
	/// </summary>
	private void ChangeClothCallback()
	{
		setPersonState (indexOfRole [groupId]);
	}
	
	private void RunWithFriendCallback()
	{
		setPersonState (indexOfRole [groupId]);
		
	}
	
	public void setDestroyCallback(DestroyCallback callback)
	{
		this.callback = callback;
	}
	
	void OnDestroy()
	{
		// Removes the spawned model and runs any callback the opener registered through
		// setDestroyCallback.
		if (person != null)
		{
			Destroy (person);
		}
		if (callback != null)
		{
			callback ();
		}
	}
	
	void OnDisable()
	{
		// Removes the model and the static pet while hidden. shownPet still refers to that pet,
		// but once it is destroyed Unity's null comparison treats it as null.
		Destroy(person);
		Destroy(temp);
		Destroy (UserPet);
		
		if(JLPanel.activeSelf)
		{
			JLPlayTween.Play(false); 
		}
	}
	
	void OnEnable()
	{
		if(!first)
		{
			// Cloth sprites can change while the screen is hidden, so every button sprite is
			// rebuilt and the focused button is enlarged again; lastHeadId already matches, so no
			// scroll happens.
			for(byte i = 0;i<roleBtns.Length;i++)
			{
				if(RM_RoleProperty.getRoleInfo(roleIdOfIndex[i]).roleId!=0 && RM_RoleProperty.getRoleInfo(roleIdOfIndex[i]).clothId!=0)
				{
					roleBtns[i].GetComponent<UISprite>().spriteName="Cloth"+RM_RoleProperty.getRoleInfo(roleIdOfIndex[i]).clothId.ToString();
				}
				else
				{
					if(i==RM_Common.UserProperty.unlockRoleId.Length)
					{
						roleBtns[i].GetComponent<UISprite>().spriteName="Role_S5";
                        roleBtns[i].GetComponent<UISprite>().color = Color.black;
					}
					else
					{
						roleBtns[i].GetComponent<UISprite>().spriteName="Role_S"+RM_Common.UserProperty.unlockRoleId[i].ToString();
					}
				}
				roleBtns[i].GetComponent<UISprite>().MakePixelPerfect();
				if(i==indexOfRole[groupId])
				{
					scaleToBig(i);
				}
			}
		}
		
		first = false;
		checkRedPoint();
	}
	
	private void checkRedPoint()
	{
		// Clears every marker first, then marks the role of each newly unlocked cloth, and the
		// cloth button if that cloth belongs to the focused role. A cloth whose role is missing
		// from indexOfRole makes the lookup throw.
		redPointOnCH.SetActive(false);
		for(int i = 0;i<redPointOnRoles.Length;i++)
		{
			redPointOnRoles[i].SetActive(false);
		}
		
		if(RM_UnlockClothController.unlockClothes.Count>0)
		{
			for(int i = 0;i<RM_UnlockClothController.unlockClothes.Count;i++)
			{
				byte roleId = RM_ConfigCloth.GetConfigCloth(RM_UnlockClothController.unlockClothes[i]).charID;
				if(groupId == roleId)
				{
					redPointOnCH.SetActive(true);
				}
				redPointOnRoles[indexOfRole[roleId]].SetActive(true);
			}
		}
	}
	
	//	角色选择回调
	private void changeRoleCallback (int state, byte[] content)
	{
		Waiting.instance.StopWaiting (true);
		if (!RM_NetworkManager.CheckState (state, content)) return;
		
		// Runs before RoleProperty.id is overwritten, so nextRole takes the previously active role
		// id.
		if (groupId == RM_Common.UserProperty.nextRole) 
		{
			RM_Common.UserProperty.nextRole = RM_Common.RoleProperty.id;
		}
		
		// Copies the owned role's role, pet and car data into the shared current-role fields.
		foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
		{
			if (roleInfo.roleId == groupId)
			{
				yesIconToUVisible (indexOfRole [RM_Common.RoleProperty.id]);
				
				RM_Common.RoleProperty.id = roleInfo.roleId;
				RM_Common.RoleProperty.level = roleInfo.roleLevel;
				RM_Common.RoleProperty.clothId = roleInfo.clothId;
				RM_Common.PetProperty.id = roleInfo.petId;
				RM_Common.PetProperty.level = roleInfo.petLevel;
				
				RM_Common.RoleProperty.carId = roleInfo.carId;
				RM_Common.RoleProperty.carLevel = roleInfo.carLevel;
				
				yesIconToVisible (indexOfRole [groupId]);
				
				
				// RoleProperty.id has just been set to groupId, so this takes the selected branch.
				if (RM_Common.RoleProperty.id != groupId)
				{
					explation.setBuiedState (false);
				}
				else
				{
					explation.setBuiedState (true);
				}
				RM_RoleProperty.setCompetionCloth (roleInfo.clothId);
			}
		}
		setSelectedLabel();
		if(JLPanel.activeSelf)
		{
			JLPlayTween.Play(false); 
		}
	}
	
	//	角色购买回调
	private void buyRoleCallback (int state, byte[] content)
	{
		Waiting.instance.StopWaiting (true);
		
		// State 25 is handled before CheckState: a message box is shown whose OK opens the
		// activity window, and nothing is bought.
		if (state == 25)
		{
			RM_MessageBoxManager.showOnlyOKMessageBox(() => toActivity(),RM_Config.charStrings[71].characterString.Substring(0,4)+","+RM_Config.charStrings[121].characterString);
			return;
		}
		
		if (!RM_NetworkManager.CheckState (state, content))
			return;
		
		RMRoleInfoSecondController temp = roleinfo_SecondScene.GetComponent<RMRoleInfoSecondController> ();
		
		// The price comes from the second panel's label after its first character; for example,
		// "x20" parses to 20.
		int mbuyValue = int.Parse (temp.buyValue.text.Substring (1, temp.buyValue.text.Length - 1));
		
		for (int i = 0; i < RM_Common.ItemProperty.items.Length; i++)
		{
			// Deducts the price from the item whose id is the role id plus 200; for example, role
			// 3 uses item 203.
			if (RM_Common.ItemProperty.items [i].itemId == groupId + 200) 
			{
				RM_Common.ItemProperty.items [i].itemCount-=mbuyValue;
			}
		}
		
		if (RM_Common.UserProperty.nextRole == 0)
		{
			RM_Common.UserProperty.nextRole = groupId;
		}

		// Adds the level-1 popularity of the new role and reports both unlock achievements.
		RM_GlobalData.Popularity += RM_RoleProperty.getRoleLevelUp (groupId, 1).popularity;
		TaskTool.checkMainAchivement (TaskTool.mainTaskType.UnlockRole, 1, groupId);
		TaskTool.checkMainAchivement (TaskTool.mainTaskType.UnlockRoleAmount, 1, 0);
		
		
		// Reloads the role list, so the bought role is in roleInfos when RefreshRoleListCallback
		// re-renders it as owned.
		RM_Request.getRoleListRequest (RefreshRoleListCallback);
	}
	
	
	
	private void RefreshRoleListCallback (int state, byte[] content)
	{
		Waiting.instance.StopWaiting (true);
		
		if (!RM_NetworkManager.CheckState (state, content)) return;
		
		RM_Response.RoleInfoResponse(content);
		setPersonState (indexOfRole [groupId]);
	}
	
	
	public void CallbackFromAccessoryScene()
	{
		setPersonState(indexOfRole[groupId]);
		
	}
	
	private void checkTutorial1()
	{
		//主角购买教学
		if (RM_GlobalData.tutorialState != 2)
			return;
		
		if(!TutorialDialogController.Instance.ongoing)
			return;
		
		roleinfo_FirstScene.SetActive (false);
		roleinfo_SecondScene.SetActive (true);
		roleinfo_SecondScene.GetComponent<RMRoleInfoSecondController> ().setId (2);
		roleinfo_SecondScene.GetComponent<RMRoleInfoSecondController> ().refreshData (true);
		roleinfo_SecondScene.GetComponent<RMRoleInfoSecondController> ().data[7].text = "x20";
		_buyButton.SetActive (true);
		UIEventListener.Get (_buyButton).onClick = tutorial1;
	}
	
	private void tutorial1(GameObject btn)
	{
		roleinfo_FirstScene.SetActive (true);
		roleinfo_SecondScene.SetActive (false);
		_buyButton.SetActive (false);
	}
	
	private void tutorialOnly()
	{
		tutorial1 (_buyButton);
	}
}
