/*
 * Both methods create a tip panel from a prefab under a given parent and pass the text to
 * WraningPanel.SetTips with index 0, which leaves the panel's depth unchanged. The two methods run
 * the same steps.
 */
using UnityEngine;

public class RM_WarningFunction : MonoBehaviour
{
    /// <summary>
    /// 显示提示窗口
    /// </summary>
    /// <param name="warningPanel">预设</param>
    /// <param name="parent">父物体</param>
    /// <param name="tips">提示的内容</param>
    public static void showWarningTips(GameObject warningPanel, Transform parent, string tips)
    {
        GameObject obj = Instantiate(warningPanel) as GameObject;
        // Reparenting keeps the world transform, so the local position, rotation and scale are
        // copied or reset after it to match the prefab's layout under the new parent.
        obj.transform.parent = parent;
        obj.transform.localPosition = warningPanel.transform.localPosition;
        obj.transform.localRotation = warningPanel.transform.localRotation;
        obj.transform.localScale = new Vector3(1,1,1);
        //设置要显示的内容
        obj.GetComponent<WraningPanel>().SetTips(tips, 0);
    }

    //只有一个确定按钮提示
    public static void showWarningJSTips(GameObject warningPanel, Transform parent, string name)
    {
        // Same steps as showWarningTips; the name argument is shown as the tip text.
        GameObject obj = Instantiate(warningPanel) as GameObject;
        obj.transform.parent = parent;
        obj.transform.localPosition = warningPanel.transform.localPosition;
        obj.transform.localRotation = warningPanel.transform.localRotation;
        obj.transform.localScale = new Vector3(1, 1, 1);
        //设置要显示的内容
        obj.GetComponent<WraningPanel>().SetTips(name, 0);
    }
}
