/*
 * Pet menu button: on enable it shows a red dot when item 101 or 102 is held, and on click it
 * opens the egg panel under UIroot. The click also fills the panel's chip count, hides the menu
 * three levels up and pushes the panel onto BackButtonScript's stack.
 */
using UnityEngine;




public class GetPet : MonoBehaviour
{
    public GameObject Getegg;
    public GameObject petlist;

    private Transform UIroot;
    public GameObject mPetupgrate;

    // Use this for initialization
    void Start()
    {
        UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;
    }

    void OnEnable()
    {
        checkRedpoint();
    }
    /// <summary>
    /// 检查 宠物按钮是否带有红点
    /// </summary>
    void checkRedpoint()
    {
        // The dot shows when either item count is above zero.
        if (RM_ItemProperty.GetItem(101).itemCount > 0 || RM_ItemProperty.GetItem(102).itemCount > 0)
        {
            transform.FindChild("Red").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("Red").gameObject.SetActive(false);
        }
    }

    GameObject initGO(GameObject prefab, Transform parents)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = parents.transform;
        // The copy takes the parent's own local position and rotation instead of zero, with unit
        // scale.
        go.transform.localPosition = parents.localPosition;
        go.transform.localRotation = parents.localRotation;
        go.transform.localScale = new Vector3(1, 1, 1);
        return go;
    }

    public void OnClick()
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        mPetupgrate = initGO(Getegg,UIroot);

        // The chip label is filled only when item 4 is in the list; otherwise it keeps the prefab
        // text.
        if (RM_Common.ItemProperty.items.Length != 0)
        {
            foreach (RM_ItemProperty.Item item in RM_Common.ItemProperty.items)
            {
                if (item.itemId == 4)
                {
                    mPetupgrate.transform.FindChild("PetChip").FindChild("ChipCount").GetComponent<UILabel>().text = "" + RM_ItemProperty.GetItem(4).itemCount;
                }
            }
        }

        // Hides the great-grandparent, which assumes this button sits at least three levels deep.
        transform.parent.parent.parent.gameObject.SetActive(false);

        BackButtonScript.Push(mPetupgrate);
    }

    void tutorialOnly()
    {
        OnClick();
    }
}
