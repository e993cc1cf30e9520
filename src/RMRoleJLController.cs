using UnityEngine;

/// <summary>
/// Lists the player's other characters: those whose roleState is 1, excluding the current roleId.
/// </summary>
public class RMRoleJLController : MonoBehaviour {

    public GameObject roleListTitle;

    public Transform gridTransform;

    public GameObject item;

    public GameObject[] roleItem;

    private byte roleId;

    private RMRoleController.DestroyCallback callback;

    public void setDestroyCallback(RMRoleController.DestroyCallback callback)
    {
        this.callback = callback;
    }

    /// <summary>
    /// callback is not null-checked, so setDestroyCallback must run before the object is disabled.
    /// </summary>
    void OnDisable()
    {
        callback();
    }

	void Start () {
        System.Collections.Generic.List<byte> tempRoleIDs = new System.Collections.Generic.List<byte>();
        foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
        {
            if (roleInfo.roleId != roleId && roleInfo.roleState == 1)
            {
                tempRoleIDs.Add(roleInfo.roleId);
            }
        }
        this.roleItem = new GameObject[tempRoleIDs.Count];
        int i = 0;
        foreach (byte tempRoleId in tempRoleIDs)
        {
            foreach (RM_GlobalData.RoleInfo roleInfo in RM_GlobalData.roleInfos)
            {
                if (tempRoleId == roleInfo.roleId)
                {
                    // i++ is evaluated before the last argument, so the array slot is i while the
                    // index passed in is i + 1. For example, the first role goes into slot 0 with
                    // index 1.
                    roleItem[i++] = createRole(roleInfo.roleId, roleInfo.clothId, i);
                }
            }
        }
	}

	
    public void SetRoleId(byte id)
    {
        this.roleId = id;
    }

    private GameObject createRole(byte roleId, byte clothId, int index)
    {
        GameObject newRole = Instantiate(item) as GameObject;
        newRole.transform.parent = this.gridTransform;
        newRole.transform.localPosition = this.item.transform.localPosition;
        newRole.transform.localRotation = this.item.transform.localRotation;
        newRole.transform.localScale = this.item.transform.localScale;
        newRole.GetComponent<RoleItem>().SetRoleData(roleId, clothId, resetRoleState, index);
        return newRole;
    }

    private void resetRoleState(){
        foreach(GameObject go in roleItem){
            go.GetComponent<RoleItem>().InitRoleState();
        }
    }
}
