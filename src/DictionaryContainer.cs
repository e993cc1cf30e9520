using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the equipment grid with ids 100 and above first, then ids below 100, each group in config
/// order. Pieces the player doesn't own are drawn at 0.2 alpha.
/// </summary>
public class DictionaryContainer : MonoBehaviour {
    List<RM_Config.Equipment> rebuildByCloth;
    public GameObject cellItem;
    bool owned = false;
    bool[] ihave;

    void Awake()
    {
        rebuildByCloth = new List<RM_Config.Equipment>();
        ihave = new bool[RM_Config.equipments.Length];

        for (int i = 0; i < RM_Config.equipments.Length; i++)
        {
            if (RM_Config.equipments[i].id >= 100)
            {
                rebuildByCloth.Add(RM_Config.equipments[i]);
            }
        }
        for (int i = 0; i < RM_Config.equipments.Length; i++)
        {
            if (RM_Config.equipments[i].id < 100)
            {
                rebuildByCloth.Add(RM_Config.equipments[i]);
            }
        }

        // ihave is indexed by position in this rebuilt order, not by config order. Callers of
        // returnIhave must use the same index.
        for (int i = 0; i < rebuildByCloth.Count; i++)
        {
            GameObject clone = Instantiate(cellItem, transform.position, Quaternion.identity) as GameObject;
            GameObject go = clone.transform.FindChild("DressItem").gameObject;
            gameObject.GetComponent<GridContainer>().AddChild(clone.transform); //給GridContainer用的
            clone.transform.localScale = new Vector3(1.2f,1.2f,1);
            go.GetComponent<UISprite>().spriteName = "Eqp" + rebuildByCloth[i].id;
            go.name = rebuildByCloth[i].id.ToString();
            //星星給予
            AccessoryMethod.createStar(go, rebuildByCloth[i].quality);
            ihave[i] = false;
            if (RM_GlobalData.myequipused.Length != 0)  // 如果沒有已穿戴裝備直接假
            {
                foreach (RM_GlobalData.EquipUsed equipUsed in RM_GlobalData.myequipused)
                {
                    if (rebuildByCloth[i].id == equipUsed.templageId)
                    {
                        // owned is shared across iterations and is reset only after a match, so
                        // every item starts its check with it false.
                        owned = true;
                        break;
                    }
                }
            }
            if (!owned)
            {
                go.GetComponent<UISprite>().color = new Vector4(1, 1, 1, 0.2f);
            }
            else
            {
                ihave[i] = true;
                owned = false;
            }

        }
        gameObject.GetComponent<GridContainer>().Reposition();
    }


    public bool returnIhave(int i)
    {
        return ihave[i];

    }
}
