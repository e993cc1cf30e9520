/*
 * Shows one selectable role card and sets the role as the user's next role. SetRoleData stores the
 * ids, hooks the click, fills the labels from config and spawns the role model. Clicking a role
 * that is not already the next role sends a one-byte packet. On a successful reply the item
 * updates nextRole and calls the owner's resetState delegate. OnDisable destroys the spawned
 * model.
 */
using UnityEngine;

public class RoleItem : MonoBehaviour
{
    public GameObject _isSelect;
    public GameObject _title;
    public GameObject _titleSprite;
    public GameObject _roleSprite;
    public GameObject _level;
    public GameObject _skill;
    public GameObject[] _equip;
	
    ResetState resetState;
    byte roleId;
    byte clothId;
    int index;

    void Start()
    {

    }
	
    /// <summary>
    /// The fields are stored first because the three calls below read them.
    /// </summary>
    public void SetRoleData(byte roleId, byte clothId, ResetState resetState, int index)
    {
        this.roleId = roleId;
        this.clothId = clothId;
        this.resetState = resetState;
        this.index = index;
        initButtonListener();
        InitRoleState();
        showRoleImage();

    }

    private void initButtonListener()
    {
        UIEventListener.Get(gameObject).onClick = btnSelect;
    }

    // 更新角色状态
    public void InitRoleState()
    {
        // Only the card whose roleId matches nextRole gets the marker and the yellow title.
        if (RM_Common.UserProperty.nextRole == roleId)
        {
            _isSelect.SetActive(true);
            _titleSprite.GetComponent<UISprite>().spriteName = "tuoyuan";
            _titleSprite.GetComponent<UISprite>().color = new Vector4(1, 1, 0, 1); ;
        }
        else
        {
            _isSelect.SetActive(false);
            _titleSprite.GetComponent<UISprite>().spriteName = "B1";
            _titleSprite.GetComponent<UISprite>().color = new Vector4(1, 1, 1, 1); ;
        }
        showAttributes();
    }

    // 显示角色模型
    private void showRoleImage()
    {
        // This replaces any inspector reference with the new model, named with the index, so index
        // 2 gives "RoleJL2".
        _roleSprite = RoleManager.createRole("RoleJL" + index, roleId, clothId);
        // 调整模型大小
        if (roleId == 4)
        {
            // Role 4 uses a 0.7 scale and a z of zero; every other role is scaled to 200.
            _roleSprite.transform.localScale = new Vector3(0.7f, 0.7f, 0.75f);
            _roleSprite.transform.localPosition = new Vector3(_roleSprite.transform.localPosition.x, _roleSprite.transform.localPosition.y, 0);
        }
        else
        {
            _roleSprite.transform.localScale = new Vector3(200.0f, 200.0f, 200.0f);
        }
    }

    // 显示角色体力，技能装备
    private void showAttributes()
    {

        // 名称，等级, 体力，技能，装备
        RM_Config.Role configData = RM_ConfigRole.GetConfigRole(roleId);
        RM_GlobalData.RoleInfo roleInfo = RM_ConfigRole.GetRole(roleId);
        _title.GetComponent<UILabel>().text = configData.name;
        _level.GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Level) + roleInfo.roleLevel;
        // Role ids start at 1 but the roles array is zero-based, so roleId 3 reads roles[2].
        int index = roleId - 1;
        // The level and skill tables are also zero-based: level 1 reads roleLevelUps[0], and
        // skill1 of 5 reads roleSkills[4].
        _skill.GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Stamina) + RM_Config.roleLevelUps[RM_RoleProperty.getRoleInfo(roleId).roleLevel - 1].stamina +  "\n" + RM_StringEnum.text(StringEnum.Skill) + RM_Config.roleSkills[RM_Config.roles[index].skill1-1].name;
        // A slot shows only when an equipment exists at its index, so 2 items and 4 slots hide
        // slots 2 and 3; null equipment hides all slots.
        for (int i = 0; i < _equip.Length; i++)
        {
            if (roleInfo.equipments != null && roleInfo.equipments.Length > i)
            {
                _equip[i].SetActive(true);
                _equip[i].GetComponent<UISprite>().spriteName = "Eqp" + roleInfo.equipments[i].templageId;
            }else{
                _equip[i].SetActive(false);
            } 
        }



    }


    void btnSelect(GameObject obj)
    {
        // Choosing the current next role sends nothing.
        if (roleId == RM_Common.UserProperty.nextRole)
        {
            return;
        }
        Waiting.instance.StartWaiting();
        RM_ByteBuffer bf = new RM_ByteBuffer(1);
        bf.writeUInt8(roleId);
        RM_Common.NetworkManager.SendPacket((int)ClientPackEvent.CPE_SET_NEXT_ROLE, bf.data, selectResponse);
    }

    void selectResponse(int state, byte[] content)
    {
        // The indicator stops before the state check, so it also clears on failure.
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
        // nextRole changes only after the server accepts the choice.
        RM_Common.UserProperty.nextRole = roleId;
        resetState();

    }

    void OnDisable()
    {
        // This removes the model made in showRoleImage; a new one appears only through another
        // SetRoleData call.
        Destroy(_roleSprite);
    }


    /// <summary>
    /// The caller supplies this delegate, and it is invoked after a successful selection.
    /// </summary>
    public delegate void ResetState();
}
