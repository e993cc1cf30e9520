/*
 * Shows another player's profile popup. friendInfoRequest stores the id and two sprites and sends
 * packet 44; friendInfoCallback parses the reply into score, role, pet and equipment fields,
 * activates the object and calls Show, which fills labels, places equipment icons and schedules
 * the 3D models. Awake hides the object so nothing appears before the reply. Buttons add or delete
 * the friend over the network, and closing destroys the popup.
 */
using UnityEngine;

public class PlayerInfoController : MonoBehaviour
{
    public GameObject item, playerName, highestScore, roleName, level, idLabel;
    public GameObject friendAddBtn;
    public GameObject[] Equips;
    public GameObject closeBtn;

    private uint id;
    private string name = string.Empty;
    private int playerScore;
    private byte roleId, roleLevel, clothId, petId, petLevel, carId, carLevel;
    private RM_GlobalData.Equip[] playerEquips;
    private UISprite roleS, petS;

    public uint Id
    {
        set
        {
            id = value;
        }

    }

    public string Name
    {
        set
        {
            name = value;
        }

    }

    void Awake()
    {
        gameObject.SetActive(false);
        UIEventListener.Get(friendAddBtn).onClick = friendAddBtnClick;
        UIEventListener.Get(closeBtn).onClick = closeBtnClick;
    }

    void Show()
    {
        // Viewing your own profile hides the add-friend button.
        if (id == RM_Common.NetworkManager.guid)
        {
            friendAddBtn.SetActive(false);
        }

        playerName.GetComponent<UILabel>().text = name;

        // createAnimation is called by name 0.15 seconds later, so renaming that method silently
        // breaks this call.
        Invoke("createAnimation" , 0.15f);
        highestScore.GetComponent<UILabel>().text = string.Empty;
        GameObject g = RM_ScoreNumber.showNumberUI(playerScore, highestScore.transform);
        for (int i = 0; i < g.transform.childCount; i++)
        {
            // Depth 62 draws the score digits above the equipment icons, which get depth 60 below.
            g.transform.GetChild(i).GetComponent<UISprite>().depth = 62;
        }
        roleName.GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(roleId).name;
        level.GetComponent<UILabel>().text = "Lv " + roleLevel;
        idLabel.GetComponent<UILabel>().text = "ID " + id;

        if (playerEquips != null)
        {
            for (int i = 0; i < playerEquips.Length; i++)
            {
                // A template id of 0 marks an empty slot; Equips needs at least as many entries as
                // playerEquips, since both share index i.
                if (playerEquips[i].templageId != 0)
                {
                    GameObject g1 = AccessoryMethod.addItemDress(item, Equips[i],playerEquips[i].templageId);
                    g1.GetComponent<UISprite>().depth = 60;
                    g1.transform.GetChild(0).GetComponent<UIPanel>().depth = 60;
                }
            }
        }
        // petS is the sprite handed to friendInfoRequest and must not be null; when it shows a
        // different pet, it and the matching competions entry are updated.
        if (petS.spriteName.CompareTo("Pet" + petId) != 0)
        {
            petS.spriteName = "Pet" + petId;
            changeCompetionList();
        }
        if (RM_GlobalData.friendsInfo != null)
        {
            foreach (RM_GlobalData.FriendInfo fi in RM_GlobalData.friendsInfo)
            {
                // If the player is already a friend, the button is relabelled and its click
                // handler swapped to deleteFriend.
                if (fi.id == (int)id)
                {
                    friendAddBtn.transform.GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.DeleteFriend);
                    friendAddBtn.GetComponent<UIEventListener>().enabled = false;
                    UIEventListener.Get(friendAddBtn).onClick = deleteFriend;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 创建玩家角色
    /// </summary>
    void createAnimation()
    {
        GameObject role = RoleManager.createRole("Accessory", roleId, clothId);
        role.transform.parent = transform.GetChild(1);
        float ratio = (float)Screen.width / (float)Screen.height;
        // 16:9 gives about 1.78 and uses the nearer z of 820; 4:3 gives about 1.33 and uses 950.
        if (ratio > 1.4f)
        {
            role.transform.localPosition = new Vector3(-0.56f, -0.56f, 820f);
        }
        else
        {
            role.transform.localPosition = new Vector3(-0.56f, -0.56f, 950f);
        }
        GameObject pet = RoleManager.createPet(petId);
        if (pet != null)
        {
            pet.transform.parent = transform.GetChild(1);
            if (ratio > 1.4f)
            {
                pet.transform.localPosition = new Vector3(-0.15f, -0.25f, 760f);
            }
            else
            {
                pet.transform.localPosition = new Vector3(-0.15f, -0.25f, 860f);
            }
        }
    }

    void friendAddBtnClick(GameObject g)
    {
        RM_SoundManager.PlaySound("ClipButtonClick");
        // The friend cap is 50 at level 11 or above and 20 below; a null list counts as room, so a
        // level-10 player with 20 friends gets the message box instead.
        if (RM_GlobalData.friendsInfo == null || RM_GlobalData.friendsInfo.Length < (RM_Common.UserProperty.level >= 11 ? 50 : 20))
        {
            Waiting.instance.StartWaiting();
            RM_ByteBuffer buffer = new RM_ByteBuffer(256);
            buffer.writeUInt32(id);
            RM_Common.NetworkManager.SendPacket(24, buffer.data, addFriendCallback);
        }
        else
        {
            // The message is assembled from substrings of two localized strings, so AlreadyFriend
            // needs at least 5 characters and ReachExpandCap at least 8, or Substring throws.
            RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.AlreadyFriend).Substring(3, 2) + RM_StringEnum.text(StringEnum.ReachExpandCap).Substring(0, 4) + RM_StringEnum.text(StringEnum.ReachExpandCap).Substring(6, 2), 0);
        }
    }

    void deleteFriend(GameObject g)
    {
        RM_Request.deleteFriend(id, deleteFriendCallback);
    }

    void changeCompetionList()
    {
        for (int i = 0; i < RM_GlobalData.competions.Length; i++)
        {
            // Only the first entry whose userId matches is updated.
            if (RM_GlobalData.competions[i].userId == id)
            {
                RM_GlobalData.competions[i].roleId = roleId;
                RM_GlobalData.competions[i].petId = petId;
                RM_GlobalData.competions[i].clothId = clothId;
                break;
            }
        }
    }

    void closeBtnClick(GameObject g)
    {
        RM_SoundManager.PlaySound("ClipButtonClick");
        Destroy(gameObject);
    }

    #region service methods
    void addFriendCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
        friendAddBtn.transform.GetChild(0).GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadySent);
        friendAddBtn.GetComponent<UISprite>().spriteName = "Button-h";
        friendAddBtn.GetComponent<BoxCollider>().enabled = false;
    }

    void deleteFriendCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
        // Needs the rank list object in the scene; the friend's row is found by a child name equal
        // to the id.
        Transform t = GameObject.Find("_MainScene_RankList(Clone)").GetComponent<RankListComponent>().friendsList;
        t.GetComponent<UIGrid>().RemoveChild(t.FindChild(id.ToString()));
        Destroy(t.FindChild(id.ToString()).gameObject);
        for (int i = 0; i < RM_GlobalData.friendsInfo.Length; i++)
        {
            if (RM_GlobalData.friendsInfo[i].id == id)
            {
                RM_GlobalData.FriendInfo fi = RM_GlobalData.friendsInfo[i];
                // Swaps the entry with the last one and shrinks the array by one, so order is not
                // kept: deleting A from [A, B, C] leaves [C, B].
                RM_GlobalData.friendsInfo[i] = RM_GlobalData.friendsInfo[RM_GlobalData.friendsInfo.Length - 1];
                RM_GlobalData.friendsInfo[RM_GlobalData.friendsInfo.Length - 1] = fi;
                System.Array.Resize<RM_GlobalData.FriendInfo>(ref RM_GlobalData.friendsInfo, RM_GlobalData.friendsInfo.Length - 1);
                break;
            }
        }
        RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.DeleteSuccessfully), 0);
        Destroy(gameObject);
    }

    public void friendInfoRequest(uint _id, UISprite rs, UISprite ps)
    {
        Waiting.instance.StartWaiting();
        id = _id;
        roleS = rs;
        petS = ps;
        RM_ByteBuffer buffer = new RM_ByteBuffer(256);
        buffer.writeUInt32(id);
        RM_Common.NetworkManager.SendPacket(44, buffer.data, friendInfoCallback);
    }

    void friendInfoCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
        // The reply is read in fixed order and skipped fields are still read to keep offsets
        // aligned: uint32 score, role, skipped byte, level, skipped byte, cloth, skipped uint32,
        // pet, pet level, car, car level, uint16 equip count, then 19 bytes per equipment.
        RM_ByteBuffer buffer = new RM_ByteBuffer(content.Length);
        buffer.writeBytes(content);
        playerScore = (int)buffer.readUInt32();
        roleId = buffer.readUInt8();
        buffer.readUInt8();
        roleLevel = buffer.readUInt8();
        buffer.readUInt8();
        clothId = buffer.readUInt8();
        buffer.readUInt32();

        petId = buffer.readUInt8();
        petLevel = buffer.readUInt8();
        carId = buffer.readUInt8();
        carLevel = buffer.readUInt8();

        ushort lengthOfEquips = buffer.readUInt16();

        // The 16-byte buffer is reused for each equipment; Guid is a struct built from those
        // bytes, so later reads do not alter earlier ids.
        byte[] _text = new byte[16];
        // With a count of 0, playerEquips keeps its previous value, null on a first request, and
        // Show then places no icons.
        if (lengthOfEquips != 0)
        {
            playerEquips = new RM_GlobalData.Equip[lengthOfEquips];
            for (int i = 0; i < lengthOfEquips; i++)
            {
                RM_GlobalData.Equip equip = new RM_GlobalData.Equip();
                equip.templageId = buffer.readUInt8();
                equip.equipLevel = buffer.readUInt8();
                buffer.readBytes(_text);
                equip.equipId = new System.Guid(_text);
                equip.equipPosition = buffer.readUInt8();
                playerEquips[i] = equip;
            }
            playerEquips = AccessoryMethod.resetEquipData(playerEquips);
        }

        gameObject.SetActive(true);

        Show();
    }

    #endregion
}
