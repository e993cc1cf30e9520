using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具购买后的加载页面
/// </summary>
public class EnsurePanel : MonoBehaviour
{
    /// <summary>
    /// The panel removes itself two seconds after it starts unless a click destroys it first.
    /// </summary>
    void Start()
    {
        StartCoroutine(pausetime());
    }
    void OnClick()
    {
        StopCoroutine(pausetime());
        Destroy(gameObject);
    }
    /// <summary>
    /// 将加载页面的物品信息进行更新
    /// </summary>
    /// <param name="PicName">添加图片名</param>
    /// <param name="GoodsNum">物品数量</param>
    /// <param name="CostNum">花费数量</param>
    public void SetDEC(string PicName, string GoodsNum, uint CostNum)
    {
        // Only these three picture names update the panel; any other name leaves the sprite and
        // label unchanged.
        switch (PicName)
        {
            case "energied":
                transform.FindChild("BoughtSprite").GetComponent<UISprite>().spriteName = PicName;
                // For energy and coins the cost is shown in diamonds.
                transform.FindChild("DesLabel").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Cost) + CostNum + RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.Succeeded) + RM_StringEnum.text(StringEnum.Purchase) + GoodsNum + RM_StringEnum.text(StringEnum.Ge) + RM_StringEnum.text(StringEnum.Energy);
                break;
            case "coin":
                transform.FindChild("BoughtSprite").GetComponent<UISprite>().spriteName = PicName;
                transform.FindChild("DesLabel").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Cost) + CostNum + RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.Succeeded) + RM_StringEnum.text(StringEnum.Purchase) + GoodsNum + RM_StringEnum.text(StringEnum.Ge) + RM_StringEnum.text(StringEnum.Coins);
                break;
            case "diamond":
                transform.FindChild("BoughtSprite").GetComponent<UISprite>().spriteName = PicName;
                // For diamonds the cost is shown in RMB, and the goods word is diamonds.
                transform.FindChild("DesLabel").GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Cost) + CostNum + RM_StringEnum.text(StringEnum.RMB) + RM_StringEnum.text(StringEnum.Succeeded) + RM_StringEnum.text(StringEnum.Purchase) + GoodsNum + RM_StringEnum.text(StringEnum.Ge) + RM_StringEnum.text(StringEnum.Diamonds);
                break;
        }
    }
    IEnumerator pausetime()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
