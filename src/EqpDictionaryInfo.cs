using UnityEngine;

/// <summary>
/// Detail pane of the equipment dictionary. Clicking an object tagged "Item" shows its icon, stars,
/// effects, price and description, and moves the highlight.
/// </summary>
public class EqpDictionaryInfo : MonoBehaviour
{
    private Camera c;

    public GameObject itemSprite;
    private GameObject infoObj;
    private GameObject _itemSprite;
    private GameObject _itemName;
    private GameObject _itemLevel;
    private UILabel _effect1;
    private UILabel _effect2;
    private UILabel _effect3;
    private UILabel _effect4;
    private UILabel _popLabel;
    private GameObject _itemPrice;
    private GameObject _itemDisc;

    public GameObject accessoryLottery;
    public GameObject lotteryBtn;

    GameObject[] lastSelect = new GameObject[1]; // 紀錄點選道具
    void Start()
    {
        // Raycasts use the first camera in Camera.allCameras, so that camera must be the one
        // drawing the item grid.
        c = Camera.allCameras[0];
        infoObj = transform.FindChild("InfoSprite").gameObject;
        _itemSprite = infoObj.transform.FindChild("_CellItem").gameObject;
        _itemName = infoObj.transform.FindChild("ItemNameLabel").gameObject;
        _popLabel = infoObj.transform.FindChild("PopLabel").GetComponent<UILabel>();
        _effect1 = infoObj.transform.FindChild("P1").GetComponent<UILabel>();
        _effect2 = infoObj.transform.FindChild("P2").GetComponent<UILabel>();
        _effect3 = infoObj.transform.FindChild("P3").GetComponent<UILabel>();
        _effect4 = infoObj.transform.FindChild("P4").GetComponent<UILabel>();
        _itemPrice = infoObj.transform.FindChild("PriceLable").gameObject;
        _itemDisc = infoObj.transform.FindChild("DiscLable").gameObject;

        // The initial selection is the third child of the first grid cell. Its name must be the
        // equipment id, which is how DictionaryContainer names items.
        lastSelect[0] = transform.FindChild("ItemSprite").FindChild("ScrollView").GetChild(0).GetChild(0).GetChild(2).gameObject;
        lastSelect[0].transform.parent.FindChild("SelectEqp").gameObject.SetActive(true);
        // The id is cast to byte, so only ids up to 255 map to themselves.
        showInfo((byte)int.Parse(lastSelect[0].name));

        UIEventListener.Get(lotteryBtn).onClick = lotteryBtnClick;
    }

    void lotteryBtnClick(GameObject lBtn)
    {
        gameObject.SetActive(false);
        GameObject diagObj = AccessoryMethod.createDialog(accessoryLottery);
        BackButtonScript.Push(diagObj);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = c.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                GameObject hitTrans = hit.collider.gameObject;
                if (hitTrans.CompareTag("Item"))
                {
                    // Child 0 of the icon holder stays. Child 1 is the icon from the previous
                    // showInfo and is removed before a new one is added.
                    if (_itemSprite.transform.childCount > 1)
                    {
                        Destroy(_itemSprite.transform.GetChild(1).gameObject);
                    }
                    byte clickID = (byte)int.Parse(hit.collider.gameObject.name);
                    // The detail pane refreshes even when the same item is clicked again. Only the
                    // highlight change is skipped.
                    showInfo(clickID);
                    if (hitTrans != lastSelect[0]) //換選項
                    {
                        //點選道具
                        hitTrans.transform.parent.FindChild("SelectEqp").gameObject.SetActive(true);
                        // The new highlight is turned on first. releaseSelect must still see the
                        // old item in lastSelect, so the assignment comes after it.
                        releaseSelect();
                        //最後物件
                        lastSelect[0] = hitTrans;
                    }
                }
            }
        }
    }

    void showInfo(byte id)
    {
        RM_Config.Equipment _eqp = RM_EqpProperty.GetConfigEqp(id);

        GameObject clone = Instantiate(itemSprite, _itemSprite.transform.position, Quaternion.identity) as GameObject;
        clone.transform.parent = _itemSprite.transform;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localScale = Vector3.one;
        clone.GetComponent<UISprite>().spriteName = "Eqp" + id;
        clone.transform.GetChild(0).gameObject.GetComponent<UIPanel>().depth = 21;
        AccessoryMethod.createStar(clone, RM_EqpProperty.GetConfigEqp(id).quality);
        _itemName.GetComponent<UILabel>().text = _eqp.name;
        _popLabel.text = _eqp.pop.ToString();
        _effect1.text = AccessoryMethod.showSpecialInfo(_eqp.specAttr_1, _eqp.paramOne_1) + AccessoryMethod.showSpecialData(1, _eqp.specAttr_1, _eqp.paramOne_1, _eqp.paramOnePerLevel_1, _eqp.paramTwo_1, _eqp.paramTwoPerLevel_1);
        // A specAttr of 0 means that slot has no effect. The label is cleared so text from the
        // previously shown item doesn't stay. Effect 1 is always filled.
        if (_eqp.specAttr_2 == 0)
        {
            _effect2.text = string.Empty;
        }
        else
        {
            _effect2.text = AccessoryMethod.showSpecialInfo(_eqp.specAttr_2, _eqp.paramOne_2) + AccessoryMethod.showSpecialData(1, _eqp.specAttr_2, _eqp.paramOne_2, _eqp.paramOnePerLevel_2, _eqp.paramTwo_2, _eqp.paramTwoPerLevel_2);
        }
        if (_eqp.specAttr_3 == 0)
        {
            _effect3.text = string.Empty;
        }
        else
        {
            _effect3.text = AccessoryMethod.showSpecialInfo(_eqp.specAttr_3, _eqp.paramOne_3) + AccessoryMethod.showSpecialData(1, _eqp.specAttr_3, _eqp.paramOne_3, _eqp.paramOnePerLevel_3, _eqp.paramTwo_3, _eqp.paramTwoPerLevel_3);
        }
        if (_eqp.specAttr_4 == 0)
        {
            _effect4.text = string.Empty;
        }
        else
        {
            _effect4.text = AccessoryMethod.showSpecialInfo(_eqp.specAttr_4, _eqp.paramOne_4) + AccessoryMethod.showSpecialData(1, _eqp.specAttr_4, _eqp.paramOne_4, _eqp.paramOnePerLevel_4, _eqp.paramTwo_4, _eqp.paramTwoPerLevel_4);
        }
        _itemPrice.GetComponent<UILabel>().text = string.Empty + _eqp.sellPart;
        _itemDisc.GetComponent<UILabel>().text = _eqp.desc;
    }

    void releaseSelect()
    {
        lastSelect[0].transform.parent.FindChild("SelectEqp").gameObject.SetActive(false);
    }
}
