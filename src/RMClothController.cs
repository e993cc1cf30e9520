/*
 * Builds the outfit list for one role and an attributes window that totals that role's outfit
 * bonuses. Start reads roleId for the name label, the outfit list and the nameplate icon, so
 * SetRoleId must run before Start. Start creates one item for the default outfit (id 0) and one
 * per configured cloth. Each item gets resetClothesState as its callback, so any item can make
 * every item refresh its state. The attributes window merges upgrade bonuses from unlocked clothes
 * and the default outfit, grouped by special attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RMClothController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened controller replaces any earlier one.
    /// </summary>
    public static RMClothController instance;
    public GameObject Grid;
    public GameObject ClothItem;
    public GameObject roleName;
    public GameObject tipsLabel;
    public GameObject AllAtributesWindow;
    public GameObject AllAtributesBtn;
    public GameObject AtrWindowCloseBtn;
    public GameObject[] clothItem;
    /// <summary>
    /// Offset by 200 to form both the nameplate item id and its sprite name: role 3 gives item 203
    /// and sprite "Item203".
    /// </summary>
    public byte roleId;
    public bool toAccessory;
    private UIGrid atrGrid;
    private UILabel atrLabel;
    private UILabel nameplateNum;

    private RMRoleController.DestroyCallback callback;

    public void setDestroyCallback(RMRoleController.DestroyCallback callback)
    {
        this.callback = callback;
    }
    private void OnDisable()
    {
        if (this.callback != null)
        {
            // The callback fires only while BackButtonScript.Actions holds zero or one entry.
            if (BackButtonScript.Actions.Count < 2)
            {
                this.callback();
            }
        }
    }

    public GameObject left;
    public GameObject right;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        toAccessory = false;
        UIEventListener.Get(AllAtributesBtn).onClick = Toallatributes;
        UIEventListener.Get(AtrWindowCloseBtn).onClick = closeAtrWindow;
        setName(roleName, RM_ConfigRole.GetConfigRole(roleId).name);

        List<RM_Config.Cloth> configClothes = RM_ConfigCloth.GetAllConfigCloths(roleId);
        // One extra slot holds the default outfit at index 0.
        clothItem = new GameObject[configClothes.Count + 1];
        int i = 0;
        //生成缺省套装
        clothItem[i++] = createCloth(roleId, 0, i);
        foreach (RM_Config.Cloth cloth in configClothes)
        {
            clothItem[i++] = createCloth(roleId, cloth.id, i);
        }

        atrGrid = AllAtributesWindow.transform.FindChild("Scroll").FindChild("Grid").GetComponent<UIGrid>();
        atrLabel = atrGrid.transform.GetChild(0).GetComponent<UILabel>();

        nameplateNum = transform.FindChild("NPNumLabel").GetComponent<UILabel>();
        transform.FindChild("NPSprite").GetComponent<UISprite>().spriteName = "Item" + (200 + roleId);
        refreshNameplateNum();
    }

    public void SetRoleId(byte id)
    {
        roleId = id;
    }

    public void reCreateRoleAnim()
    {
        for (int i = 0; i < clothItem.Length; i++)
        {
            // Relies on the children under ClothList's first child being in the same order as
            // clothItem. It passes the same 1-based index that Start gave each item.
            transform.FindChild("ClothList").GetChild(0).GetChild(i).GetComponent<RMClothItemController>().initRole(i + 1);
        }
        resetClothesState();
    }

    private GameObject createCloth(byte roleId, byte clothId, int index)
    {
        GameObject t_Item = GameObject.Instantiate(ClothItem) as GameObject;
        t_Item.transform.parent = Grid.transform;
        t_Item.transform.localPosition = ClothItem.transform.localPosition;
        t_Item.transform.localRotation = ClothItem.transform.localRotation;
        t_Item.transform.localScale = ClothItem.transform.localScale;

        // Passing resetClothesState lets one item's change make every item recompute its state.
        t_Item.GetComponent<RMClothItemController>().SetClothData(roleId, clothId, resetClothesState, index);
        return t_Item;
    }

    private void setName(GameObject label, string _name)
    {
        UILabel uiLabel = label.GetComponent<UILabel>();
        uiLabel.text = _name;
    }

    public void resetClothesState()
    {
        foreach (GameObject go in clothItem)
        {
            go.GetComponent<RMClothItemController>().InitClothState();
        }
    }

    void Toallatributes(GameObject go)
    {
        initAllAtibutesWindow();
    }

    private class mClothUp
    {
        public byte roleId;
        public byte clothId;
        public byte level;
        public byte nameCardCost;
        public byte specAttr;
        public double param1;
        public double param2;
    }

    void initAllAtibutesWindow()
    {
        // Starts at 1, so every row except the first is hidden before the rows are refilled from
        // child 0 onward.
        for (int i = 1; i < atrGrid.transform.childCount; i++)
        {
            atrGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Keyed by special attribute. The first level seen for an attribute is stored as is, and
        // later levels only add their param1 into it, so param2 keeps the first level's value. For
        // example, attribute 5 at level 1 with 0.1 and at level 2 with 0.2 becomes one entry with
        // param1 0.3.
        Dictionary<byte, mClothUp> isUsed = new Dictionary<byte, mClothUp>();
        foreach (RM_GlobalData.ClothULock cloth in RM_GlobalData.clothesULock)
        {
            if (RM_ConfigCloth.GetConfigCloth(cloth.clothId).charID == roleId)
            {
                // Only clothes whose state is 1 contribute bonuses.
                if (cloth.clothState == 1)
                {
                    RM_GlobalData.ClothULock t_cloth = RM_ConfigCloth.GetUnlockCloth(cloth.clothId);
                    mClothUp t_mCloth = new mClothUp();
                    // Sums levels 1 through clothLevel inclusive, with the level count taken from
                    // the configured unlock record for this cloth.
                    for (byte i = 1; i <= t_cloth.clothLevel; i++)
                    {
                        t_mCloth = convertFromConfig(RM_ConfigCloth.GetClothUpdate(roleId, cloth.clothId, i));
                        if (isUsed.ContainsKey(t_mCloth.specAttr))
                        {
                            isUsed[t_mCloth.specAttr].param1 += t_mCloth.param1;
                        }
                        else
                        {
                            isUsed.Add(t_mCloth.specAttr, t_mCloth);
                        }
                    }
                }
            }
        }

        // The default outfit uses clothId 0, and its level count comes from the role's own
        // clothLevel.
        foreach (RM_GlobalData.RoleInfo role in RM_GlobalData.roleInfos)
        {
            if (role.roleId == roleId)
            {
                mClothUp t_mCloth = new mClothUp();
                for (byte i = 1; i <= role.clothLevel; i++)
                {
                    t_mCloth = convertFromConfig(RM_ConfigCloth.GetClothUpdate(roleId, 0, i));
                    if (isUsed.ContainsKey(t_mCloth.specAttr))
                    {
                        isUsed[t_mCloth.specAttr].param1 += t_mCloth.param1;
                    }
                    else
                    {
                        isUsed.Add(t_mCloth.specAttr, t_mCloth);
                    }
                }
            }
        }
        int j = 0;
        foreach (var item in isUsed)
        {
            mClothUp m = item.Value;
            // Each attribute takes one grid row, in the dictionary's enumeration order.
            atrGrid.transform.GetChild(j).GetComponent<UILabel>().text = AccessoryMethod.showSpecialInfo(m.specAttr, m.param1) + AccessoryMethod.showSpecialData((byte)1, m.specAttr, m.param1, 0, m.param2, 0);
            atrGrid.transform.GetChild(j).gameObject.SetActive(true);
            j++;
        }

        // Scrolling is enabled only when more than eight rows are filled.
        atrGrid.transform.parent.GetComponent<UIScrollView>().enabled = j > 8 ? true : false;
        AllAtributesWindow.gameObject.SetActive(true);
    }

    private mClothUp convertFromConfig(RM_Config.ClothUpdate cloth)
    {
        // Copies every field of the config record so the merge in initAllAtibutesWindow can add
        // into its own object.
        return new mClothUp()
        {
            roleId = cloth.roleId,
            clothId = cloth.clothId,
            level = cloth.level,
            nameCardCost = cloth.nameCardCost,
            specAttr = cloth.specAttr,
            param1 = cloth.param1,
            param2 = cloth.param2
        };
    }

    void closeAtrWindow(GameObject g)
    {
        AllAtributesWindow.SetActive(false);
    }

    GameObject initObject(GameObject prefab, Transform parents)
    {
        GameObject go = GameObject.Instantiate(prefab) as GameObject;
        go.transform.parent = parents.transform;
        // Copies the parent's own local transform onto the new child, not the prefab's, and resets
        // the scale to one.
        go.transform.localPosition = parents.localPosition;
        go.transform.localRotation = parents.localRotation;
        go.transform.localScale = new Vector3(1, 1, 1);
        return go;
    }

    public void showArraw(int arrow)
    {
        // -1 selects the left arrow and 1 the right, and any other value does nothing. The arrow
        // is activated only if it is currently hidden.
        if (arrow == -1)
        {
            if (!left.activeSelf)
            {
                left.SetActive(true);
            }
        }
        else if (arrow == 1)
        {
            if (!right.activeSelf)
            {
                right.SetActive(true);
            }
        }
    }

    public void hideArrow(int arrow)
    {
        // Mirrors showArraw: the arrow is deactivated only if it is currently visible.
        if (arrow == -1)
        {
            if (left.activeSelf)
            {
                left.SetActive(false);
            }
        }
        else if (arrow == 1)
        {
            if (right.activeSelf)
            {
                right.SetActive(false);
            }
        }
    }

    public void refreshNameplateNum()
    {
        // Shows the owned count of nameplate item 200 + roleId, prefixed with "x".
        nameplateNum.text = "x" + RM_ItemProperty.GetItem((byte)(200 + roleId)).itemCount;
    }
}
