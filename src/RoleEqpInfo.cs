using UnityEngine;

public class RoleEqpInfo : MonoBehaviour {

	public delegate void DestroyFromRoleSceneCallback();

	public delegate void DestroyFromClothSceneCallBack();

	public byte roleNum = 0;

	public byte roleId ;

	public GameObject RoleName;

	private GameObject RoleSprite;
	private GameObject temp;

	public GameObject FrontRoleBtn;

	public GameObject NextRoleBtn;

	public GameObject HeadSprite;

	private bool first = true;

	private RM_GlobalData.RoleInfo[] r;

	private DestroyFromRoleSceneCallback callback;

	private DestroyFromClothSceneCallBack clothCallBack;

	public void setCallback(DestroyFromRoleSceneCallback callback){
		this.callback = callback;
	}

	public void setClothCallBack(DestroyFromClothSceneCallBack callback){
		this.clothCallBack = callback;
	}

	void Awake () {
		// Two passes size the array to exactly the unlocked roles (roleState 1), keeping roleInfos
		// order.
		int i = 0;
		int a = 0;
		foreach (RM_GlobalData.RoleInfo ro  in RM_GlobalData.roleInfos) {
			if(ro.roleState == 1){
				a++;
			}
		}
		r = new RM_GlobalData.RoleInfo[a];
		foreach (RM_GlobalData.RoleInfo ro  in RM_GlobalData.roleInfos) {
			if(ro.roleState == 1){
				r[i] = ro;
				i++;
			}
		}
		roleId = RM_Common.RoleProperty.id;
	}
	
	void Start () {
		HeadSprite = this.GetComponent<ItemInfo> ().HeadSprite;
		UIEventListener.Get (FrontRoleBtn).onClick = frontRoleBtnClick;
		UIEventListener.Get (NextRoleBtn).onClick = nextRoleBtnClick;
	}

	void OnEnable(){
		showRoleInfo ();
	}

	void OnDisable(){
		Destroy (RoleSprite);
		Destroy (temp);
	}

	void OnDestroy(){
		if (callback != null) {
			callback();
		}
		if (clothCallBack != null) {
			clothCallBack();		
		}
	}

	void frontRoleBtnClick(GameObject pBtn){
		RM_SoundManager.PlaySound("ClipButtonClick",false);
		// roleNum is a byte, so this means index 0. It wraps to the last role only when there is
		// more than one.
		if(roleNum <= 0){
			if(r.Length > 1){
				roleId = r[r.Length - 1].roleId;
				showRoleInfo();
				this.SendMessage("clearEqp");
				this.SendMessage("RefreshUsed", roleId);
				this.SendMessage("ResetSelect");
			}
		}else{
			roleId = r[roleNum - 1].roleId;
			showRoleInfo();
			this.SendMessage("clearEqp");
			this.SendMessage("RefreshUsed", roleId);
			this.SendMessage("ResetSelect");
		}
	}

	void nextRoleBtnClick(GameObject nBtn){
		RM_SoundManager.PlaySound("ClipButtonClick",false);
		// It wraps to the first role. With a single role, neither button does anything.
		if(roleNum + 1 >= r.Length){
			if(r.Length > 1){
				roleId = r[0].roleId;
				showRoleInfo();
				this.SendMessage("clearEqp");
				this.SendMessage("RefreshUsed", roleId);
				this.SendMessage("ResetSelect");
			}
		}else{
			roleId = r[roleNum + 1].roleId;
			showRoleInfo();
			this.SendMessage("clearEqp");
			this.SendMessage("RefreshUsed", roleId);
			this.SendMessage("ResetSelect");
		}
	}

	/// <summary>
	/// Unlike the buttons, this does not send ResetSelect.
	/// </summary>
	public void showRoleInfoFromRoleScene(byte roleId){
		this.roleId = roleId;
		showRoleInfo ();
		this.SendMessage("clearEqp");
		this.SendMessage("RefreshUsed", roleId);
	}

	/// <summary>
	/// The first call only schedules itself 0.15 s later and draws nothing; later calls draw at
	/// once. setEqpBool is sent on both calls.
	/// </summary>
	public void showRoleInfo(){
		this.SendMessage("setEqpBool");
		if(first){
			first = false;
			Invoke("showRoleInfo",0.15f);
		}else{
			// Nothing is updated, roleNum included, if roleId is not among the unlocked roles.
			for(byte i = 0; i < r.Length; ++i){
				if(r[i].roleId == roleId){
					roleNum = i;
					RoleName.GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(roleId).name + " Lv" + r[i].roleLevel;
					if(temp == null){
						RoleSprite= RoleManager.createRole("Accessory",roleId,r[i].clothId);
						temp = RoleSprite;
					}else{
						Destroy(RoleSprite);
						RoleSprite= RoleManager.createRole("Accessory",roleId,r[i].clothId);
						temp = RoleSprite;
					}

					UISprite us = HeadSprite.GetComponent<UISprite>();
					string str;
					if(RM_RoleProperty.getRoleInfo(roleId).clothId == 0){
						str = RM_GlobalData.getRoleHeadName(roleId);
					}else{
						string s = "Cloth";
						RM_GlobalData.RoleInfo rf = RM_RoleProperty.getRoleInfo(roleId);
						// A non-zero clothId picks the outfit portrait, e.g. clothId 3 gives
						// "Cloth3"; zero keeps the role's default head.
						str = s + rf.clothId.ToString();
					}
					us.spriteName = str;
					break;
				}
			}
		}
	}
}
