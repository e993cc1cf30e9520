/*
 * Fills and toggles an equipment detail panel for one owned item, looked up by Guid in
 * RM_GlobalData.myequipments. showItemInfo first rebuilds the icon and labels through searchId,
 * then shows the panel, while hideIntemInfo hides the same three objects. Label texts come from
 * the item's config entry scaled by its equipLevel, and use NGUI color tags such as
 * [000000]...[-].
 */
using System;
using UnityEngine;

/// <summary>
/// 从配置表取得物品信息并显示
/// </summary>
public class ItemInfo : MonoBehaviour {
	public GameObject InfoLabel, HeadSprite, ItemSprite;
    public GameObject mItemDressSprite;
	private int num;
	private uint pay;
    //当前显示的物品
    private RM_Config.Equipment eqp;
    public GameObject cellContainer;
	//隐藏面板
	public void hideIntemInfo(){
		InfoLabel.SetActive (false);
		HeadSprite.SetActive (false);
		ItemSprite.SetActive (false);

	}
	//显示面板
	public void showItemInfo(Guid g){
		searchId (g);
		InfoLabel.SetActive (true);
		ItemSprite.SetActive (true);
		// Any nonzero dressed value counts as worn and shows HeadSprite; g must be a key of
		// myequipments, since searchId has already read the same entry.
		if (RM_GlobalData.myequipments [g].dressed == 0) {
			HeadSprite.SetActive (false);
		} else {
			HeadSprite.SetActive (true);
		}
	}
	private void searchId(Guid g) {
		byte id = RM_GlobalData.myequipments[g].templageId;
        if(ItemSprite.transform.childCount != 0)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount stays fixed
            // while this loop runs and every existing child is visited by index.
            for(int i= 0 ;i<ItemSprite.transform.childCount; i++)
            {
                Destroy(ItemSprite.transform.GetChild(i).gameObject);
            }
        }
        // The new icon is added after the old children are queued for removal, so only it remains
        // next frame.
        AccessoryMethod.addItemDress(mItemDressSprite, ItemSprite, RM_GlobalData.myequipments[g].templageId);

        RM_Config.Equipment c = RM_EqpProperty.GetConfigEqp(id);

		InfoLabel.transform.FindChild ("NameLabel").GetComponent<UILabel> ().text = c.name
            + " Lv" + RM_GlobalData.myequipments[g].equipLevel;
		// Popularity grows linearly from the level-1 base: with pop 10, popPerLevel 2 and level 4
		// the label shows 10 + 2 * 3 = 16.
		InfoLabel.transform.FindChild ("PopLabel").GetComponent<UILabel> ().text = RM_StringEnum.text(StringEnum.Popularity)+":"
                + (c.pop + (c.popPerLevel * (RM_GlobalData.myequipments[g].equipLevel - 1)));//增加人气值
        byte sat = c.specAttr_1;
		// The first special attribute is written without a zero check; the description is black
		// and the level-scaled value red.
		InfoLabel.transform.FindChild ("SpecLabel1").GetComponent<UILabel> ().text = "[000000]" 
            + AccessoryMethod.showSpecialInfo(sat, c.paramOne_1) + "[-]" + "[FF0000]" + 
            AccessoryMethod.showSpecialData(RM_GlobalData.myequipments[g].equipLevel, sat, c.paramOne_1, c.paramOnePerLevel_1, c.paramTwo_1, c.paramTwoPerLevel_1) + "[-]";
        sat = c.specAttr_2;
        // Slots 2 to 4 are written only for a nonzero attribute id; otherwise the label is cleared
        // so text left from a previously shown item does not remain.
        if (sat != 0)
        {
            InfoLabel.transform.FindChild("SpecLabel2").GetComponent<UILabel>().text = "[000000]"
             + AccessoryMethod.showSpecialInfo(sat, c.paramOne_2) + "[-]" + "[FF0000]" +
             AccessoryMethod.showSpecialData(RM_GlobalData.myequipments[g].equipLevel, sat, c.paramOne_2, c.paramOnePerLevel_2, c.paramTwo_2, c.paramTwoPerLevel_2) + "[-]";
        }
        else
        {
            InfoLabel.transform.FindChild("SpecLabel2").GetComponent<UILabel>().text = string.Empty;
        }
        sat = c.specAttr_3;
        if (sat != 0)
        {
            InfoLabel.transform.FindChild("SpecLabel3").GetComponent<UILabel>().text = "[000000]"
             + AccessoryMethod.showSpecialInfo(sat, c.paramOne_3) + "[-]" + "[FF0000]" +
             AccessoryMethod.showSpecialData(RM_GlobalData.myequipments[g].equipLevel, sat, c.paramOne_3, c.paramOnePerLevel_3, c.paramTwo_3, c.paramTwoPerLevel_3) + "[-]";
        }
        else
        {
            InfoLabel.transform.FindChild("SpecLabel3").GetComponent<UILabel>().text = string.Empty;
        }
        sat = c.specAttr_4;
        if (sat != 0)
        {
            InfoLabel.transform.FindChild("SpecLabel4").GetComponent<UILabel>().text = "[000000]"
             + AccessoryMethod.showSpecialInfo(sat, c.paramOne_4) + "[-]" + "[FF0000]" +
             AccessoryMethod.showSpecialData(RM_GlobalData.myequipments[g].equipLevel, sat, c.paramOne_4, c.paramOnePerLevel_4, c.paramTwo_4, c.paramTwoPerLevel_4) + "[-]";
        }
        else
        {
            InfoLabel.transform.FindChild("SpecLabel4").GetComponent<UILabel>().text = string.Empty;
        }
        
        // The config entry is kept in the eqp field; its sellPart goes to InfoLabel's child at
        // index 2, so that child order must stay fixed.
        eqp = RM_EqpProperty.GetConfigEqp(RM_GlobalData.myequipments[g].templageId);
		InfoLabel.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty + eqp.sellPart ;

    }
}
