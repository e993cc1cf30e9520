using UnityEngine;

/// <summary>
/// A row of the main menu's rank lists (competition group, friends, "wangzhe"): rank, name, score,
/// level, VIP and the role (or outfit) and pet pictures. RoleId holds the row's player id; tapping
/// the row opens that player's info panel.
/// </summary>
public class ChildComponent : MonoBehaviour {
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UILabel levelLabel;
	public UILabel vipLabel;
	public UISprite roleSprite;
	public UISprite petSprite;
	public GameObject prePlayerInfo;

	[HideInInspector]
	public int RoleId;

	public void setInfomation(string name, int score, byte roleId, byte petId, byte clothId, byte level, int index, int userId, byte vip) {
		RoleId = userId;
		rankLabel.text = (index + 1).ToString();
		nameLabel.text = name;
		scoreLabel.text = score.ToString();
		levelLabel.text = level.ToString();
		vipLabel.text = vip.ToString();
		// As MainSceneController draws the player's own row: the outfit when one is worn, else the
		// role.
		roleSprite.spriteName = clothId == 0 ? "Role_S" + roleId : "Cloth" + clothId;
		petSprite.spriteName = "Pet" + petId;
	}

	/// <summary>
	/// The row is named after the friend's id, by which PlayerInfoController removes a deleted
	/// friend's row. time (-1 on the player's own row) is not shown.
	/// </summary>
	public void setInfomationForFriend(string name, int score, byte roleId, byte petId, byte clothId, byte level, int index, int id, short time, byte vip) {
		setInfomation(name, score, roleId, petId, clothId, level, index, id, vip);
		gameObject.name = id.ToString();
	}

	void OnClick() {
		RM_SoundManager.PlaySound("ClipButtonClick");
		GameObject info = (GameObject)Instantiate(prePlayerInfo);
		info.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
		info.transform.localPosition = Vector3.zero;
		info.transform.localScale = Vector3.one;
		info.GetComponent<PlayerInfoController>().friendInfoRequest((uint)RoleId, roleSprite, petSprite);
	}
}
